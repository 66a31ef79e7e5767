/*
 * Defines the contract the media controllers drive: a common IPlayer with transport, position,
 * volume, render window and OSD, and three specialisations for audio files and CDs, movies and
 * DVDs, and photos and slide shows. Players report progress and state changes through events
 * rather than return values, and each owns the Control the caller places in its UI; disposing the
 * player releases it, as PhotoPlayer does.
 */
using System;
using System.Windows.Forms;

namespace LORRETOR.DSPC.Facade
{
	/// <summary>
	/// What every player of the facade offers to the media controllers: transport, position,
	/// volume, the render window and its OSD manager.
	/// </summary>
	public interface IPlayer : IDisposable
	{
		event EventHandler PositionChanged;
		event EventHandler FileCompleted;
		event EventHandler DiskEjected;
		/// <summary>
		/// Carries the new ratio as a double; PhotoPlayer sends image width divided by height.
		/// </summary>
		event DoubleHandler AspectRatioChanged;

		PlaybackState2 PlaybackState { get; }
		double Position { get; set; }
		double Duration { get; }
		bool Mute { get; set; }
		int Volume { get; set; }
		bool Paused { get; set; }
		bool IsPlaying { get; }
		double FastSpeed { get; set; }
		Control Control { get; }
		/// <summary>
		/// Write-only, and a player may ignore it, as PhotoPlayer's empty setter does.
		/// </summary>
		double AspectRatio { set; }
		IOsdManager OsdManager { get; }

		void Stop();
	}

	/// <summary>
	/// Music files and audio-CD tracks.
	/// </summary>
	public interface IAudioPlayer : IPlayer
	{
		event EventHandler CurrentTrackChanged;

		int CurrentTrack { get; set; }
		int TracksCount { get; }
		bool IsAudioCD { get; }

		void Play(string fullPath);
		void PlayCD(string drivePath, int startTrack);
		void DontFireCurrentTrackChangedEvent();
	}

	/// <summary>
	/// Movie files and DVDs: titles, chapters, menus, streams and bookmarks.
	/// </summary>
	public interface IMoviePlayer : IPlayer
	{
		event EventHandler CurrentDvdDomainChanged;
		event EventHandler CurrentDvdTitleChanged;
		event EventHandler CurrentDvdChapterChanged;
		event BookmarkFoundHandler BookmarkFound;

		bool IsDvd { get; }
		int CurrentTitle { get; set; }
		int CurrentChapter { get; set; }
		DvdAudioStream[] AudioStreams { get; }
		DvdAudioStream CurrentAudioStream { get; set; }
		DvdSubpictureStream[] SubtitlesStream { get; }
		DvdSubpictureStream CurrentSubtitleStream { get; set; }
		int CurrentAngle { get; set; }
		int AnglesCount { get; }
		int DefaultMenuLanguage { get; set; }
		DvdMenuLanguage[] MenuLanguages { get; }

		int GetTitlesCount();
		int GetChaptersCount(int formTitle);
		bool IsMenuActive();
		void ShowMenu(DvdMenus dvdMenu);
		void SelectRelativeButton(DvdNavigation navigation);
		void ChangeDefaultLanguages(int aMenuLCID, int anAudioLCID, int aSubtitleLCID, bool enableSubtitles);
		void Play(string fullPath);
		void PlayDvd(string drivePath, int startTitle, int aSerialNo, string aVolumeLabel);
		void NavigateTo(int aTitle, int aChapter);
		bool Snapshot(string filename);
		void LoadBookmark(string aBookmarkFileName);
		string SaveBookmark();
		string GetDiscToken();
	}

	/// <summary>
	/// Single photos and slide shows.
	/// </summary>
	public interface IPhotoPlayer : IPlayer
	{
		event EventHandler CurrentSlideChanged;
		event EventHandler SlideShowFinished;

		bool IsSlideShow { get; }
		int CurrentSlideIndex { get; }
		SlideTransitionID TransionID { set; }
		SlideFilterID[] Filters { set; }
		double SlideDuration { set; }
		double TransitionDuration { set; }
		DSVideoFormat VideoFormat { set; }

		/// <summary>
		/// Rotation is in degrees; PhotoPlayer turns the image in quarter steps.
		/// </summary>
		void Play(string fullPath, int rotation);
		/// <summary>
		/// fileNames and rotations are parallel by index; PhotoPlayer treats a missing rotation
		/// entry as no turn.
		/// </summary>
		void PlaySlideShow(int startIndex, string[] fileNames, int[] rotations, bool repeat);
	}

	/// <summary>
	/// OSD surface of a player's renderer.
	/// </summary>
	public interface IOsdManager
	{
		event EventHandler OsdObjectChanged;
		/// <summary>
		/// Typed as object, so a consumer casts it to whatever the renderer supplies.
		/// </summary>
		object OsdObject { get; }
		int OsdObjectId { get; }
		double OsdTransparency { set; }
	}
}
