/*
 * Abstract browser over recorded shows of one media type; pressing Enter on a show asks whether to
 * play it, delete it or cancel. Initialize points the browser at the recorded-shows folder and
 * creates the recording, media-player and media-browser controllers. The player stays deactivated
 * until a show is played, and Uninitialize releases all three controllers. Playing activates the
 * player with autostart, points the media browser at a folder built around the chosen item, and
 * raises the view action. Deleting asks a second time for confirmation, deletes through the
 * recording controller and refreshes the list; an exception is shown in a message box.
 */
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// Summary description for RecordedBrowser10ftUI.
    /// </summary>
    public abstract class RecordedBrowser10ftUI : Browser10ftUI
    {
        private RecordingController recordingController;
        private MediaPlayerController mediaController;
        private MediaBrowserController mediaBrowserController;

        protected abstract MediaPlayerController CreateMediaPlayerController();
        protected abstract ChannelMediaType GetMediaType();

        public RecordedBrowser10ftUI()
        {

        }

        #region IForm implementation

        public override void Initialize()
        {
            base.Initialize();
            BrowserController.CurrentFolder = GetRecordedShowsFolder();
            recordingController = ControllerManager.GetInstance().CreateRecordingController();
            mediaController = CreateMediaPlayerController();
            // Kept inactive until PlayItem sets Activated to true.
            mediaController.Activated = false;
            mediaBrowserController = ControllerManager.GetInstance().CreateMediaBrowserController();
            // Called last, after all three controllers exist, so anything CurrentItemChanged
            // triggers can use them.
            CurrentItemChanged();
        }

        public override void Uninitialize()
        {
            ControllerManager.GetInstance().ReleaseController(typeof(RecordingController));
            recordingController = null;
            // Released by runtime type, because the subclass chooses the concrete player
            // controller.
            ControllerManager.GetInstance().ReleaseController(mediaController.GetType());
            mediaController = null;
            ControllerManager.GetInstance().ReleaseController(typeof(MediaBrowserController));
            mediaBrowserController = null;
            base.Uninitialize();
        }

        /// <summary>
        /// Set the stored action, this form won't use it
        /// </summary>
        /// <param name="aStoredAction"></param>
        public override void SetStoredAction(string aStoredAction)
        {
            base.SetStoredAction(null);
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            Navigator.SelectFirstWorkAreaControl();
        }
        #endregion

        /// <summary>
        /// Builds a new folder on every call; Initialize uses it as the browser's root.
        /// </summary>
        protected RecordedShowsFolder GetRecordedShowsFolder()
        {
            return new RecordedShowsFolder( GetMediaType() );
        }

        protected MediaPlayerController GetMediaController()
        {
            return mediaController;
        }

        protected override void EnterPressed()
        {
            base.EnterPressed();

            // If the selected entry is not a RecordedShowItem, the cast gives null and Enter does
            // nothing beyond the base behaviour.
            RecordedShowItem item =  BrowserController.SelectedItem as RecordedShowItem;
            if (item != null)
            {
                // FirstButton plays and SecondButton deletes; the third button or any other result
                // leaves everything unchanged.
                MessageBoxResult result = AskUserOption();
                switch (result)
                {
                    case MessageBoxResult.FirstButton:
                        PlayItem(item);
                        break;

                    case MessageBoxResult.SecondButton:
                        // Only the delete path is guarded; any exception is shown as the localized
                        // failure text followed by the exception's message.
                        try
                        {
                            DeleteItem(item);
                        }
                        catch (System.Exception ex)
                        {
                            SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("FAILED_TO_DELETE_RECORDED_SHOW")+" "+ex.Message, MessageBoxIconType.Exclamation);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        protected virtual void PlayItem(RecordedShowItem anItem)
        {
            // Both flags are set before the folder and the action, so the player is active and set
            // to start on its own when the view opens.
            mediaController.AutomaticallyStartPlaying = true;
            mediaController.Activated = true;
            mediaBrowserController.CurrentFolder = new RecordedShowsFolder(GetMediaType(), anItem);
            OnAction(MappedAction.ACTION_VIEW_RECORDED_SHOW);
        }

        private MessageBoxResult AskUserOption()
        {
            // The order matters: index 0 maps to FirstButton (play) and index 1 to SecondButton
            // (delete), which is what EnterPressed switches on.
            string[] buttons = new string[3];
            buttons[0] = "PLAY_SHOW_BUTTON";
            buttons[1] = "DELETE_SCHEDULE_BUTTON";
            buttons[2] = "CANCEL_SELECTION";


            string message = LanguageManager.GetInstance().GetString("EDIT_CANCEL_SCHEDULE_QUESTION");
            // The last argument marks the first button, play, as the dialog's default.
            return SkinedMessageBox.ShowDialogVertical(GetPanel(), MessageBoxIconType.Warning, message, buttons, MessageBoxButtonType.FirstButton);
        }

        private void DeleteItem(RecordedShowItem anItem)
        {
            MessageBoxResult yesNoResult = SkinedMessageBox.ShowYesNoDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_DELETE_RECORDED_SHOW"), MessageBoxIconType.Question);
            // Only the first (yes) button deletes; the refresh afterwards removes the deleted show
            // from the list.
            if (yesNoResult == MessageBoxResult.FirstButton)
            {
                recordingController.DeleteRecordedShow(anItem);
                BrowserController.RefreshPressed();
            }
        }
    }
}
