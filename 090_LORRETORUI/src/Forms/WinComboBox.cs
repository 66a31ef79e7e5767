using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	public class WinComboBox : ComboBox
	{
		string controlID = null;

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}

		/// <summary>
		/// Provide a method for selecting the correct index.
		/// </summary>
		/// <param name="anIndex"></param>
		public void SelectIndex(int anIndex)
		{
			// Out-of-range indices are ignored, leaving the current selection unchanged.
			if (0 <= anIndex && anIndex < Items.Count)
				SelectedIndex = anIndex;
		}

		public int GetSelectedIndex()
		{
			// An empty list always reports -1, whatever SelectedIndex holds.
			if (Items.Count > 0)
				return SelectedIndex;
			else
				return -1;
		}
	}
}
