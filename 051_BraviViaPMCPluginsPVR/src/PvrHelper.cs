/*
 * Static helpers over the TaldeVel PVR interop: finding or creating the PVR object for a
 * component's source, listing sources, inputs and audio sources by name, and registering the
 * current process as a PVR client. Lookups create fresh interop objects on each call and walk
 * 1-based collections. Most helpers log or swallow interop exceptions and return null or a
 * possibly partial list instead of throwing. Client registration is reference-counted, so only the
 * first RegisterProcess and the last UnregisterProcess reach the device enumerator.
 */
using System;
using System.Collections;
using Interop.TaldeVel;
using System.Diagnostics;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR 
{
	public class PvrHelper
	{
		public PvrHelper()
		{
		}
	
		#region Static Methods
		public static int SignalQualityAcceptableMinimum = 34; //%
	
		//It is NOT thread safe: attempt to create a new PVR object when one already exists will fail.
		static public Interop.TaldeVel.IPvr GetPvr(PvrComponent pvrComponent)
		{
			string sourceName = pvrComponent.SourceName;
	
			// A PVR already bound to this source name is reused; a new one is created only when
			// none exists, and its source is chosen by name between LockState and UnlockState.
			IPvr pvr = GetExistingPvr(sourceName);
	
			if (pvr==null)
			{
				pvr = new PvrClass();
				pvr.LockState();
				pvr.Source = pvr.AvailableSources[sourceName]; // the source will be locked automatically by activating it
				pvr.UnlockState();
				
				if (null==pvr.Source)
					return null;
			}
	
			// Reused and new PVRs alike give null when their source reports that it is
			// unavailable.
			if (!pvr.Source.IsAvailable)
			{
				return null;
			}
			return pvr;
		}
		
		static public IPvr GetExistingPvr(string sourceName)
		{
			Interop.TaldeVel.PvrControl pvrControl= new PvrControlClass();
			
			IPvrs pvrs = pvrControl.Pvrs;
			int ci=pvrs.Count;
			// The interop collection is 1-based, so the loop runs from 1 to Count inclusive; the
			// first PVR whose source name matches is returned.
			for (int i=1 ; i<=ci ; i++)
			{
				IPvr existingPvr = pvrs[i];
				if (existingPvr.Source.Name == sourceName)
				{
					return existingPvr;
				}
			}
			return null;
		}
		#endregion
	
		#region Paramater/Collecting Helpers
		public static System.Collections.ICollection GetExistingPvrs()
		{
			System.Collections.ArrayList pvrArray = new System.Collections.ArrayList();
			Interop.TaldeVel.PvrControl pvrControl= new PvrControlClass();
			
			IPvrs pvrs = pvrControl.Pvrs;
			int ci=pvrs.Count;
			for (int i=1 ; i<=ci ; i++)
			{
				IPvr existingPvr = pvrs[i];
				pvrArray.Add(existingPvr);
			}
			// Callers get null, not an empty collection, when no PVR exists.
			if (pvrArray.Count>0)
				return pvrArray;
			else 
				return null;
		}			
	
		private static ArrayList sourceNames =null;
		public static System.Collections.ICollection GetAllSourceNames()
		{
			// Each call replaces the static field with a new list; if enumeration throws, the
			// names collected before the error are returned.
			sourceNames = new ArrayList(); // need new collection for multiple callers
			try
			{
	
				IPvr pvr = new PvrClass();
				//Collects all sources from the PVR (ISource)...
				ISources sources = pvr.AvailableSources;
				int ci=sources.Count;
				for (int i = 1; i <= ci; i++)
				{
					ISource source = sources[i];
					// Sources that report themselves unavailable are left out.
					if (source.IsAvailable)
					{
						sourceNames.Add(source.Name);
					}
				}
			}
			catch (Exception ex) 
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
			}
	
			return sourceNames;
		}
	
		private static bool _getInputNamesBusy = false;
		public static System.Collections.ICollection GetAllInputNames(string sourcename)
		{
			if (_getInputNamesBusy) PTrace.D2(PTraceConfig.DefaultTraceModule, "Wait while another component fetches input names");
			while (_getInputNamesBusy) System.Threading.Thread.Sleep(100);
			
			_getInputNamesBusy = true;
			System.Collections.ArrayList inputNames =new System.Collections.ArrayList();
			try
			{
				IDeviceSource source = GetSource(sourcename);
				if (null!=source)
				{
					// for file sorce this may fail if the file does not exist
					// collect all inputs from the source (IDeviceSource.Inputs)
					IInputs allInputs = source.Inputs;
					int ci=allInputs.Count;
					for (int j = 1; j <= ci; j++)
					{
						IInput input = allInputs[j];
						inputNames.Add(input.Name);
					}
				}
			}
			catch(Exception ex)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Error: " + ex.Message);
			}
			
			PTrace.D2(PTraceConfig.DefaultTraceModule, "return Inputs. Count=" + inputNames.Count);
			_getInputNamesBusy = false;
			return inputNames;
		}
	
		public static IDeviceSource GetSource(string sourcename)
		{
			try 
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "GetDeviceSource");
				IPvr pvr = new PvrClass(); 
	
				object source = pvr.AvailableSources[sourcename];
				if (source == null) 
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Error: no source for " + sourcename);
				}
				else if (!(source is IDeviceSource)) 
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Error: source for " + sourcename + " is no IDeviceSource");
				}
	
				// Gives null both when the name has no source and when the source is not an
				// IDeviceSource; both cases are only logged.
				return source as IDeviceSource; //could return null
			}
			catch (Exception ex)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Error: while accessing " + sourcename  + " the an exception is thrown: "+ ex.Message);
			}
			return null;
		}
	
		static public IInput GetInput(string sourcename, string inputName)
		{
			try
			{
				IDeviceSource deviceSource = GetSource(sourcename);
				if (deviceSource!=null) 
				{
					return deviceSource.Inputs[inputName];
				}
			}
			catch{}
			return null;
		}
		static public System.Collections.ICollection GetAllAudioSourceNames(string sourceName, string inputName)
		{
			System.Collections.ArrayList audioSourceNames =new System.Collections.ArrayList();
			try
			{
				IInput input= PvrHelper.GetInput(sourceName, inputName);
				// When GetInput returns null this access throws, and the empty catch turns that
				// into an empty list.
				IAudioSources audioSources = input.AudioSources;
	
				int ci=audioSources.Count;
				for (int k = 1; k <= ci; k++)
				{
					IAudioSource audioSource = audioSources[k];
					audioSourceNames.Add(audioSource.Name);
				}
			}
			catch {}
			return audioSourceNames;
		}
		static public Interop.TaldeVel.IAudioSource GetAudioSource(string sourceName, string inputName, string audioSourceName)
		{
			try
			{
				IInput input = GetInput(sourceName, inputName);
				if (null!=input)
				{
					return input.AudioSources[audioSourceName];
				}
			}
			catch {}
			return null;
		}
		#endregion
	
		#region Process Locking
	
		static int _registerCount  = 0;
	
		public static void RegisterProcess()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "RegisterCount:"  + _registerCount );
			PTrace.D2(PTraceConfig.DefaultTraceModule, new System.Diagnostics.StackTrace().ToString());
	
			// Only the first registration reaches the device enumerator; the count still
			// increments if that call throws, so a later unregister still balances it.
			if (_registerCount == 0)
			try 
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "registering at PVR");
				IPvr3 pvr = new Pvr3Class();
				IPvrDeviceEnumerator _pvrDeviceEnumerator = null;
				pvr.GetDeviceEnumerator(out _pvrDeviceEnumerator);
				_pvrDeviceEnumerator.RegisterClient(Process.GetCurrentProcess().Id); // do once per process
				
				PTrace.D2(PTraceConfig.DefaultTraceModule, "register done");
			}
			catch(Exception ex)
			{
				PTrace.DERR(ex);
			}
	
			_registerCount++;
		}
	
		public static void UnregisterProcess()
		{
			UnregisterProcess(false);		
		}
	
		public static void UnregisterProcess(bool force)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "RegisterCount:"  + _registerCount );
			PTrace.D2(PTraceConfig.DefaultTraceModule, new System.Diagnostics.StackTrace().ToString());
		
			if (_registerCount >0 || force)
			{
				if (_registerCount ==1 || force)
				{
					try
					{
						PTrace.D2(PTraceConfig.DefaultTraceModule, "unregister at PVR");
						IPvr3 pvr = new Pvr3Class();
						IPvrDeviceEnumerator _pvrDeviceEnumerator = null;
						pvr.GetDeviceEnumerator(out _pvrDeviceEnumerator);
						_pvrDeviceEnumerator.UnregisterClient();// undo once per process
						PTrace.D2(PTraceConfig.DefaultTraceModule, "unregister done");
					}
					catch(Exception ex)
					{
						PTrace.DERR(ex);
					}
	
					// Set to 1 so the decrement below leaves zero; with force this resets the
					// count from any value. Example: count 3, UnregisterProcess(true) unregisters
					// and ends at 0.
					_registerCount = 1;
				}
	
				_registerCount--;
			} 
		}
		#endregion
	}
}
