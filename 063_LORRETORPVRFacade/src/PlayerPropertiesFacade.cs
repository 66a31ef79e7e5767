/*
 * Reads and writes named settings of the current player. It finds each one by scanning the
 * player's "Settings" collection on every call, so nothing is cached between calls. When there is
 * no player, no collection or no matching setting, the getters return false, 0, -1 or null, and
 * the setters do nothing. Apply and Restore reach the same collection and invoke the matched
 * setting's own Apply or Restore method through reflection. The static helpers convert between
 * short audio-mode strings and AudioMode, and decode dotted language setting strings into a
 * numeric audio mode.
 */
using System;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Logging;
using System.Collections;


namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Concenience class for adjusting player properties.
	/// </summary>
	public class PlayerPropertiesFacade
	{
		public bool LetterboxProperty
		{
			get
			{
				// The setting holds a string, so the getter parses it with Convert.ToBoolean. That
				// accepts only "True" or "False" in any case and throws on anything else. The
				// setter writes bool.ToString(), which produces exactly those two strings.
				IProperty letterboxProperty = GetLetterboxProperty();
				if( letterboxProperty == null )
					return false;
				string val = letterboxProperty.Value.ToString();
				return Convert.ToBoolean(val);
			}
			set
			{
				IProperty letterboxProperty = GetLetterboxProperty();
				if( letterboxProperty == null )
					return;
				letterboxProperty.Value = value.ToString();
			}
		}

		public double ZoomProperty
		{
			get
			{
				IProperty zoomProperty = GetZoomProperty();
				if( zoomProperty == null )
					return 0;
				string val = zoomProperty.Value.ToString();
				return Convert.ToDouble(val);
			}
			set
			{
				IProperty zoomProperty = GetZoomProperty();
				if( zoomProperty == null )
					return;
				zoomProperty.Value = value.ToString();
			}
		}

		public int SignalStrength
		{
			get
			{
				// Returns -1 when the tuner setting is missing. Otherwise the value is unboxed
				// directly, so the setting must hold a boxed int.
				IProperty signalProperty = GetSignalStrengthProperty();
				if( signalProperty == null )
					return -1;
				return (int)signalProperty.Value;
			}
		}

		public int SignalQuality
		{
			get
			{
				IProperty qualityProperty = GetSignalQualityProperty();
				if( qualityProperty == null )
					return -1;
				return (int)qualityProperty.Value;
			}
		}

		public bool Interlaced
		{
			get
			{
				// GetInterlaceProperty returns null unless the possible values are exactly the two
				// known strings. So false here also covers a setting that is present but has any
				// other value set.
				IProperty interlaceProperty = GetInterlaceProperty();
				if( interlaceProperty == null )
					return false;
				return interlaceProperty.Value.ToString() == INTERLACED_VALUE;
			}
			set
			{
				IProperty interlaceProperty = GetInterlaceProperty();
				if( interlaceProperty == null )
					return;
				// Only INTERLACED_VALUE ("2") or NON_INTERLACED_VALUE ("0") is ever written.
				string newValue = value == true ? INTERLACED_VALUE : NON_INTERLACED_VALUE;
				interlaceProperty.Value = newValue;
			}
		}

		public ArrayList GetAvailableLanguageItems()
		{
			// Returns null, not an empty list, when there is no language setting. Otherwise it
			// returns one PvrLanguageItem per possible value, in the setting's order.
			IProperty languageProperty = GetLanguageProperty();
			if( languageProperty == null )
				return null;
			ArrayList possibleValues = new ArrayList( languageProperty.PossibleValues.GetLength(0) );
			foreach(object obj in languageProperty.PossibleValues )
			{
				PvrLanguageItem newItem = new PvrLanguageItem( obj.ToString() );
				possibleValues.Add( newItem );
			}
			return possibleValues;
		}

		public PvrLanguageItem GetActiveLanguageItem()
		{
			IProperty languageProperty = GetLanguageProperty();
			if( languageProperty == null )
				return null;

			// Any exception while reading the value or building the item makes this return null.
			try
			{
				string val = languageProperty.Value.ToString();
				// A stored "default" is replaced by the setting's Default value so the caller gets
				// a concrete entry. If Default is null, the literal "default" is wrapped instead.
				if ("default" == val && languageProperty.Default != null)
        {
          val = languageProperty.Default.ToString();
        }
        return new PvrLanguageItem(val);
			}
			catch
			{
				return null;
			}
		}

		public bool SetActiveLanguageItem( PvrLanguageItem aLanguageItem )
		{
			IProperty languageProperty = GetLanguageProperty();
			if( languageProperty == null )
				return false;
			try
			{
        // The steps run in order: store the item's original string, push it through the player
        // with Apply, then record the item's Language under "TVChannel.Language". The bool
        // returned by ApplyLanguageProperty is not checked, so only an exception makes this method
        // return false.
        languageProperty.Value = aLanguageItem.PropertyOriginalString;
        ApplyLanguageProperty();
				
				PmcSettingsManager settingsManager = PmcSettingsManager.GetInstance();
				settingsManager.SetProperty( "TVChannel.Language", aLanguageItem.Language );
			}
			catch(Exception ex)
			{
				logger.Error( "Failed to set active audio mode.", ex );
				return false;
			}
			return true;
		}

		public bool ApplyLanguageProperty()
		{
			return Apply( "Player.Language" );
		}

		public bool RestoreLanguageProperty()
		{
			return Restore( "Player.Language" );
		}

		private bool Apply( string propertyName )
		{
			// Invokes Apply on every entry whose name matches, not just the first, looking the
			// method up on the entry's runtime type. Returns true even when no entry matched.
			// Returns false only when there is no player, no collection, or an exception.
			if( PlayerProcess.Instance.Player == null )
				return false;

			try
			{
				ArrayList settingsCol = PropertyHelper.GetValue( PlayerProcess.Instance.Player, "Settings" ) as ArrayList;

				if( settingsCol == null )
					return false;

				foreach( object o in settingsCol )
				{
				  IProperty prop = o as IProperty;
					if( prop != null && prop.Name == propertyName )
						prop.GetType().GetMethod( "Apply" ).Invoke( prop, null );
					
				}
			}
			catch(Exception ex)
			{
				Logger.GetLogger().Error( "Could not apply property " + propertyName, ex );
				return false;
			}
			return true;
		}

		private bool Restore( string propertyName )
		{
			// Same walk as Apply, but invokes each matching entry's Restore method instead.
			if( PlayerProcess.Instance.Player == null )
				return false;

			try
			{
				ArrayList settingsCol = PropertyHelper.GetValue( PlayerProcess.Instance.Player, "Settings" ) as ArrayList;

				if( settingsCol == null )
					return false;

				foreach( object o in settingsCol )
				{
					IProperty prop = o as IProperty;
					if( prop != null && prop.Name == propertyName )
						prop.GetType().GetMethod( "Restore" ).Invoke( prop, null );
				}
			}
			catch(Exception ex)
			{
				Logger.GetLogger().Error( "Could not restore property " + propertyName, ex );
				return false;
			}
			return true;
		}

		private IProperty GetProperty( string propertyName )
		{
			// Returns the first entry whose name matches. Exceptions are swallowed, so callers
			// cannot tell a failed lookup from a missing setting.
			if( PlayerProcess.Instance.Player == null )
				return null;

			try
			{
				ArrayList settingsCol = PropertyHelper.GetValue( PlayerProcess.Instance.Player, "Settings" ) as ArrayList;

				if( settingsCol == null )
					return null;

				foreach( object o in settingsCol )
				{
					IProperty prop = o as IProperty;
          if (prop != null && prop.Name == propertyName)
          {
            return prop;
          }
				}
			}
			catch
			{
			}
			return null;
		}

		private IProperty GetLanguageProperty()
		{
			return GetProperty( "Player.Language" );
		}

		private IProperty GetLetterboxProperty()
		{
			return GetProperty( "Player.Letterbox" );
		}

		private IProperty GetZoomProperty()
		{
			return GetProperty( "Player.Zoom" );
		}

		private IProperty GetSignalStrengthProperty()
		{
			return GetProperty( "Tuner.SignalStrength" );
		}

		private IProperty GetSignalQualityProperty()
		{
			return GetProperty( "Tuner.SignalQuality" );
		}

		private IProperty GetInterlaceProperty() // NOTE: It is expected there are only two possibilities here - non-interlaced or interlaced.
		{
			// Returns null and logs unless there are exactly two possible values: the interlaced
			// and non-interlaced strings, in either order.
			IProperty interlaceProperty = GetProperty( "Player.Interlace" );
			if( interlaceProperty == null )
				return null;

			object[] possibleValues = interlaceProperty.PossibleValues;
			if( possibleValues == null )
			{
				logger.Info( "Interlace property has no possible values." );
				return null;
			}
			if( possibleValues.GetLength(0) != 2 )
			{
				logger.Info( "Interlace property has " + possibleValues.GetLength(0).ToString() + " values." );
				return null;
			}
			// The setting is rejected only if neither ordering matches. For example, {"0","2"}
			// passes through the second clause, while {"2","2"} fails both clauses.
			if( ( possibleValues[0].ToString() != INTERLACED_VALUE
				|| possibleValues[1].ToString() != NON_INTERLACED_VALUE )
				&& ( possibleValues[1].ToString() != INTERLACED_VALUE
				|| possibleValues[0].ToString() != NON_INTERLACED_VALUE ) )
			{
				logger.Warn( "Interlace property doesn't have the expected values." );
				return null;
			}
			return interlaceProperty;
		}

		private string ConvFromAnalogEnum(int mode)
		{
			// Covers only the first five AudioMode members. Every other value maps to an empty
			// string.
			if (mode == (int)AudioMode.mono)
				return "mno";
			if (mode == (int)AudioMode.stereo)
				return "sto";
			if (mode == (int)AudioMode.a)
				return "A";
			if (mode == (int)AudioMode.b)
				return "B";
			if (mode == (int)AudioMode.ab)
				return "A+B";
			return "";
		}

		static internal int ConvToAnalogEnum(string str)
		{
			// This is the inverse of ConvFromAnalogEnum. Any other string gives -1.
			if (str == "mno")
				return (int)AudioMode.mono;
			if (str == "sto")
				return (int)AudioMode.stereo;
			if (str == "A")
				return (int)AudioMode.a;
			if (str == "B")
				return (int)AudioMode.b;
			if (str == "A+B")
				return (int)AudioMode.ab;
			return -1;
		}

		static internal bool IsValidLanguage(string language)
		{
			// A string counts as a language unless it is empty, one of the five audio-mode codes,
			// "2ch" or "5ch".
			if (language.Equals(""))
				return false;
			if (language.Equals("mno"))
				return false;
			if (language.Equals("sto"))
				return false;
			if (language.Equals("A"))
				return false;
			if (language.Equals("B"))
				return false;
			if (language.Equals("A+B"))
				return false;
			if (language.Equals("2ch"))
				return false;
			if (language.Equals("5ch"))
				return false;

			return true;
		}

		/// <summary>
		/// Parses the form "prefix.digit.number". When the number after the second dot is missing,
		/// the text before the first dot is decoded with ConvToAnalogEnum; for example "sto" gives
		/// 1. Otherwise the string must start with aLanguage. The digit after the first dot then
		/// adds 16 times itself when it is greater than 1, and adds nothing when it is 0 or 1. For
		/// example, "xx.2.12" with language "xx" gives 12 + 32 = 44, which is avc_eye, while
		/// "xx.1.13" gives 13. Unmatched input yields -1, and a parse failure logs and yields -1.
		/// </summary>
		static internal int GetAudioModeFromLanguageProperty(string aLanguageSettingItem, string aLanguage)
		{
			try
			{
				string tmpStr = aLanguageSettingItem;
				int point1 = tmpStr.IndexOf(".");
				int point2 = tmpStr.IndexOf(".", point1 + 1);
				int point3 = 1;
				if (point2 > 0)
					point3 = int.Parse(tmpStr.Substring(point2 + 1));
				if (point3 == 1)
				{
					if (point1 == -1)
						point1 = tmpStr.Length;
					int mode = ConvToAnalogEnum(tmpStr.Substring(0, point1));
					if (mode != -1)
					{
						logger.Info("GetActiveAudioMode -> supported mode = " + tmpStr.Substring(0, point1) + " mode: " + mode);
						return mode;
					}
				}
				else
				{
					if (point1 == -1)
						point1 = tmpStr.Length;
					if (tmpStr.StartsWith(aLanguage))
					{
						int mpeg1 = System.Convert.ToInt32(tmpStr.Substring(point1 + 1, 1));
						if (mpeg1 > 1)
							mpeg1 = mpeg1 * 16;
						else
							mpeg1 = 0;
						return point3 + mpeg1;
					}
				}
			}
			catch
			{
				logger.Error("Invalid audio mode enumerated from player: " + aLanguageSettingItem.ToString());
			}
			return -1;
		}

		/// <summary>
		/// This static logger is also used by the static helpers. Apply and Restore log through
		/// Logger.GetLogger() instead.
		/// </summary>
		private static ILogger logger = Logger.GetLogger(typeof(PlayerPropertiesFacade).ToString());

		/// <summary>
		/// Each combined member is its base member plus 16 (_ear) or plus 32 (_eye), for example
		/// ac3 14, ac3_ear 30, ac3_eye 46. This matches the digit-times-16 step in
		/// GetAudioModeFromLanguageProperty.
		/// </summary>
		internal enum AudioMode
		{
			mono = 0,
			stereo = 1,
			a = 2,
			b = 3,
			ab = 4,
			normal = 5,
			ear = 6,
			eye = 7,
			ac3 = 14,
			mpa = 13,
			avc = 12,
			ac3_ear = 30,
			mpa_ear = 29,
			avc_ear = 28,
			ac3_eye = 46,
			mpa_eye = 45,
			avc_eye = 44
		}
		/// <summary>
		/// These are readonly instance fields rather than constants. They are compared as strings
		/// against the setting's values.
		/// </summary>
		public readonly string INTERLACED_VALUE = "2";
		public readonly string NON_INTERLACED_VALUE = "0";

	}
}
