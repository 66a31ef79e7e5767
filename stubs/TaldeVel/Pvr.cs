// Stands in for the COM classes PvrClass, Pvr3Class and PvrControlClass of the TaldeVel engine:
// a PVR is the graph of one capture source (source, compressor, timeshift buffer, decompressor,
// destinations) that runs, pauses and stops; the engine keeps one per source. Events go to the
// handlers of _IPvrEvents_Event.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
	public class PvrClass : Pvr, INamed
	{
		private ISource _source;
		private ICompressor _compressor;
		private IBuffer _buffer;
		private IDecompressor _decompressor;
		private Coll _destinations;
		private Coll _compressors, _buffers, _decompressors, _availableDestinations;
		private tagPvrState _state = tagPvrState.pvrCreated;
		private bool _locked;

		public PvrClass()
		{
			_destinations = new GraphDestinations(this);
			_compressors = new Coll(new Compressor("NullCompressor"), new Compressor("MPEGCompressor"));
			_buffers = new Coll(new TimeshiftBuffer("NullBuffer", this), new TimeshiftBuffer("MPEGBuffer", this));
			_decompressors = new Coll(new Decompressor("NullDecompressor"), new Decompressor("MPEGDecompressor"), new Decompressor("DVBDecompressor"));
			_availableDestinations = new Coll();
			foreach (string renderer in new string[] { "AudioVideoRenderer", "ScanRenderer", "TeletextRenderer" })
				_availableDestinations.Add(new Renderer(renderer, this));
			foreach (string writer in new string[] { "FileWriter", "Mpeg2PsFileRenderer", "MPAFileRenderer", "DivXFileRenderer", "MP4FileRenderer" })
				_availableDestinations.Add(new FileDestination(writer, this));
			_availableDestinations.Add(new DvdRtDestination(this));
		}

		public string ItemName { get { return _source == null ? null : _source.Name; } }

		#region Graph
		/// <summary>
		/// The source of this PVR; a source belongs to one PVR at a time.
		/// </summary>
		public ISource Source
		{
			get { return _source; }
			set
			{
				lock (Engine.Sync)
				{
					foreach (PvrClass pvr in Engine.Pvrs.ToList())
						if (pvr != this && value != null && pvr._source == value)
							throw new COMException("source " + value.Name + " is used by another PVR", (int)_PvrErrors.E_PVR_SOURCE_EXCLUSIVELY_USED);
					_source = value;
					if (value == null)
						Engine.Pvrs.Remove(this);
					else if (!Engine.Pvrs.ToList().Contains(this))
						Engine.Pvrs.Add(this);
				}
			}
		}

		public ISources AvailableSources { get { return Engine.Sources; } }
		public ICompressor Compressor { get { return _compressor; } set { _compressor = value; } }
		public ICompressors AvailableCompressors { get { return _compressors; } }
		public IBuffer Buffer { get { return _buffer; } set { _buffer = value; } }
		public IBuffers AvailableBuffers { get { return _buffers; } }
		public IDecompressor Decompressor { get { return _decompressor; } set { _decompressor = value; } }
		public IDecompressors AvailableDecompressors { get { return _decompressors; } }
		public IDestinations Destinations { get { return _destinations; } }
		public IDestinations AvailableDestinations { get { return _availableDestinations; } }
		public tagPvrState State { get { return _state; } }

		internal TimeshiftBuffer TimeshiftBuffer { get { return _buffer as TimeshiftBuffer; } }

		/// <summary>
		/// The station the source's current tuner receives, or null.
		/// </summary>
		internal string TunedStationName
		{
			get
			{
				DeviceSource source = _source as DeviceSource;
				Tuner tuner = source == null ? null : source.CurrentInput as Tuner;
				return tuner == null || tuner.Station == null ? null : tuner.Station.Name;
			}
		}
		#endregion

		#region State
		/// <summary>
		/// Takes the lock on the PVR's state; false while it is taken.
		/// </summary>
		public bool LockState()
		{
			lock (this)
			{
				if (_locked)
					return false;
				_locked = true;
				return true;
			}
		}

		public bool UnlockState()
		{
			lock (this)
			{
				if (!_locked)
					return false;
				_locked = false;
				return true;
			}
		}

		public bool Construct()
		{
			if (_source == null)
				return false;
			if (_state == tagPvrState.pvrCreated)
				_state = tagPvrState.pvrConstructed;
			return true;
		}

		public bool Run()
		{
			if (_state == tagPvrState.pvrRunning)
				return true;
			if (!Construct())
				return false;
			if (TimeshiftBuffer != null)
				TimeshiftBuffer.OnRun();
			foreach (Destination destination in _destinations.ToList())
				destination.OnRun();
			_state = tagPvrState.pvrRunning;
			if (OnRun != null)
				OnRun();
			return true;
		}

		/// <summary>
		/// Pauses the running graph: the buffer stops filling, files stop growing.
		/// </summary>
		public bool Pause()
		{
			if (_state != tagPvrState.pvrRunning)
				return false;
			if (TimeshiftBuffer != null)
				TimeshiftBuffer.OnPause();
			foreach (Destination destination in _destinations.ToList())
				destination.OnPause();
			_state = tagPvrState.pvrStopped;
			if (OnPause != null)
				OnPause();
			return true;
		}

		public bool Stop()
		{
			if (_state == tagPvrState.pvrCreated)
				return false;
			foreach (Destination destination in _destinations.ToList())
				destination.OnStop();
			foreach (TimeshiftBuffer buffer in _buffers.ToList())
				buffer.OnStop();
			_state = tagPvrState.pvrStopped;
			if (OnStop != null)
				OnStop();
			return true;
		}

		/// <summary>
		/// Stops the graph and takes it down.
		/// </summary>
		public bool Destroy()
		{
			if (_state != tagPvrState.pvrCreated)
				Stop();
			_state = tagPvrState.pvrCreated;
			if (OnDestroy != null)
				OnDestroy();
			return true;
		}
		#endregion

		public event _IPvrEvents_OnPostRenderEventHandler OnPostRender;
		public event _IPvrEvents_OnPreRenderEventHandler OnPreRender;
		public event _IPvrEvents_OnPostConnectEventHandler OnPostConnect;
		public event _IPvrEvents_OnPreConnectEventHandler OnPreConnect;
		public event _IPvrEvents_OnFilterAddedEventHandler OnFilterAdded;
		public event _IPvrEvents_OnDestroyEventHandler OnDestroy;
		public event _IPvrEvents_OnStopEventHandler OnStop;
		public event _IPvrEvents_OnPauseEventHandler OnPause;
		public event _IPvrEvents_OnRunEventHandler OnRun;
	}

	/// <summary>
	/// The destinations of a PVR's graph: one joining a running graph starts at once, one leaving
	/// it stops.
	/// </summary>
	internal class GraphDestinations : Coll
	{
		private PvrClass _pvr;

		public GraphDestinations(PvrClass pvr)
		{
			_pvr = pvr;
		}

		protected override void Added(object item)
		{
			if (_pvr.State == tagPvrState.pvrRunning && item is Destination)
				((Destination)item).OnRun();
		}

		protected override void Removed(object item)
		{
			if (_pvr.State != tagPvrState.pvrCreated && item is Destination)
				((Destination)item).OnStop();
		}
	}

	/// <summary>
	/// The engine's device side: its device enumerator and the processes registered as clients.
	/// </summary>
	public class Pvr3Class : Pvr3
	{
		public void GetDeviceEnumerator(out IPvrDeviceEnumerator ppDevEnum)
		{
			ppDevEnum = new DeviceEnumerator();
		}

		/// <summary>
		/// The engine knows no recording modes of its own here.
		/// </summary>
		public void GetModeEnumerator(out IPvrModes ppPvrModes)
		{
			ppPvrModes = new Coll();
		}

		public void Run() { throw new InvalidOperationException("no capturer to run"); }
		public void Pause() { throw new InvalidOperationException("no capturer to pause"); }
		public void Stop() { throw new InvalidOperationException("no capturer to stop"); }
	}

	internal class DeviceEnumerator : IPvrDeviceEnumerator
	{
		private static ArrayList _clients = new ArrayList();
		private static Hashtable _capturers = new Hashtable();
		private int _pid;

		public ISources Sources { get { return Engine.Sources; } }

		public void CreateCapturer(ISource pSource, out ICapturer3 ppCapturer)
		{
			lock (_capturers)
			{
				if (_capturers.Contains(pSource))
					throw new COMException("source " + pSource.Name + " has a capturer", (int)_PvrErrors.E_PVR_SOURCE_EXCLUSIVELY_USED);
				ppCapturer = new Capturer();
				_capturers[pSource] = ppCapturer;
			}
		}

		public void ReleaseCapturer(ISource pSource)
		{
			lock (_capturers) _capturers.Remove(pSource);
		}

		public void RegisterClient(int Pid)
		{
			lock (_clients) _clients.Add(Pid);
			_pid = Pid;
		}

		public void UnregisterClient()
		{
			lock (_clients) _clients.Remove(_pid != 0 ? _pid : System.Diagnostics.Process.GetCurrentProcess().Id);
		}

		internal static int ClientCount
		{
			get { lock (_clients) return _clients.Count; }
		}
	}

	internal class Capturer : ICapturer3
	{
	}

	/// <summary>
	/// The control that shows a PVR's video in a window (PclePvrControl) or finds the engine's
	/// PVRs (Pvrs).
	/// </summary>
	public class PvrControlClass : PvrControl
	{
		private Pvr _pvr;
		private int _pid;
		private bool _active;

		/// <summary>
		/// The window the video shows in (set by PclePvrControl.CPclePvrControl).
		/// </summary>
		public System.Windows.Forms.Control Window;

		public Pvr Pvr { get { return _pvr; } }
		public IPvrs Pvrs { get { return Engine.Pvrs; } }
		public int ProcessId { get { return _pid; } }
		public bool Active { get { return _active; } }

		public void SetPvr(Pvr pPvr, int Pid)
		{
			_pvr = pPvr;
			_pid = Pid;
			if (pPvr == null)
				_active = false;
		}

		/// <summary>
		/// Shows the PVR's video in the window; false without a PVR or a window.
		/// </summary>
		public bool ActivateWindow(bool Exclusive)
		{
			_active = _pvr != null && Window != null;
			return _active;
		}

		public bool DeactivateWindow()
		{
			bool was = _active;
			_active = false;
			return was;
		}
	}
}
