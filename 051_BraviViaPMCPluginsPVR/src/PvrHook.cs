/*
 * Wraps one PVR device obtained for a component: it attaches a control object to the device at
 * construction, and it creates the tuner, audio and state helpers on first use and tears them down
 * in Disconnect. Access to the device goes through a nested lock count, so only the first Lock and
 * the last Unlock call the device's LockState and UnlockState. Each live hook stores its creation
 * stack trace in a static list, which DumpDebug writes out so hooks that were never disconnected
 * can be traced. Run, Construct, Stop and Destroy log their caller and turn device exceptions into
 * a false result.
 */
using System;
using System.Diagnostics;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrHook : IDisposable
	{
		/// <summary>
		/// Writes nothing when the registry is empty; otherwise it writes the count followed by
		/// each stored creation stack trace.
		/// </summary>
		public static void DumpDebug()
		{
			if(_pvrHooks.Count > 0) {
				PTrace.DW(PTraceConfig.DefaultTraceModule,"PVRHOOKS LEFT: "+_pvrHooks.Count);
				foreach(string msg in _pvrHooks) {
					PTrace.DW(PTraceConfig.DefaultTraceModule,msg);
				}
			}
		}
			
		private PvrComponent												_pvrComponent;
		private Interop.TaldeVel.IPvr							_pvr;
		private Interop.TaldeVel.PvrControlClass				_ctrlClass;

		private PvrStateManager 											_stateManager;
		private PvrTuner														_tuner;
		private PvrAudioController												_audioController;
		private PvrTimeshiftController											_timeshiftController;
		
		private int															_lockCount = 0;
		/// <summary>
		/// Shared by all instances; the constructor adds a creation stack-trace string, and
		/// Disconnect removes that string.
		/// </summary>
		private static System.Collections.ArrayList _pvrHooks = new System.Collections.ArrayList();
		/// <summary>
		/// Static, so it holds the trace of the last lock taken by any hook; it is set to null
		/// after the final unlock.
		/// </summary>
		private static string _lastLockTrace = "";
	
		private string												_debugRegisterMessage;
		
		public PvrHook(PvrComponent pvrComponent)
		{
			_pvrComponent = pvrComponent;

			// A missing device throws here, before the control is attached or anything is
			// registered, so a failed constructor leaves the registry and process count unchanged.
			Interop.TaldeVel.IPvr p = PvrHelper.GetPvr(pvrComponent);
			if(p == null) {
				throw new Exception("no pvr available for source "+pvrComponent.FullName);
			}

			// Reading Ctrl creates the control object through the lazy CtrlClass getter.
			pvrComponent.AttachControl(this.Ctrl,p);

			_pvr = p;

			// Stored as a string so Disconnect can remove exactly this entry again.
			_debugRegisterMessage = (new StackTrace()).ToString();
			_pvrHooks.Add(_debugRegisterMessage);
			
			// Matched by UnregisterProcess in Disconnect, which runs only while the device
			// reference is still set, so repeated disconnects unregister once.
			PvrHelper.RegisterProcess();
		}

		~PvrHook()
		{
			// Runs the same teardown as Dispose when the object is collected without an explicit
			// Dispose call.
			Dispose();
		}
		
		public Interop.TaldeVel.IDestination GetRenderer()
		{
			Interop.TaldeVel.IDestinations dests;
			dests = Pvr.Destinations;
			int cnt = dests.Count;
			// Indexing runs from 1 to Count inclusive. The first destination in collection order
			// that matches any of the three names wins, e.g. [ScanRenderer, TeletextRenderer]
			// returns ScanRenderer.
			for(int i=1;i<=cnt;i++) {
				Interop.TaldeVel.IDestination dest;
				dest = (Interop.TaldeVel.IDestination)dests[i];
				if(dest.Name == "TeletextRenderer") {
					return dest;
				}
				if(dest.Name == "ScanRenderer") {
					return dest;
				}
				if(dest.Name == "AudioVideoRenderer") {
					return dest;
				}
			}
			return null;
		}

#region IDisposable Members

		public void Dispose()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule,"disposing object");
			// Reset force-unlocks and releases the control while the device reference still
			// exists, because Disconnect clears that reference afterwards.
			Reset();

			this.Disconnect(false);

			_pvrComponent = null;			
		}

		#endregion

		public void Disconnect()
		{
			this.Disconnect(true);
		}

		/// <summary>
		/// Dropped helpers are recreated by their properties on the next access; the timeshift
		/// controller is left as it is.
		/// </summary>
		public void Disconnect(bool unlock)
		{
			_pvrHooks.Remove(_debugRegisterMessage);

			if(_tuner != null) {
				_tuner.Disconnect();
				_tuner = null;
			}

			if(_audioController != null) {
				_audioController.Disconnect();
				_audioController = null;
			}

			if(_stateManager != null) {
				_stateManager.Disconnect();
				_stateManager = null;
			}
			
			
			// Unlock errors are swallowed here so the device reference is still cleared and the
			// process unregistered.
			try {
				this.Unlock(true);
			} catch {
			}
			
			if(_pvr != null) {
				_pvr = null;
				PvrHelper.UnregisterProcess();
			}

			if(unlock) {
				_pvrHooks.Remove(this);
			}
		}

		public string SourceName
		{
			get { return _pvrComponent.SourceName; }
		}

		public string ComponentID
		{
			get { return _pvrComponent.ComponentID; }
		}

		
		public PvrComponent PvrComponent
		{
			get { return _pvrComponent; }
		}

		public Configuration.IPvrConfiguration Configuration
		{
			get { return _pvrComponent.Configuration; }
		}

		public Interop.TaldeVel.IPvr Pvr
		{
			get { return _pvr; }
		}

		/// <summary>
		/// Created on first read; Reset releases it and clears the field, so the next read creates
		/// a fresh one.
		/// </summary>
		public Interop.TaldeVel.PvrControlClass CtrlClass
		{
			get { 
				if(_ctrlClass == null) {
					if(_ctrlClass == null) {
						_ctrlClass = new Interop.TaldeVel.PvrControlClass();
					}
				}
				return _ctrlClass; 
			}
			set { _ctrlClass = value; }
		}

		public Interop.TaldeVel.IPvrControl Ctrl
		{
			get { return this.CtrlClass;}
		}

		public PvrStateManager StateManager
		{
			get {
				if(_stateManager == null) {
					_stateManager = new PvrStateManager(this);
				}
				return _stateManager;
			}
		}

		public PvrTuner Tuner
		{
			get {
				if(_tuner == null) {
					_tuner = new PvrTuner(this);
				}
				return _tuner;
			}
		}

		public PvrAudioController AudioController
		{
			get {
				if(_audioController == null) {
					_audioController = new PvrAudioController(this);
				}
				return _audioController;
			}
		}

		public PvrTimeshiftController TimeshiftController
		{
			get { return _timeshiftController; }
			// Assigning a different controller, including null, disposes the previous one;
			// reassigning the same instance does nothing.
			set { 
				if(value != _timeshiftController) {
					if(_timeshiftController != null) {
						_timeshiftController.Dispose();
					}
					_timeshiftController = value; 
				}
			}
		}

		/// <summary>
		/// Nested calls only raise the count: after two Lock calls and one Unlock the count is 1
		/// and the device stays locked. A refused device lock throws before the count is raised.
		/// Without a device, the count still rises.
		/// </summary>
		public bool Lock()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule,"Lock "+_pvrComponent.FullName+"("+_lockCount+")");
			if(_lockCount==0 && Pvr != null) {
				if(Pvr.LockState() == false) {
					PTrace.DERR(PTraceConfig.DefaultTraceModule,"locking failed");
					PTrace.D2(PTraceConfig.DefaultTraceModule,"Locked by:"+(_lastLockTrace==null?"unknown":_lastLockTrace));
					throw new PvrLockingFailureException();
				}
				_lastLockTrace = (new StackTrace()).ToString();
				PTrace.D2(PTraceConfig.DefaultTraceModule,"PVR Successfully locked by: "+_lastLockTrace);			
			}

			_lockCount++;
			return _lockCount > 0;
		}

		public bool Unlock()
		{
			return Unlock(false);
		}

		public bool Unlock(bool force)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule,"Unlock "+_pvrComponent.FullName+"("+_lockCount+(force?",force unlock":"")+")");
			// Setting the count to 1 makes the following decrement reach zero, so the device is
			// released whatever the nesting depth.
			if(force) {
				_lockCount = 1;
			}

			if(_lockCount > 0) {
				_lockCount--;
				if(_lockCount == 0 && Pvr != null) {
					// If the device refuses, the exception is thrown after the count has already
					// dropped to zero.
					if(Pvr.UnlockState() == false) {
						PTrace.DERR(PTraceConfig.DefaultTraceModule,"locking failed");
						PTrace.D2(PTraceConfig.DefaultTraceModule,"Locked by:"+(_lastLockTrace==null?"unknown":_lastLockTrace));
						throw new Exception("Unlocking PVR failed");
					}


					PTrace.D2(PTraceConfig.DefaultTraceModule,"Unlock succeeded");
					PTrace.D2(PTraceConfig.DefaultTraceModule,"Unlocked by:"+(_lastLockTrace==null?"unknown":_lastLockTrace));
					_lastLockTrace = null;
				}
			}

			// Also true when the count was already zero before the call.
			return _lockCount == 0;
		}

		public bool Locked
		{
			get {
				return _lockCount > 0;
			}
		}

		public bool LockedBySomeoneElse
		{
			get {
				// A lock held by this hook counts as not someone else's.
				if(_lockCount > 0)
					return false;
				// With no lock of its own, the hook probes by locking and unlocking; any failure
				// in either step is reported as held elsewhere.
				try {
					this.Lock();
					this.Unlock();
					return false;
				} catch {
					return true;
				}
			}
		}

		public IPvrChannelDescriptor GetChannelDescriptor(Base.MediaItems.Channel channel)
		{
			return _pvrComponent.GetChannelDescriptor(channel);
		}
		
		public void Reset()
		{
			// Unlock errors are ignored so that the control object is still released to the
			// component.
			try {
				this.Unlock(true);
			} catch {
			}

			if(_ctrlClass != null) {
				_pvrComponent.ReleaseControl(_ctrlClass);
			}
			
			_ctrlClass = null;
		}


		public bool IsAvailable
		{
			get {
				// Checks the device, then its source, then the source's availability, returning
				// false at the first gap.
				if(Pvr == null)
					return false;
				if(Pvr.Source == null)
					return false;
				if(Pvr.Source.IsAvailable == false)
					return false;
				return true;
			}
		}

		public bool IsRunning
		{
			get { return Pvr.State == Interop.TaldeVel.tagPvrState.pvrRunning; }
		}

		public bool Run()
		{
			this.LogControlCall("Run");
			try {
				return Pvr.Run();
			} catch(Exception e) {
				PTrace.D2(PTraceConfig.DefaultTraceModule,"Error: Pvr.Run() threw an exception. "+e.Message);
				return false;
			}
		}

		public bool Construct()
		{
			this.LogControlCall("Construct");
			try {
				return Pvr.Construct();
			} catch(Exception e) {
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"Error: Pvr.Construct() threw an exception. "+e.Message);
				return false;
			}
		}
		
		public bool Stop()
		{
			this.LogControlCall("Stop");
			try {
				return Pvr.Stop();
			} catch(Exception e) {
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"Error: Pvr.Stop() threw an exception. "+e.Message);
				return false;
			}
		}

		public bool Destroy()
		{
			this.LogControlCall("Destroy");
			try {
				return Pvr.Destroy();
			} catch(Exception e) {
				PTrace.DERR(PTraceConfig.DefaultTraceModule,"Error: Pvr.Destroy() threw an exception. "+e.Message);
				return false;
			}
		}
		
		private void LogControlCall(string name)
		{
			StackTrace t = new StackTrace();
			// Frame 0 is this method itself, so the type check skips it along with any other
			// frames of this class. The first frame from another class is logged as the caller,
			// together with the full trace.
			for(int i=0;i<t.FrameCount;i++) {
				StackFrame f = t.GetFrame(i);
				if(f.GetMethod().DeclaringType.FullName != this.GetType().FullName) {
					PTrace.D2(PTraceConfig.DefaultTraceModule,f.GetMethod().DeclaringType.FullName+"."+f.GetMethod().Name+" on device "+_pvrComponent.FullName+" calls "+name+"\n"+t.ToString());
					return;
				}
			}
			// Reached only when every frame on the stack belongs to this class.
			PTrace.D2(PTraceConfig.DefaultTraceModule,name+" called by someone else on device "+_pvrComponent.FullName);
		}
	}
}
