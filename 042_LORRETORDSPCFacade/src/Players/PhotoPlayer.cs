/*
 * Shows photos in a docked PictureBox and drives slide shows with a Windows Forms timer, so each
 * advance runs on the UI thread. Play and PlaySlideShow both stop first, load the first slide
 * through ShowSlide and only then mark the state Playing; OnSlideTimer advances through the same
 * ShowSlide, which swaps and disposes images and raises the slide, position and aspect events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.DSPC.Facade.Adapter;

namespace LORRETOR.DSPC.Facade.Players
{
	/// <summary>
	/// Shows one photo, or steps through a slide show every SlideDuration seconds, in its own
	/// window. Position and Duration count in seconds of the slide show.
	/// </summary>
	internal class PhotoPlayer : IPhotoPlayer
	{
		public event EventHandler PositionChanged;
		public event EventHandler FileCompleted;
		public event EventHandler DiskEjected;
		public event DoubleHandler AspectRatioChanged;
		public event EventHandler CurrentSlideChanged;
		public event EventHandler SlideShowFinished;

		private PictureBox window = new PictureBox();
		private Timer slideTimer = new Timer();
		private NullOsdManager osdManager = new NullOsdManager();
		private PlaybackState2 playbackState = PlaybackState2.Stopped;
		private string[] fileNames = new string[0];
		private int[] rotations = new int[0];
		/// <summary>
		/// -1 means no slide; Position clamps it to 0, so a stopped player reports 0 seconds.
		/// </summary>
		private int currentSlide = -1;
		private bool repeat;
		private bool slideShow;
		private double slideDuration = 4.0;
		private double transitionDuration;
		private SlideTransitionID transitionId;
		private SlideFilterID[] filters = new SlideFilterID[0];
		private DSVideoFormat videoFormat;
		private int volume = 50;
		private bool mute;
		private double fastSpeed = 1;

		public PhotoPlayer()
		{
			window.BackColor = Color.Black;
			window.Dock = DockStyle.Fill;
			window.SizeMode = PictureBoxSizeMode.Zoom;
			slideTimer.Tick += new EventHandler(OnSlideTimer);
		}

		public void Dispose()
		{
			Stop();
			slideTimer.Dispose();
			window.Dispose();
		}

		public PlaybackState2 PlaybackState { get { return playbackState; } }
		public bool IsPlaying { get { return PlaybackState2.Stopped != playbackState; } }
		public bool IsSlideShow { get { return slideShow && IsPlaying; } }
		public int CurrentSlideIndex { get { return currentSlide; } }
		public Control Control { get { return window; } }
		public IOsdManager OsdManager { get { return osdManager; } }
		public double AspectRatio { set { } }
		public int Volume { get { return volume; } set { volume = value; } }
		public bool Mute { get { return mute; } set { mute = value; } }
		public double FastSpeed { get { return fastSpeed; } set { fastSpeed = value; } }
		public SlideTransitionID TransionID { set { transitionId = value; } }
		public SlideFilterID[] Filters { set { filters = value; } }
		public double TransitionDuration { set { transitionDuration = value; } }
		public DSVideoFormat VideoFormat { set { videoFormat = value; } }

		public double SlideDuration
		{
			set
			{
				slideDuration = value;
				// Timer.Interval must be at least 1 ms, so tiny durations clamp: 0.0004 s gives
				// (int)0.4 = 0, raised to 1.
				slideTimer.Interval = Math.Max(1, (int)(value * 1000));
			}
		}

		public double Duration
		{
			get { return fileNames.Length * slideDuration; }
		}

		/// <summary>
		/// Setting it shows the slide that is on at that time of the show.
		/// </summary>
		public double Position
		{
			get { return Math.Max(0, currentSlide) * slideDuration; }
			set
			{
				if (fileNames.Length == 0 || slideDuration <= 0)
					return;
				// Seconds map to a slide by truncating and clamping: 9.5 s at 4 s per slide gives
				// (int)2.375 = 2, and 30 s with five slides clamps to index 4.
				ShowSlide(Math.Min(fileNames.Length - 1, Math.Max(0, (int)(value / slideDuration))));
			}
		}

		public bool Paused
		{
			get { return PlaybackState2.Paused == playbackState; }
			set
			{
				if (!IsPlaying)
					return;
				playbackState = value ? PlaybackState2.Paused : PlaybackState2.Playing;
				// The timer runs only for a slide show that is not paused; a single photo never
				// ticks.
				slideTimer.Enabled = slideShow && !value;
			}
		}

		public void Play(string fullPath, int rotation)
		{
			Stop();
			fileNames = new string[] { fullPath };
			rotations = new int[] { rotation };
			slideShow = false;
			// If the file cannot be loaded, ShowSlide throws before the state changes, leaving the
			// player Stopped with no image.
			ShowSlide(0);
			playbackState = PlaybackState2.Playing;
		}

		public void PlaySlideShow(int startIndex, string[] fileNames, int[] rotations, bool repeat)
		{
			Stop();
			this.fileNames = fileNames;
			this.rotations = rotations;
			this.repeat = repeat;
			slideShow = true;
			ShowSlide(startIndex);
			playbackState = PlaybackState2.Playing;
			// Without this a player whose SlideDuration was never set would tick at the timer's
			// default interval instead of the 4 s default.
			slideTimer.Interval = Math.Max(1, (int)(slideDuration * 1000));
			slideTimer.Enabled = true;
		}

		public void Stop()
		{
			slideTimer.Enabled = false;
			playbackState = PlaybackState2.Stopped;
			currentSlide = -1;
			// Disposing the image releases the file that Image.FromFile keeps open.
			if (window.Image != null)
			{
				window.Image.Dispose();
				window.Image = null;
			}
		}

		/// <summary>
		/// Loads the photo, turned by its rotation in degrees; a file that is no image is an
		/// unsupported file.
		/// </summary>
		private void ShowSlide(int index)
		{
			Image image;
			try
			{
				image = Image.FromFile(fileNames[index]);
			}
			catch (Exception e)
			{
				throw new UnsupportedFileDspcException(fileNames[index], e);
			}
			// Rotation becomes quarter turns in 0..3, negatives included: -90 gives (-1 % 4 + 4) %
			// 4 = 3, that is 270°, and 450 gives 1.
			int turns = index < rotations.Length ? ((rotations[index] / 90) % 4 + 4) % 4 : 0;
			image.RotateFlip(new RotateFlipType[] { RotateFlipType.RotateNoneFlipNone, RotateFlipType.Rotate90FlipNone, RotateFlipType.Rotate180FlipNone, RotateFlipType.Rotate270FlipNone }[turns]);
			// The new image is loaded and rotated before the old one is disposed, so a failed load
			// leaves the current photo on screen.
			if (window.Image != null)
				window.Image.Dispose();
			window.Image = image;
			currentSlide = index;
			if (null != AspectRatioChanged)
				AspectRatioChanged((double)image.Width / image.Height);
			if (null != CurrentSlideChanged)
				CurrentSlideChanged(this, EventArgs.Empty);
			if (null != PositionChanged)
				PositionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Next slide; after the last one the show starts again when repeating, else it ends.
		/// A slide that cannot be loaded is skipped.
		/// </summary>
		private void OnSlideTimer(object sender, EventArgs e)
		{
			int next = currentSlide + 1;
			// With repeat off, the show stops before FileCompleted and SlideShowFinished fire, so
			// handlers already see IsPlaying false.
			if (next >= fileNames.Length)
			{
				if (!repeat)
				{
					Stop();
					if (null != FileCompleted)
						FileCompleted(this, EventArgs.Empty);
					if (null != SlideShowFinished)
						SlideShowFinished(this, EventArgs.Empty);
					return;
				}
				next = 0;
			}
			try
			{
				ShowSlide(next);
			}
			catch (UnsupportedFileDspcException)
			{
				// Moving currentSlide past the failed file lets the next tick try the one after it
				// while the previous photo stays visible.
				currentSlide = next;
			}
		}
	}
}
