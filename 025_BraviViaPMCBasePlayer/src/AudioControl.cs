/*
 * Declares a player's audio control contract: whether audio exists, a settable volume and mute,
 * and a change-event delegate.
 */
namespace BraviVia.PMC.Base.Player
{
	public delegate void AudioControlEventHandler(object sender, AudioControlEventArgs e);

	public interface IAudioControl
	{		
		bool				IsAudioAvailable	{get;}
		    
		int				Volume              {get;set;}  
		                                    
		bool				Mute                {get;set;}	
	}
}
