using System;
using BraviVia.QUASL;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// What every device configuration shares: the defaults of device name, component group,
	/// antenna count and EPG channel key, and the renderers added to the PVR graph. A
	/// configuration is a component, so the plug-in loader makes one of each configuration class
	/// and the PVR components find them; the configurations declare IPvrConfiguration themselves.
	/// </summary>
	public abstract class ConfigurationBase : System.ComponentModel.Component
	{
		/// <summary>
		/// One antenna input unless a configuration says otherwise.
		/// </summary>
		public virtual int AntennaCount
		{
			get { return 1; }
		}

		/// <summary>
		/// The device name shown to the user: the source name of the component.
		/// </summary>
		public virtual string GetDeviceName(PvrComponent pvrComponent)
		{
			return pvrComponent.SourceName;
		}

		/// <summary>
		/// All inputs of one source share a component group, as they share its hardware.
		/// </summary>
		public virtual string GetComponentGroupName(PvrComponent pvrComponent)
		{
			return pvrComponent.SourceName;
		}

		/// <summary>
		/// The key under which EPG entries of a channel are kept: all ids, e.g. "0:28006:1079:1".
		/// </summary>
		public virtual string GetEPGChannelHashKey(int cnid, int sid, int tsid, int onid)
		{
			return cnid + ":" + sid + ":" + tsid + ":" + onid;
		}

		public virtual bool CanSupportChannelCreation
		{
			get { return false; }
		}

		/// <summary>
		/// Adds the audio/video renderer, through which the picture is shown and the sound played.
		/// </summary>
		protected virtual void AddAVRenderer(PvrHook pvrHook)
		{
			AddRenderer(pvrHook, "AudioVideoRenderer", false);
		}

		/// <summary>
		/// Adds the renderer used while scanning.
		/// </summary>
		protected virtual void AddScanRenderer(PvrHook pvrHook)
		{
			AddRenderer(pvrHook, "ScanRenderer", false);
		}

		/// <summary>
		/// The file destination of the graph (the first destination that writes a file), or null.
		/// </summary>
		protected IDestination GetDestination(IPvr pvr)
		{
			IDestinations destinations = pvr.Destinations;
			// The Destinations collection is indexed from 1.
			for (int i = 1; i <= destinations.Count; i++)
			{
				if (destinations[i] is IFileDestination)
					return destinations[i];
			}
			return null;
		}

		/// <summary>
		/// Adds the available destination of that name to the graph. For an optional renderer a
		/// failure returns false, else it is thrown.
		/// </summary>
		protected bool AddRenderer(PvrHook pvrHook, string name, bool optional)
		{
			try
			{
				pvrHook.Pvr.Destinations.Add(pvrHook.Pvr.AvailableDestinations[name]);
				return true;
			}
			catch (Exception e)
			{
				if (!optional)
					throw;
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Renderer " + name + " not added: " + e.Message);
				return false;
			}
		}
	}
}
