/***************************************************************************\
* Module Name:
*	ScheduledRecordingsWindow.cs
*
* Description:
*	This file contains the ScheduledRecordingsWindow class, that implements a
*	window that shows all the scheduled recording tasks.
\***************************************************************************/

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BraviVia;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Plugins.Record;
using BraviVia.PMC.Tools.SamplePlayer.Controls;
using BraviVia.PMC.Tools.SamplePlayer.Recording;

namespace BraviVia.PMC.Tools.SamplePlayer.Recording
{
	/// <summary>
	/// Summary description for ScheduledRecordingsWindow.
	/// </summary>
	public class ScheduledRecordingsWindow : CustomizableToolbox 
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeaderDate;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.ColumnHeader columnHeaderDuration;
		private System.Windows.Forms.ColumnHeader columnHeaderTitle;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemNewTask;
		/// <summary>
		/// Created on the first selection, docked below this window at the same width, and then
		/// reused; it is hidden rather than disposed when nothing is selected or this window is
		/// hidden.
		/// </summary>
		private BraviVia.PMC.Tools.SamplePlayer.Recording.ScheduledRecordTaskView _taskView;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ScheduledRecordingsWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			//
			// Register for task creates / changes / deletes
			//
			IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SchedulerRecordTask));
			if (pm != null) 
			{
				// All three events go to the same handler, so any create, change or delete
				// rebuilds the whole list.
				pm.ObjectCreateDetected += new ObjectPersistencyEventHandler(this.pm_ObjectCreateDetected);
				pm.ObjectChangeDetected += new ObjectPersistencyEventHandler(this.pm_ObjectCreateDetected);
				pm.ObjectDeleteDetected += new ObjectPersistencyEventHandler(this.pm_ObjectCreateDetected);
				pm.EnableWatcher = true;
			}

			//
			// Init the UI
			//
			listView1_SelectedIndexChanged(listView1, null);
			UpdateListView();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) components.Dispose();

				IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SchedulerRecordTask));
				if (pm != null)
				{
					// Removal works with new delegate instances because delegates compare equal
					// when they have the same target and method.
					pm.ObjectCreateDetected -= new ObjectPersistencyEventHandler(this.pm_ObjectCreateDetected);
					pm.ObjectChangeDetected -= new ObjectPersistencyEventHandler(this.pm_ObjectCreateDetected);
					pm.ObjectDeleteDetected -= new ObjectPersistencyEventHandler(this.pm_ObjectCreateDetected);
				}
			}

			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDuration = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemNewTask = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderDate,
																						this.columnHeaderTime,
																						this.columnHeaderDuration,
																						this.columnHeaderTitle});
			this.listView1.FullRowSelect = true;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(8, 8);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(424, 240);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "Date";
			// 
			// columnHeaderTime
			// 
			this.columnHeaderTime.Text = "Time";
			this.columnHeaderTime.Width = 50;
			// 
			// columnHeaderDuration
			// 
			this.columnHeaderDuration.Text = "Duration";
			this.columnHeaderDuration.Width = 50;
			// 
			// columnHeaderTitle
			// 
			this.columnHeaderTitle.Text = "Title/Channel";
			this.columnHeaderTitle.Width = 300;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemNewTask});
			this.menuItem1.Text = "Options";
			// 
			// menuItemNewTask
			// 
			this.menuItemNewTask.Index = 0;
			this.menuItemNewTask.Text = "New Task ...";
			this.menuItemNewTask.Click += new System.EventHandler(this.menuItemNewTask_Click);
			// 
			// ScheduledRecordingsWindow
			// 
			this.ClientSize = new System.Drawing.Size(282, 283);
			this.Controls.Add(this.listView1);
			this.Menu = this.mainMenu1;
			this.Name = "ScheduledRecordingsWindow";
			this.Text = "ScheduledRecordingsWindow";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScheduledRecordingsWindow_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		// Hide the attached task view together with this window
		protected override void SetVisibleCore ( bool value )
		{
			// Keeps the docked task view from staying on screen after this window is hidden.
			if ( value == false && _taskView != null )
				_taskView.Hide();
		
			base.SetVisibleCore(value);
		}

		private void UpdateListView()
		{
			//
			// Must remember to "re-add" the one we're selecting, since we're about to clear 'em out 
			//
			int selected = -1;
			// Records a fallback row just before the selected one, in case the selected task is
			// gone after reloading. For example, if row 3 was selected and that task was deleted,
			// row 2 is selected instead. Row 0 stays 0. The index is clamped later to the last
			// item.
			if ( listView1.SelectedIndices.Count > 0 )
			{
				selected = listView1.SelectedIndices[0];
				if ( selected > 0 )
					--selected;
			}
	
			//
			// Remember the selected item, if any
			//
			SchedulerRecordTask selectedObject = SelectedTask;

			//
			// Reload the list view (no critical warning for relatively small window list)
			//
			listView1.Items.Clear();
			
			// All tasks are queried again on every refresh rather than updated one by one.
			IQuery query = new Query(typeof(SchedulerRecordTask));
			IQueryResult items = query.Execute();
			// With no tasks, the selection is cleared and the handler hides the task view before
			// returning.
			if (items == null || items.Count == 0)
			{
				listView1.SelectedItems.Clear();
				listView1_SelectedIndexChanged(listView1, null);
				return;
			}
			ArrayList list = new ArrayList(items.Items);
			// Rows are ordered by start time, so row indexes can shift between reloads.
			list.Sort(new SchedulerTaskComparer(SchedulerTaskCompareMethod.StartTime));

			// Add them all
			foreach ( SchedulerRecordTask task in list )
			{
				ListViewItem item = new SchedulerRecordTaskListViewItem(task);
				listView1.Items.Add(item);

				// Select only one...
				if ( task == selectedObject )
				{
					item.Selected = true;
					// The previous task was found again, so the fallback index is no longer
					// needed.
					selected = -1;
				}
			}

			// Did we put this one back?
			if ( selected != -1 )
				listView1.Items[Math.Min(selected, listView1.Items.Count - 1)].Selected = true;

			// Reselecting items during the reload does not reach the task view by itself, so the
			// view is synced explicitly with the final selection.
			listView1_SelectedIndexChanged(listView1, null);
		}

		private SchedulerRecordTask SelectedTask
		{
			get
			{
				// Returns null when nothing is selected or when the row is not a task item, so
				// callers must check for null.
				if ( listView1.SelectedItems.Count == 0 )
					return null;
				SchedulerRecordTaskListViewItem item = listView1.SelectedItems[0] as SchedulerRecordTaskListViewItem;
				if ( item == null )
					return null;
				return item.Task;
			}
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Update the editor
			if ( sender != listView1 )
				return;

			// Only if selected (there will always be one)
			SchedulerRecordTask task = SelectedTask;
			// A null task covers both an empty selection and a non-task row.
			if ( task != null )
			{
				// Single visible window
				if ( _taskView == null )
				{
					_taskView = new ScheduledRecordTaskView();
					_taskView.AttachToWindow(this, DockPosition.Bottom, DockFlags.SameWidth);
				}

				// Activate
				_taskView.Show();

				// Display task
				_taskView.CurrentTask = task;
			}
			else
			{
				// No selection, hide
				if ( _taskView != null )
					_taskView.Hide();
			}
		}

		private void ScheduledRecordingsWindow_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int indent = listView1.Left;
			// Uses the list's left offset as the margin on the right and bottom too. With Left and
			// Top at 8 and a 282×283 client area, the list becomes 266×267.
			listView1.Size  = new Size(ClientSize.Width - 2 * indent, ClientSize.Height - listView1.Top - indent);
		}


		private void pm_ObjectCreateDetected(object sender, ObjectPersistencyEventArgs args)
		{
			// The event arguments are ignored because the whole list is reloaded from a fresh
			// query.
			UpdateListView();
		}

		private void menuItemNewTask_Click(object sender, System.EventArgs e)
		{
			ScheduledRecordTaskEditor editor = new ScheduledRecordTaskEditor();
			// The list is not refreshed here. A new task appears only when the persistence manager
			// raises one of its events.
			editor.ShowDialog(this);
		}
	}
}
