/*
 * Exposes mute, volume and recording level for a PVR hook, resolving audio output and input again
 * on every access. Output comes from the hook's renderer or, if that is null, from the Pvr
 * destination named AudioVideoRenderer. Input comes from the hook's tuner. Disconnect and Dispose
 * both drop the hook, so the properties cannot be used after either call.
 */
using System;
using Interop.TaldeVel;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrAudioController : IDisposable
	{
		private PvrHook _pvrHook;
		/// <summary>
		/// Last mute value set here. It is returned only when the output's own mute flag cannot be
		/// read.
		/// </summary>
		private bool muted = false;
	
		public PvrAudioController(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
		}

		public void Disconnect()
		{
			_pvrHook = null;
		}
	
		public void Dispose()
		{
			_pvrHook = null;
		}

		protected IPvr Pvr
		{
			get
			{
				return _pvrHook.Pvr;
			}
		}

		public bool Mute
		{
			get
			{
				IDeviceDestination audioOut = AudioOut;
				if (audioOut != null)
				{
					try
					{
						return audioOut.CurrentOutput.CurrentAudioDestination.Mute;
					}
					catch {}
				}
				return muted;
			}
			set 
			{
				// Compares against the getter's value, so nothing is written when the state
				// already matches. The field is updated only when an output exists.
				if (value != this.Mute)
				{
					IDeviceDestination audioOut = AudioOut;
					if (audioOut != null)
					{
						muted = value;
						try
						{
							audioOut.CurrentOutput.CurrentAudioDestination.Mute = muted;
							if (audioOut.CurrentOutput.CurrentAudioDestination.Mute != muted)
							{
								throw new Exception("Mute not proceeded");
							}
						}
						catch { }
					}
				}
			}
		}


		public int Volume
		{
			get
			{
				IDeviceDestination audioOut = AudioOut;
				if (audioOut != null)
				{
					try
					{
						return audioOut.CurrentOutput.CurrentAudioDestination.Volume;
					}
					catch {}
				}

				// Returns 0 when there is no output or the read throws.
				return 0;
			}
			set
			{
				IDeviceDestination audioOut = AudioOut;
				if (audioOut != null)
				{
					try
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "PVR:OldVolume=" + audioOut.CurrentOutput.CurrentAudioDestination.Volume);
						PTrace.D2(PTraceConfig.DefaultTraceModule, "PVR:NewVolume=" + value);
						audioOut.CurrentOutput.CurrentAudioDestination.Volume = value;
						PTrace.D2(PTraceConfig.DefaultTraceModule, "PVR:VolumeSet=" + audioOut.CurrentOutput.CurrentAudioDestination.Volume);
					}
					catch {}
				}
			}
		}

		public int RecordingVolume
		{
			get
			{
				IAudioSource audioIn = AudioIn;
				if (audioIn != null)
				{
					// Unlike the output properties, recording-level reads and writes have no try
					// block, so their exceptions reach the caller.
					return audioIn.RecordLevel;
				}

				return 0;
			}
			set
			{
				IAudioSource audioIn = AudioIn;
				if (audioIn != null)
				{
					audioIn.RecordLevel = value;
				}
			}
		}

		public IDeviceDestination AudioOut
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				IDestination destination = _pvrHook.GetRenderer();
				if (destination == null)
				{
					destination = this.Pvr.AvailableDestinations[(object) "AudioVideoRenderer"] as IDestination; 
				}
				// A null destination passes through as null. A non-null destination that is not an
				// IDeviceDestination makes the cast throw.
				return (IDeviceDestination) destination;
			}
			set {}
		}

		public IAudioSource AudioIn
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				PvrTuner tuner = _pvrHook.Tuner;
				if (tuner == null || tuner.Input == null)
				{
					return null;
				}
				return tuner.Input.CurrentAudioSource;
			}
		}
	}
}
