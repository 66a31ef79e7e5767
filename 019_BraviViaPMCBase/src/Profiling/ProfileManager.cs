using System;
using System.Collections;
using Microsoft.Win32;

namespace BraviVia.PMC.Base.Profiling
{
	/// <summary>
	/// The user's profiles: the names created and the one chosen (null: the default profile), kept
	/// in the current user's settings key (General.Profile the chosen one, empty for the default;
	/// General.Profiles the names), out of the settings manager's table, whose saving writes back
	/// what it read. The plug-ins' IProfiledComponent components are told of each profile created,
	/// chosen or deleted.
	/// </summary>
	public class ProfileManager
	{
		private const string KeyName = @"Software\Elreno Systems\MediaCenter";

		private static ProfileManager _instance = null;

		private string _profile = null;

		/// <summary>
		/// The components start on the profile chosen before.
		/// </summary>
		protected ProfileManager()
		{
			string profile = Read("General.Profile") as string;
			if (profile != null && profile != string.Empty)
				Apply(profile);
		}

		public static ProfileManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new ProfileManager();
				return _instance;
			}
		}

		/// <summary>
		/// The chosen profile, null for the default. It is changed only when every component can
		/// change its profile.
		/// </summary>
		public string Profile
		{
			get { return _profile; }
			set
			{
				foreach (IProfiledComponent component in Components)
				{
					if (!component.CanChangeProfile())
						throw new InvalidOperationException(component.GetType().Name + " can't change its profile");
				}
				Apply(value);
				Write("General.Profile", value == null ? string.Empty : value);
			}
		}

		/// <summary>
		/// The default profile (null) and the names created.
		/// </summary>
		public string[] GetAvailableProfileNames()
		{
			ArrayList names = new ArrayList();
			names.Add(null);
			names.AddRange(Names);
			return (string[])names.ToArray(typeof(string));
		}

		public void CreateProfile(string profilename)
		{
			foreach (IProfiledComponent component in Components)
				component.CreateProfile(profilename);
			ArrayList names = Names;
			if (!names.Contains(profilename))
				names.Add(profilename);
			Write("General.Profiles", names.ToArray(typeof(string)));
		}

		/// <summary>
		/// Deleting the chosen profile goes back to the default one.
		/// </summary>
		public void DeleteProfile(string profilename)
		{
			foreach (IProfiledComponent component in Components)
				component.DeleteProfile(profilename);
			ArrayList names = Names;
			names.Remove(profilename);
			Write("General.Profiles", names.ToArray(typeof(string)));
			if (profilename == _profile)
				Profile = null;
		}

		/// <summary>
		/// A component takes the name in CreateProfile (the channel manager) or PrepareProfile (the
		/// PVR settings), then uses it from ApplyProfile on.
		/// </summary>
		private void Apply(string profilename)
		{
			ArrayList components = Components;
			foreach (IProfiledComponent component in components)
			{
				component.CreateProfile(profilename);
				component.PrepareProfile(profilename);
			}
			foreach (IProfiledComponent component in components)
				component.ApplyProfile();
			_profile = profilename;
		}

		private static ArrayList Components
		{
			get { return PluginManager.Instance.FindComponents(typeof(IProfiledComponent)); }
		}

		private static ArrayList Names
		{
			get
			{
				string[] names = Read("General.Profiles") as string[];
				return names == null ? new ArrayList() : new ArrayList(names);
			}
		}

		private static object Read(string valueName)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
				return key == null ? null : key.GetValue(valueName);
		}

		private static void Write(string valueName, object value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
				key.SetValue(valueName, value);
		}
	}
}
