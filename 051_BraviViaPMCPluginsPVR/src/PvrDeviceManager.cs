/*
 * Relays device and power events to every PVR component. The constructor subscribes to device
 * connect and disconnect events, which ask all components to Verify, and to system power mode
 * changes, where only Suspend asks them to Disable.
 */
using System;
using BraviVia.QUASL;
using BraviVia.Misc.IO;
using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// PvrDeviceManager listens for device state changes (DeviceConnected,DeviceDisconnected, Powerevents) and informs all allocated PvrComponents 
	/// </summary>
	public class PvrDeviceManager : System.ComponentModel.Component
	{
		#region [Object model] Construction
		public PvrDeviceManager()
		{
			DeviceManager.Instance.DeviceConnected+=new EventHandler(Instance_DeviceConnected);
			DeviceManager.Instance.DeviceDisconnected +=new EventHandler(Instance_DeviceDisconnected);
			SystemEvents.PowerModeChanged +=new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
	    }
		#endregion
	
		#region [Object model] Private method (Update the state of all allocated Components)
		private void UpdateState(PvrComponentUpdateStateType updateType)
		{
	 		// There is no exception handling here: if one component's UpdateState throws, the
	 		// components after it in the list are not updated.
	 		System.Collections.ArrayList availablePvrComponents = PvrComponent.GetAllPvrComponents();
	
			// update all allocated PvrComponents
			foreach(PvrComponent pvrComponent in availablePvrComponents)
			{
				pvrComponent.UpdateState(updateType);
			}
		}
		#endregion
	
		#region [Object model] event receivers
		private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			// Resume and status-change notifications are ignored.
			if (e.Mode == PowerModes.Suspend)
			{	
				UpdateState(PvrComponentUpdateStateType.Disable);
			}
		}
		private void Instance_DeviceConnected(object sender, EventArgs e)
		{
			UpdateState(PvrComponentUpdateStateType.Verify);
		}
	
		private void Instance_DeviceDisconnected(object sender, EventArgs e)
		{
			UpdateState(PvrComponentUpdateStateType.Verify);
		}
		#endregion
	}
}
