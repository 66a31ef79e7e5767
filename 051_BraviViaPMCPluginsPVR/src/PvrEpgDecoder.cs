using System;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// This class is used to communicate with the PCEEpgGrabber
	/// </summary>
	public class PvrEpgDecoder: IDisposable
	{
		private PvrHook									_pvrHook;
		private Interop.TaldeVel.IExtension	_extension;
		private Interop.PcleEpgDecoderLib.IEpgDecoder	_decoder;
		private bool									_running = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public PvrEpgDecoder(PvrHook pvrHook)
		{
			// The constructor throws when this lookup returns null, so every instance holds an
			// extension.
			_extension = pvrHook.Pvr.Source.Extensions["EpgDecoder"];
			if (_extension == null)
			{
				throw new Exception("EPG extension not available");
			}
			_pvrHook = pvrHook;
		}

		/// <summary>
		/// this function creates the epg grabber object and initializes it.
		/// </summary>
		public Interop.PcleEpgDecoderLib.IEpgDecoder Decoder
		{
			get
			{
				if (_decoder == null)
				{
					// Created only on first access and then reused. If the extension yields null,
					// nothing is cached and the next access tries again; the connection string is
					// set only once a decoder exists.
					_decoder = (Interop.PcleEpgDecoderLib.IEpgDecoder) _extension.Value;
					if(_decoder!=null)
						_decoder.ConnectionString = DatabasePath;
				}
				return _decoder;
			}
		}

		public bool EpgAvailable
		{
			get
			{
				// A null Status counts as no guide data.
				return (Decoder.Status != null && Decoder.Status.EpgAvailable);
			}
		}

		string DatabasePath
		{
			get
			{
				// If TEMP is unset, the null concatenates as empty, giving "\EPG.mdb".
				string strTempPath = System.Environment.GetEnvironmentVariable("TEMP");
				return strTempPath + "\\" + "EPG.mdb";
			}
		}

		/// <summary>
		/// Start the epgDecoder
		/// </summary>
		public void Start()
		{			
			// Repeated Start calls do nothing until Stop is called.
			if (!_running)
			{
				_running = true;
				Interop.PcleEpgDecoderLib.EpgServices epgServices = new Interop.PcleEpgDecoderLib.EpgServicesClass();
				Decoder.Start(Interop.PcleEpgDecoderLib.tagEpgContent.EIT_ACTUAL , epgServices);
			}
		}


		/// <summary>
		/// Stop the epgDecoder
		/// </summary>
		public void Stop()
		{
			// Stop without a prior Start never touches the decoder.
			if (_running)
			{
				Decoder.Stop();            
				_running  = false;
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			_pvrHook    = null;
		}

		#endregion
	}
}
