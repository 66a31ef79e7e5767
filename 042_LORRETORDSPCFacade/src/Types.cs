/*
 * Declares the facade's shared callback signatures, enums whose numeric values must match the
 * playback engine or stored settings, plain holders describing DVD audio streams, subpicture
 * streams and menu languages, and an exception family rooted at DspcException. The enums carry
 * meaning through their numbers, so members are converted to and from integers rather than names.
 * Each exception subclass builds its message text from its constructor arguments and passes it to
 * DspcException, which passes it on to Exception.
 */
using System;

namespace LORRETOR.DSPC.Facade
{
	public delegate void DoubleHandler(double aValue);
	public delegate bool BookmarkFoundHandler();
	public delegate void VoidEventHandler();
	public delegate void IntValueChangedEventHandler(int aValue);
	public delegate void EventHandlerDiscStateChanged(object source, string drive, bool inserted);
	public delegate void DvdDomainChangedEventHandler(DvdDomains newDomain);
	public delegate void WrongDvdRegionCodeEventHandler(int discRegion, int systemRegion, int mode);
	public delegate void AspectRatioChangedHandler(uint aspectX, uint aspectY);

	public enum PlaybackState2
	{
		Stopped,
		Playing,
		Paused
	}

	/// <summary>
	/// Kind of source the engine opened; same order as the engine's tagSourceType.
	/// </summary>
	public enum MMediaItemType
	{
		/// <summary>
		/// Members are numbered by position from 0, so inserting or reordering a member shifts
		/// every later value out of step with the engine.
		/// </summary>
		Unknown,
		File,
		DVD,
		DVDTitle,
		AudioCD,
		VCD
	}

	/// <summary>
	/// DVD navigator domains, valued as the engine's tagDVD_DOMAIN.
	/// </summary>
	public enum DvdDomains
	{
		/// <summary>
		/// Starting at 1 makes the members run 1 to 5; no member is 0, so default(DvdDomains) has
		/// no name.
		/// </summary>
		FirstPlay = 1,
		VideoManagerMenu,
		VideoTitleSetMenu,
		Title,
		Stop
	}

	/// <summary>
	/// DVD menus, valued as the engine's tagDVD_MENU_ID.
	/// </summary>
	public enum DvdMenus
	{
		/// <summary>
		/// Starting at 2 gives Main 3, Subpicture 4, Audio 5, Angle 6 and Chapter 7.
		/// </summary>
		Title = 2,
		Main,
		Subpicture,
		Audio,
		Angle,
		Chapter
	}

	public enum DvdNavigation
	{
		Left,
		Right,
		Up,
		Down,
		Enter,
		/// <summary>
		/// Activate shares Enter's value 4, so both names convert to the same number.
		/// </summary>
		Activate = Enter
	}

	public enum DSVideoFormat
	{
		NTSC,
		PAL
	}

	/// <summary>
	/// Slide transitions; the value is what "Photo.TransitionType" stores.
	/// </summary>
	public enum SlideTransitionID
	{
		Cut,
		CrossDissolve,
		Push,
		WipeUp,
		WipeDown,
		CloseVertical,
		OpenVertical,
		/// <summary>
		/// Random is 7; the value, not the name, is what gets stored, so new members belong after
		/// it.
		/// </summary>
		Random
	}

	public enum SlideFilterID
	{
		PanAndScan,
		AutoColorCorrection,
		TVPrep
	}

	public class DvdAudioStream
	{
		public int streamNumber;
		public int channelsNumber;
		public int frequency;
		public string format;
		public int languageCode;
		public string languageName;
		public bool isEnabledInCurrentTitle;
	}

	public class DvdSubpictureStream
	{
		public int streamNumber;
		public int languageCode;
		public int languageExtension;
		public int codingMode;
		public bool isLanguage;
		public string languageName;
		public bool isEnabledInCurrentTitle;
	}

	public class DvdMenuLanguage
	{
		public int languageCode;
		public string languageName;
	}

	public class DspcException : Exception
	{
		public DspcException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// The message is read from innerException, so this overload needs a non-null inner
		/// exception.
		/// </summary>
		public DspcException(Exception innerException)
			: base(innerException.Message, innerException)
		{
		}
	}

	public class UnsupportedFileDspcException : DspcException
	{
		public UnsupportedFileDspcException(string filePath, Exception innerException)
			: base("Unsupported file: " + filePath, innerException)
		{
		}
	}

	public class InvalidAudioCDDspcException : DspcException
	{
		public InvalidAudioCDDspcException(string drivePath)
			: base("No audio CD in " + drivePath, null)
		{
		}
	}

	public class WrongDvdRegionCodeDspcExcpetion : DspcException
	{
		/// <summary>
		/// The raw numbers stay available to handlers; Mode is kept here but does not appear in the
		/// message.
		/// </summary>
		public int DiscRegion, SystemRegion, Mode;

		public WrongDvdRegionCodeDspcExcpetion(int discRegion, int systemRegion, int mode)
			: base(string.Format("Wrong DVD region code: disc {0}, system {1}", discRegion, systemRegion), null)
		{
			DiscRegion = discRegion;
			SystemRegion = systemRegion;
			Mode = mode;
		}
	}
}
