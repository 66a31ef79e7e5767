using System;
using System.ComponentModel;
using System.IO;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.OOF;
using PTraceConfig = BraviVia.PMC.Base.EPG.PTraceConfig;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	/// <summary>
	/// EPG decoder that downloads and parses the GIST online guide.
	/// </summary>
	public class EPGDecoder : System.ComponentModel.Component, IEPGDecoder, IComponentInfo
	{
		#region private fields

		IProgress _progress=null;
		bool _decoderStopping = false;
		bool _decoderRunning = false;
		bool _initializeOnce = false;
		bool _initializeDone = false;
		bool _enableDescription = true;
		long timeUpdateChannels = 0;

		#endregion

		#region EPG decoder interface implementation

		public EPGDecoder()
		{
		}

		public ComponentPriority Priority
		{
			get {return ComponentPriority.High;}
		}

		public IProgress Progress
		{
			get{return _progress;}
			set{_progress = value;}
		}

		/// <summary>
		/// Enable download of long descriptions (people, descriptions,...)
		/// </summary>
		public bool EnableDescription
		{
			get {return _enableDescription;}
			set {_enableDescription = value;}
		}

		/// <summary>
		/// Returns the name of this EPG decoder. (Multiple EPG decoder may exist)
		/// </summary>
		public string Name
		{
			get {return this.GetType().FullName;}
		}

		/// <summary>
		/// Indicates whether a specific EPG decoder mode is supported
		/// </summary>
		/// <param name="mode">EPG decoder mode</param>
		/// <returns>Support of specific EPG decoder mode</returns>
		public bool CanSupportMode(EPGDecoderMode mode)
		{
			return (mode == EPGDecoderMode.Normal);
		}


		/// <summary>
		/// Start decoding EPG data for all channels
		/// </summary>
		/// <param name="mode">EPG decoder mode</param>
		public void StartEPGDecodeAllChannels(EPGDecoderMode mode)
		{
			if (mode != EPGDecoderMode.Normal)
				return;

			if (Key == null)
				return;

			_decoderStopping = false;

			// Lets the channel call below run the download and parse, and both flags are reset
			// afterwards so a later single-channel call initializes again.
			_initializeOnce = true;
			_initializeDone = false;
			Exception throwException= null;
			try
			{
				long start = DateTime.Now.Ticks;
				StartEPGDecodeChannel(null, mode);
				// Accumulates across runs and is never reset here.
				timeUpdateChannels += DateTime.Now.Ticks - start;
			}
			catch(Exception exc)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
				throwException = exc;
			}
			_initializeDone = false;
			_initializeOnce = false;
			// The flags are reset before rethrowing so a failed run does not leave the decoder
			// marked as initialized.
			if (throwException != null)
				throw throwException;
		}

		/// <summary>
		/// Start decoding EPG data for a specific channel
		/// </summary>
		/// <param name="channel">channel to be decoded</param>
		/// <param name="mode">EPG decoder mode</param>
		public void StartEPGDecodeChannel(Channel channel, EPGDecoderMode mode)
		{
			if (mode != EPGDecoderMode.Normal)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule,"Wrong mode");
				return;
			}
			_decoderStopping = false;
			if (Key == null)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule,"No key");
				return;
			}
			
			// Outside an all-channels run _initializeOnce is false, so every single-channel call
			// downloads and parses the full data set again.
			if (!_initializeDone || !_initializeOnce)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule,"Initialize GIST");
				if (Progress is DefaultProgress)
					(Progress as DefaultProgress).LargeDescription = "@gistepgdecoder.download";
				// The download returning true is not enough; a negative LastErrorCode is also
				// treated as failure below.
				if (!Gist.DownloadDataSet(Path.GetTempPath()+"PMC.GIST\\", Key))
					throw new Exception(Gist.LastErrorString);
				PTrace.D2(PTraceConfig.DefaultTraceModule,"Download: "+Gist.LastErrorString);

				if (Gist.LastErrorCode < 0)				// no success
					throw new Exception (Gist.LastErrorString);

				if (Progress is DefaultProgress)
					(Progress as DefaultProgress).LargeDescription = "@gistepgdecoder.parse";
				if (!Gist.ParseDataSet(Path.GetTempPath()+"PMC.GIST\\", EnableDescription))
					throw new Exception("parsing data failed");

				PTrace.D2(PTraceConfig.DefaultTraceModule,"data parsing succeeded");

				if (Progress is DefaultProgress)
					(Progress as DefaultProgress).LargeDescription = "@gistepgdecoder.validate";

				// Runs only after parsing so the mapping is checked against the freshly imported
				// channels.
				GistChannelMapper.ValidateMapping();

				PTrace.D2(PTraceConfig.DefaultTraceModule,"validate mapping done");
				_initializeDone = true;
				PTrace.D2(PTraceConfig.DefaultTraceModule,"Initialize succeeded");
			}
		}

		/// <summary>
		/// Stop current EPG decoding process
		/// </summary>
		public void StopEPGDecode()
		{
			_decoderStopping = true;
			// Only interrupts parsing; a download in progress is not stopped by Gist.Stop.
			Gist.Stop();
		}

		public event EPGDecoderEventHandler ChannelSwitched;

		public event EPGDecoderEventHandler DecodeSucceeded;

		#endregion

		#region private methods
		private string Key
		{
			get {return Environment.Key;}
		}
		#endregion
	}
}
