/*
 * Reacts to disk-insertion notifications from a disk-inserted controller and, depending on a
 * setting, the main form's state and the kind of removable item, asks the user what to play and
 * raises SwitchTo with a mapped action. One shared instance is created on first use through
 * GetInstance, and its private constructor gets the controller and subscribes to DiskInserted only
 * when the license allows disk playback. OnDiskInserted picks a dialog for each item type, then
 * routes the choice through SwitchToMusicPage, SwitchToPhotoPage or SwitchToMoviePage into
 * InvokeSwitchToEvent, which loads a playlist before notifying subscribers. Disposing
 * unsubscribes, hands the controller back to the manager and disposes it.
 */
using System;
using System.Runtime.CompilerServices;

using LORRETOR.Controller.AutoPlay;
using LORRETOR.Logging;
using LORRETOR.Controller;
// using PMC; (no such namespace)
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;
using LORRETOR.UI.Palettes;
using BraviVia.PMC.Licensing;
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
    public class AutoPlayHandler : IDisposable
    {
        /// <summary>
        /// Backing delegate for SwitchTo; it stays null until a handler is added, which
        /// InvokeSwitchToEvent checks before invoking.
        /// </summary>
        private MappedActionEventHandler switchToHandlers;

        public event MappedActionEventHandler SwitchTo
        {
            // Synchronized locks the instance for add and remove, so concurrent subscriptions do
            // not overwrite each other's combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                switchToHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                switchToHandlers -= value;
            }
        }

        /// <summary>
        /// The first call builds the instance and later calls return that same object.
        /// </summary>
        public static AutoPlayHandler GetInstance()
        {
            if (theInstance == null)
            {
                theInstance = new AutoPlayHandler();
            }
            return theInstance;
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. The license check repeats the
        /// constructor's, so the handler is removed only when it was added.
        /// </summary>
        public void Dispose(bool userDisposing)
        {
            if (!disposed)
            {
                if (License.GetLicense().IsDiskPlaybackAvailable())
                {
                    controller.DiskInserted -= new DiskInsertedEventHandler(OnDiskInserted);
                }
                ControllerManager.GetInstance().ReleaseController(controller.GetType());

                controller.Dispose(userDisposing);
                controller = null;

                disposed = true;
            }
        }

        private AutoPlayHandler()
        {
            controller = ControllerManager.GetInstance().CreateDiskInsertedController();
            if (License.GetLicense().IsDiskPlaybackAvailable())
            {
                controller.DiskInserted += new DiskInsertedEventHandler(OnDiskInserted);
            }
        }

        /// <summary>
        /// Finalizer path: passes false so the controller is told the call did not come from user
        /// code.
        /// </summary>
        ~AutoPlayHandler()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer is skipped, so Dispose(false) does not run a
            // second time.
            GC.SuppressFinalize(this);
        }

        private void OnDiskInserted(object sender, DiskInsertedEventArgs e)
        {
           
            // Read on every insertion, so a changed setting applies to the next disk without
            // resubscribing.
            bool autoPlay = Convert.ToBoolean(PmcSettingsManager.GetInstance().GetProperty("General.AutoPlay"));

            if ( autoPlay == false )
            {
                return;
            }

            // nothing to do, because toolbox will popup itselft
            if (PmcForm.MainForm.IsMinimized())
            {
                return;
            }

            RemovableItemType type = e.RemovableItemType;
            MediaTypeSelectorUI mediaTypeSelectorUI;
            DiskContents diskContent;

            // itNone returns before ReleaseSubControllers. Every other type, and any value not
            // listed, reaches the release call after the switch.
            switch (type)
            {
                case RemovableItemType.itNone:
                    return;
                case RemovableItemType.itDVD:
                case RemovableItemType.itVCD:
                case RemovableItemType.itSVCD:
                    // DVD, VCD and SVCD share one prompt, and only the first button opens the
                    // movie page with Video content.
                    if (SkinedMessageBox.ShowPlayDvdDialog(type) == MessageBoxResult.FirstButton)
                    {
                        SwitchToMoviePage(DiskContents.Video);
                    }
                    break;
                case RemovableItemType.itAudioCD:
                    if (SkinedMessageBox.ShowPlayAudioCdDialog() == MessageBoxResult.FirstButton)
                    {
                        SwitchToMusicPage(DiskContents.Audio);
                    }
                    break;
                case RemovableItemType.itFiles:
                    // The main form's mode picks the 10ft or 2ft selector, both opened with the
                    // AutoPlay source.
                    if (IsTenFtFormMode())
                    {
                        mediaTypeSelectorUI = new MediaTypeSelector10ftUI(MediaSourceType.AutoPlay);
                    }
                    else
                    {
                        mediaTypeSelectorUI = new MediaTypeSelector2ftUI(MediaSourceType.AutoPlay);
                    }
                    diskContent = e.DiscContent;

                    // DiscContent is tested as a set of flags, and each button is enabled only if
                    // its bit is set. Example: Music|Photo enables music and photo and leaves
                    // movie disabled.
                    mediaTypeSelectorUI.EnabledMusic = ((diskContent & DiskContents.Music) == DiskContents.Music);
                    mediaTypeSelectorUI.EnabledMovie = ((diskContent & DiskContents.Movie) == DiskContents.Movie);
                    mediaTypeSelectorUI.EnabledPhoto = ((diskContent & DiskContents.Photo) == DiskContents.Photo);

                    PmcForm.MainForm.FloatingContainerManager
                        .ShowModalContainer(mediaTypeSelectorUI, TitlebarType.NormalTitlebar);

                    // Cancel switches nothing. Otherwise SelectedMedia picks the page, and a value
                    // outside the three cases also does nothing.
                    if (mediaTypeSelectorUI.DialogResult != System.Windows.Forms.DialogResult.Cancel)
                    {
                        switch (mediaTypeSelectorUI.SelectedMedia)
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
            // Runs whether or not the user accepted a prompt, but not after the early returns
            // above.
            controller.ReleaseSubControllers();
        }

        /// <summary>
        /// Only Audio (audio CD) or Music (files) go on, both mapped to the same action pair. Any
        /// other content is ignored.
        /// </summary>
        private void SwitchToMusicPage(DiskContents aDiskContent)
        {
            switch (aDiskContent)
            {
                case DiskContents.Audio:
                case DiskContents.Music:
                    InvokeSwitchToEvent(aDiskContent, IsTenFtFormMode() ? MappedAction.ACTION_AUTOPLAY_MUSIC_10FT : MappedAction.ACTION_MUSIC_2FT);
                    break;
            }
        }

        /// <summary>
        /// Only Photo content goes on, and any other value returns without raising the event.
        /// </summary>
        private void SwitchToPhotoPage(DiskContents aDiskContent)
        {
            if (aDiskContent != DiskContents.Photo)
            {
                return;
            }
            InvokeSwitchToEvent(aDiskContent, IsTenFtFormMode() ? MappedAction.ACTION_AUTOPLAY_PHOTO_10FT : MappedAction.ACTION_PHOTO_2FT);
        }

        /// <summary>
        /// Video comes from DVD-like discs and Movie from file discs, and both lead to the same
        /// action pair.
        /// </summary>
        private void SwitchToMoviePage(DiskContents aDiskContent)
        {
            switch (aDiskContent)
            {
                case DiskContents.Video:
                case DiskContents.Movie:
                    InvokeSwitchToEvent(aDiskContent, IsTenFtFormMode() ? MappedAction.ACTION_AUTOPLAY_MOVIE_10FT : MappedAction.ACTION_MOVIE_2FT);
                    break;
            }
        }

        /// <summary>
        /// If the controller cannot load a playlist for the content, the event is not raised, so
        /// subscribers switch pages only when something was loaded.
        /// </summary>
        private void InvokeSwitchToEvent(DiskContents aDiskContent, String anActionString)
        {
            if (!controller.LoadPlaylist(aDiskContent))
            {
                return;
            }

            // if anyone registred
            if (switchToHandlers != null)
            {
                switchToHandlers.Invoke(this, new MappedActionEventArgs(anActionString));
            }
        }

        /// <summary>
        /// Only TenFt selects the 10ft actions and selector. Any other mode uses the 2ft ones.
        /// </summary>
        private bool IsTenFtFormMode()
        {
            return (PmcForm.MainForm.Mode == FormMode.TenFt);
        }

        private DiskInsertedController controller;
        private bool disposed = false;
        private static AutoPlayHandler theInstance = null;
    }
}
