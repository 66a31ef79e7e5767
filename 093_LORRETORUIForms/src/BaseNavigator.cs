/*
 * Keeps two ordered lists of controls, action and work-area, plus one selected control, and
 * reports changes through events. Every add raises AddedControl, every clear raises RemovedControl
 * once per control, and SelectControl focuses the control before raising SelectedControl. The
 * SelectFirst methods pick the first visible and enabled control of a list, in insertion order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Controls the navigation between a form's controls: the action controls (the form's buttons)
	/// and the work-area controls; tells the form of added, removed and selected controls.
	/// </summary>
	public class BaseNavigator
	{
		public event NavigatorEventHandler Exit;
		public event NavigatorEventHandler AddedControl;
		public event NavigatorEventHandler RemovedControl;
		public event NavigatorEventHandler SelectedControl;

		protected ArrayList actionControls = new ArrayList();
		protected ArrayList workAreaControls = new ArrayList();
		/// <summary>
		/// This can be a control from either list, or one never added, because SelectControl
		/// accepts any control.
		/// </summary>
		protected Control selected;

		public void AddActionControl(Control aControl)
		{
			actionControls.Add(aControl);
			OnAdded(aControl);
		}

		public void AddWorkAreaControl(Control aControl)
		{
			workAreaControls.Add(aControl);
			OnAdded(aControl);
		}

		/// <summary>
		/// Only the direct children of aParent are added, not the controls nested inside them.
		/// </summary>
		public void AddWorkAreaControlCollection(Control aParent)
		{
			foreach (Control control in aParent.Controls)
			{
				workAreaControls.Add(control);
				OnAdded(control);
			}
		}

		public void ClearActionControls()
		{
			Clear(actionControls);
		}

		public void ClearWorkAreaControls()
		{
			Clear(workAreaControls);
		}

		public void SelectFirstActionControl()
		{
			SelectFirst(actionControls);
		}

		public void SelectFirstWorkAreaControl()
		{
			SelectFirst(workAreaControls);
		}

		public void SelectControl(Control aControl)
		{
			selected = aControl;
			FocusSelectedControl();
			if (SelectedControl != null)
			{
				SelectedControl(aControl);
			}
		}

		public void FocusSelectedControl()
		{
			if (selected != null)
			{
				selected.Focus();
			}
		}

		private void SelectFirst(ArrayList aList)
		{
			foreach (Control control in aList)
			{
				// If no control is visible and enabled, nothing happens and the previous selection
				// stays.
				if (control.Visible && control.Enabled)
				{
					SelectControl(control);
					return;
				}
			}
		}

		private void OnAdded(Control aControl)
		{
			if (AddedControl != null)
			{
				AddedControl(aControl);
			}
		}

		private void Clear(ArrayList aList)
		{
			foreach (Control control in aList)
			{
				if (RemovedControl != null)
				{
					RemovedControl(control);
				}
			}
			// The selection is forgotten only when it belongs to the cleared list, so clearing the
			// other list keeps it.
			if (aList.Contains(selected))
			{
				selected = null;
			}
			aList.Clear();
		}
	}

	/// <summary>
	/// The navigator every form gets unless it makes its own.
	/// </summary>
	public class CommonNavigator : BaseNavigator
	{
	}
}
