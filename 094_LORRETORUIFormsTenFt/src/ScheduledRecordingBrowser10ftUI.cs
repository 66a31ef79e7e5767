/*
 * An abstract browser over scheduled and running recordings; subclasses supply the media type.
 * Initialize builds a filter so only items of that type are shown, creates a scheduled recording
 * controller for editing, and subscribes to FolderChanged on a PMCRecordingTaskFolder so the list
 * refreshes when tasks change. Enter opens a three-button dialog: Edit hands the selected task to
 * the edit controller and fires an edit action, Delete (Stop for a running recording) confirms and
 * cancels the task, and Cancel does nothing. GetCurrentTask and GetCurrentTaskDescription format
 * the selection for info displays.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using BraviVia.Translation;
    using LORRETOR.Controller.Browser;
    using LORRETOR.Controller.ChannelPlayer;
    using LORRETOR.Controller.Tv;
    using LORRETOR.Controller;
    using LORRETOR.Logging;
    using LORRETOR.Typedefs;
    using Elreno.Spezi.Controls;
    using Elreno.Spezi.Controls.ListBox.TextImage;

    public abstract class ScheduledRecordingBrowser10ftUI : Browser10ftUI
    {
        private IContainer components = null;
        /// <summary>
        /// Null before Initialize; CanDisplayItem then shows every item.
        /// </summary>
        private ScheduledRecordingsFilter filter;
        /// <summary>
        /// Receives the task being edited; it is created in Initialize and released by type in
        /// Uninitialize.
        /// </summary>
        private ScheduledRecordingController scheduledRecordingController;

        public ScheduledRecordingBrowser10ftUI() : base()
        {
            InitializeComponent();
            
            // Scheduled recordings already have their own full path picon names, whereas recorded shows need channel prefixes.
            GetPiconTable().IgnoreFullPath = true;
        }

        public override void SetStoredAction(string aStoredAction)
        {
            // The given action is ignored and null is always stored.
            base.SetStoredAction(null);
        }

        public override void Initialize()
        {
            base.Initialize();

            filter = new ScheduledRecordingsFilter(GetCurrentMediaType());
            
            scheduledRecordingController = ControllerManager.GetInstance().CreateScheduledRecordingController();
            scheduledRecordingController.CurrentMediaType = GetCurrentMediaType();

            // Called once at startup so subclasses can show info for the initial selection.
            CurrentItemChanged();
            // Without a browser controller the error is logged and FolderChanged is not
            // subscribed.
            if (BrowserController == null)
            {
                Logger.GetLogger().Error("Null browser controller in ScheduledRecordingBrowser10ftUI.");
                return;
            }
            IFolder folder = BrowserController.CurrentFolder;
            if (folder is PMCRecordingTaskFolder)
            {
                (folder as PMCRecordingTaskFolder).FolderChanged += new EventHandler(OnScheduledRecordingTasksChanged);
            }
        }

        public override void Uninitialize()
        {
            IFolder folder = BrowserController.CurrentFolder;
            if (folder is PMCRecordingTaskFolder)
            {
                (folder as PMCRecordingTaskFolder).FolderChanged -= new EventHandler(OnScheduledRecordingTasksChanged);
            }
            
            ControllerManager.GetInstance().ReleaseController(scheduledRecordingController.GetType());
            scheduledRecordingController = null;
            
            base.Uninitialize();
        }

        protected abstract ChannelMediaType GetCurrentMediaType();

        protected ScheduledRecordingBrowserController BrowserController
        {
            get { return base.BrowserController as ScheduledRecordingBrowserController; }
        }

        /// <summary>
        /// The list uses channel picons.
        /// </summary>
        protected override PiconType GetPiconType()
        {
            return PiconType.Channel;
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            Navigator.SelectFirstWorkAreaControl();
        }
		
        protected override BrowserController CreateBrowserController()
        {
            return ControllerManager.GetInstance().CreateSchdeuledRecordingBrowserController();
        }

        protected override void EnterPressed()
        {
            // With no task selected, no dialog is shown.
            if (CurrentTask() == null)
            {
                return;
            }
            MessageBoxResult ret = AskUserOption();
            // Results follow AskUserOption's button order: first is Edit, second is Delete or
            // Stop, and the third (Cancel) or any other result does nothing.
            if (ret == MessageBoxResult.FirstButton) // Edit
            {
                EditCurrentTask();
            }
            else if (ret == MessageBoxResult.SecondButton) // Delete/Abort
            {
                DeleteCurrentTask();
            }
        }

        protected override bool CanDisplayItem(IItem item)
        {
            // A null filter lets every item through.
            return (filter == null || filter.Check(item));
        }

        protected override object CreateListBoxItem(PiconTable piconTable, IItem item)
        {
            IPMCRecordingTaskItem task = item as IPMCRecordingTaskItem;
            // A running task gets the active-recording picon and its display name; every other
            // item uses the base entry.
            if (task != null && task.IsRunning)
            {
                return new DefaultEntry(piconTable.GetActiveRecordingPicon(), item.DisplayName);
            }
            return base.CreateListBoxItem(piconTable, item);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.panel.Controls.SetChildIndex(this.itemsListView, 0);
            this.panel.Name = "panel";
            // 
            // ScheduledRecordingBrowser10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "ScheduledRecordingBrowser10ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void OnScheduledRecordingTasksChanged(object sender, EventArgs e)
        {
            // Any change in the task folder triggers a refresh, so added, changed or removed tasks
            // show up in the list.
            BrowserController.RefreshPressed();
        }

        private IPMCRecordingTaskItem CurrentTask()
        {
            // Null when nothing is selected or the selection is not a recording task.
            return BrowserController.SelectedItem as IPMCRecordingTaskItem;
        }

        private void DeleteCurrentTask()
        {
            IPMCRecordingTaskItem task = CurrentTask();
            if (task == null)
            {
                return;
            }

            bool isRunning = task.IsRunning;
            // The running state is captured before the dialog, so the follow-up error text matches
            // the question that was asked.
            string msg = isRunning ? "MSG_STOP_ACTIVE_RECORDING" : "MSG_DELETE_SCHEDULED_RECORDING";
            if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowYesNoDialog(GetPanel(), LanguageManager.GetInstance().GetString(msg), MessageBoxIconType.Question))
            {
                // The task may have been removed in the meantime.
                task = CurrentTask();
                // The selection is read again after the dialog; if it is gone, a "cannot" warning
                // matching the question is shown.
                if (task == null)
                {
                    msg = isRunning ? "MSG_CANNOT_STOP_RECORDING" : "MSG_CANNOT_DELETE_SCHEDULED_RECORDING";
                    SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString(msg), MessageBoxIconType.Warning);
                    return;
                }
                task.CancelRecording();

                // After the task is cancelled, the selection index is set to -1.
                BrowserController.SelectedIndex = -1;
            }
        }

        private void EditCurrentTask()
        {
            IPMCRecordingTaskItem task = CurrentTask();
            if (task == null)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_CANNOT_EDIT_SCHEDULED_RECORDING"), MessageBoxIconType.Warning);
                return;
            }

            // The task and its snapshot are set on the edit controller before the edit action is
            // dispatched.
            scheduledRecordingController.Task = task;
            scheduledRecordingController.Snapshot();

            // A running task opens the instant-recording edit; any other task opens the schedule
            // edit.
            if (task.IsRunning == true)
            {
                OnAction(MappedAction.ACTION_EDIT_INSTANT_RECORDING);
            }
            else
            {
                OnAction(MappedAction.ACTION_EDIT_SCHEDULE);
            }
        }

        private MessageBoxResult AskUserOption()
        {
            // The buttons are translation keys; only the second one depends on whether the task is
            // running. Callers must ensure a task is selected, because CurrentTask() is
            // dereferenced here.
            string[] buttons = new string[3];
            buttons[0] = "EDIT_SCHEDULE_BUTTON";
            if (CurrentTask().IsRunning)
            {
                buttons[1] = "STOP_RECORDING_BUTTON";
            }
            else
            {
                buttons[1] = "DELETE_SCHEDULE_BUTTON";
            }
            buttons[2] = "CANCEL_SELECTION";

            string question = LanguageManager.GetInstance().GetString("EDIT_CANCEL_SCHEDULE_QUESTION");
            return SkinedMessageBox.ShowDialogVertical(GetPanel(), MessageBoxIconType.Information, question, buttons, MessageBoxButtonType.FirstButton);
        }

        /// <summary>
        /// Returns "start - stop channel" from the formatter, for example "20:00 - 21:00 Radio
        /// One", or an empty string when no task is selected.
        /// </summary>
        protected string GetCurrentTask()
        {
            IPMCRecordingTaskItem task = BrowserController.SelectedItem as IPMCRecordingTaskItem;
            if (task == null)
            {
                return "";
            }

            ScheduledTaskFormatter formatter = new ScheduledTaskFormatter(task);
            return formatter.StartTime + " - " + formatter.StopTime + " " + formatter.Channel;
        }

        protected string GetCurrentTaskDescription()
        {
            IPMCRecordingTaskItem task = BrowserController.SelectedItem as IPMCRecordingTaskItem;
            if (task == null)
            {
                return "";
            }

            // The text is built as title, short description, the destination label with the
            // translated task.Destination, then the format label with format and quality.
            ScheduledTaskFormatter formatter = new ScheduledTaskFormatter(task);
            string value = "";
            value = value + formatter.Title + " " + formatter.ShortDescription + " ";
            string destination = LanguageManager.GetInstance().GetString("Task.INFO_DESTINATION");
            string format = LanguageManager.GetInstance().GetString("Task.INFO_FORMAT");
            value += destination + " " + LanguageManager.GetInstance().GetString(task.Destination);
            // With a format the tail reads ", <format label> <format> - <quality>"; with an empty
            // format it reads ", <format label> <quality>".
            if (formatter.Format != string.Empty)
            {
                value += ", " + format + " " + formatter.Format + " - " + formatter.Quality;
            }
            else
            {
                value += ", " + format + " " + formatter.Quality;
            }
            return value;
        }
    }
}
