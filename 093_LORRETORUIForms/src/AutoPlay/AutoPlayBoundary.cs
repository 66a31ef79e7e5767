/*
 * Reacts to disc insertion by asking the user whether and how to play the disc, then reports a
 * mapped navigation action string through SelectionCompleted. One shared instance, created lazily
 * by GetInstance, gets a disk-inserted controller from ControllerManager and subscribes to its
 * DiskInserted event. OnDiskInserted checks the AutoPlay setting and the main window, shows a
 * prompt that fits the disc type, and sends the choice to a Switch method. That method loads a
 * playlist through the controller and picks a 10ft or 2ft action by the mode stored with SetMode.
 * Dispose unsubscribes from the controller and releases it.
 */
using System;
using BraviVia.Misc.Windows;
using BraviVia.PMC;
using System.Windows.Forms;
using LORRETOR.Controller;
using LORRETOR.Controller.AutoPlay;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.UI.FX;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.UI.Forms;

namespace LORRETOR.UI.Forms.AutoPlay
{
    public class AutoPlayBoundary : IDisposable
    {
        /// <summary>
        /// Private, so GetInstance is the only way to create the object, and the controller
        /// subscription happens once for that instance.
        /// </summary>
        private AutoPlayBoundary()
        {
            controller = ControllerManager.GetInstance().CreateDiskInsertedController();
            controller.DiskInserted += OnDiskInserted;
        }

        /// <summary>
        /// The finalizer path passes false, so the controller is disposed with userDisposing false.
        /// </summary>
        ~AutoPlayBoundary()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public event StringHandler SelectionCompleted;

        /// <summary>
        /// The disposed flag makes repeated calls do nothing; afterwards controller is null.
        /// Unsubscribing comes first so OnDiskInserted is no longer attached when the controller is
        /// released and disposed.
        /// </summary>
        public void Dispose(bool userDisposing)
        {
            if (!disposed)
            {
                controller.DiskInserted -= OnDiskInserted;
                ControllerManager.GetInstance().ReleaseController(controller.GetType());
                controller.Dispose(userDisposing);
                controller = null;
                disposed = true;
            }
        }

        public void SetMode(FormMode aFormMode)
        {
            formMode = aFormMode;
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static AutoPlayBoundary GetInstance()
        {
            if (theInstance == null)
            {
                theInstance = new AutoPlayBoundary();
            }
            return theInstance;
        }

        private void OnDiskInserted(object sender, DiskInsertedEventArgs e)
        {
            // The setting comes back as an object and is converted; when it is false, no prompt is
            // shown and sub-controllers are not released.
            if (Convert.ToBoolean(PmcSettingsManager.GetInstance().GetProperty("General.AutoPlay")) == false)
            {
                return;
            }

            // A minimized main window also suppresses autoplay entirely.
            if (PmcForm.MainForm.IsMinimized())
            {
                return;
            }

            var aDiskSupport = e.RemovableItemType;
            if (aDiskSupport == RemovableItemType.itNone)
            {
                return;
            }

            switch (aDiskSupport)
            {
                case RemovableItemType.itVCD:
                case RemovableItemType.itSVCD:
                // VCD and SVCD also get the DVD prompt and load as video content.
                case RemovableItemType.itDVD:
                    // Only the first button counts as accepting; any other result leaves the disc
                    // unplayed but still reaches ReleaseSubControllers.
                    if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowPlayDvdDialog(aDiskSupport))
                    {
                        SwitchToMoviePage(DiskContents.Video);
                    }
                    break;
                case RemovableItemType.itAudioCD:
                    if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowPlayAudioCdDialog())
                    {
                        SwitchToMusicPage(DiskContents.Audio);
                    }
                    break;
                case RemovableItemType.itFiles:
                {
                    MediaTypeSelectorUI theMediaTypeSelectorUI;
                    // The selector layout follows the actual window state, not the formMode set by
                    // SetMode.
                    if (WindowStateFX.GetInstance().State == FormWindowState.Maximized)
                    {
                        theMediaTypeSelectorUI = new MediaTypeSelector10ftUI(MediaSourceType.AutoPlay);
                    }
                    else
                    {
                        theMediaTypeSelectorUI = new MediaTypeSelector2ftUI(MediaSourceType.AutoPlay);
                    }

                    var content = e.DiscContent;
                    // Each option is enabled only when all bits of its flag are present. For
                    // example, content Music|Photo enables music and photo and disables movie.
                    theMediaTypeSelectorUI.EnabledMusic = (content & DiskContents.Music) == DiskContents.Music;
                    theMediaTypeSelectorUI.EnabledMovie = (content & DiskContents.Movie) == DiskContents.Movie;
                    theMediaTypeSelectorUI.EnabledPhoto = (content & DiskContents.Photo) == DiskContents.Photo;

                    PmcForm.MainForm.FloatingContainerManager.ShowModalContainer(theMediaTypeSelectorUI, LORRETOR.UI.Palettes.TitlebarType.NormalTitlebar);

                    // A cancelled dialog plays nothing. A SelectedMedia value outside the three
                    // cases also does nothing.
                    if (theMediaTypeSelectorUI.DialogResult != DialogResult.Cancel)
                    {
                        switch (theMediaTypeSelectorUI.SelectedMedia)
                        {
                            case SupportedMediaForBrowse.MOVIES:
                                SwitchToMoviePage(DiskContents.Movie);
                                break;
                            case SupportedMediaForBrowse.MUSIC:
                                SwitchToMusicPage(DiskContents.Music);
                                break;
                            case SupportedMediaForBrowse.PHOTOS:
                                SwitchToPhotoPage(DiskContents.Photo);
                                break;
                        }
                    }
                    break;
                }
            }
            // Runs after every disc type handled by the switch, whether or not the user chose to
            // play, but not after the early returns above.
            this.controller.ReleaseSubControllers();
        }

        private void SwitchToMusicPage(DiskContents aDiskContent)
        {
            var action = string.Empty;
            switch (aDiskContent)
            {
                case DiskContents.Audio:
                case DiskContents.Music:
                    // If LoadPlaylist fails, action stays empty and no event is raised.
                    if (controller.LoadPlaylist(aDiskContent))
                    {
                        action = Is10FTFormMode() ? MappedAction.ACTION_AUTOPLAY_MUSIC_10FT : MappedAction.ACTION_MUSIC_2FT;
                    }
                    InvokeSelectionCompletedEvent(action);
                    break;
            }
        }

        private void SwitchToPhotoPage(DiskContents aDiskContent)
        {
            var action = string.Empty;
            switch (aDiskContent)
            {
                case DiskContents.Photo:
                    if (controller.LoadPlaylist(aDiskContent))
                    {
                        action = Is10FTFormMode() ? MappedAction.ACTION_AUTOPLAY_PHOTO_10FT : MappedAction.ACTION_PHOTO_2FT;
                    }
                    break;
            }

            // This call sits outside the switch, but an unmatched content value leaves action
            // empty, so nothing is raised.
            InvokeSelectionCompletedEvent(action);
        }

        private void SwitchToMoviePage(DiskContents aDiskContent)
        {
            var action = string.Empty;
            switch (aDiskContent)
            {
                case DiskContents.Video:
                case DiskContents.Movie:
                    if (controller.LoadPlaylist(aDiskContent))
                    {
                        action = Is10FTFormMode() ? MappedAction.ACTION_AUTOPLAY_MOVIE_10FT : MappedAction.ACTION_MOVIE_2FT;
                    }
                    InvokeSelectionCompletedEvent(action);
                    break;
            }
        }

        private void InvokeSelectionCompletedEvent(string theActionString)
        {
            // An empty string means nothing was loaded; the null check covers the case where no
            // handler is subscribed.
            if (theActionString != string.Empty && SelectionCompleted != null)
            {
                SelectionCompleted(theActionString);
            }
        }

        private bool Is10FTFormMode()
        {
            // Until SetMode is called, formMode holds the enum's default value, which counts as
            // 10ft only if that value is TenFt.
            return formMode == FormMode.TenFt;
        }

        private DiskInsertedController controller;
        private bool disposed;
        private FormMode formMode;
        private static AutoPlayBoundary theInstance;
    }
}
