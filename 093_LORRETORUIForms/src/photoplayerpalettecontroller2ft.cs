/*
 * Photo palette controller for the 2-foot UI that adds next, previous and show-playlist actions.
 * These are reachable from the palette buttons, the shared context menu and mapped keys, and all
 * three routes call the same handlers. Every Initialize method has an Uninitialize counterpart
 * that removes the same handlers. During playback the actions are disabled, and they are
 * re-enabled when playback stops.
 */
using System;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Photo;

namespace LORRETOR.UI.Forms
{
    public class PhotoPlayerPaletteController2ft : PhotoPlayerPaletteController
    {
        public PhotoPlayerPaletteController2ft(MediaPlayerController aController)
            : base(aController)
        {
            // Tells the player controller to play a single item after a slideshow stops.
            this.ThePlayerController.PlaySingleAfterSlideStop = true;
        }

        #region PhotoPlayerPaletteController Members
        /// <summary>
        /// The base gets the key first, and the key is skipped if the base handled it. Handled is
        /// set true only for the three keys below, so other keys stay available to later handlers.
        /// </summary>
        public override void HandleKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.HandleKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            bool isKeyPressed = true;
            if (MappedKey.NEXT_TITLE.IsEqual(e))
            {
                // The handlers ignore both arguments, so null is passed.
                OnPaletteNextItem(null, null);
            }
            else if (MappedKey.PREVIOUS_TITLE.IsEqual(e))
            {
                OnPalettePreviousItem(null, null);
            }
            else if (MappedKey.PLAYLIST.IsEqual(e))
            {
                OnCurrentItem(null, null);
            }
            else
            {
                isKeyPressed = false;
            }

            e.Handled = isKeyPressed;
        }
        #endregion

        #region Component methods
        protected override void InitializePlayerPalette()
        {
            base.InitializePlayerPalette();

            //init events
            ThePlayerPalette.NextItem += new EventHandler(OnPaletteNextItem);
            ThePlayerPalette.PreviousItem += new EventHandler(OnPalettePreviousItem);
            ThePlayerPalette.CurrentItem += new EventHandler(OnCurrentItem);
        }

        /// <summary>
        /// With no palette there is nothing to unhook, and the base cleanup is skipped as well.
        /// </summary>
        protected override void UninitializePlayerPalette()
        {
            if (null == ThePlayerPalette)
            {
                return;
            }
            // A new delegate for the same method and instance compares equal to the one added, so
            // this removes the earlier subscription.
            ThePlayerPalette.NextItem -= new EventHandler(OnPaletteNextItem);
            ThePlayerPalette.PreviousItem -= new EventHandler(OnPalettePreviousItem);
            ThePlayerPalette.CurrentItem -= new EventHandler(OnCurrentItem);

            base.UninitializePlayerPalette();
        }

        protected override void InitializeContextMenu()
        {
            base.InitializeContextMenu();

            DefaultContextMenuManager aManager = DefaultContextMenuManager.GetInstance();
            aManager.Next += new EventHandler(OnPaletteNextItem);
            aManager.Previous += new EventHandler(OnPalettePreviousItem);
            aManager.ShowPlaylist += new EventHandler(OnCurrentItem);
        }

        /// <summary>
        /// The manager is a shared instance that outlives this controller, so without unsubscribing
        /// it would keep calling these handlers and keep the controller referenced.
        /// </summary>
        protected override void UninitializeContextMenu()
        {
            DefaultContextMenuManager aManager = DefaultContextMenuManager.GetInstance();
            aManager.Next -= new EventHandler(OnPaletteNextItem);
            aManager.Previous -= new EventHandler(OnPalettePreviousItem);
            aManager.ShowPlaylist -= new EventHandler(OnCurrentItem);

            base.UninitializeContextMenu();
        }

        /// <summary>
        /// While playing, the previous, next and playlist actions are disabled on both the palette
        /// and the context menu.
        /// </summary>
        protected override void OnControllerPlaying()
        {
            base.OnControllerPlaying();

            ThePlayerPalette.EnabledPreviousItemButton = false;
            ThePlayerPalette.EnabledNextItemButton = false;
            ThePlayerPalette.EnabledCurrentItemButton = false;

            //context menu
            DefaultContextMenuManager aManager = DefaultContextMenuManager.GetInstance();
            aManager.SetPreviousEnabledState(false);
            aManager.SetNextEnabledState(false);
            aManager.SetListEnabledState(false);
        }

        protected override void OnControllerStopped()
        {
            base.OnControllerStopped();

            ThePlayerPalette.EnabledPreviousItemButton = true;
            ThePlayerPalette.EnabledNextItemButton = true;
            ThePlayerPalette.EnabledCurrentItemButton = true;            

            //context menu
            DefaultContextMenuManager aManager = DefaultContextMenuManager.GetInstance();
            aManager.SetPreviousEnabledState(true);
            aManager.SetNextEnabledState(true);
            aManager.SetListEnabledState(true);
        }

        /// <summary>
        /// Replaces the base behaviour: it only stops the Playback object, and does nothing when
        /// there is none.
        /// </summary>
        protected override void StopPlaying()
        {
            if (null == this.ThePlayerController.Playback)
            {
                return;
            }

            this.ThePlayerController.Playback.StopPlaying();
        }
        #endregion

        #region Events handling

        private void OnPaletteNextItem(object sender, EventArgs e)
        {
            this.ThePlayerController.Playlist.NextItem();
        }

        private void OnPalettePreviousItem(object sender, EventArgs e)
        {
            this.ThePlayerController.Playlist.PreviousItem();
        }

        /// <summary>
        /// Opens the playlist browser as a popup over the main form. It is skipped during a
        /// slideshow or when there is no playlist.
        /// </summary>
        private void OnCurrentItem(object sender, EventArgs e)
        {
            if (this.ThePlayerController.IsSlideShow)
            {
                return; //not allowed when slideshow is active - does not make sence
            }

            if (null == this.ThePlayerController.Playlist)
            {
                return;
            }

            PmcForm.MainForm.FloatingContainerManager.ShowAsPopup(new PlaylistBrowser2ftUI(this.ThePlayerController.Playlist));
        }
        #endregion
    }
}
