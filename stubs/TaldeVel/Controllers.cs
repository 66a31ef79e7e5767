// Stands in for the controllers of a TaldeVel PVR graph (the compressors, timeshift buffers and
// decompressors a PVR chooses from) and for the parameter store (IGetSetParamDisp) that the
// engine's objects share.
using System;
using System.Collections;

namespace Interop.TaldeVel
{
	/// <summary>
	/// Values by property id (the _ChannelProperty, _ChannelListProperty, _TunerProperty,
	/// _MediaStreamProperty ... numbers), as IGetSetParamDisp reads and writes them.
	/// </summary>
	internal class ParamBag : IGetSetParamDisp
	{
		protected Hashtable _values = new Hashtable();

		public virtual object GetValue(int id)
		{
			lock (_values) return _values[id];
		}

		public virtual void SetValue(int id, object value)
		{
			lock (_values) _values[id] = value;
		}

		public int Int(int id)
		{
			object value = GetValue(id);
			return value == null ? 0 : Convert.ToInt32(value);
		}

		public string Str(int id)
		{
			object value = GetValue(id);
			return value == null ? "" : value.ToString();
		}

		public void SetLongParam(int Id, int val) { SetValue(Id, val); }
		public void GetLongParam(int Id, ref int val) { val = Int(Id); }
		public void SetDoubleParam(int Id, double val) { SetValue(Id, val); }
		public void GetDoubleParam(int Id, ref double val) { object v = GetValue(Id); val = v == null ? 0 : Convert.ToDouble(v); }
		public void SetGuidParam(int Id, ref Guid val) { SetValue(Id, val); }
		public void GetGuidParam(int Id, ref Guid val) { object v = GetValue(Id); val = v == null ? Guid.Empty : (Guid)v; }
		public void SetStringParam(int Id, string val) { SetValue(Id, val); }
		public void GetStringParam(int Id, ref string val) { val = Str(Id); }
		public void SetObjectParam(int Id, object val) { SetValue(Id, val); }
		public virtual void GetObjectParam(int Id, ref object val) { val = GetValue(Id); }

		/// <summary>
		/// The values as a copy, for saving.
		/// </summary>
		public Hashtable Values
		{
			get { lock (_values) return (Hashtable)_values.Clone(); }
		}
	}

	/// <summary>
	/// A named part of the engine with its parameters.
	/// </summary>
	internal class Controller : ParamBag, IController, INamed
	{
		private string _name;
		private Params _parameters;
		protected Coll _extensions = new Coll();

		public Controller(string name, Params parameters)
		{
			_name = name;
			_parameters = parameters;
		}

		public string Name { get { return _name; } }
		public string ItemName { get { return _name; } }
		public IParameters Parameters { get { return _parameters; } }
		public Params Params { get { return _parameters; } }
		public virtual bool IsAvailable { get { return true; } }
		public IExtensions Extensions { get { return _extensions; } }
		public IPropertyPages PropertyPages { get { return new Coll(); } }
	}

	internal class Compressor : Controller, ICompressor
	{
		public Compressor(string name) : base(name, new Params())
		{
		}

		/// <summary>
		/// The stream rate the compressor is set to (bit/s): video and audio rate parameters as
		/// the recording formats set them, 0 for a compressor that passes the stream on.
		/// </summary>
		public int BitRate
		{
			get
			{
				if (Name == "NullCompressor")
					return 0;
				return ToInt(Params.Value("Video.AverageBitRate")) + ToInt(Params.Value("Audio.BitRate"));
			}
		}

		private static int ToInt(object value)
		{
			try { return value == null ? 0 : Convert.ToInt32(value); }
			catch { return 0; }
		}
	}

	internal class Decompressor : Controller, IDecompressor
	{
		public Decompressor(string name) : base(name, new Params())
		{
		}
	}

	/// <summary>
	/// A timeshift buffer: it fills while its PVR runs, in milliseconds of the stream. The
	/// "NullBuffer" keeps nothing.
	/// </summary>
	internal class TimeshiftBuffer : Controller, IBuffer
	{
		private PvrClass _pvr;
		private int _filled;
		private DateTime _since;
		private bool _filling;

		public TimeshiftBuffer(string name, PvrClass pvr)
			: base(name, new Params("Directory", System.IO.Path.GetTempPath(), "Size", 1024, "MaxDuration", 1800000))
		{
			_pvr = pvr;
		}

		public bool KeepsStream
		{
			get { return Name != "NullBuffer"; }
		}

		/// <summary>
		/// The PVR's graph started, paused, or stopped (which empties the buffer).
		/// </summary>
		public void OnRun()
		{
			lock (this)
			{
				if (!_filling)
				{
					_since = DateTime.Now;
					_filling = true;
				}
			}
		}

		public void OnPause()
		{
			lock (this)
			{
				_filled = LivePos;
				_filling = false;
			}
		}

		public void OnStop()
		{
			lock (this)
			{
				_filled = 0;
				_filling = false;
			}
		}

		public int LivePos
		{
			get
			{
				lock (this)
				{
					if (!KeepsStream)
						return 0;
					return _filled + (_filling ? (int)(DateTime.Now - _since).TotalMilliseconds : 0);
				}
			}
		}

		public int MinPos
		{
			get
			{
				int maxDuration = Convert.ToInt32(Params.Value("MaxDuration"));
				return Math.Max(0, LivePos - maxDuration);
			}
		}
	}

	internal class Extension : IExtension, INamed
	{
		private string _id;
		private object _value;

		public Extension(string id, object value)
		{
			_id = id;
			_value = value;
		}

		public string Id { get { return _id; } }
		public string ItemName { get { return _id; } }
		public object Value { get { return _value; } }
	}
}
