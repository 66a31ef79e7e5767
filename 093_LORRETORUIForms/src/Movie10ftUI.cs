/*
 * Builds the movie section's menu by registering six mapped actions with the base class. Each one
 * pairs a name string, a digit string and a click handler. Every handler fetches one movie
 * collection from MovieController and passes it, with the sender, to the inherited BrowseFolder.
 * The CD/DVD handler first checks for an inserted disc.
 */
using System;
using System.Windows.Forms;

using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Browser;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
public class Movie10ftUI : Media10ftUI
{
	public Movie10ftUI()
	{
		// this call is required by the Windows Form designer.
		InitializeComponent();
		
		// Registration order matches the digits "1" through "6". What AddAction does with the name
		// and digit strings is up to the base class.
		AddAction(MappedAction.ACTION_NEW_MOVIES, "NEW_MOVIES", "1", new EventHandler(OnClickNewMovies));
		AddAction(MappedAction.ACTION_GENRE, "GENRE", "2", new EventHandler(OnClickGenre));
		AddAction(MappedAction.ACTION_PLAYLIST, "PLAYLISTS", "3", new EventHandler(OnClickPlaylist));
		AddAction(MappedAction.ACTION_ALL_MOVIES, "ALL_MOVIES", "4", new EventHandler(OnClickAllMovies));
		AddAction(MappedAction.ACTION_BROWSE, "BROWSE", "5", new EventHandler(OnClickBrowse));
		AddAction(MappedAction.ACTION_CDDVD, "CD_DVD", "6", new EventHandler(OnClickCdDvd));
	}

	private void InitializeComponent()
	{
	}

	#region Button Event Handler

	private void OnClickNewMovies(object sender, EventArgs e)
	{
		BrowseFolder(sender, MovieController.GetNewMovies());
	}

	private void OnClickPlaylist(object sender, EventArgs e)
	{
		BrowseFolder(sender, MovieController.GetAllMoviePlaylists());
	}
	
	private void OnClickGenre(object sender, EventArgs e)
	{
		BrowseFolder(sender, MovieController.GetAllMovieGenres());
	}

	private void OnClickAllMovies(object sender, EventArgs e)
	{
		BrowseFolder(sender, MovieController.GetAllMovies());
	}
	
	private void OnClickCdDvd(object sender, EventArgs e)
	{
		// With no disc present, a warning dialog is shown over GetPanel() and the handler returns.
		// The removable-items snapshot is taken only after the check passes.
		if (!LogicalDrive.IsCdInserted())
		{
			SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("WARN_CD_NOT_AVAILABLE"), MessageBoxIconType.Warning);
			return;
		}
		
		BrowseFolder(sender, MovieController.GetSnapshotOfRemovableItems());
	}
	
	private void OnClickBrowse(object sender, EventArgs e)
	{
		BrowseFolder(sender, MovieController.GetMyMovies());
	}
	
	#endregion
}
}
