// Stands in for the COM class PCLEDSPC.DirectShowClass, the DirectShow player engine. It renders
// nothing: it opens the source it is given (a file, the files of its playlist, a DVD's VIDEO_TS
// folder or an audio CD given as a folder of .cda tracks), takes the length of each from the file
// itself (TagLibSharp; DVD and CD from their IFO and .cda data), and keeps a play position that
// advances with the clock at the play speed, reporting it, title changes and the end of the
// source to its client through IDSCallback.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace PCLEDSPC
{
	public class DirectShowClass : DirectShow, IControls, IVolume, IPlaylist, IMenuInfo, IMenuControl, IAudioInfo, ISubPictureInfo, IVideoInfo
	{
		private Hashtable callbacks = new Hashtable();
		private ushort lastCookie;
		private SynchronizationContext context;
		private System.Threading.Timer clock;

		private tagSourceType sourceType;
		private string source;
		private ArrayList playlist = new ArrayList();
		private double[] lengths = new double[0];
		private DvdDisc disc;
		private Graph graph;

		private int title;
		private int chapter;
		private bool playing;
		private bool paused;
		private double rate = 1;
		private double startPosition;
		private DateTime startTime;
		private bool completed;

		private int volume;
		private bool mute;
		private tagDVD_DOMAIN domain = tagDVD_DOMAIN.DVD_DOMAIN_Stop;
		private int button;
		private uint audioStream, subpictureStream;
		private bool subpictureEnabled;
		private uint defaultMenuLanguage, defaultAudioLanguage, defaultSubpictureLanguage;

		public DirectShowClass()
		{
			clock = new System.Threading.Timer(new TimerCallback(OnClock), null, 250, 250);
		}

		#region DirectShow
		public IControls Controls { get { return this; } }
		IVolume DirectShow.Volume { get { return this; } }
		public IPlaylist Playlist { get { return this; } }
		public IMenuInfo MenuInfo { get { return this; } }
		public IMenuControl MenuControl { get { return this; } }
		public IAudioInfo AudioInfo { get { return this; } }
		public ISubPictureInfo SubPictureInfo { get { return this; } }
		public IVideoInfo VideoInfo { get { return this; } }

		public tagSourceType SourceType
		{
			get { return sourceType; }
			set { sourceType = value; }
		}

		/// <summary>
		/// Setting it with an unknown source type finds the type: a folder with VIDEO_TS is a
		/// DVD, a folder of .cda tracks an audio CD (its tracks fill the playlist), an empty
		/// name the playlist's files, any other name a file.
		/// </summary>
		public string Source
		{
			get { return source; }
			set
			{
				Stop();
				source = value;
				disc = null;
				if (sourceType != tagSourceType.SourceTypeUnknown || value == null)
					return;
				if (value.Length == 0)
					sourceType = playlist.Count > 0 ? tagSourceType.SourceTypeFile : tagSourceType.SourceTypeUnknown;
				else if (Directory.Exists(value))
				{
					disc = DvdDisc.Open(value);
					string[] tracks = Directory.GetFiles(value, "*.cda");
					if (disc != null)
						sourceType = tagSourceType.SourceTypeDVD;
					else if (tracks.Length > 0)
					{
						Array.Sort(tracks);
						playlist = new ArrayList(tracks);
						sourceType = tagSourceType.SourceTypeAudioCD;
					}
				}
				else
					sourceType = tagSourceType.SourceTypeFile;
			}
		}

		public ushort Advise(IDSCallback callback)
		{
			context = SynchronizationContext.Current;
			callbacks[++lastCookie] = callback;
			return lastCookie;
		}

		public void Unadvise(ushort cookie)
		{
			callbacks.Remove(cookie);
		}

		/// <summary>
		/// Builds the graph of the source: a video pin for a DVD or a file with video, an audio
		/// pin for anything with sound; no pins for what cannot be read.
		/// </summary>
		public void Init(out IGraphBuilder graphBuilder, out IPin videoPin, out IPin audioPin)
		{
			bool video = false, audio = false;
			ArrayList items = new ArrayList();
			switch (sourceType)
			{
				case tagSourceType.SourceTypeDVD:
					video = audio = true;
					foreach (DvdDisc.Title t in disc.Titles)
						items.Add(t.Length);
					break;
				case tagSourceType.SourceTypeAudioCD:
					audio = true;
					foreach (string track in playlist)
						items.Add(CdaLength(track));
					break;
				case tagSourceType.SourceTypeFile:
					string[] files = source.Length == 0 ? (string[])playlist.ToArray(typeof(string)) : new string[] { source };
					foreach (string file in files)
					{
						double length = 0;
						try
						{
							using (TagLib.File f = TagLib.File.Create(file))
							{
								video |= (f.Properties.MediaTypes & TagLib.MediaTypes.Video) != 0;
								audio |= (f.Properties.MediaTypes & TagLib.MediaTypes.Audio) != 0;
								length = f.Properties.Duration.TotalSeconds;
							}
						}
						catch (Exception)
						{
						}
						items.Add(length);
					}
					break;
			}
			lengths = (double[])items.ToArray(typeof(double));
			graph = (video || audio) ? new Graph() : null;
			graphBuilder = graph;
			videoPin = video ? new Pin(true) : null;
			audioPin = audio ? new Pin(false) : null;
			title = disc != null ? 1 : 0;
		}

		public void GraphDestroy()
		{
			Stop();
			graph = null;
			lengths = new double[0];
		}
		#endregion

		#region IControls
		/// <summary>
		/// Where the clock has got to in the current title, held within its length.
		/// </summary>
		public double Position
		{
			get
			{
				lock (this)
				{
					double position = startPosition;
					if (playing && !paused)
						position += (DateTime.Now - startTime).TotalSeconds * rate;
					return Math.Max(0, Math.Min(position, CurrentLength));
				}
			}
			set
			{
				lock (this)
				{
					startPosition = Math.Max(0, Math.Min(value, CurrentLength));
					startTime = DateTime.Now;
					completed = false;
				}
			}
		}

		public bool Pause
		{
			get { return paused; }
			set
			{
				double position = Position;
				paused = value;
				Position = position;
			}
		}

		public double FastForward
		{
			get { return rate; }
			set { SetRate(value); }
		}

		public double FastBackward
		{
			get { return -rate; }
			set { SetRate(-value); }
		}

		/// <summary>
		/// Setting it plays that item of the playlist (0 = first) or that DVD title (1 = first).
		/// </summary>
		public int Title
		{
			get { return title; }
			set { PlayItem(value, 0); }
		}

		public void Play()
		{
			if (graph == null)
				throw new InvalidOperationException("No source opened");
			if (!playing)
				PlayItem(title, 0);
			Pause = false;
		}

		public void Stop()
		{
			lock (this)
			{
				playing = false;
				paused = false;
				startPosition = 0;
				completed = false;
			}
		}

		public void GetDuration(out double duration)
		{
			duration = CurrentLength;
		}

		public void PlayTitleChapter(uint title, uint chapter)
		{
			if (disc == null)
				throw new InvalidOperationException("No DVD");
			PlayItem((int)title, (int)chapter - 1);
		}

		public void SelectAudio(uint stream) { audioStream = stream; Raise(delegate(IDSCallback c) { c.AudioChange((int)stream); }); }
		public void EnableSubpicture(bool enable) { subpictureEnabled = enable; }
		public void SelectSubpicture(uint stream) { subpictureStream = stream; Raise(delegate(IDSCallback c) { c.SubPictureChange((int)stream); }); }
		public void SelectAngle(uint angle) { }

		/// <summary>
		/// A bookmark holds title, chapter and position.
		/// </summary>
		public void SaveDVDBookmark(string fileName)
		{
			File.WriteAllText(fileName, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", title, chapter, Position));
		}

		public void LoadDVDBookmark(string fileName)
		{
			string[] parts = File.ReadAllText(fileName).Split(' ');
			PlayItem(int.Parse(parts[0]), int.Parse(parts[1]));
			Position = double.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
		}
		#endregion

		#region IVolume, IPlaylist
		int IVolume.Volume { get { return volume; } set { volume = value; } }
		bool IVolume.Mute { get { return mute; } set { mute = value; } }

		public void AddFile(string fileName) { playlist.Add(fileName); }
		public void RemoveFile(int index) { playlist.RemoveAt(index); }
		public void Clear() { playlist.Clear(); }
		public int Count() { return playlist.Count; }
		#endregion

		#region DVD
		public void GetDVDVolumeInfo(out uint numOfVolumes, out uint volume, out tagDVD_DISC_SIDE side, out uint numOfTitles)
		{
			numOfVolumes = 1;
			volume = 1;
			side = tagDVD_DISC_SIDE.DVD_SIDE_A;
			numOfTitles = (uint)Disc.Titles.Length;
		}

		public void GetNumberOfChapters(uint title, out uint chapters)
		{
			chapters = (uint)Disc.Titles[title - 1].Chapters.Length;
		}

		public void GetCurrentDomain(out tagDVD_DOMAIN domain)
		{
			domain = this.domain;
		}

		public unsafe void GetMenuLanguages(ref uint languages, uint maxLanguages, ref uint count)
		{
			count = (uint)Math.Min(maxLanguages, Disc.MenuLanguages.Length);
			fixed (uint* list = &languages)
				for (int i = 0; i < count; i++)
					list[i] = (uint)Disc.MenuLanguages[i];
		}

		public void GetDefaultMenuLanguage(ref uint language) { language = defaultMenuLanguage; }
		public void SelectDefaultMenuLanguage(uint language) { defaultMenuLanguage = language; }
		public void SelectDefaultAudioLanguage(uint language) { defaultAudioLanguage = language; }
		public void SelectDefaultSubpictureLanguage(uint language) { defaultSubpictureLanguage = language; }

		public bool HasMenu()
		{
			return Disc.HasMenu;
		}

		/// <summary>
		/// The title menu is the video manager's, the others are the title set's.
		/// </summary>
		public void ShowMenu(tagDVD_MENU_ID menu, int flags)
		{
			Pause = true;
			SetDomain(menu == tagDVD_MENU_ID.DVD_MENU_Title ? tagDVD_DOMAIN.DVD_DOMAIN_VideoManagerMenu : tagDVD_DOMAIN.DVD_DOMAIN_VideoTitleSetMenu);
			button = 1;
		}

		public void CursorLeft() { SelectButton(button - 1); }
		public void CursorRight() { SelectButton(button + 1); }
		public void CursorUp() { SelectButton(button - 1); }
		public void CursorDown() { SelectButton(button + 1); }
		public void SelectAtPosition(tagPOINT point) { }
		public void ActivateAtPosition(tagPOINT point) { CursorEnter(); }

		/// <summary>
		/// Activating a button leaves the menu and plays the title of that number.
		/// </summary>
		public void CursorEnter()
		{
			if (domain == tagDVD_DOMAIN.DVD_DOMAIN_Title || domain == tagDVD_DOMAIN.DVD_DOMAIN_Stop)
				return;
			Raise(delegate(IDSCallback c) { c.ButtonAutoActivated(button); });
			PlayItem(Math.Min(button, Disc.Titles.Length), 0);
		}

		public void GetCurrentAudio(ref uint numOfStreams, ref uint currentStream)
		{
			numOfStreams = (uint)CurrentTitle.Audio.Length;
			currentStream = audioStream;
		}

		public void GetAudioAttributes(uint stream, ref tagDVD_AudioAttributes attributes)
		{
			attributes = CurrentTitle.Audio[stream];
		}

		public void IsAudioStreamEnabled(uint stream, ref bool enabled) { enabled = stream < CurrentTitle.Audio.Length; }
		public void GetDefaultAudioLanguage(ref uint language, ref tagDVD_AUDIO_LANG_EXT extension) { language = defaultAudioLanguage; }

		public void GetCurrentSubpicture(ref uint numOfStreams, ref uint currentStream, ref bool isDisabled)
		{
			numOfStreams = (uint)CurrentTitle.Subpictures.Length;
			currentStream = subpictureStream;
			isDisabled = !subpictureEnabled;
		}

		public void GetSubpictureAttributes(uint stream, ref tagDVD_SubpictureAttributes attributes)
		{
			attributes = CurrentTitle.Subpictures[stream];
		}

		public void IsSubpictureStreamEnabled(uint stream, ref int enabled) { enabled = stream < CurrentTitle.Subpictures.Length ? 1 : 0; }
		public void GetDefaultSubpictureLanguage(ref uint language, ref tagDVD_SUBPICTURE_LANG_EXT extension) { language = defaultSubpictureLanguage; }

		public void GetCurrentAngle(ref uint numOfAngles, ref uint currentAngle)
		{
			numOfAngles = 1;
			currentAngle = 1;
		}

		public void GetCurrentVideoAttributes(ref tagDVD_VideoAttributes attributes)
		{
			attributes.ulAspectX = CurrentTitle.Wide ? 16u : 4u;
			attributes.ulAspectY = CurrentTitle.Wide ? 9u : 3u;
		}
		#endregion

		private DvdDisc Disc
		{
			get
			{
				if (disc == null)
					throw new InvalidOperationException("No DVD");
				return disc;
			}
		}

		private DvdDisc.Title CurrentTitle
		{
			get { return Disc.Titles[Math.Max(1, title) - 1]; }
		}

		/// <summary>
		/// Length of the current item: its file, CD track or DVD title.
		/// </summary>
		private double CurrentLength
		{
			get
			{
				int index = disc != null ? title - 1 : title;
				return index >= 0 && index < lengths.Length ? lengths[index] : 0;
			}
		}

		/// <summary>
		/// Plays an item from the start (of a DVD chapter, 0 = first): reports a new title, its
		/// length and, on a DVD, the title domain and the chapter.
		/// </summary>
		private void PlayItem(int item, int chapterIndex)
		{
			if (graph == null)
				throw new InvalidOperationException("No source opened");
			if (disc != null && (item < 1 || item > disc.Titles.Length))
				throw new ArgumentOutOfRangeException("title");
			bool newTitle = item != title || !playing;
			lock (this)
			{
				title = item;
				chapter = 0;
				playing = true;
				paused = false;
				startPosition = 0;
				startTime = DateTime.Now;
				completed = false;
			}
			double length = CurrentLength;
			if (newTitle)
				Raise(delegate(IDSCallback c) { c.TitleChange(item); c.Length(length); });
			if (disc != null)
			{
				SetDomain(tagDVD_DOMAIN.DVD_DOMAIN_Title);
				double[] chapters = CurrentTitle.Chapters;
				chapterIndex = Math.Max(0, Math.Min(chapterIndex, chapters.Length - 1));
				Position = chapters[chapterIndex];
				SetChapter(chapterIndex + 1);
			}
		}

		private void SetRate(double value)
		{
			double position = Position;
			rate = value;
			Position = position;
		}

		private void SetDomain(tagDVD_DOMAIN value)
		{
			if (domain == value)
				return;
			domain = value;
			Raise(delegate(IDSCallback c) { c.DomainChange(value); });
		}

		private void SetChapter(int value)
		{
			if (chapter == value)
				return;
			chapter = value;
			Raise(delegate(IDSCallback c) { c.ChapterChange(value); });
		}

		private void SelectButton(int value)
		{
			if (domain == tagDVD_DOMAIN.DVD_DOMAIN_Title || domain == tagDVD_DOMAIN.DVD_DOMAIN_Stop)
				return;
			button = Math.Max(1, Math.Min(value, Disc.Titles.Length));
			Raise(delegate(IDSCallback c) { c.ButtonChange(button); });
		}

		/// <summary>
		/// Reports the position; at the end of an item goes on to the next one of a CD or DVD,
		/// else reports the source complete.
		/// </summary>
		private void OnClock(object state)
		{
			if (!playing || paused)
				return;
			double position = Position;
			foreach (IDSCallback callback in new ArrayList(callbacks.Values))
				callback.Position(position);
			if (disc != null)
			{
				double[] chapters = CurrentTitle.Chapters;
				int current = 0;
				while (current + 1 < chapters.Length && chapters[current + 1] <= position)
					current++;
				if (current + 1 != chapter)
					Post(delegate { SetChapter(current + 1); });
			}
			if (position < CurrentLength || CurrentLength == 0 || completed)
				return;
			completed = true;
			int count = disc != null ? disc.Titles.Length : lengths.Length - 1;
			if ((sourceType == tagSourceType.SourceTypeAudioCD || disc != null) && title < count)
				Post(delegate { PlayItem(title + 1, 0); });
			else
				Raise(delegate(IDSCallback c) { c.FileCompete(); });
		}

		private delegate void CallbackCall(IDSCallback callback);

		/// <summary>
		/// Calls the clients on the thread that advised them, when it has a message loop.
		/// </summary>
		private void Raise(CallbackCall call)
		{
			Post(delegate
			{
				foreach (IDSCallback callback in new ArrayList(callbacks.Values))
					call(callback);
			});
		}

		private void Post(ThreadStart action)
		{
			if (context != null && context != SynchronizationContext.Current)
				context.Post(delegate { action(); }, null);
			else
				action();
		}

		/// <summary>
		/// Track length from a .cda file (RIFF CDDA: length in 1/75 s sectors at byte 36).
		/// </summary>
		private static double CdaLength(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			if (data.Length < 40 || System.Text.Encoding.ASCII.GetString(data, 8, 4) != "CDDA")
				return 0;
			return BitConverter.ToUInt32(data, 36) / 75.0;
		}
	}
}
