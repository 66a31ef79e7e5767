/*
 * Holds a named integer option that shows as its name, and the Playback settings page, whose Apply
 * calls Global.SM.SetPMCSettings.
 */
namespace BraviVia.PMC.Settings
{
	class TransitionType
	{
		public string Name;
		public int Value;
		public override string ToString()
		{
			return Name;
		}
		public TransitionType( string aName, int aValue )
		{
			// A null name becomes empty, so ToString never returns null.
			if( aName != null )
				Name = aName;
			else
				Name = "";
			Value = aValue;
		}
	}

	public class PlaybackSetupImpl : SettingsImpl
	{

		public  PlaybackSetupImpl() : base( "Playback", typeof(PlaybackPanel) )
		{
		}

		public override void Apply()
		{
			Global.SM.SetPMCSettings();
		}
	}

}
