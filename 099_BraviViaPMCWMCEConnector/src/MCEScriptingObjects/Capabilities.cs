using BraviVia.QUASL;


namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// Encapsulates the MCE player capabilities.
	/// Allows the MCE player to determine if an audio/video player exists
	/// or not. In addition rendering and directX are determined.
	/// </summary>
	public class Capabilities : AbstractScriptingObject, ICapabilities
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public Capabilities()
		{
		}

		#region ICapabilities Members
		/// <summary>
		/// Determines if audio is allowed, i.e. sound is supported.
		/// </summary>
		public bool IsAudioAllowed
		{
			// Every answer here is a fixed constant; nothing is queried from the player or the
			// hardware.
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Capabilities.IsAudioAllowed.Get");
				// Audio is always reported as supported.
				return true;
			}
		}


		/// <summary>
		/// Determines if we are running under MCE console or mediacentre - the
		/// later of the two is default.
		/// </summary>
		public bool IsConsole
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Capabilities.IsConsole.Get");
				// Always reports the media centre mode, never the console.
				return false;
			}
		}


		/// <summary>
		/// Returns whether DirectX is allowed, false under the MCEPlayer.
		/// </summary>
		public bool IsDirectXAllowed
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Capabilities.IsDirectXAllowed.Get");
				// Always false, so callers must not expect DirectX rendering.
				return false;
			}
		}


		/// <summary>
		/// Determine if the display is HDTV or SD TV. In the SPORTS Plugin this is used to under scan
		/// the vide plane.
		/// </summary>
		public bool IsDisplayTV
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Capabilities.IsDisplayTV.Get");
				// Always reports a non-TV display, so callers that under scan for TV will not do
				// so.
				return false;
			}
		}


		/// <summary>
		/// Determines if intensive rendering is allowed.
		/// </summary>
		public bool IsIntensiveRenderingAllowed
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Capabilities.IsIntensiveRenderingAllowed.Get");
				// Always false, so callers should keep to light rendering.
				return false;
			}
		}


		/// <summary>
		/// Determines if we are able to play video, always true for media player 10
		/// </summary>
		public bool IsVideoAllowed
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Capabilities.IsVideoAllowed.Get");
				// Video is always reported as playable.
				return true;
			}
		}


		#endregion
	}
}
