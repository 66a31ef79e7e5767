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
    /// <summary>
    /// Singleton that listens for inserted discs, but only when the license allows disk playback.
    /// After the user agrees, it raises SwitchTo with the mapped action for the matching page.
    /// </summary>
    public class AutoPlayHandler : IDisposable
    {
        private MappedActionEventHandler switchToHandlers;

        public event MappedActionEventHandler SwitchTo
        {
            // Synchronized add and remove lock this instance, so concurrent subscriptions cannot
            // drop a handler from the multicast delegate.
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
        /// Created on first call. Every later call returns that same instance.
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
        /// The disposed flag makes this run once; repeated calls do nothing. It unsubscribes,
        /// releases the controller from the manager, then disposes it.
        /// </summary>
        public void Dispose(bool userDisposing)
        {
            if (!disposed)
            {
                // Same license check as in the constructor, so the handler is removed only when it
                // was added.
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

        ~AutoPlayHandler()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        private void OnDiskInserted(object sender, DiskInsertedEventArgs e)
        {
           
            // When the AutoPlay setting is false, no dialog is shown and no page is switched.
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

            switch (type)
            {
                case RemovableItemType.None:
                    return;
                case RemovableItemType.CdDvdRom:
                case RemovableItemType.VCD:
                case RemovableItemType.SVCD:
                    // Only FirstButton counts as acceptance. Any other answer keeps the current
                    // page.
                    if (SkinedMessageBox.ShowPlayDvdDialog(type) == MessageBoxResult.FirstButton)
                    {
                        SwitchToMoviePage(DiskContents.DVD);
                    }
                    break;
                case RemovableItemType.CdDrive:
                    if (SkinedMessageBox.ShowPlayAudioCdDialog() == MessageBoxResult.FirstButton)
                    {
                        SwitchToMusicPage(DiskContents.AUDIO_CD);
                    }
                    break;
                case RemovableItemType.MixedCdDvdRom:
                    // The selector variant follows the main form's current mode.
                    if (IsTenFtFormMode())
                    {
                        mediaTypeSelectorUI = new MediaTypeSelector10ftUI(MediaSourceType.AutoPlay);
                    }
                    else
                    {
                        mediaTypeSelectorUI = new MediaTypeSelector2ftUI(MediaSourceType.AutoPlay);
                    }
                    diskContent = e.DiscContent;

                    // A media type is offered only when every bit of its DiskContents flag is set
                    // in the disc's content.
                    mediaTypeSelectorUI.EnabledMusic = ((diskContent & DiskContents.AUDIO) == DiskContents.AUDIO);
                    mediaTypeSelectorUI.EnabledMovie = ((diskContent & DiskContents.MOVIES) == DiskContents.MOVIES);
                    mediaTypeSelectorUI.EnabledPhoto = ((diskContent & DiskContents.PHOTOS) == DiskContents.PHOTOS);

                    PmcForm.MainForm.FloatingContainerManager
                        .ShowModalContainer(mediaTypeSelectorUI, TitlebarType.Library);

                    // Cancel switches nothing. SelectedMedia values other than the three below
                    // also switch nothing.
                    if (mediaTypeSelectorUI.DialogResult != System.Windows.Forms.DialogResult.Cancel)
                    {
                        switch (mediaTypeSelectorUI.SelectedMedia)
                        {
                            case SupportedMediaForBrowse.MOVIES:
                                SwitchToMoviePage(DiskContents.MOVIES);
                                break;
                            case SupportedMediaForBrowse.MUSIC:
                                SwitchToMusicPage(DiskContents.AUDIO);
                                break;
                            case SupportedMediaForBrowse.PHOTOS:
                                SwitchToPhotoPage(DiskContents.PHOTOS);
                                break;
                        }
                    }
                    break;
            }
            // Reached for every non-None type, whether or not the user accepted.
            controller.ReleaseSubControllers();
        }

        private void SwitchToMusicPage(DiskContents aDiskContent)
        {
            // Only AUDIO_CD and AUDIO lead to a switch. Other values are ignored without notice.
            switch (aDiskContent)
            {
                case DiskContents.AUDIO_CD:
                case DiskContents.AUDIO:
                    // 10ft mode uses the autoplay action, while 2ft uses the plain page action.
                    InvokeSwitchToEvent(aDiskContent, IsTenFtFormMode() ? MappedAction.ACTION_AUTOPLAY_MUSIC_10FT : MappedAction.ACTION_MUSIC_2FT);
                    break;
            }
        }

        private void SwitchToPhotoPage(DiskContents aDiskContent)
        {
            if (aDiskContent != DiskContents.PHOTOS)
            {
                return;
            }
            InvokeSwitchToEvent(aDiskContent, IsTenFtFormMode() ? MappedAction.ACTION_AUTOPLAY_PHOTO_10FT : MappedAction.ACTION_PHOTO_2FT);
        }

        private void SwitchToMoviePage(DiskContents aDiskContent)
        {
            switch (aDiskContent)
            {
                case DiskContents.DVD:
                case DiskContents.MOVIES:
                    InvokeSwitchToEvent(aDiskContent, IsTenFtFormMode() ? MappedAction.ACTION_AUTOPLAY_MOVIE_10FT : MappedAction.ACTION_MOVIE_2FT);
                    break;
            }
        }

        private void InvokeSwitchToEvent(DiskContents aDiskContent, String anActionString)
        {
            // The event fires only after the controller loads a playlist for this content. A
            // failed load leaves the page unchanged.
            if (!controller.LoadPlaylist(aDiskContent))
            {
                return;
            }

            // if anyone registred
            if (switchToHandlers != null)
            {
                // Handlers run synchronously on the thread that raised DiskInserted.
                switchToHandlers.Invoke(this, new MappedActionEventArgs(anActionString));
            }
        }

        private bool IsTenFtFormMode()
        {
            return (PmcForm.MainForm.Mode == FormMode.TenFt);
        }

        private DiskInsertedController controller;
        private bool disposed = false;
        private static AutoPlayHandler theInstance = null;
    }
}
