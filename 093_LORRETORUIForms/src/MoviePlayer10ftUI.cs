/*
 * Adapts the generic MediaPlayer10ftUI to movies. It supplies the skin name, the palette, settings
 * and player controllers, the picon type and the file filter. It also connects the movie player
 * controller's wrong-region and bookmark events to skinned dialogs. Handlers are attached after
 * the base initialization and detached before the base teardown. PlayMedia fills the player's
 * playlist from the browser and keeps the browser selection on the item that starts playing.
 * StopPressed gates the switch to PiP mode behind a flag on the movie palette controller.
 */
using LORRETOR.Typedefs;
using System;
using System.Windows.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Movie;

using LORRETOR.Controller.Settings;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{

public class MoviePlayer10ftUI : MediaPlayer10ftUI
{
	/// <summary>
	/// Name of the XmlSkin.
	/// </summary>
	readonly private string SKIN_NAME = "MovieBrowser10ftUI";

	public MoviePlayer10ftUI()
	{
		InitializeComponent();
	}

	#region MediaPlayer10ftUI bridging implementation

	protected override string GetSkinName()
	{
		return SKIN_NAME;
	}

	protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(
			MediaPlayerController aMediaPlayerController)
	{
		return new MoviePlayerPaletteController(aMediaPlayerController);
	}

	protected override MediaSettingsController CreateMediaSettingsController()
	{
		return ControllerManager.GetInstance().CreateMovieSettingsController();
	}

	protected override MediaPlayerController CreateMediaPlayerController()
	{
		return ControllerManager.GetInstance().CreateMoviePlayerController();
	}

	protected override PiconType GetPiconType()
	{
		return PiconType.Movie;
	}

	protected override IFilterItem GetFilterType()
	{
		return FileExtensionFilter.GetMovieFilter();
	}

	protected override void InitializeMediaPlayerController()
	{
		base.InitializeMediaPlayerController();
		
		// The cast relies on CreateMediaPlayerController returning a MoviePlayerController.
		MoviePlayerController movieController = (MoviePlayerController) TheMediaPlayerController;
		movieController.WrongDvdRegionCode += new WrongDvdRegionCodeEventHandler(OnControllerWrongDvdRegionCode);
		movieController.BookmarkFound += new BookmarkFoundHandler(OnControllerBookmarkFound);
	}

	protected override void UninitializeMediaPlayerController()
	{
		// The null check lets teardown run even when no player controller exists. Removing a newly
		// built delegate works because C# delegates compare equal by target and method.
		if (TheMediaPlayerController != null)
		{
			MoviePlayerController movieController = (MoviePlayerController) TheMediaPlayerController;
			movieController.WrongDvdRegionCode -= new WrongDvdRegionCodeEventHandler(OnControllerWrongDvdRegionCode);
			movieController.BookmarkFound -= new BookmarkFoundHandler(OnControllerBookmarkFound);
		}
		
		base.UninitializeMediaPlayerController();
	}

	#endregion

	#region MediaPlayer10ftUI overridden methods

	protected override string FailedToPlayItemString
	{
		get { return "ERR_FAILED_TO_PLAY_MOVIE"; }
	}

	protected override bool PlayMedia(bool playActionChoosed)
	{
		// The base result is not used; this override returns its own outcome.
		base.PlayMedia(playActionChoosed);
		try
		{
			// An empty result surfaces as EmptyPlaylistException, which the handler below turns
			// into a user message.
			TheMediaBrowserController.FillPlaylist(TheMediaPlayerController.Playlist);

			BrowserController browserController = (BrowserController) TheMediaBrowserController;
			// The selection is moved only for playable items or the parent-folder link. It is set
			// to the playlist's current item, so the browser highlights what actually plays.
			if (browserController.SelectedItem.IsPlayable || browserController.SelectedItem is LinkToParentFolder)
			{
				if (!browserController.SelectedItem.Equals(TheMediaPlayerController.Playlist.CurrentItem))
					browserController.SelectedItem = TheMediaPlayerController.Playlist.CurrentItem;
			}

			return true;
		}
		catch (EmptyPlaylistException)
		{
			SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_NO_MOVIES_TO_BE_PLAYED_FOUND"), MessageBoxIconType.Exclamation);
		}
		catch (Exception exc)
		{
			BraviVia.QUASL.PTrace.DERR("Error while starting media playing. Exception=" + exc);
		}
		// Reached only after one of the two catch blocks, so callers see false when playback did
		// not start.
		return false;
	}

	#endregion

	/// <summary>
	/// Handle key input.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected override void HandleKeyDown(object sender, KeyEventArgs e)
	{
		(TheMediaPaletteController as MoviePlayerPaletteController).IsPipFullWindowed = MediaTopology.IsPipFullWindowed();
		
		// The palette's full-window flag is refreshed from MediaTopology just before this, so base
		// key handling sees the current layout.
		base.HandleKeyDown(sender, e);
	}

	/// <summary>
	/// <para>
	/// This method is called when the stop action is selected.
	/// This method overrides the ancestor class method so the 
	/// movie player properly responds to a stop action.
	/// </para>
	/// </summary>
	protected override void StopPressed()
	{
		MoviePlayerPaletteController movieController = TheMediaPaletteController as MoviePlayerPaletteController;

		// While the flag is false, a stop press only sets it and returns. The next stop press
		// switches to PiP mode and then runs the base stop.
		if (!movieController.AllowSwitchingToPipMode)
		{
			movieController.AllowSwitchingToPipMode = true;

			return;
		}

		MediaTopology.SwitchToPipMode();

		base.StopPressed();
	}

	/// <summary>
	/// The region numbers are not shown to the user. The check below skips the dialog when a
	/// skinned message box is already open, so repeated events do not stack dialogs.
	/// </summary>
	private void OnControllerWrongDvdRegionCode(int aDiscRegion, int aSystemRegion, int aMode)
	{
		if (SkinedMessageBox.IsShown)
			return;

		SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("ERR_WRONG_DVD_REGION_CODE"), MessageBoxIconType.Exclamation);
	}

	private bool OnControllerBookmarkFound()
	{
		// Returns true only when the first button is chosen; any other dialog result returns false
		// to the controller.
		if (MessageBoxResult.FirstButton != SkinedMessageBox.ShowYesNoDialog(
			GetPanel(), LanguageManager.GetInstance().GetString("DVD_HAS_BOOKMARK"), MessageBoxIconType.Warning))
			return false;

		return true;
	}

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
	}
}
}
