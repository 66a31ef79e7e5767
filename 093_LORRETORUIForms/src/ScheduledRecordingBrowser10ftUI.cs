/*
 * Lists scheduled recording tasks in a 10-foot browser with an info panel, and lets the user edit
 * or cancel the selected task. Construction lays out the list view and sets the picon table to
 * ignore full paths. Initialize gets a ScheduledRecordingController and, when the browser's folder
 * is a PMCRecordingTaskFolder, subscribes to its FolderChanged so the list refreshes; Uninitialize
 * unsubscribes and releases the controller. Enter offers edit or delete: edit loads and snapshots
 * the task in the controller, then raises ACTION_EDIT_SCHEDULE, and delete confirms, then cancels
 * the recording. Only items accepted by ScheduledRecordingsFilter are displayed.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

using BraviVia.QUASL;
using BraviVia.Translation;

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Base;

using LORRETOR.UI.Controls;
using LORRETOR.UI.Palettes;
using LORRETOR.UI.FX;
using LORRETOR.UI.Forms;

namespace LORRETOR.UI.Forms
{
    public class ScheduledRecordingBrowser10ftUI : Browser10ftUI
    {
        # region attributes
        /// <summary>
        /// Set in Initialize and cleared in Uninitialize; EditCurrentTask relies on it being set.
        /// </summary>
        private ScheduledRecordingController scheduledRecordingController = null;
        /// <summary>
        /// Kept from CreateTopology so CurrentItemChanged can update the info panel without
        /// casting; it is null until CreateTopology has run.
        /// </summary>
        private InfoPip10ftTopology infoTopology;
        /// <summary>
        /// Consulted by CanDisplayItem to decide which items appear in the list.
        /// </summary>
        private ScheduledRecordingsFilter filter = new ScheduledRecordingsFilter();
        /// <summary>
        /// Holds designer components, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        # endregion

        public ScheduledRecordingBrowser10ftUI ()
        {
            InitializeComponent();
            
            GetPiconTable().IgnoreFullPath = true;
		}
		
        public override void SetStoredAction(string aStoredAction)
        {
            // Any stored action passed in is discarded; the base always receives null.
            base.SetStoredAction(null);
        }


		public override void Initialize ()
        {
            base.Initialize();
            scheduledRecordingController = ControllerManager.GetInstance().CreateScheduledRecordingController();
            // Fills the info panel for the initial selection before the folder subscription below.
            CurrentItemChanged();

            // Without a browser controller the form logs an error and skips the folder
            // subscription.
            if (BrowserController == null)
            {   
                PTrace.WriteLine("null browser controller in ScheduledRecordingBrowser10ftUI.", System.Diagnostics.TraceLevel.Error);
                return;
            }

             if( BrowserController is ScheduledRecordingBrowserController)
             {
                 IFolder folder = (BrowserController as ScheduledRecordingBrowserController).CurrentFolder;
                 // Only a PMCRecordingTaskFolder is subscribed; its FolderChanged event triggers a
                 // list refresh through OnScheduledRecordingTasksChanged.
                 if (folder is PMCRecordingTaskFolder)
                 {
                     (folder as PMCRecordingTaskFolder).FolderChanged += new EventHandler(OnScheduledRecordingTasksChanged);
                 }
             }
        }

        public override void Uninitialize()
        {
            if (BrowserController is ScheduledRecordingBrowserController)
            {
                IFolder folder = (BrowserController as ScheduledRecordingBrowserController).CurrentFolder;
                // Removing with a new delegate works because delegates compare equal by target and
                // method, so this detaches the handler added in Initialize.
                if (folder is PMCRecordingTaskFolder)
                {
                    (folder as PMCRecordingTaskFolder).FolderChanged -= new EventHandler(OnScheduledRecordingTasksChanged);
                }
            }

            scheduledRecordingController = null;
            // Released by type through the shared manager, matching the Create call in Initialize.
            ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));
            base.Uninitialize();
        }

        protected override PiconType GetPiconType()
        {
          return PiconType.Movie;
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            Navigator.SelectFirstWorkAreaControl();
        }

        protected override BaseFormTopology CreateTopology()
        {
            infoTopology = new InfoPip10ftTopology(this);
            return infoTopology;
        }

        protected override BrowserController CreateBrowserController()
        {
            // Supplies the ScheduledRecordingBrowserController type that Initialize and
            // Uninitialize check for before touching the task folder.
            return ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();
        }
        
        protected override void EnterPressed()
        {
            //if this is nothing to edit
            if (CurrentTask() == null)
            {
                // With no task selected, Enter does nothing and the base handler is not called.
                return;
            }

            //ask use option
            MessageBoxResult message = AskUserOption();
            // FirstButton means edit and SecondButton means delete; cancel or any other result
            // leaves the task untouched.
            if (message == MessageBoxResult.FirstButton)
            {
                EditCurrentTask();
            }
            else if (message == MessageBoxResult.SecondButton)
            {
                DeleteCurrentTask();
            }
        }


        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged();
            //update the task info and task description
            infoTopology.SetInfoTitle(GetCurrentTask());
            infoTopology.SetInfoDescription(GetCurrentTaskDescription());
        }


        
        protected override bool CanDisplayItem(IItem item)
        {
            // A null filter shows every item; otherwise the filter alone decides.
            return filter == null || filter.Check(item);
        }


        # region private methods
        /// <summary>
        /// Designer components are disposed only when disposing is true; the base dispose runs in
        /// every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }  

        private void OnScheduledRecordingTasksChanged(object sender, EventArgs e)
        {
            BrowserController.RefreshPressed();
        }


        private PMCRecordingTaskItem CurrentTask()
        {
            return BrowserController.SelectedItem as PMCRecordingTaskItem;
        }

        private void DeleteCurrentTask()
        {
            MessageBoxResult check = SkinedMessageBox.ShowYesNoDialog(this.GetPanel(), LanguageManager.GetInstance().GetString("MSG_DELETE_SCHEDULED_RECORDING"),MessageBoxIconType.Exclamation);
            if (check == MessageBoxResult.FirstButton)
            {
                // The selection is read again after the confirmation dialog; if it is no longer a
                // task, an error is shown instead of cancelling.
                PMCRecordingTaskItem currentTask = CurrentTask();
                if(currentTask == null)
                {
                    SkinedMessageBox.ShowOkDialog(this.GetPanel(),LanguageManager.GetInstance().GetString("MSG_CANNOT_DELETE_SCHEDULED_RECORDING"),MessageBoxIconType.Error);
                    return;    
                }
                currentTask.CancelRecording();
                // Sets the selection to none (-1) once the task is cancelled.
                BrowserController.SelectedIndex = -1;
            }
        }

        private void EditCurrentTask()
        {
            //set current task.
            PMCRecordingTaskItem currentTask = CurrentTask();
            if(currentTask == null)
            {
                SkinedMessageBox.ShowOkDialog(this.GetPanel(),LanguageManager.GetInstance().GetString("MSG_CANNOT_EDIT_SCHEDULED_RECORDING"),MessageBoxIconType.Error);
                return;    
            }
            //load and snapshot
            scheduledRecordingController.Task = currentTask;
            scheduledRecordingController.Snapshot();
            //notify the parent we are editting the task
			OnAction(MappedAction.ACTION_EDIT_SCHEDULE);
        }

        private MessageBoxResult AskUserOption()
        {
			string[] buttonNames = new string[] {
                "EDIT_SCHEDULE_BUTTON",
                "DELETE_SCHEDULE_BUTTON",
                "CANCEL_SELECTION"
			};
			string message = LanguageManager.GetInstance().GetString("EDIT_CANCEL_SCHEDULE_QUESTION");
			return SkinedMessageBox.ShowDialogVertical (this.GetPanel (), MessageBoxIconType.None, message,
				buttonNames, MessageBoxButtonType.FirstButton);
        }

        // the currently information at present
        private string GetCurrentTask()
        {
            // The title is the time range and channel, e.g. "20:00 - 22:00 News"; an empty string
            // when the selection is not a task.
            PMCRecordingTaskItem taskItem = BrowserController.SelectedItem as PMCRecordingTaskItem;
            if (taskItem == null)
            {
                return "";
            }
            ScheduledTaskFormatter formatter = new ScheduledTaskFormatter(taskItem);
            string settings = formatter.StartTime + " - " + 
                              formatter.StopTime + " " +
                              formatter.Channel;
            return settings;
     
        }

        private string GetCurrentTaskDescription()
        {
            PMCRecordingTaskItem taskItem = BrowserController.SelectedItem as PMCRecordingTaskItem;
            if (taskItem == null)
            {
                return "";
            }
            ScheduledTaskFormatter formatter = new ScheduledTaskFormatter(taskItem);            
            string description = "";
            // Title and short description are added only when the task has a TvShow; the
            // destination and format part is always appended.
            if(taskItem.TvShow != null)
            {
                description = description + formatter.Title + " " + formatter.ShortDescription + " ";
            }            
            string destinationLabel = LanguageManager.GetInstance().GetString("Task.INFO_DESTINATION");
            string formatLabel = LanguageManager.GetInstance().GetString("Task.INFO_FORMAT");
            // The destination value is itself looked up as a translation key, giving for example
            // "<destination label> <translated destination>, <format label> <quality>".
            description = description + destinationLabel + " " + LanguageManager.GetInstance().GetString(taskItem.Destination) + ", " + formatLabel + " " + formatter.Quality;
            return description;
        }

        /// <summary>
        /// Designer layout: a list view of 224x176 showing at most 10 items, in a 568x397 client
        /// area, with layout suspended while properties are set and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // itemsListView
            // 
            this.itemsListView.EffectiveHeight = 176;
            this.itemsListView.EffectiveWidth = 177;
            this.itemsListView.MaxItems = 10;
            this.itemsListView.Name = "itemsListView";
            this.itemsListView.Size = new System.Drawing.Size(224, 176);
            // 
            // panel
            // 
            this.panel.Name = "panel";
            this.panel.Controls.SetChildIndex(this.itemsListView, 0);
            // 
            // ScheduledRecordingBrowser10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "ScheduledRecordingBrowser10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        # endregion


    }
}
