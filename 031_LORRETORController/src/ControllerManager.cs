#region Using directives

using System;
using System.Collections;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Music;
using Log	= LORRETOR.Logging;
using Player = LORRETOR.Controller.Media;
using Photo = LORRETOR.Controller.Photo;
using Music = LORRETOR.Controller.Music;
using Tv = LORRETOR.Controller.Tv;
using Settings = LORRETOR.Controller.Settings;
using Browser=LORRETOR.Controller.Browser;
using Radio=LORRETOR.Controller.Radio;

#endregion

namespace LORRETOR.Controller
{
	/// <summary>
	/// The manager for the controllers.
	/// </summary>
	public class ControllerManager
	{
		/// <summary>
		/// Keyed by the controller type's FullName; each entry holds one shared controller and how
		/// many callers currently hold it.
		/// </summary>
		private Hashtable controllerTable;

		private static ControllerManager theInstance = null;
		/// <summary>
		/// Private so that GetInstance is the only way to obtain the manager.
		/// </summary>
		private ControllerManager()
		{
			this.controllerTable = new Hashtable();
		}

		/// <summary>
		/// Get the controller manager.
		/// </summary>
		public static ControllerManager GetInstance()
		{
			// Lazy creation without a lock, so the first call is expected from one thread.
			if (theInstance == null)
			{
				theInstance = new ControllerManager();
			}
			return theInstance;
		}

		/// <summary>
		/// Release the controller.
		/// </summary>
		public void ReleaseController(Type aControllerType)
		{
			// Releasing a type that was never created, or was already fully released, is ignored
			// further down.
			if (aControllerType == null)
			{
				throw new ArgumentNullException("aControllerType");
			}
			DecrementControllerReferences(aControllerType);
		}

		/// <summary>
		/// Get the number of the controller references.
		/// </summary>
		public int GetReferences(Type aControllerType)
		{
			// Throws NullReferenceException for a null type, unlike ReleaseController; an unknown
			// type counts as 0 references.
			ControllerReferences aControllerRefs = this.controllerTable[aControllerType.FullName] as ControllerReferences;
			if (aControllerRefs == null)
			{
				return 0;
			}

			return aControllerRefs.ReferenceCount;
		}
		/// <summary>
		/// Create the browser controller.
		/// </summary>
		public Browser.BrowserController CreateBrowserController()
		{
			return this.CreateController(typeof(Browser.BrowserController)) as Browser.BrowserController;
		}

		/// <summary>
		/// Create the disk inserted controller.
		/// </summary>
		public AutoPlay.DiskInsertedController CreateDiskInsertedController()
		{
			return this.CreateController(typeof(AutoPlay.DiskInsertedController)) as AutoPlay.DiskInsertedController;
		}

		/// <summary>
		/// Create the media browser controller.
		/// </summary>
		public Player.MediaBrowserController CreateMediaBrowserController()
		{
			return this.CreateController(typeof(Player.MediaBrowserController)) as Player.MediaBrowserController;
		}

		/// <summary>
		/// Create the guide channel browser controller.
		/// </summary>
		public Tv.GuideChannelBrowserController CreateGuideChannelBrowserController()
		{
			return this.CreateController(typeof(Tv.GuideChannelBrowserController)) as Tv.GuideChannelBrowserController;
		}

		/// <summary>
		/// Create the scheduled recording browser controller.
		/// </summary>
		public Tv.ScheduledRecordingBrowserController CreateSchdeuledRecordingBrowserController()
		{
			return this.CreateController(typeof(Tv.ScheduledRecordingBrowserController)) as Tv.ScheduledRecordingBrowserController;
		}
		/// <summary>
		/// Create the channel browser controller.
		/// </summary>
		public ChannelPlayer.ChannelBrowserController CreateChannelBrowserController()
		{
			return this.CreateController(typeof(ChannelPlayer.ChannelBrowserController)) as ChannelPlayer.ChannelBrowserController;
		}

		/// <summary>
		/// Create the tv controller.
		/// </summary>
		public Tv.TvController CreateTvController()
		{
			return this.CreateController(typeof(Tv.TvController)) as Tv.TvController;
		}

		/// <summary>
		/// Create the radio controller.
		/// </summary>
		public Radio.RadioController CreateRadioController()
		{
			return this.CreateController(typeof(Radio.RadioController)) as Radio.RadioController;
		}

		/// <summary>
		/// Create the recording controller.
		/// </summary>
		public ChannelPlayer.RecordingController CreateRecordingController()
		{
			return this.CreateController(typeof(ChannelPlayer.RecordingController)) as ChannelPlayer.RecordingController;
		}

		/// <summary>
		/// Create the schedule recording controller.
		/// </summary>
		public Tv.ScheduledRecordingController CreateScheduledRecordingController()
		{
			return this.CreateController(typeof(Tv.ScheduledRecordingController)) as Tv.ScheduledRecordingController;
		}

		/// <summary>
		/// Create the tv channel browser controller.
		/// </summary>
		public Tv.TvChannelBrowserController CreateTvChannelBrowserController()
		{
			return this.CreateController(typeof(Tv.TvChannelBrowserController)) as Tv.TvChannelBrowserController;
		}

		/// <summary>
		/// Create the radio channel browser controller.
		/// </summary>
		public Radio.RadioChannelBrowserController CreateRadioChannelBrowserController()
		{
			return this.CreateController(typeof(Radio.RadioChannelBrowserController)) as Radio.RadioChannelBrowserController;
		}

		/// <summary>
		/// Create the epg controller.
		/// </summary>
		public ChannelPlayer.EpgController CreateEPGController()
		{
			return this.CreateController(typeof(ChannelPlayer.EpgController)) as ChannelPlayer.EpgController;
		}

		/// <summary>
		/// Create the movie player controller.
		/// </summary>
		public MoviePlayerController CreateMoviePlayerController()
		{
			return this.CreateController(typeof(MoviePlayerController)) as MoviePlayerController;
		}

		/// <summary>
		/// Create the music player controller.
		/// </summary>
		public MusicPlayerController CreateMusicController()
		{
			return this.CreateController(typeof(MusicPlayerController)) as MusicPlayerController;
		}

		/// <summary>
		/// Create the photo player controller.
		/// </summary>
		public Photo.PhotoPlayerController CreatePhotoController()
		{
			return this.CreateController(typeof(Photo.PhotoPlayerController)) as Photo.PhotoPlayerController;
		}

		/// <summary>
		/// Create the photo music player controller.
		/// </summary>
		public PhotoMusicPlayerController CreatePhotoMusicController()
		{
			return this.CreateController(typeof(PhotoMusicPlayerController)) as PhotoMusicPlayerController;
		}

		/// <summary>
		/// Create the music movie player controller.
		/// </summary>
		public MusicMoviePlayerController CreateMusicMovieController()
		{
			return this.CreateController(typeof(MusicMoviePlayerController)) as MusicMoviePlayerController;
		}

		/// <summary>
		/// Create the music settings controller.
		/// </summary>
		public Settings.MusicSettingsController CreateMusicSettingsController()
		{
			return this.CreateController(typeof(Settings.MusicSettingsController)) as Settings.MusicSettingsController;
		}

		/// <summary>
		/// Create the general settings controller.
		/// </summary>
		public Settings.GeneralSettingsController CreateGeneralSettingsController()
		{
			return this.CreateController(typeof(Settings.GeneralSettingsController)) as Settings.GeneralSettingsController;
		}

		/// <summary>
		/// Create the photo settings controller.
		/// </summary>
		public Settings.PhotoSettingsController CreatePhotoSettingsController()
		{
			return this.CreateController(typeof(Settings.PhotoSettingsController)) as Settings.PhotoSettingsController;
		}

		/// <summary>
		/// Create the tv settings controller.
		/// </summary>
		public Settings.TvSettingsController CreateTvSettingsController()
		{
			return this.CreateController(typeof(Settings.TvSettingsController)) as Settings.TvSettingsController;
		}

		/// <summary>
		/// Create the capture settings controller.
		/// </summary>
		public Settings.CaptureSettingsController CreateCaptureSettingsController()
		{
			return this.CreateController(typeof(Settings.CaptureSettingsController)) as Settings.CaptureSettingsController;
		}

		/// <summary>
		/// Create the movie settings controller.
		/// </summary>
		public Settings.MovieSettingsController CreateMovieSettingsController()
		{
			return this.CreateController(typeof(Settings.MovieSettingsController)) as Settings.MovieSettingsController;
		}

		/// <summary>
		/// Returns null when no caller currently holds a controller of this type.
		/// </summary>
		private BaseController GetController(Type aControllerType)
		{
			if (aControllerType == null)
			{
				throw new ArgumentNullException("aControllerType");
			}
			
			ControllerReferences aControllerRefs = this.controllerTable[aControllerType.FullName] as ControllerReferences;
			if (aControllerRefs == null) 
			{
				return null;
			}
			return aControllerRefs.Controller;
		}

		/// <summary>
		/// Every call adds a reference, even when an existing instance is returned, so each Create
		/// call must be matched by one ReleaseController with the same type. The type needs a
		/// public parameterless constructor and must derive from BaseController, or the cast fails.
		/// </summary>
		private BaseController CreateController(Type aControllerType)
		{
			BaseController theController = this.GetController(aControllerType);
			if (theController == null)
			{
				theController = (BaseController)Activator.CreateInstance(aControllerType);
			}
			// Incremented after creation, so a constructor that throws leaves no table entry
			// behind.
			this.IncrementControllerReferences(aControllerType, theController);
			return theController;
		}

		private void IncrementControllerReferences(Type aControllerType, BaseController aController)
		{
			// The table entry is created on the first reference; later calls find it and only bump
			// the count.
			ControllerReferences aControllerRef = (ControllerReferences)this.controllerTable[aControllerType.FullName];
			if (aControllerRef == null)
			{
				aControllerRef = new ControllerReferences(aController);
				this.controllerTable[aControllerType.FullName] = aControllerRef;
			}
			// Two Create calls followed by one Release leave the count at 1, so the controller
			// stays alive.
			aControllerRef.ReferenceCount++;

			Log.Logger.GetLogger().Debug(String.Format("{0}:({2}) + {1}", this.controllerTable.Count, aControllerType.FullName, aControllerRef.ReferenceCount));
		}

		private void DecrementControllerReferences(Type aControllerType)
		{
			// No entry means nothing is held, so extra releases do nothing and the count never
			// goes below 0 in the table.
			ControllerReferences aControllerRef = this.controllerTable[aControllerType.FullName] as ControllerReferences;
			if (aControllerRef == null)
			{
				return;
			}

			aControllerRef.ReferenceCount--;

			Log.Logger.GetLogger().Debug(String.Format("{0}:({2}) - {1}", this.controllerTable.Count, aControllerType.FullName, aControllerRef.ReferenceCount));

			// The entry is removed before Dispose, so a Create during or after disposal builds a
			// fresh controller instead of reusing the disposed one.
			if (aControllerRef.ReferenceCount <= 0)
			{
				this.controllerTable.Remove(aControllerType.FullName);
				if (aControllerRef.Controller != null)
				{
					aControllerRef.Controller.Dispose();
				}
			}
		}

		/// <summary>
		/// Controller is fixed for the entry's lifetime; only the count changes.
		/// </summary>
		private class ControllerReferences
		{
			public readonly BaseController Controller;
			public int ReferenceCount = 0;

			public ControllerReferences(BaseController aController)
			{
				this.Controller = aController;
			}
		}
	}
}
