/*
 * Holds a name/value pair for a transition choice, and registers a "Playback" settings entry bound
 * to PlaybackPanel whose Apply calls Global.SM.SetPMCSettings.
 */
using System;
using System.Windows.Forms;
using BraviVia;
using BraviVia.Misc;
using BraviVia.PMC;
using BraviVia.PMC.Server;
using BraviVia.PMC.Settings;
using Queries = BraviVia.PMC.MediaItems.Queries;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Transition Type
	/// </summary>
	internal class TransitionType
	{
		public string	Name;
		public int		Value;
		public override string ToString()
		{
			return Name;
		}
		public TransitionType(string aName, int aValue)
		{
			// A null name is stored as "", so ToString never returns null.
			if (aName != null)
				Name = aName;
			else
				Name = "";
			Value = aValue;
		}
	};

	public class PlaybackSetupImpl : SettingsImpl
	{
		public PlaybackSetupImpl() : base("Playback", typeof(PlaybackPanel))
		{
		}

		/// <summary>
		/// Apply stores no values itself and only forwards to Global.SM.SetPMCSettings.
		/// </summary>
		public override void Apply()
		{
			Global.SM.SetPMCSettings();
		}
	}
}
