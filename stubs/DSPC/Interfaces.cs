// Stands in for the interop assembly PCLEDSPC of the DirectShow player engine: the interfaces,
// enums and structs the code calls (the engine itself is DirectShowClass in DirectShow.cs).
using System;
using System.Drawing;

namespace PCLEDSPC
{
	public enum tagSourceType { SourceTypeUnknown, SourceTypeFile, SourceTypeDVD, SourceTypeDVD_Title, SourceTypeAudioCD, SourceTypeVCD }
	public enum tagDVD_DOMAIN { DVD_DOMAIN_FirstPlay = 1, DVD_DOMAIN_VideoManagerMenu, DVD_DOMAIN_VideoTitleSetMenu, DVD_DOMAIN_Title, DVD_DOMAIN_Stop }
	public enum tagDVD_MENU_ID { DVD_MENU_Title = 2, DVD_MENU_Root, DVD_MENU_Subpicture, DVD_MENU_Audio, DVD_MENU_Angle, DVD_MENU_Chapter }
	public enum tagDVD_DISC_SIDE { DVD_SIDE_A = 1, DVD_SIDE_B }
	public enum tagDVD_AUDIO_FORMAT { DVD_AudioFormat_AC3, DVD_AudioFormat_MPEG1, DVD_AudioFormat_MPEG1_DRC, DVD_AudioFormat_MPEG2, DVD_AudioFormat_MPEG2_DRC, DVD_AudioFormat_LPCM, DVD_AudioFormat_DTS, DVD_AudioFormat_SDDS, DVD_AudioFormat_Other }
	/// <summary>
	/// Only NotSpecified is declared here; DirectShow's DVD_AUDIO_LANG_EXT also has values for
	/// captions, the visually impaired and director's comments.
	/// </summary>
	public enum tagDVD_AUDIO_LANG_EXT { DVD_AUD_EXT_NotSpecified }
	/// <summary>
	/// Only NotSpecified is declared here; DirectShow's DVD_SUBPICTURE_LANG_EXT also has caption,
	/// director's-comment and other forms.
	/// </summary>
	public enum tagDVD_SUBPICTURE_LANG_EXT { DVD_SP_EXT_NotSpecified }
	public enum tagDVD_SUBPICTURE_TYPE { DVD_SPType_NotSpecified, DVD_SPType_Language, DVD_SPType_Other }
	public enum tagDVD_SUBPICTURE_CODING { DVD_SPCoding_RunLength, DVD_SPCoding_Extended, DVD_SPCoding_Other }

	public struct tagPOINT { public int x; public int y; }

	/// <summary>
	/// This stub keeps only the aspect; DirectShow's DVD_VideoAttributes also carries frame rate,
	/// frame size, compression, and pan-scan and letterbox flags.
	/// </summary>
	public struct tagDVD_VideoAttributes { public uint ulAspectX; public uint ulAspectY; }

	/// <summary>
	/// DirectShow's DVD_AudioAttributes also carries the application mode, language extension,
	/// multichannel flag and quantization, which this stub does not have.
	/// </summary>
	public struct tagDVD_AudioAttributes
	{
		public tagDVD_AUDIO_FORMAT AudioFormat;
		public uint dwFrequency;
		public byte bNumberOfChannels;
		public uint Language;
	}

	public struct tagDVD_SubpictureAttributes
	{
		public tagDVD_SUBPICTURE_TYPE Type;
		public tagDVD_SUBPICTURE_CODING CodingMode;
		public uint Language;
		public tagDVD_SUBPICTURE_LANG_EXT LanguageExtension;
	}

	/// <summary>
	/// The engine's notifications to its client.
	/// </summary>
	public interface IDSCallback
	{
		void ButtonAutoActivated(int Button);
		void ButtonChange(int Button);
		void Length(double Len);
		void Position(double Len);
		void DomainChange(tagDVD_DOMAIN Domain);
		void TitleChange(int TitleNr);
		void ChapterChange(int ChapterNr);
		void FileCompete();
		void AngleChange(int Angle);
		void SubPictureChange(int SubPicture);
		void AudioChange(int Audio);
		void ParentalLevelChange(int Level);
		void Warning(int Code);
		void Error(int Code);
		void WrongRegionCode(int DiscRegion, int SystemRegion, int Mode);
		void DiscEjected();
		void KaraokeMode(bool on_);
		void AnglesAvailable(int AngelAvailable);
		void NewAudioPin(IPin audioPin, ref int result);
		void NewVideoPin(IPin videoPin, ref int result);
		void CD_Ejected(string drive);
		void CD_Insert(string drive);
		void Drive_Added(string drive);
		void Drive_Removed(string drive);
	}

	public interface IPin { }
	public interface IBaseFilter { }

	public interface IEnumFilters
	{
		void Reset();
		void Next(uint count, out IBaseFilter filter, out uint fetched);
	}

	public interface IGraphBuilder
	{
		void EnumFilters(out IEnumFilters filters);
		void AddFilter(IBaseFilter filter, string name);
		void RemoveFilter(IBaseFilter filter);
		void Render(IPin pin);
	}

	public interface IVMRWindowlessControl
	{
		void GetNativeVideoSize(ref int width, ref int height, ref int aspectWidth, ref int aspectHeight);
		void GetVideoPosition(ref Rectangle source, ref Rectangle destination);
		void SetVideoPosition(ref Rectangle source, ref Rectangle destination);
		void SetAspectRatioMode(int mode);
		void SetVideoClippingWindow(IntPtr hwnd);
		void RepaintVideo(IntPtr hwnd, IntPtr hdc);
	}

	public interface IControls
	{
		double Position { get; set; }
		bool Pause { get; set; }
		double FastForward { get; set; }
		double FastBackward { get; set; }
		int Title { get; set; }
		void Play();
		void Stop();
		void GetDuration(out double duration);
		void PlayTitleChapter(uint title, uint chapter);
		void SelectAudio(uint stream);
		void EnableSubpicture(bool enable);
		void SelectSubpicture(uint stream);
		void SelectAngle(uint angle);
		void SaveDVDBookmark(string fileName);
		void LoadDVDBookmark(string fileName);
	}

	public interface IVolume
	{
		int Volume { get; set; }
		bool Mute { get; set; }
	}

	public interface IPlaylist
	{
		void AddFile(string fileName);
		void RemoveFile(int index);
		void Clear();
		int Count();
	}

	public interface IMenuInfo
	{
		void GetDVDVolumeInfo(out uint numOfVolumes, out uint volume, out tagDVD_DISC_SIDE side, out uint numOfTitles);
		void GetNumberOfChapters(uint title, out uint chapters);
		void GetCurrentDomain(out tagDVD_DOMAIN domain);
		void GetMenuLanguages(ref uint languages, uint maxLanguages, ref uint count);
		void GetDefaultMenuLanguage(ref uint language);
	}

	public interface IMenuControl
	{
		bool HasMenu();
		void ShowMenu(tagDVD_MENU_ID menu, int flags);
		void CursorLeft();
		void CursorRight();
		void CursorUp();
		void CursorDown();
		void CursorEnter();
		void SelectAtPosition(tagPOINT point);
		void ActivateAtPosition(tagPOINT point);
		void SelectDefaultMenuLanguage(uint language);
		void SelectDefaultAudioLanguage(uint language);
		void SelectDefaultSubpictureLanguage(uint language);
	}

	public interface IAudioInfo
	{
		void GetCurrentAudio(ref uint numOfStreams, ref uint currentStream);
		void GetAudioAttributes(uint stream, ref tagDVD_AudioAttributes attributes);
		void IsAudioStreamEnabled(uint stream, ref bool enabled);
		void GetDefaultAudioLanguage(ref uint language, ref tagDVD_AUDIO_LANG_EXT extension);
	}

	public interface ISubPictureInfo
	{
		void GetCurrentSubpicture(ref uint numOfStreams, ref uint currentStream, ref bool isDisabled);
		void GetSubpictureAttributes(uint stream, ref tagDVD_SubpictureAttributes attributes);
		void IsSubpictureStreamEnabled(uint stream, ref int enabled);
		void GetDefaultSubpictureLanguage(ref uint language, ref tagDVD_SUBPICTURE_LANG_EXT extension);
	}

	public interface IVideoInfo
	{
		void GetCurrentAngle(ref uint numOfAngles, ref uint currentAngle);
		void GetCurrentVideoAttributes(ref tagDVD_VideoAttributes attributes);
	}

	public interface DirectShow
	{
		tagSourceType SourceType { get; set; }
		string Source { get; set; }
		IControls Controls { get; }
		IVolume Volume { get; }
		IPlaylist Playlist { get; }
		IMenuInfo MenuInfo { get; }
		IMenuControl MenuControl { get; }
		IAudioInfo AudioInfo { get; }
		ISubPictureInfo SubPictureInfo { get; }
		IVideoInfo VideoInfo { get; }
		ushort Advise(IDSCallback callback);
		void Unadvise(ushort cookie);
		void Init(out IGraphBuilder graphBuilder, out IPin videoPin, out IPin audioPin);
		void GraphDestroy();
	}
}
