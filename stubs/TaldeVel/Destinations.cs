// Stands in for the destinations of a TaldeVel PVR graph: the renderers (video window, scan and
// teletext renderers, which draw no picture here but keep the play position of the timeshift),
// the file writers (a recording writes the stream's bytes to the file the caller names) and the
// direct-to-DVD recorder (no DVD drive here).
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using CODEC.PVRBox.VMRControl;
using Interop.PcleDvdRtDestinationLib;

namespace Interop.TaldeVel
{
	internal class Destination : Controller, IDestination
	{
		protected PvrClass _pvr;

		public Destination(string name, PvrClass pvr, Params parameters) : base(name, parameters)
		{
			_pvr = pvr;
		}

		/// <summary>
		/// The PVR's graph runs, pauses or stops with this destination in it.
		/// </summary>
		public virtual void OnRun() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
	}

	/// <summary>
	/// The OSD managers of the renderers, by id (IVMRControlMain.ManagerID), for the OSD and
	/// snapshot clients (CODEC.VRBox).
	/// </summary>
	public class OsdManagers
	{
		private static Hashtable _managers = new Hashtable();
		private static int _lastId;

		internal static int Register(object renderer)
		{
			lock (_managers)
			{
				_managers[++_lastId] = new WeakReference(renderer);
				return _lastId;
			}
		}

		public static bool Exists(int managerId)
		{
			lock (_managers)
			{
				WeakReference renderer = (WeakReference)_managers[managerId];
				return renderer != null && renderer.IsAlive;
			}
		}
	}

	/// <summary>
	/// A renderer: plays the stream at the play position, which follows the live position or,
	/// with a timeshift buffer, is paused, sought and run through ITimeshiftControl (milliseconds).
	/// </summary>
	internal class Renderer : Destination, IDeviceDestination, ITimeshiftControl, ITimeshiftControl3, IVMRControlMain
	{
		private int _pos;
		private DateTime _posTime;
		private bool _playing;
		private bool _timeshiftEnabled = true;
		private int _managerId;
		private int _deinterlacing = 1;
		private Coll _outputs;
		private IOutput _output;

		public Renderer(string name, PvrClass pvr) : base(name, pvr, new Params("Video.Interlacing", 0, "Video.LetterBox", 0))
		{
			_managerId = OsdManagers.Register(this);
			_output = new AudioOut("Speakers");
			_outputs = new Coll(_output);
		}

		private int LiveEnd
		{
			get { return _pvr.TimeshiftBuffer != null ? _pvr.TimeshiftBuffer.LivePos : 0; }
		}

		private int Start
		{
			get { return _pvr.TimeshiftBuffer != null ? _pvr.TimeshiftBuffer.MinPos : 0; }
		}

		public override void OnRun()
		{
			lock (this)
			{
				_pos = LiveEnd;
				_posTime = DateTime.Now;
				_playing = true;
			}
		}

		public override void OnPause()
		{
			Pause();
		}

		public override void OnStop()
		{
			lock (this)
			{
				_playing = false;
				_pos = 0;
			}
		}

		public int CurrentPos
		{
			get
			{
				lock (this)
				{
					TimeshiftBuffer buffer = _pvr.TimeshiftBuffer;
					if (buffer == null || !buffer.KeepsStream || !_timeshiftEnabled)
						return LiveEnd;
					int pos = _pos + (_playing ? (int)(DateTime.Now - _posTime).TotalMilliseconds : 0);
					return Math.Max(Start, Math.Min(pos, LiveEnd));
				}
			}
			set { Seek(value); }
		}

		public void Seek(int NewPos)
		{
			lock (this)
			{
				_pos = Math.Max(Start, Math.Min(NewPos, LiveEnd));
				_posTime = DateTime.Now;
			}
		}

		public void Run()
		{
			lock (this)
			{
				if (!_playing)
				{
					_pos = CurrentPos;
					_posTime = DateTime.Now;
					_playing = true;
				}
			}
		}

		public void Pause()
		{
			lock (this)
			{
				_pos = CurrentPos;
				_playing = false;
			}
		}

		public void Stop()
		{
			lock (this)
			{
				_playing = false;
				_pos = Start;
			}
		}

		public int MinPos { get { return Start; } }
		public int LivePos { get { return LiveEnd; } }
		public bool Enabled { get { return _timeshiftEnabled; } set { _timeshiftEnabled = value; } }

		public int ManagerID { get { return _managerId; } }
		public int DeinterlacingMode { get { return _deinterlacing; } set { _deinterlacing = value; } }

		public IOutputs Outputs { get { return _outputs; } }
		public IOutput CurrentOutput { get { return _output; } }

		public bool SetOutput(IOutput pOutput)
		{
			if (_outputs.Item(pOutput.Name) == null)
				return false;
			_output = pOutput;
			return true;
		}
	}

	/// <summary>
	/// The sound output of a renderer with its volume (0 to 100), mute and pan.
	/// </summary>
	internal class AudioOut : IOutput, IAudioDestination, IAudioOutput, INamed
	{
		private string _name;
		private int _volume = 100;
		private int _pan;
		private bool _mute;

		public AudioOut(string name)
		{
			_name = name;
		}

		public string Name { get { return _name; } }
		public string ItemName { get { return _name; } }
		public IAudioDestinations AudioDestinations { get { return new Coll(this); } }
		public IAudioDestination CurrentAudioDestination { get { return this; } }
		public bool SetAudioDestination(IAudioDestination pAudioDestination) { return pAudioDestination == this; }
		public IAudioOutputs Outputs { get { return new Coll(this); } }
		public IAudioOutput CurrentOutput { get { return this; } }
		public bool SetOutput(IAudioOutput pOutput) { return pOutput == this; }
		public int Volume { get { return _volume; } set { _volume = Math.Max(0, Math.Min(100, value)); } }
		public int Pan { get { return _pan; } set { _pan = value; } }
		public bool Mute { get { return _mute; } set { _mute = value; } }
	}

	/// <summary>
	/// A file writer: while its PVR runs, it writes the stream it gets to the file named by
	/// SetFile, in MPEG-2 program stream packs of the station and position, at the compressor's
	/// bit rate, in bit/s as the recording formats set it (2000 kbit/s when the compressor sets none).
	/// </summary>
	internal class FileDestination : Destination, IFileDestination
	{
		private const int Tick = 100;
		private string _file;
		private FileStream _stream;
		private Timer _timer;
		private int _written;

		public FileDestination(string name, PvrClass pvr) : base(name, pvr, new Params())
		{
		}

		public string File { get { return _file; } }

		public bool SetFile(string FileName)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(FileName));
			if (!Directory.Exists(folder))
				return false;
			_file = FileName;
			return true;
		}

		public override void OnRun()
		{
			lock (this)
			{
				if (_stream != null || _file == null)
					return;
				_stream = new FileStream(_file, FileMode.Create, FileAccess.Write, FileShare.Read);
				_written = 0;
				_timer = new Timer(new TimerCallback(Write), null, 0, Tick);
			}
		}

		public override void OnPause()
		{
			lock (this)
			{
				if (_timer != null)
					_timer.Dispose();
				_timer = null;
			}
		}

		public override void OnStop()
		{
			lock (this)
			{
				OnPause();
				if (_stream != null)
				{
					Write(null);
					_stream.Close();
				}
				_stream = null;
			}
		}

		private void Write(object state)
		{
			lock (this)
			{
				if (_stream == null)
					return;
				int rate = _pvr.Compressor is Compressor ? ((Compressor)_pvr.Compressor).BitRate : 0;
				if (rate <= 0)
					rate = 2000000;
				int bytes = rate / 8 * Tick / 1000;
				string station = _pvr.TunedStationName;
				byte[] text = Encoding.ASCII.GetBytes((station == null ? "no signal" : station) + " " + (_written * Tick) + " ms");
				byte[] pack = new byte[bytes];
				pack[2] = 1;
				pack[3] = 0xBA;
				Array.Copy(text, 0, pack, 14, Math.Min(text.Length, bytes - 14));
				_stream.Write(pack, 0, bytes);
				_stream.Flush();
				_written++;
			}
		}
	}

	/// <summary>
	/// The direct-to-DVD recorder: it takes its mode; there is no DVD drive to record to here.
	/// </summary>
	internal class DvdRtDestination : Destination, IDvdRtDestination
	{
		private int _mode;

		public DvdRtDestination(PvrClass pvr) : base("DvdRtDestination", pvr, new Params())
		{
		}

		public int Mode { get { return _mode; } }

		public void SetMode(int mode)
		{
			_mode = mode;
		}

		public void CreateHook(ref object filterGraph, ref object hook, ref object sourceDownstream)
		{
			throw new NotSupportedException("no DVD recorder drive here");
		}

		public void CreateDiscBurner(ref object discBurner)
		{
			throw new NotSupportedException("no DVD recorder drive here");
		}

		public void CreateDiscMaker(ref object discMaker)
		{
			throw new NotSupportedException("no DVD recorder drive here");
		}
	}
}
