using System;

namespace Elreno.Spezi.Controls.ListBox
{
	/// <summary>
	/// This class wraps up the event data for the listbox item model
	/// changed event. It stores the 'what' information indicating
	/// what changed, the type of the operation performed on the
	/// item model, and the position in the item model that has changed.
	/// </summary>
	public class ModelChangedArgs : EventArgs
	{
		/// <summary>
		/// Constructs a new model change event data object with the given
		/// range, and type of operation.
		/// </summary>
		/// <param name="startIndex">The starting position of the changes</param>
		/// <param name="stopIndex">The ending position of the changes.</param>
		/// <param name="opType">The type of operation performed on the model.</param>
		public ModelChangedArgs(int startIndex, int stopIndex, ModelOperation opType)
		{
			// Both bounds are inclusive. Single-item changes use the same value twice, and
			// clearing an empty model produces stop -1, below start.
			this.startIndex = startIndex;
			this.stopIndex = stopIndex;
			this.opType = opType;
		}

		/// <summary>
		/// This property provides access to the start of the changes.
		/// </summary>
		public int StartIndex
		{
			get { return startIndex; }
		}

		/// <summary>
		/// This property provides access to the end of the changes.
		/// </summary>
		public int StopIndex
		{
			get { return stopIndex; }
		}

		/// <summary>
		/// This property provides access to the type of operation that was
		/// performed on the model.
		/// </summary>
		public ModelOperation OperationType
		{
			get { return opType; }
		}

		private int startIndex;

		private int stopIndex;

		private ModelOperation opType;
	}
}
