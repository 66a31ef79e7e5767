using System;
using LORRETOR.Typedefs;
using BraviVia.Translation;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Implementation for IDeviceId
	/// </summary>
	public class DeviceId : IDeviceId
	{
		protected string deviceName;
		protected string friendlyDeviceName;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aDeviceName">The device name</param>
		public DeviceId(string aDeviceName)
		{
			deviceName = aDeviceName;
		}

		/// <summary>
		/// The internal device name
		/// </summary>
		public string DeviceName { get { return deviceName; } }

		/// <summary>
		/// The readable device name. This is the translated version of <see cref="DeviceId.DeviceName"/>.
		/// </summary>
		public string FriendlyDeviceName { get { return friendlyDeviceName; } set { friendlyDeviceName = value; } }

		/// <summary>
		/// A string representation of this device.
		/// </summary>
		/// <returns>A string representation of this device.</returns>
	    public override string ToString()
	    {
	        // Null until FriendlyDeviceName is set; the constructor only stores the internal name.
	        return friendlyDeviceName;
	    }
	}

	/// <summary>
	/// Helper for translating device names
	/// </summary>
	public class DeviceNames
	{
	    /// <summary>
	    /// Builds a short readable name from a full device name. A whole-name translation wins;
	    /// otherwise the part before the first '.' is translated, then the text after the first ':'
	    /// is appended translated. Any failure returns the input unchanged.
	    /// </summary>
	    public static string TranslateFull2Small(string name)
		{
			try
			{
				string translated;

				// First check if the whole name is translatable
				translated = LanguageManager.GetInstance().GetString(name);
				
				// Throws if GetString returns null; the outer catch then logs and returns the
				// untranslated name.
				if(!translated.Equals("")) // existed
				{
					return translated;
				}


				// Get "VRBoxShort.Capture Card 1" out of "VRBoxShort.Capture Card 1:10"
				int pos = name.IndexOf(".");

				string translatePart = name;

				// pos > 0 rather than >= 0, so a name starting with '.' keeps the whole name as
				// the part to translate.
				if(pos>0)
				{
					translatePart = name.Substring(0, pos);
				}

				// Get the device name
				translated = LanguageManager.GetInstance().GetString(translatePart);

				// An empty translation falls back to the raw part, so the result is never empty
				// because of a missing translation.
				if(translated==String.Empty)
				{
					translated = translatePart;
				}

				// Get the freuqnecy part
				int tos = name.IndexOf(":");

				// Write if exists
				if(tos > 0)
				{
					// Skips the ':' itself, e.g. "Card:10" yields "10" as the frequency part.
					tos = tos + 1;
					
					string freqPart;

					try
					{
						freqPart = name.Substring(tos);

						// The frequency text is appended even when it has no translation, in
						// whatever form GetString returns it.
						translated = translated + " " + LanguageManager.GetInstance().GetString(freqPart);
					}
					catch
					{
						// no translation for frequency found
					}
				}

				return translated;

			}

			catch (Exception e)
			{
				Logging.Logger.GetLogger().Error("TranslateFull2Small failed. Name was " + name, e);
			}

			return name;

		}
		
	}
}
