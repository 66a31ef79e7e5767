/*
 * A player that MediaCenter can pick: PlayMedia asks each added player AcceptType, and the first
 * that agrees is shown in the custom view port and plays. Only the current player's
 * PlayerStateChange updates MediaCenter.PlayState.
 */
namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using BraviVia.PMC.Base.Remote;

	public interface IMCEPlayer : IAudioController
	{
		int Type {get;}
		bool AcceptType(int i);
		
		void Show(ViewPort viewPort);
		void Hide();

		void Play(string url);
		void Play();
		void Stop();
		void Pause();
		void FastForward(int i);
		void FastRewind(int i);
		void SkipForward();
		void SkipBackward();
		bool FullScreen{get; set;}
		string GetProperty(string name);

		event PlayerStateChangeEventHandler PlayerStateChange;

		int MediaPosition { get; set; }
		bool IsIRCFunctionEnabled(IRCMessage message);
		ViewPort ViewPort{get;}
	}
}
