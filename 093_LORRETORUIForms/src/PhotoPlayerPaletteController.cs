/*
 * Adapts the shared media palette controller to photos. It reports a photo-specific failure
 * string, uses a jump-back interval of 10 and turns fast backward and item-position updates into
 * no-ops. While playing, it disables the jump, item and list controls on the palette and context
 * menu. On stop it re-enables the item and list controls. Next, previous and playlist requests are
 * ignored while the photo-music controller reports a slide show.
 */
using System.Windows.Forms;
using LORRETOR.UI.Controls;
using LORRETOR.UI.Forms;
using LORRETOR.Typedefs;
using BraviVia.Translation;
using LORRETOR.UI.Palettes;
using LORRETOR.UI.FX;
using LORRETOR.UI.Docking;
using LORRETOR.Controller.Media;
using LORRETOR.Controller;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Tv;
// using LORRETOR.Controller.Tv.Overlays; (no such namespace)
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Settings;

namespace LORRETOR.UI.Forms
{
  public class PhotoPlayerPaletteController : MediaPlayerPaletteController 
  {
    public PhotoPlayerPaletteController(
      MediaPlayerController aPlayerController,
      MediaSettingsController aSettingsController) : base(aPlayerController,
        aSettingsController)
    {}

    protected override string FailedToPlayItemString
    {
      get
      {
        return "ERR_FAILED_TO_PLAY_PHOTO";
      }
    }

    protected override void JumpBegin()
    {
      base.JumpBegin();
      // The playlist refresh with 0 happens only after the base jump has run.
      this.PlayerController.Playlist.RefreshList(0);
    }

    protected override MediaOsdContainer CreateOsdContainer()
    {
      return new PhotoOsdContainer();
    }

    /// <summary>
    /// This hides the base property with a recast, and the 'as' yields null instead of throwing
    /// when the base holds a different controller type.
    /// </summary>
    protected PhotoMusicPlayerController PlayerController
    {
      get
      {
        return base.PlayerController as PhotoMusicPlayerController;
      }
    }

    protected override int GetJumpBackwardInterval()
    {
      return 10;
    }

    protected override void FastBackward()
    {}

    protected override void OnItemPositionChanged()
    {}

    protected override void OnControllerFastForwarding()
    {
      base.OnControllerFastForwarding();
      // Only the jump buttons are switched off while fast forwarding; item buttons keep their
      // state.
      this.PlayerPalette.EnabledJumpForwardButton = false;
      this.PlayerPalette.EnabledJumpBackButton = false;
    }

    protected override void OnControllerPlaying()
    {
      base.OnControllerPlaying();
      this.PlayerPalette.EnabledJumpForwardButton = false;
      this.PlayerPalette.EnabledJumpBackButton = false;
      this.PlayerPalette.EnabledPreviousItemButton = false;
      this.PlayerPalette.EnabledNextItemButton = false;
      this.PlayerPalette.EnabledCurrentItemButton = false;

      this.ContextMenu.EnablePrevious = false;
      this.ContextMenu.EnableNext = false;
      // The list entry is touched only when the context menu is a ContextMenu2ft; other menu types
      // skip this step.
      BraviVia.PMC.UI.Forms.ContextMenu2ft lContextMenu2ft = this.ContextMenu as BraviVia.PMC.UI.Forms.ContextMenu2ft;
      if (lContextMenu2ft != null)
      {
        lContextMenu2ft.EnableList = false;
      }
    }

    protected override void OnControllerStopped()
    {
      base.OnControllerStopped();
      // With no palette the method returns before the palette or context menu is touched. The jump
      // buttons disabled during playing are not re-enabled here.
      if (this.PlayerPalette == null) return;
      this.PlayerPalette.EnabledPreviousItemButton = true;
      this.PlayerPalette.EnabledNextItemButton = true;
      this.PlayerPalette.EnabledCurrentItemButton = true;

      this.ContextMenu.EnablePrevious = true;
      this.ContextMenu.EnableNext = true;
      BraviVia.PMC.UI.Forms.ContextMenu2ft lContextMenu2ft = this.ContextMenu as BraviVia.PMC.UI.Forms.ContextMenu2ft;
      if (lContextMenu2ft != null)
      {
        lContextMenu2ft.EnableList = true;
      }
    }

    protected override void NextItem()
    {
      // During a slide show, manual stepping is dropped without calling the base.
      if (this.PlayerController.IsSlideShow)
      {
        return;
      }
      base.NextItem();
    }

    protected override void PreviousItem()
    {
      if (this.PlayerController.IsSlideShow)
      {
        return;
      }
      base.PreviousItem();
    }

    protected override void ShowPlaylist()
    {
      // The playlist is not shown during a slide show, which matches the list entry being disabled
      // while playing.
      if (this.PlayerController.IsSlideShow)
      {
        return;
      }
      base.ShowPlaylist();
    }
  }
}
