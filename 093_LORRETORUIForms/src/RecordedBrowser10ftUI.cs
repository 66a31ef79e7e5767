/*
 * Shows recorded shows in a 10-foot browser with an info panel, and lets the user play or delete
 * the selected one. Initialize points the browser at a RecordedShowsFolder and gets recording,
 * movie player and media browser controllers from the shared ControllerManager. Uninitialize
 * releases those controllers by type. Enter opens a play/delete/cancel dialog. Play hands the show
 * to the media browser controller and raises a mapped action. Delete asks for confirmation, then
 * removes the show and refreshes the list. Each selection change rebuilds the info title and
 * description from a RecordedShowFormatter.
 */
using System;
using System.Text;
using System.Windows.Forms;

using BraviVia.QUASL;
using BraviVia.Translation;
using Elreno.Spezi.Controls;

using BraviVia.PMC.Base.IPC;

using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Browser;

using LORRETOR.UI.FX;
using LORRETOR.UI.Palettes;
using LORRETOR.UI.Controls;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
	public class RecordedBrowser10ftUI : Browser10ftUI
	{
        private RecordingController recordingController = null;
        private MoviePlayerController movieController = null;


        private MediaBrowserController mediaBrowserController;

        public RecordedBrowser10ftUI ()
        {
        }

        public override void Initialize ()
        {
            base.Initialize();

            //Data to display
            BrowserController.CurrentFolder = new RecordedShowsFolder();            
            // These controllers are valid only between Initialize and Uninitialize, which nulls
            // each field after releasing it.
            recordingController = ControllerManager.GetInstance().CreateRecordingController();
            movieController = ControllerManager.GetInstance().CreateMoviePlayerController();
            // Keeps the player inactive until PlayItem configures it and switches it on.
            movieController.Activated = false;
            mediaBrowserController = LORRETOR.Controller.ControllerManager.GetInstance().CreateMediaBrowserController();                        
            // Run once here so the info panel matches the initial selection before the user moves.
            CurrentItemChanged();
        }

        public override void Uninitialize()
        {
            // Releases go by controller type, mirroring the Create calls in Initialize.
            ControllerManager.GetInstance().ReleaseController(typeof(RecordingController));
            recordingController = null;
            
            ControllerManager.GetInstance().ReleaseController(typeof(MoviePlayerController));
            movieController = null;

            ControllerManager.GetInstance().ReleaseController(typeof(MediaBrowserController));
            mediaBrowserController = null;  

            base.Uninitialize();
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            Navigator.SelectFirstWorkAreaControl();
        }
        protected override BaseFormTopology CreateTopology()
        {
            return new InfoPip10ftTopology(this);
        }

        protected override void EnterPressed()
        {
            base.EnterPressed();

            // After the base handling, a selection that is not a RecordedShowItem (including no
            // selection) is ignored.
            RecordedShowItem item = BrowserController.SelectedItem as RecordedShowItem;
            if (item != null)
            {
                //ask use option
                MessageBoxResult message = AskUserOption();
                if (message == MessageBoxResult.FirstButton)
                {
                    PlayItem(item);
                }
                else if (message == MessageBoxResult.SecondButton)
                {
                    // Only deletion is guarded: an exception from deleting or refreshing is shown
                    // as an error dialog with the localized text followed by the exception
                    // message.
                    try
                    {
                        DeleteItem(item);
                    }
                    catch (Exception ex)
                    {
                        SkinedMessageBox.ShowOkDialog(this, LanguageManager.GetInstance().GetString("FAILED_TO_DELETE_RECORDED_SHOW") + " " + ex.Message, MessageBoxIconType.Error);
                    }
                }
            }
        }

        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged();
            // The cast result is used without a null check, so CreateTopology must keep returning
            // an InfoPip10ftTopology.
            InfoPip10ftTopology pipTopology = Topology as InfoPip10ftTopology;
            //update the task info and task description
            pipTopology.SetInfoTitle(GetCurrentTask());
            pipTopology.SetInfoDescription(GetCurrentShowDescription());
        }

        
        /// <summary>
        /// FirstButton means play and SecondButton means delete in EnterPressed; cancel or any
        /// other result does nothing.
        /// </summary>
        private MessageBoxResult AskUserOption()
        {
			string[] buttonNames = new string[] {
                "PLAY_SHOW_BUTTON",                
                "DELETE_SCHEDULE_BUTTON",
                "CANCEL_SELECTION"
			};
			string message = LanguageManager.GetInstance().GetString("EDIT_CANCEL_SCHEDULE_QUESTION");
			return SkinedMessageBox.ShowDialogVertical (this.GetPanel (), MessageBoxIconType.None, message,
				buttonNames, MessageBoxButtonType.FirstButton);
        }

        private void PlayItem(RecordedShowItem aItem)
        {
            // The player flags and folder are set before OnAction, so the player reached through
            // the mapped action is already told to start this show full screen.
            movieController.StartPlayInFullScreen = true;
            movieController.AutomaticallyStartPlaying = true;
            movieController.Activated = true;
            mediaBrowserController.CurrentFolder = new RecordedShowsFolder(aItem);
            //player will know this map
            OnAction(MappedAction.ACTION_VIEW_RECORDED_SHOW);
        }
        

        private void DeleteItem(RecordedShowItem aItem)
        {
            // The first button of the yes/no dialog counts as yes; only then is the show deleted
            // and the list refreshed.
            MessageBoxResult check = SkinedMessageBox.ShowYesNoDialog(this.GetPanel(), LanguageManager.GetInstance().GetString("MSG_DELETE_RECORDED_SHOW"), MessageBoxIconType.Exclamation);
            if (check == MessageBoxResult.FirstButton)
            {
                recordingController.DeleteRecordedShow(aItem);
                BrowserController.RefreshPressed();
            }            
        }

        /// <summary>
        /// Gives the show name, or an empty string when the selection is not a recorded show.
        /// </summary>
        private string GetCurrentTask()
        {
            RecordedShowFormatter formatter = GetRecordedShowFormatter();
            string settings = string.Empty;
            if (formatter != null)
            {
                //insert the current task name
                settings = formatter.Name;
            }
            return settings;
        }

        private string GetCurrentShowDescription()
        {
            RecordedShowFormatter formatter = GetRecordedShowFormatter();
            string settingsRecord = string.Empty;
            if (formatter != null)
            {
                // Example: start "20:00", stop "21:00", channel "News" gives "20:00 - 21:00 News".
                settingsRecord = formatter.StartTime + " - " + formatter.StopTime + " " + formatter.Channel;
            }
            return settingsRecord;
        }

        /// <summary>
        /// A new formatter is built on every call, so the title and description each construct
        /// their own from the current selection.
        /// </summary>
        private RecordedShowFormatter GetRecordedShowFormatter()
        {
            object item = BrowserController.SelectedItem;
            RecordedShowItem showItem = item as RecordedShowItem;
            if (showItem == null)
            {
                return null;
            }
            RecordedShowFormatter formatter = new RecordedShowFormatter(showItem);
            return formatter;
        }

	}
}
