/*
 * Imports a channel list from a file, and exports one to a file, for one PVR component and
 * antenna. It exposes the enabled satellite LNB positions as named subsets, where each subset
 * string is the text of a DiSEqC value. A subset selects the LNB whose channel list is read or
 * written through the list's file-porter interface while the list is locked. Import runs in steps:
 * it deletes the list's existing descriptors in one transaction, imports the file, re-reads the
 * list and creates fresh descriptors in a second transaction, then reruns channel initialization.
 * The delete and rerun steps are skipped when ChannelFinderProcess is on the call stack.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR.Configuration;

namespace BraviVia.PMC.Plugins.PVR
{
	#region FileIOComponent
	public class FileIOComponent : System.ComponentModel.Component, IFileIOComponent 
	{
		#region member vars
		private PvrComponent	_pvrComponent;
		/// <summary>
		/// Antenna passed to every channel-list lookup and set on each descriptor created by
		/// Import.
		/// </summary>
		private int _antennaIndex;
		#endregion

		#region instance construction
		public FileIOComponent(PvrComponent pvrComponent, int antennaIndex)
		{
			// Every property and method dereferences the component, so a null one is rejected
			// here.
			if (pvrComponent == null)
			{
				throw new Exception("invalid argument");
			}

			_pvrComponent = pvrComponent;
			_antennaIndex = antennaIndex;
		}
		#endregion

		#region public properties [PvrComponent]

		public PvrComponent PvrComponent
		{
			get
			{
				return _pvrComponent;
			}
		}

		public string Name
		{
			get
			{
				return _pvrComponent.FullName;
			}
		}

		public string Category
		{
			get
			{
				return "ChannelImportExport";
			}
		}

		/// <summary>
		/// Only a DVB-S configuration yields subsets, meaning the first scan-settings entry is
		/// ScanSettingsDVBS; anything else returns null. The first pass counts enabled LNBs to size
		/// the array and the second fills it in order. For example, three LNBs with the second
		/// disabled give two entries.
		/// </summary>
		public string[] SubSets
		{
			get
			{
				if (_pvrComponent.Configuration.ScanSettings is System.Array && (_pvrComponent.Configuration.ScanSettings as System.Array).Length > 0 && (_pvrComponent.Configuration.ScanSettings as System.Array).GetValue(0) is BraviVia.PMC.Plugins.PVR.Configuration.ScanSettingsDVBS)
				{
					ArrayList lnbSettings = ((_pvrComponent.Configuration.ScanSettings as System.Array).GetValue(0) as BraviVia.PMC.Plugins.PVR.Configuration.ScanSettingsDVBS).LNBSettings;

					int c = 0;
					foreach (LNBSettings settings in lnbSettings)
					{
						if (settings.Enabled)
						{
							c++;
						}
					}

					string[] subsets = new string[c];

					int idx = 0;
					foreach (LNBSettings settings in lnbSettings)
					{
						if (settings.Enabled)
						{
							subsets[idx] = settings.DiSEqC.ToString();
							idx++;
						}
					}
					return subsets;
				}
				
				return null;
			}
		}

		/// <summary>
		/// Matches the first settings entry whose DiSEqC text equals subset, whether enabled or
		/// not, and returns that satellite's name. It returns null for no match, an unknown
		/// satellite code, or a non-DVB-S configuration.
		/// </summary>
		public string GetSubSetDescription(string subset)
		{
			if (_pvrComponent.Configuration.ScanSettings is System.Array && (_pvrComponent.Configuration.ScanSettings as System.Array).Length > 0 && (_pvrComponent.Configuration.ScanSettings as System.Array).GetValue(0) is BraviVia.PMC.Plugins.PVR.Configuration.ScanSettingsDVBS)
			{
				ArrayList lnbSettings = ((_pvrComponent.Configuration.ScanSettings as System.Array).GetValue(0) as BraviVia.PMC.Plugins.PVR.Configuration.ScanSettingsDVBS).LNBSettings;

				foreach (LNBSettings settings in lnbSettings)
				{
					if (settings.DiSEqC.ToString() == subset)
					{
						BraviVia.PMC.Plugins.PVR.Properties.Satellite satellite = BraviVia.PMC.Plugins.PVR.Properties.Satellite.Get(settings.SatelliteCode);
						if (satellite != null)
						{
							return satellite.Name;
						}
						return null;
					}
				}
				
			}
				
			return null;
		}
		#endregion

		#region public methods
		public void Export(String filename, string subset)
		{			
			// A null or empty subset yields a null LNB, which is passed to the channel-list lookup
			// as is.
			LNB lnb = GetLNBFromSubSet(subset);

			PvrChannelList channelList = PvrChannelManager.Instance.GetChannelList(_pvrComponent, lnb, _antennaIndex) as PvrChannelList;

			try
			{
				Interop.TaldeVel.IFilePorter filePorter = channelList.ChannelList as Interop.TaldeVel.IFilePorter;
				// The lock is held only around the file write; on failure the catch traces the
				// filename, releases the lock and rethrows.
				channelList.Lock();
				filePorter.Export(filename);
				channelList.Unlock();
			}
			catch (Exception e)
			{
				PTrace.D1(PTraceConfig.DefaultTraceModule, "FileIOComponent.Export - could not export "+filename);
				channelList.Unlock();
				throw e;
			}
		}

		/// <summary>
		/// Returns the first LNB whose DiSEqC text equals the name. It returns null for a null or
		/// empty name, for a lookup result that is not a PvrLNBList, or when there are no LNBs.
		/// </summary>
		private LNB GetLNBFromSubSet(string subsetName)
		{
			if (subsetName == null || subsetName == string.Empty)
			{
				return null;
			}

			PvrLNBList lnbList = PvrChannelManager.Instance.GetChannelList(_pvrComponent, _antennaIndex) as PvrLNBList;
			if (lnbList == null)
			{
				return null;
			}

			ArrayList lnbs = lnbList.GetLNBs();
			if (lnbs == null || lnbs.Count == 0)
			{
				return null;
			}

			foreach (LNB lnb in lnbs)
			{
				if (lnb.DiSEqC.ToString() == subsetName)
				{
                    return lnb;
				}
			}
			return null;
		}

		// The channel import also updates all channels!
		private bool IsCalledByChannelFinderProcess
		{
			// Walks the current call stack frame by frame, tracing each method. It returns true at
			// the first frame whose method belongs to a type named ChannelFinderProcess.
			get
			{
				StackTrace stackTrace = new StackTrace();

				for(int i = 0; i < stackTrace.FrameCount; i++)
				{
					StackFrame f = stackTrace.GetFrame(i);
					MethodBase method = f.GetMethod();
					PTrace.D2(PTraceConfig.DefaultTraceModule, method.ReflectedType.Name + ": " + method.Name);
					if(f.GetMethod().ReflectedType.Name == "ChannelFinderProcess")
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Starts channel initialization and blocks the caller, polling every 100 ms until the
		/// channel finder stops running; there is no timeout.
		/// </summary>
		private void UpdateChannels()
		{
			ChannelFinderProcess.InitializeChannels(true, false);
			while(ChannelFinderProcess.Instance.IsRunning())
			{
				Thread.Sleep(100);
			}
		}

		public void Import(String filename, string subset)
		{
			// Evaluated once, before any work, so the same answer governs both the initial delete
			// and the final channel update.
			bool addOnsEnabled = IsCalledByChannelFinderProcess;

			LNB lnb = GetLNBFromSubSet(subset);

			PvrChannelList channelList = PvrChannelManager.Instance.GetChannelList(_pvrComponent, lnb, _antennaIndex) as PvrChannelList;
			// No list for this LNB and antenna means there is nothing to import, and the method
			// returns silently.
			if (channelList == null)
			{
				return;
			}
			channelList.Unlock();

			// The channel import also updates all channels!
			if (!addOnsEnabled)
			{
				try
				{
					TransactionContext ctx = new TransactionContext();

					// Delete all channels first because we cannot overwrite channels that are referenced in groups. We have to clean up manually
					channelList.Lock();
					ArrayList channels = channelList.GetChannels();
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Remove "+channels.Count+" ChannelDescriptors");

					foreach (PvrChannelDescriptor descriptor in channels)
					{
						// Only descriptors whose object id carries this list's id are deleted. All
						// of them go into one transaction, so a single commit removes them
						// together.
						if ((descriptor.ObjectID as PvrChannelManagerListItemObjectID).ListId == channelList.Id)
						{
							descriptor.IgnorePVRUpdate = true;
							descriptor.Delete();
							ctx.Add(descriptor);
						}
					}
				
					ctx.Commit();
					channelList.ChannelList.RemoveAll();	// force refresh on next channel finder run
					channelList.Commit();
					channelList.Unlock();
				}
				catch (Exception e)
				{
					channelList.Unlock();
					throw e;
				}
			}
			
			// import all channels
			try
			{
				Interop.TaldeVel.IFilePorter filePorter = channelList.ChannelList as Interop.TaldeVel.IFilePorter;
				channelList.Lock();
				// Import and commit both happen under the lock. On failure the lock is released
				// and the exception rethrown, so the descriptor step and the update step never
				// run.
				filePorter.Import(filename);
				channelList.Commit();
				channelList.Unlock();
			}
			catch (Exception e)
			{
				PTrace.D1(PTraceConfig.DefaultTraceModule, "FileIOComponent.Import - could not import "+filename);
				channelList.Unlock();
				throw e;
			}

			// Query SatName
			string satelliteName = null;
			// With no LNB selected, satelliteName stays null and every DVB-S descriptor gets a
			// null satellite name.
			if (lnb != null)
			{
				BraviVia.PMC.Plugins.PVR.Properties.Satellite satellite = BraviVia.PMC.Plugins.PVR.Properties.Satellite.Get(lnb.SatelliteCode);
				if (satellite != null)
				{
					satelliteName = satellite.Name;
				}
			}
			
			// Read new channel list
			channelList = PvrChannelManager.Instance.GetChannelList(_pvrComponent, lnb, _antennaIndex) as PvrChannelList;
			
			// Create PMC descriptors
			try
			{
				TransactionContext ctx = new TransactionContext();

				// The list is fetched again after the import so that descriptors are built from
				// the newly imported channels.
				ArrayList channels = channelList.GetChannels();
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Add "+channels.Count+" ChannelDescriptors");
				foreach (PvrChannelDescriptor descriptor in channels)
				{
					if (descriptor is DVBSPvrChannelDescriptor)
					{
						(descriptor as DVBSPvrChannelDescriptor).SatelliteName = satelliteName;
					}
					// Each descriptor gets this antenna index before Create. All descriptors are
					// committed together in one transaction.
					descriptor.AntennaIndex = _antennaIndex;
					descriptor.Create();
					ctx.Add(descriptor);
				}
				
				ctx.Commit();
				channelList.Unlock();
			}
			catch (Exception e)
			{
				channelList.Unlock();
				throw e;
			}
			
			// The channel import also updates all channels!
			if (!addOnsEnabled)
			{
				UpdateChannels();
			}
		}

		#endregion
	}
	#endregion
}
