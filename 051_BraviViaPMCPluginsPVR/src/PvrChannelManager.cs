/*
 * Manages PVR channel lists held by a COM channel manager, and keeps in the registry under
 * HKEY_USERS\.DEFAULT which list ID belongs to each profile, device, LNB and antenna index.
 * Callers share one object through Instance. The COM object is created on first use of the private
 * ChannelManager property, which also registers the process, and Deactivate releases it and
 * unregisters. GetChannelList reads the stored ID, exports that list and checks its tuner type
 * against the device; on any failure it creates a new list and saves the new ID. Profile switches
 * take two calls: CreateProfile records a pending name and ApplyProfile makes it current.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Profiling;
using P3 = Interop.TaldeVel;
using Cm = Interop.TaldeVel.ChannelManagerClass;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrChannelManager : Component, IProfiledComponent
	{
		/// <summary>
		/// Null until the ChannelManager getter first runs; IsActive reports whether it is set, and
		/// Deactivate resets it to null.
		/// </summary>
		P3.IChannelManager3 _channelManager = null;

		/// <summary>
		/// Profile used by every overload that takes no profile argument; null means the registry
		/// path gets no profile segment.
		/// </summary>
		string _profileName = null;
		/// <summary>
		/// Pending name set by CreateProfile, copied to _profileName only by ApplyProfile.
		/// </summary>
		string _newProfileName = null;

		/// <summary>
		/// Stack trace captured when the COM object was created, kept static so DumpDebug can print
		/// it without an instance; Deactivate clears it.
		/// </summary>
		static string _debugMessage = null;
		static PvrChannelManager _instance = null;
		#region static methods
		public static PvrChannelManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PvrChannelManager();
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Keeps _instance, so the same object is reused later and builds a new COM object on its
		/// next use.
		/// </summary>
		static public void DeactivateInstance()
		{
			if (_instance != null)
			{
				_instance.Deactivate();
			}
		}

		public static void DumpDebug()
		{
			if (_debugMessage != null)
			{
			PTrace.DW("PvrChannelManager: " + _debugMessage);
			}
		}
		#endregion

		#region constructors

		public PvrChannelManager()
		{
			// Every construction replaces the shared instance, so Instance returns whichever
			// object was built last.
			_instance = this;
		}
		#endregion

		#region Properties

		#region IsActive
		public void Deactivate()
		{
			// Only unregisters when a COM object exists, so calling Deactivate twice unregisters
			// once.
			if (_channelManager != null)
			{
				_channelManager = null;
				_debugMessage = null;
				PvrHelper.UnregisterProcess();
			}
		}

		public bool IsActive
		{
			get { return _channelManager != null; }
		}
		#endregion
		#endregion

		private P3.IChannelManager3 ChannelManager
		{
			get
			{
				// Registration comes before creating the COM object; every later call only writes
				// a trace line.
				if (_channelManager == null)
				{
					PvrHelper.RegisterProcess();
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Create ChannelManager (Thread=" + Thread.CurrentThread.Name + ")");
					_channelManager = new Cm();
					_debugMessage = new StackTrace().ToString();
				}
				else
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Get ChannelManager (Thread=" + Thread.CurrentThread.Name + ")");
				}
				return _channelManager;
			}
		}
		
		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent)
		{
			return GetChannelList(pvrComponent, _profileName, null);
		}

		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent, int antennaIndex)
		{
			return GetChannelList(pvrComponent, _profileName, null, antennaIndex);
		}

		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent, LNB lnb)
		{
			return GetChannelList(pvrComponent, _profileName, lnb);
		}

		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent, LNB lnb, int antennaIndex)
		{
			return GetChannelList(pvrComponent, _profileName, lnb, antennaIndex);
		}

		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent, string profileName, LNB lnb)
		{
			return GetChannelList(pvrComponent, profileName, lnb, 0);
		}
		
		/// <summary>
		/// GetChannelListId either returns the stored number or throws. A stored negative value
		/// skips the export, and so does any exception, whether from the lookup, int.Parse,
		/// ExportList or a tuner type mismatch; that exception is logged. In those cases a new list
		/// is created and its ID overwrites the stored value.
		/// </summary>
		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent, string profileName, LNB lnb, int antennaIndex)
		{
			try
			{
				int ChannelListId = GetChannelListId(pvrComponent, profileName, lnb, antennaIndex);
				if (ChannelListId > -1)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Try to load ChannelList for device " + pvrComponent.FullName + " using Id " + ChannelListId);
					P3.IChannelList3 ChannelList = null;
					this.ChannelManager.ExportList(ChannelListId, ref ChannelList);
					PTrace.D2(PTraceConfig.DefaultTraceModule, "ChannelList loaded");
					VerifyTunerType(pvrComponent, ChannelList as P3.IChannelList4, lnb);
                    return PvrChannelManagerListFactory.Create(pvrComponent, antennaIndex, this.ChannelManager, ChannelList as P3.IChannelList4, -1, ChannelListId);
				}
			}
			catch (Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}
			return CreateNewChannelList(pvrComponent, profileName, lnb, antennaIndex);
		}

		/// <summary>
		/// Uses only the list part of the ID, with antenna index -1; any exception gives null.
		/// </summary>
		public PvrChannelManagerList GetChannelList(PvrComponent pvrComponent, PvrChannelManagerListItemObjectID id)
		{
			try
			{
                return GetChannelListByID(pvrComponent, -1, id.ListId);
			}
			catch
			{
				// hide old Exceptions
			}
			return null;
		}

		/// <summary>
		/// Unlike GetChannelList, exceptions from ExportList reach the caller.
		/// </summary>
		public PvrChannelManagerList GetChannelListByID(PvrComponent pvrComponent, int antennaIndex, int listId)
		{
			P3.IChannelList3 ChannelList = null;
			this.ChannelManager.ExportList(listId, ref ChannelList);
			PTrace.D2(PTraceConfig.DefaultTraceModule, "ChannelList loaded");
            return PvrChannelManagerListFactory.Create(pvrComponent, antennaIndex, this.ChannelManager, ChannelList as P3.IChannelList4, -1, listId);
		}

		/// <summary>
		/// Passing lnb != null as ignoreLNB means that when an LNB is given, the type is read from
		/// the tuner input. Only without an LNB can a device that supports LNB configuration get
		/// tunerLnb.
		/// </summary>
		public PvrChannelManagerList CreateNewChannelListTemplate(PvrComponent pvrComponent, int antennaIndex, LNB lnb)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Create new ChannelList");
			P3._TunerType TunerType = GetTunerType(pvrComponent, lnb != null);
			int Id = 0;
			P3.IChannelList3 ChannelList = null;
			this.ChannelManager.Create(TunerType, out Id, ref ChannelList);
            return PvrChannelManagerListFactory.Create(pvrComponent, antennaIndex, this.ChannelManager, ChannelList as P3.IChannelList4, Id);
		}

		public PvrChannelManagerList CreateNewChannelList(PvrComponent pvrComponent)
		{
			return CreateNewChannelList(pvrComponent, null, null, 0);
		}

		public PvrChannelManagerList CreateNewChannelList(PvrComponent pvrComponent, string profileName)
		{
			return CreateNewChannelList(pvrComponent, profileName, null, 0);
		}

		/// <summary>
		/// The ID is saved only when a list came back; with a null profile it goes directly under
		/// the device key.
		/// </summary>
		public PvrChannelManagerList CreateNewChannelList(PvrComponent pvrComponent, string profileName, LNB lnb, int antennaIndex)
		{
			PvrChannelManagerList ChannelList = CreateNewChannelListTemplate(pvrComponent, antennaIndex, lnb);
			if (ChannelList != null)
			{
				SaveChannelListId(pvrComponent, profileName, ChannelList.Id, lnb, antennaIndex);
			}
			return ChannelList;
		}

		/// <summary>
		/// Uses the current profile and no LNB, so it may create and register a new list when none
		/// is stored.
		/// </summary>
		public object CreateChannel(PvrComponent pvrComponent, int antennaIndex)
		{
			PvrChannelManagerList ChannelList = GetChannelList(pvrComponent, _profileName, null, antennaIndex);
			if (ChannelList == null)
			{
				return null;
			}
			Object Channel = null;
			ChannelList.ChannelList.Create(ref Channel);
			return Channel;
		}
		
		/// <summary>
		/// A descriptor that already is a COM channel is returned unchanged. A PvrChannelDescriptor
		/// gets a new channel in the list for its antenna, then its values are copied onto it.
		/// Other descriptor types, or any failure, give null.
		/// </summary>
		public object CreateChannel(PvrComponent pvrComponent, IPvrChannelDescriptor channelDescriptor)
		{
			if (channelDescriptor is P3.IChannel)
			{
				return channelDescriptor;
			}
			else if (channelDescriptor is PvrChannelDescriptor)
			{
				PvrChannelDescriptor ChannelDescriptor = channelDescriptor as PvrChannelDescriptor;
				try
				{
					Object Channel = CreateChannel(pvrComponent, channelDescriptor.AntennaIndex);
					ChannelDescriptor.CopyTo(Channel as P3.IGetSetParamDisp);
					return Channel;
				}
				catch
				{
					// hide old exceptions
				}
			}
			return null;
		}

		public object GetChannel(PvrComponent pvrComponent, PMC.Base.MediaItems.Channel channel)
		{
			IPvrChannelDescriptor channelDescriptor = pvrComponent.GetChannelDescriptor(channel);
			if (channelDescriptor == null)
			{
				return null;
			}

			return GetChannel(pvrComponent, channelDescriptor);
			
		}

		public object GetChannel(PvrComponent pvrComponent, IPvrChannelDescriptor channelDescriptor)
		{
			return GetChannel(pvrComponent, channelDescriptor, _profileName);
		}

		public object GetChannel(PvrComponent pvrComponent, IPvrChannelDescriptor channelDescriptor, string profileName)
		{
			try
			{
				Object Channel = null;
				this.ChannelManager.ExportChannel(channelDescriptor.PvrId.ListId, channelDescriptor.PvrId.ObjectId, ref Channel);
				return Channel;
			}
			catch
			{
				// hide old exceptions
			}

			// The creation fallback runs only after ExportChannel threw, and only if the device
			// configuration allows creating channels.
			if (!pvrComponent.Configuration.CanSupportChannelCreation)
			{
				return null;
			}
			return this.CreateChannel(pvrComponent, channelDescriptor);
		}
		#region TunerType
		protected void VerifyTunerType(PvrComponent pvrComponent, P3.IChannelList4 channelList)
		{
			VerifyTunerType(pvrComponent, channelList, null);
		}

		/// <summary>
		/// Throws on mismatch; GetChannelList catches that and replaces the list with a new one of
		/// the right type.
		/// </summary>
		protected void VerifyTunerType(PvrComponent pvrComponent, P3.IChannelList4 channelList, LNB lnb)
		{
			P3._TunerType ChannelListTunerType = GetTunerType(channelList);
			if (ChannelListTunerType != GetTunerType(pvrComponent, lnb))
			{
				throw new Exception("invalid tuner type");
			}
		}

		protected P3._TunerType GetTunerType(P3.IChannelList4 channelList)
		{
			P3.IGetSetParamDisp ChannelListGSPD = channelList as P3.IGetSetParamDisp;
			int TunerType = 0;
			ChannelListGSPD.GetLongParam((int)P3._ChannelListProperty.propChannelListTunerType, ref TunerType);

			return (P3._TunerType)TunerType;
		}

		protected P3._TunerType GetTunerType(PvrComponent pvrComponent)
		{
			return GetTunerType(pvrComponent, null);
		}

		protected P3._TunerType GetTunerType(PvrComponent pvrComponent, LNB lnb)
		{
			return GetTunerType(pvrComponent, lnb != null);
		}

		/// <summary>
		/// When ignoreLNB is false and the configuration supports LNB setup, the answer is tunerLnb
		/// without touching the device. Otherwise the tuner type property is read from the source
		/// input named by pvrComponent.TunerName.
		/// </summary>
		protected P3._TunerType GetTunerType(PvrComponent pvrComponent, bool ignoreLNB)
		{
			if (!ignoreLNB && pvrComponent.Configuration != null && pvrComponent.Configuration.CanSupportLNBConfiguration)
			{
				return P3._TunerType.tunerLnb;
			}
			P3.IPvr Pvr = PvrHelper.GetPvr(pvrComponent);
			int TunerType = 0;
			object TunerInput = (Pvr.Source as P3.IDeviceSource).Inputs[pvrComponent.TunerName];
			P3.IGetSetParamDisp TunerInputGSPD = TunerInput as P3.IGetSetParamDisp;
			TunerInputGSPD.GetLongParam((int)P3._TunerProperty.propTunerType, ref TunerType);
			return (P3._TunerType)TunerType;
		}
		#endregion
		#region regstry management

		private int GetChannelListId(PvrComponent pvrComponent, string profileName, int antennaIndex)
		{
			return GetChannelListId(pvrComponent, profileName, null, antennaIndex);
		}

		/// <summary>
		/// Example: profile Kids, device FullName Dev1 and an LNB whose DiSEqC is 2 give the key
		/// ...\MediaCenter\Kids\Dev1\2. The value name is LNBListID when no LNB is given and the
		/// device supports LNB configuration, else ChannelListID. Antenna index 2 appends ".2",
		/// while 0 or less appends nothing.
		/// </summary>
		private int GetChannelListId(PvrComponent pvrComponent, string profileName, LNB lnb, int antennaIndex)
		{
			string KeyName = ".DEFAULT" + @"\Software\Fabrikam\MediaCenter";
			if (profileName != null)
			{
				KeyName += @"\" + profileName;
			}
			KeyName += @"\" + pvrComponent.FullName;
			if (lnb != null)
			{
				KeyName += @"\" + lnb.DiSEqC.ToString();
			}
			RegistryKey MediaCenterKey = Registry.Users.OpenSubKey(KeyName);
			if (MediaCenterKey != null)
			{
				string ChannelListID;
				if (lnb == null && pvrComponent.Configuration != null && pvrComponent.Configuration.CanSupportLNBConfiguration)
				{
					ChannelListID = "LNBListID";
				}
				else
				{
					ChannelListID = "ChannelListID";
				}
				if (antennaIndex > 0)
				{
					ChannelListID += "." + antennaIndex.ToString();
				}
				object ListID = MediaCenterKey.GetValue(ChannelListID);
				if (ListID != null)
				{
					// Values are stored as strings, so they are parsed; a non-numeric value throws
					// FormatException.
					return int.Parse(ListID.ToString());
				}
			}
			// Reached when the key or the value is missing.
			throw new Exception("Unknown channel list");
		}

		private void SaveChannelListId(PvrComponent pvrComponent, string profileName, int id, int antennaIndex)
		{
			SaveChannelListId(pvrComponent, profileName, id, null, antennaIndex);
		}
		
		/// <summary>
		/// Must build the same key path and value name as GetChannelListId, or saved IDs will never
		/// be read back.
		/// </summary>
		private void SaveChannelListId(PvrComponent pvrComponent, string profileName, int id, LNB lnb, int antennaIndex)
		{
			string KeyName = ".DEFAULT" + @"\Software\Fabrikam\MediaCenter";
			if (profileName != null)
			{
				KeyName += @"\" + profileName;
			}
			KeyName += @"\" + pvrComponent.FullName;
			if (lnb != null)
			{
				KeyName += @"\" + lnb.DiSEqC.ToString();
			}
			// CreateSubKey opens the key if it exists and creates the whole path if not.
			RegistryKey MediaCenterKey = Registry.Users.CreateSubKey(KeyName);
			if (MediaCenterKey != null)
			{
				string ChannelListID;
				if (lnb == null && pvrComponent.Configuration != null && pvrComponent.Configuration.CanSupportLNBConfiguration)
				{
					ChannelListID = "LNBListID";
				}
				else
				{
					ChannelListID = "ChannelListID";
				}
				if (antennaIndex > 0)
				{
					ChannelListID += "." + antennaIndex.ToString();
				}
				// Written as a string to match the ToString and int.Parse pair on the read side.
				MediaCenterKey.SetValue(ChannelListID, id.ToString());
				MediaCenterKey.Close();
			}
		}
		#endregion

		#region IProfiledComponent Member

		/// <summary>
		/// Without an earlier CreateProfile this sets null, which selects the path without a
		/// profile segment.
		/// </summary>
		public void ApplyProfile()
		{
			_profileName = _newProfileName;
		}
		public void CreateProfile(string profilename)
		{
			_newProfileName = profilename;
		}

		/// <summary>
		/// A null name returns early, so the MediaCenter root key itself is never deleted here.
		/// Otherwise the whole profile subtree goes, with the list IDs of every device, LNB and
		/// antenna under it.
		/// </summary>
		public void DeleteProfile(string profilename)
		{
			if (profilename == null)
			{
				return;
			}

			string KeyName = ".DEFAULT" + @"\Software\Fabrikam\MediaCenter";
			if (profilename != null)
			{
				KeyName += @"\" + profilename;
			}
			try
			{
				Registry.Users.DeleteSubKeyTree(KeyName);
			}
			catch
			{
				// silently ignore if the key is not there
			}
		}

		public void ResetProfile()
		{
			// does nothing - channel lists are created when needed
		}

		/// <summary>
		/// Always true; profile switches are never refused.
		/// </summary>
		public bool CanChangeProfile()
		{ 
			return true;
		}

		public void PrepareProfile(string profilename)
		{
		}
		#endregion
	}

}
