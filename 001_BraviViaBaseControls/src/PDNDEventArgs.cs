using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Passed to a OwnerDraw list class that supports Drag&amp;Drop to specify the items that should be dragged.
	/// </summary>
	public class StartDragEventArgs : EventArgs
	{
		#region Member Variables

		private int[]								m_Indices;		
		private DragDropEffects						m_AllowedEffects	= DragDropEffects.None;
		private object								m_DragData			= null;
		private Image								m_DragImage		= null;
		private object								m_Tag				= null;

		#endregion
		#region Constructors / Dispose

		/// <summary>
		/// The array is stored as given, not copied, so changes by the caller show through Indices.
		/// </summary>
		public StartDragEventArgs( int[] Indices )
		{			
			m_Indices = Indices;
		}

		#endregion	
	
		#region Public Properties

		public int[] Indices
		{
			get { return( m_Indices ); }
		}

		/// <summary>
		/// Starts as None; a handler must set allowed effects for a drag to permit any drop.
		/// </summary>
		public DragDropEffects AllowedEffects
		{
			get { return( m_AllowedEffects ); }
			set { m_AllowedEffects = value; }
		}

		/// <summary>
		/// Data, Image and Tag start as null and are filled in by the handler that starts the drag.
		/// </summary>
		public object Data
		{
			get { return( m_DragData ); }
			set { m_DragData = value; }
		}

		public Image Image
		{
			get { return( m_DragImage ); }
			set { m_DragImage = value; }
		}

		public object Tag
		{
			get { return( m_Tag ); }
			set { m_Tag = value; }
		}

		#endregion	
	}

	/// <summary>
	/// Passed to a OwnerDraw list class that supports Drag&amp;Drop to fill the <see cref="IDataObject"/> to be used for the drag.
	/// </summary>
	public class DataObjectEventArgs : EventArgs
	{
		#region Member Variables

		private int[]						m_Indices;		
		private IDataObject					m_DataObject;
		private object						m_Tag				= null;

		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// Indices is stored as given; DataObject stays null until a handler assigns one.
		/// </summary>
		public DataObjectEventArgs( int[] Indices )
		{
			m_Indices = Indices;
		}

		#endregion

		#region Public Properties

		public int[] Indices
		{
			get { return( m_Indices ); }
		}


		public IDataObject DataObject
		{
			get { return( m_DataObject ); }
			set { m_DataObject = value; }
		}

		public object Tag
		{
			get { return( m_Tag ); }
			set { m_Tag = value; }
		}
		#endregion
	}
}
