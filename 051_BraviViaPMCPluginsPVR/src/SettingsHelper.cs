using System;
using Microsoft.Win32;
using BraviVia.PMC;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// SettingsHelper.
	/// </summary>
	public class SettingsHelper
	{
		#region Member Variables

		private static string _profileName = null;

		// The key the settings manager (PmcSettingsManager) writes, e.g. Timeshift.Path and Capture.Quality.
		private const string keyroot = @"Software\Elreno Systems\MediaCenter";

		#endregion 

		#region Public Properties

		/// <summary>
		/// Get or set the profilename.
		/// </summary>
		public static string ProfileName
		{
			get{return _profileName;}
			set{_profileName = value;}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Get a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The found value, or null.</returns>
		public static object GetValue(string name)
		{
			return GetValue(name, null);
		}
		/// <summary>
		/// Get a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="subkeyname">The subkey name.</param>
		/// <returns>The found value, or null.</returns>
		public static object GetValue( string name, string subkeyname)
		{
			return GetValue(name, subkeyname, null);
		}
		/// <summary>
		/// Get a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="subkeyname">The subkey name.</param>
		/// <param name="suffix">The suffix.</param>
		/// <returns>The found value, or null.</returns>
		public static object GetValue( string name, string subkeyname, string suffix)
		{
			return GetValue(name, subkeyname, suffix, ProfileName);
		}
		/// <summary>
		/// Get a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="subkeyname">The subkey name.</param>
		/// <param name="suffix">The suffix.</param>
		/// <param name="profilename">The profilename.</param>
		/// <returns>The found value, or null.</returns>
		public static object GetValue( string name, string subkeyname, string suffix, string profilename)
		{
			// The key path is built as root, then profile, then subkey. For example, profile
			// "Kids" and subkey "PVR" give keyroot\Kids\PVR.
			string keyname = keyroot;

			if(profilename != null)
				keyname = keyroot + @"\" + profilename;

			if(subkeyname != null)
				keyname += @"\" + subkeyname;

			object obj;

			// Lookup order: the suffixed name "name.suffix" first, then the plain name. Each is
			// tried in the current user hive, then the .Default user hive, then the local machine
			// hive. The first non-null value wins.
			if(suffix != null)
			{
				string suffixname = name + "." + suffix;

				obj = GetValue(Registry.CurrentUser, suffixname, keyname);
				if(obj != null)
					return obj;

				obj = GetValue(Registry.Users, suffixname, @".Default\" + keyname);
				if(obj != null)
					return obj;

				obj = GetValue(Registry.LocalMachine, suffixname, keyname);
				if(obj != null)
					return obj;
			}

			obj = GetValue(Registry.CurrentUser, name, keyname);
			if(obj != null)
				return obj;

			obj = GetValue(Registry.Users, name, @".Default\" + keyname);
			if(obj != null)
				return obj;

			obj = GetValue(Registry.LocalMachine, name, keyname);
			if(obj != null)
				return obj;

			// When nothing is found under the profile, the search repeats without the profile.
			// After that it drops the subkey as well, ending at the root key, so a per-profile
			// value overrides a global one.
			if(profilename != null)
				return GetValue(name, subkeyname, suffix, null);

			if(subkeyname != null)
				return GetValue( name, null, suffix, null);

			return null;
		}

		private static object GetValue(RegistryKey registryKeyBase, string name, string keyname)
		{
			// The opened key is not closed here.
			RegistryKey regKey = registryKeyBase.OpenSubKey(keyname);
			if(regKey != null)
				return regKey.GetValue(name);

			return null;
		}

		/// <summary>
		/// Get and integer value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="subkeyname">The subkey name.</param>
		/// <param name="def">The default value.</param>
		/// <returns>The found integer value, or the default.</returns>
		public static int GetIntValue( string name, string subkeyname, int def)
		{
			try
			{
				object obj = GetValue(name, subkeyname);
				// A missing value is null and returns def, as does a value that cannot be
				// converted.
				if(obj == null)
					return def;
				return Convert.ToInt32(obj);
			}
			catch
			{
				return def;
			}
		}

		/// <summary>
		/// SetValue flags.
		/// </summary>
		[Flags()]
		public enum SetValueFlags
		{
			/// <summary>
			/// For current user.
			/// </summary>
			CurrentUser = 1,
			/// <summary>
			/// For all users.
			/// </summary>
			AllUsers = 2,
			/// <summary>
			/// Default.
			/// </summary>
			Default = CurrentUser | AllUsers
		}
		/// <summary>
		/// Set a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="val">The value.</param>
		public static void SetValue(string name, string val)
		{
			SetValue(name, val, null);
		}
		/// <summary>
		/// Set a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="val">The value.</param>
		/// <param name="subkeyname">THe subkey name.</param>
		public static void SetValue( string name, string val, string subkeyname)
		{
			SetValue(name, val, subkeyname, null);
		}
		/// <summary>
		/// Set a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="val">The value.</param>
		/// <param name="subkeyname">THe subkey name.</param>
		/// <param name="suffix">The suffix.</param>
		public static void SetValue( string name, string val, string subkeyname, string suffix)
		{
			SetValue(name, val, subkeyname, suffix, ProfileName, SetValueFlags.Default);
		}
		/// <summary>
		/// Set a value.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="val">The value.</param>
		/// <param name="subkeyname">The subkey name.</param>
		/// <param name="suffix">The suffix.</param>
		/// <param name="profilename">The profilename.</param>
		/// <param name="flags">The flags.</param>
		public static void SetValue(string name, string val, string subkeyname, string suffix, string profilename, SetValueFlags flags)
		{
			string keyname = keyroot;

			// A null value is stored as an empty string.
			if(val == null)
				val = "";

			if(profilename != null)
				keyname = keyroot + @"\" + profilename;

			if(subkeyname != null)
				keyname += @"\" + subkeyname;

			if(suffix != null)
				name = name + "." + suffix;

			// Default writes to both the current user hive and the .Default user hive. The local
			// machine hive is never written, although GetValue reads from it.
			if(((int)flags & (int)SetValueFlags.CurrentUser) == (int)SetValueFlags.CurrentUser)
				SetValue(Registry.CurrentUser, name, val, keyname);

			if(((int)flags & (int)SetValueFlags.AllUsers) == (int)SetValueFlags.AllUsers)
				SetValue(Registry.Users, name, val, @".Default\" + keyname);
		}

		private static void SetValue(RegistryKey baseRegistryKey, string name, string val, string keyname)
		{
			try
			{
				RegistryKey regKey = baseRegistryKey.CreateSubKey(keyname);
				if(regKey != null)
				{
					regKey.SetValue(name, val);
					regKey.Close();
				}
			}
			catch{}
		}

		/// <summary>
		/// Delete a profile.
		/// </summary>
		/// <param name="profilename">The profilename.</param>
		public static void DeleteProfile(string profilename)
		{
			if(profilename == null)
				return;

			string keyname = keyroot + @"\" +  profilename;

			try
			{
				// Each hive is deleted separately, so a missing profile key in one hive does not
				// stop the delete in the other.
				Registry.CurrentUser.DeleteSubKeyTree(keyname);
			}
			catch{}
			try
			{
				Registry.Users.DeleteSubKeyTree(@".DEFAULT\" +  keyname);
			}
			catch{}
		}

		/// <summary>
		/// Get the recording quality from settings.
		/// </summary>
		/// <param name="quality">The recording quality object.</param>
		/// <returns>The recording quality from settings.</returns>
		public static RecordingQuality GetRecordingQuality(RecordingQuality quality)
		{
			return GetRecordingQuality(quality, "Capture.Quality");
		}

		/// <summary>
		/// Get the recording quality.
		/// </summary>
		/// <param name="quality">The recording quality to test.</param>
		/// <param name="parameterName">The parameter name to find associated setting.</param>
		/// <returns>The recording quality, or default setting.</returns>
		public static RecordingQuality GetRecordingQuality(RecordingQuality quality, string parameterName)
		{
			if(quality == RecordingQuality.Auto)
			{
				try
				{
					// A missing setting makes ToString throw on null, and an unknown name makes
					// Parse throw. Both end in HighQuality. A quality other than Default is
					// returned unchanged.
					quality = (RecordingQuality) Enum.Parse(typeof(RecordingQuality), GetValue(parameterName).ToString());
				}
				catch
				{
					quality = RecordingQuality.High;
				}
			}

			return quality;
		}

		#endregion
	}

	/// <summary>
	/// SettingsProfiler.
	/// </summary>
	public class SettingsProfiler : System.ComponentModel.Component, BraviVia.PMC.Base.Profiling.IProfiledComponent
	{
		#region Member Variables

		private string _profileToUse;

		#endregion

		#region Public Methods
		/// <summary>
		/// Apply a profile.
		/// </summary>
		public void ApplyProfile()
		{
			// The name stored by PrepareProfile becomes the static profile used by every later
			// SettingsHelper call without an explicit profile.
			SettingsHelper.ProfileName = _profileToUse;
		}
		/// <summary>
		/// Reset the profile.
		/// </summary>
		public void ResetProfile()
		{
		}
		/// <summary>
		/// Can change profile.
		/// </summary>
		/// <returns>True.</returns>
		public bool CanChangeProfile()
		{
			return true;
		}
		/// <summary>
		/// Prepare a profile.
		/// </summary>
		public void PrepareProfile(string profilename)
		{
			_profileToUse = profilename;
		}
		/// <summary>
		/// Delete a profile.
		/// </summary>
		public void DeleteProfile(string profilename)
		{
			SettingsHelper.DeleteProfile( profilename );
		}
		/// <summary>
		/// Create a profile.
		/// </summary>
		public void CreateProfile(string profilename)
		{
		}

		#endregion
	}
}
