/*
 * Movie player form that fills the media player base's hooks with movie-specific parts: a skin
 * name, a settings controller and a player controller from the controller manager, a movie palette
 * controller, no picon, and a movie file filter. PlayMedia stops any running playback, fills the
 * player's playlist from the browser, and realigns the browser selection with the playlist before
 * activating the main form. Key presses refresh the palette's overlay flag before the base handles
 * them, and stop presses pass through the palette's preview-switch flag first.
 */
using System;
using System.Windows.Forms;
using LORRETOR.Controller;
using LORRETOR.UI.Forms;
using LORRETOR.UI.Docking;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms.TenFt;
using LORRETOR.UI.Palettes;
using BraviVia.Translation;
using LORRETOR.Controller.Photo;

namespace LORRETOR.UI.Forms.TenFt
{
  public class MoviePlayer10ftUI : MediaPlayer10ftUI
  {
    readonly string SKIN_NAME = "MovieBrowser10ftUI";

    public MoviePlayer10ftUI()
      : base()
    {
      InitializeComponent();
    }

    /// <inheritdoc/>
    protected override string GetSkinName()
    {
      return SKIN_NAME;
    }

    /// <inheritdoc/>
    protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController)
    {
      // Built from the two controllers the base passes in; the PaletteController property below
      // casts back to this type.
      return new MoviePlayerPaletteController(aMediaPlayerController, aMediaSettingsController);
    }

    /// <inheritdoc/>
    protected override MediaSettingsController CreateMediaSettingsController()
    {
      return ControllerManager.GetInstance().CreateMovieSettingsController();
    }

    /// <inheritdoc/>
    protected override MediaPlayerController CreateMediaPlayerController()
    {
      return ControllerManager.GetInstance().CreateMoviePlayerController();
    }

    /// <inheritdoc/>
    protected override PiconType GetPiconType()
    {
      return PiconType.NONE;
    }

    /// <inheritdoc/>
    protected override IFilterItem GetFilterType()
    {
      return FileExtensionFilter.GetMovieFilter();
    }

    /// <inheritdoc/>
    protected override bool PlayMedia(bool playActionChoosed)
    {
      // The base result is dropped; this override returns its own value from the steps below.
      base.PlayMedia(playActionChoosed);
      try
      {
        // Running playback is stopped before the playlist is refilled from the browser.
        if (!PlayerController.Playback.IsStopped)
        {
          base.StopPressed();
        }

        Topology.ReadFullscreenState();

        BrowserController.FillPlaylist(PlayerController.Playlist);
        if (BrowserController.SelectedItem.IsPlayable || BrowserController.SelectedItem is LinkToParentFolder) 
        {
          if (!BrowserController.SelectedItem.Equals(PlayerController.Playlist.CurrentItem))
          {
            // Set Selection form playlist if current file is not the selcted.
            // Explanation: LinkToParentFolder can not be played so we select the 
            // current playable file in that case.
            BrowserController.SelectedItem = PlayerController.Playlist.CurrentItem;
          }
        }
        
        // Reaching this point means no step threw, so only this path returns true.
        PmcForm.MainForm.SetActivated();
        return true;
      }
      catch (EmptyPlaylistException)
      {
        SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_NO_MOVIES_TO_BE_PLAYED_FOUND"), MessageBoxIconType.Information);
      }
      catch (Exception exc)
      {
        // Any other failure is only logged, and the method returns false.
        Logger.GetLogger().Error("Error while starting media playing", exc);
      }
      return false;
    }


    protected override void HandleKeyDown(object sender, KeyEventArgs e)
    {
      // The overlay flag is read from the topology on every key press, before the base handles the
      // key, so the palette sees the current mode.
      PaletteController.IsPlayerInOverlayMode = Topology.IsPlayerInOverlayMode();
      // Check single key mapped action first, and not player controller key handling
      // because if not the Space Key is handled as Play/Pause and not as mapped space key which is "Play first selected"      
      base.HandleKeyDown(sender, e);
    }

    /// <inheritdoc />
    protected override void StopPressed()
    {
      // A stop while preview switching is disallowed only re-enables it: with the flag false, the
      // first press sets it to true and returns, and the second press reaches the base stop.
      if (!PaletteController.AllowSwitchingToPreviewMode)
      {
        PaletteController.AllowSwitchingToPreviewMode = true;
        return;
      }

      base.StopPressed();
    }

    /// <summary>
    /// Typed view of the base palette controller; the as cast yields null if the base holds a
    /// controller of another type.
    /// </summary>
    protected MoviePlayerPaletteController PaletteController
    {
      get
      {
        return base.PaletteController as MoviePlayerPaletteController;
      }
    }

    private void InitializeComponent()
    {
    }
  }
}
