// Stands in for the capture devices of the TaldeVel engine and their inputs: analog TV, DVB-T,
// DVB-S and FM radio tuners and the plain video inputs (composite, S-Video). A tuner receives
// what frequencies.txt (see Engine.cs) says is on the air: a scan finds those stations in its
// frequency range, a tuned channel has signal when a station sends on its frequency. Events go to
// the TunerConnection(3)Class objects connected to the tuner.
using System;
using System.Collections;
using System.Threading;
using Interop.PcleEpgDecoderLib;

namespace Interop.TaldeVel
{
	internal class DeviceSource : Controller, IDeviceSource
	{
		private Coll _inputs = new Coll();
		private IInput _current;

		public DeviceSource(string name, string[] device) : base(name, new Params())
		{
			for (int i = 1; i < device.Length; i++)
			{
				string input = device[i].Trim();
				switch (Engine.KindOf(input))
				{
					case "analog": _inputs.Add(new AnalogTvTuner(input, this)); break;
					case "dvbt": _inputs.Add(new DvbtTuner(input, this)); break;
					case "dvbs": _inputs.Add(new DvbsTuner(input, this)); break;
					case "fm": _inputs.Add(new FmRadioTuner(input, this)); break;
					default: _inputs.Add(input.ToLower().StartsWith("svideo") ? (Input)new SVideoInput(input) : new CompositeInput(input)); break;
				}
			}
			_current = _inputs.Count > 0 ? (IInput)_inputs.Item(1) : null;
			_extensions.Add(new Extension("EpgDecoder", new EpgDecoder(this)));
		}

		public IInputs Inputs { get { return _inputs; } }
		public IInput CurrentInput { get { return _current; } }

		public bool SetInput(IInput pInput)
		{
			if (!_inputs.ToList().Contains(pInput))
				return false;
			_current = pInput;
			return true;
		}
	}

	/// <summary>
	/// An input with its audio sources (the tuner's own sound, line in).
	/// </summary>
	internal class Input : ParamBag, IInput, INamed
	{
		private string _name;
		private Coll _audioSources;
		private IAudioSource _audioSource;

		public Input(string name, string audioSource)
		{
			_name = name;
			_audioSource = new AudioSource(audioSource);
			_audioSources = new Coll(_audioSource, new AudioSource("Line In"));
		}

		public string Name { get { return _name; } }
		public string ItemName { get { return _name; } }
		public IAudioSources AudioSources { get { return _audioSources; } }
		public IAudioSource CurrentAudioSource { get { return _audioSource; } }

		public bool SetAudioSource(IAudioSource pAudioSource)
		{
			if (!_audioSources.ToList().Contains(pAudioSource))
				return false;
			_audioSource = pAudioSource;
			return true;
		}
	}

	internal class CompositeInput : Input, ICompositeInput
	{
		public CompositeInput(string name) : base(name, "Composite Audio") { }
	}

	internal class SVideoInput : Input, ISVideoInput
	{
		public SVideoInput(string name) : base(name, "S-Video Audio") { }
	}

	internal class AudioSource : IAudioSource, IAudioInput, INamed
	{
		private string _name;
		private int _level = 50;
		private int _pan;

		public AudioSource(string name)
		{
			_name = name;
		}

		public string Name { get { return _name; } }
		public string ItemName { get { return _name; } }
		public IAudioInputs Inputs { get { return new Coll(this); } }
		public IAudioInput CurrentInput { get { return this; } }
		public bool SetInput(IAudioInput pInput) { return pInput == this; }
		public int RecordLevel { get { return _level; } set { _level = value; } }
		public int RecordPan { get { return _pan; } set { _pan = value; } }
	}

	/// <summary>
	/// A tuner of one kind ("analog", "dvbt", "dvbs", "fm").
	/// </summary>
	internal abstract class Tuner : Input, ITunerInput, ITuner3, IAntennaConfig3
	{
		public readonly string Kind;
		public readonly DeviceSource Source;
		private Coll _bands;
		private Coll _channels = new Coll();
		private ArrayList _connections = new ArrayList();
		private ChannelBase _channel;
		private Station _station;
		private ScanInfo _scan = new ScanInfo("", 0, 0, 0, tagScanState.ssIdle);
		private Thread _scanThread;
		private bool _stopScan;
		private int _countryCode = 49;
		private int _antenna;
		private int[] _antennaPower = new int[1];

		protected Tuner(string name, DeviceSource source, string kind, string audioSource, params Band[] bands) : base(name, audioSource)
		{
			Kind = kind;
			Source = source;
			_bands = new Coll((object[])bands);
			SetValue((int)_TunerProperty.propTunerType, (int)Engine.TunerType(kind));
		}

		public IBands Bands { get { return _bands; } }
		public IChannelList Channels { get { return _channels; } }
		public IChannel CurrentChannel { get { return _channel; } }

		/// <summary>
		/// The station the tuner receives, or null.
		/// </summary>
		public Station Station { get { return _station; } }

		public int SignalStrength { get { return _station == null ? 0 : _station.Get("strength", 80); } }
		public int SignalQuality { get { return _station == null ? 0 : _station.Get("quality", 90); } }

		public override object GetValue(int id)
		{
			if (id == (int)_TunerProperty.propTunerSignalStrength)
				return SignalStrength;
			if (id == (int)_TunerProperty.propTunerSignalQuality)
				return SignalQuality;
			return base.GetValue(id);
		}

		public override void GetObjectParam(int Id, ref object val)
		{
			if (Id == (int)_TunerProperty.propTunerMediaStreams)
				val = _channel == null ? null : _channel.MediaStreams;
			else
				base.GetObjectParam(Id, ref val);
		}

		#region Events
		public void Connect(object connection)
		{
			lock (_connections)
				if (!_connections.Contains(connection))
					_connections.Add(connection);
		}

		public void Disconnect(object connection)
		{
			lock (_connections)
				_connections.Remove(connection);
		}

		private object[] Connections
		{
			get { lock (_connections) return _connections.ToArray(); }
		}

		private void RaiseChannelChange(ChannelBase channel, bool end)
		{
			foreach (object c in Connections)
			{
				if (c is TunerConnectionClass)
					((TunerConnectionClass)c).RaiseChannelChange(channel, end);
				else
					((TunerConnection3Class)c).RaiseChannelChange(channel, end);
			}
		}

		private void RaiseScan(bool end)
		{
			foreach (object c in Connections)
			{
				if (c is TunerConnectionClass)
					((TunerConnectionClass)c).RaiseScan(end);
				else
					((TunerConnection3Class)c).RaiseScan(end);
			}
		}

		private void RaiseFound(ChannelBase channel)
		{
			foreach (object c in Connections)
			{
				if (c is TunerConnectionClass)
					((TunerConnectionClass)c).RaiseFound(channel);
				else
					((TunerConnection3Class)c).RaiseFound(channel);
			}
		}

		private void RaiseScanInfo(IScanInfo info)
		{
			foreach (object c in Connections)
			{
				if (c is TunerConnectionClass)
					((TunerConnectionClass)c).RaiseScanInfo(info);
				else
					((TunerConnection3Class)c).RaiseScanInfo(info);
			}
		}
		#endregion

		#region Tuning
		/// <summary>
		/// Tunes to the channel's frequency; null leaves the tuner without a channel.
		/// </summary>
		public bool SetChannel(IChannel pChannel)
		{
			ChannelBase channel = pChannel as ChannelBase;
			if (pChannel != null && (channel == null || channel.Kind != Kind))
				return false;
			RaiseChannelChange(channel, false);
			lock (this)
			{
				_channel = channel;
				_station = channel == null ? null : Engine.StationAt(Kind, channel.TunedFrequency, channel.ServiceIdToTune);
			}
			RaiseChannelChange(channel, true);
			return true;
		}

		public void SetChannel3(object Channel)
		{
			if (!SetChannel(Channel as IChannel))
				throw new ArgumentException("not a channel of this engine", "Channel");
		}

		public object GetChannel3()
		{
			return _channel;
		}
		#endregion

		#region Scan
		/// <summary>
		/// Scans from the lower frequency of the start band to the upper one of the end band (bands
		/// as IBand or as index or name in Bands). The channels found go into the channel list whose
		/// id is set as propTunerChannelListId, else they make up Channels.
		/// </summary>
		public bool StartScan(object StartBand, object pEndBand, tagTuningStrategy Strategy)
		{
			IBand start = StartBand as IBand != null ? (IBand)StartBand : (IBand)_bands.Item(StartBand);
			IBand end = pEndBand as IBand != null ? (IBand)pEndBand : (IBand)_bands.Item(pEndBand);
			if (start == null || end == null)
				return false;
			ChannelList list = null;
			int listId = Int((int)_TunerProperty.propTunerChannelListId);
			if (listId != 0)
			{
				list = ChannelManagerClass.Find(listId);
				if (list == null)
					return false;
			}
			else
				_channels.Clear();
			return BeginScan(((Band)start).Lower, ((Band)end).Upper, list);
		}

		/// <summary>
		/// Scans the frequencies from start to end (kHz); the channels found go into the list.
		/// </summary>
		public void StartScan3(int start, int end, tagTuningStrategy Strategy, IChannelList3 channellist)
		{
			if (!(channellist is ChannelList))
				throw new ArgumentException("not a channel list of this engine", "channellist");
			if (!BeginScan(start, end, (ChannelList)channellist))
				throw new InvalidOperationException("a scan is running");
		}

		private bool BeginScan(int start, int end, ChannelList list)
		{
			lock (this)
			{
				if (_scan.State == tagScanState.ssRunning)
					return false;
				_stopScan = false;
				_scan = new ScanInfo("Scanning " + Name, start, end, start, tagScanState.ssRunning);
				_scanThread = new Thread(delegate() { Scan(start, end, list); });
				_scanThread.IsBackground = true;
				_scanThread.Name = "TaldeVel scan " + Name;
			}
			_scanThread.Start();
			return true;
		}

		private void Scan(int start, int end, ChannelList list)
		{
			RaiseScan(false);
			int error = 0;
			try
			{
				foreach (Station station in Engine.Stations(Kind))
				{
					if (_stopScan)
						break;
					if (station.Frequency < start || station.Frequency > end)
						continue;
					ChannelBase channel = ChannelBase.Create(Kind);
					channel.TakeStation(station, _countryCode);
					if (list != null)
						channel = list.Merge(channel);
					else
					{
						channel.SetValue((int)_ChannelProperty.propChannelId, _channels.Count + 1);
						_channels.Add(channel);
					}
					_scan = new ScanInfo("Found " + station.Name, start, end, station.Frequency, tagScanState.ssRunning);
					RaiseFound(channel);
					RaiseScanInfo(_scan);
				}
			}
			catch (Exception e)
			{
				error = e.HResult;
			}
			_scan = new ScanInfo("", start, end, end, error == 0 ? tagScanState.ssIdle : tagScanState.ssError, error);
			RaiseScanInfo(_scan);
			RaiseScan(true);
		}

		public bool StopScan()
		{
			_stopScan = true;
			Thread scan = _scanThread;
			if (scan != null && scan != Thread.CurrentThread)
				scan.Join();
			return true;
		}

		public void StopScan3()
		{
			StopScan();
		}

		public bool GetScanStatus(ref IScanInfo pScanInfo)
		{
			pScanInfo = _scan;
			return true;
		}
		#endregion

		#region Country and antennas
		public bool SetCountryCode(int CountryCode)
		{
			_countryCode = CountryCode;
			return true;
		}

		public bool GetCountryCode(out int pCountryCode)
		{
			pCountryCode = _countryCode;
			return true;
		}

		public void GetAntennaCount(out int pcount) { pcount = _antennaPower.Length; }
		public void HasAntennaPower(int antenna, out int pAntenna) { pAntenna = Kind == "dvbt" ? 1 : 0; }
		public void SetAntennaPower(int antenna, int power) { _antennaPower[antenna] = power; }
		public void IsAntennaPowered(int antenna, out int pStatus) { pStatus = _antennaPower[antenna]; }
		public void GetCurrentAntenna(out int pAntenna) { pAntenna = _antenna; }

		public void SetCurrentAntenna(int antenna)
		{
			if (antenna < 0 || antenna >= _antennaPower.Length)
				throw new ArgumentOutOfRangeException("antenna");
			_antenna = antenna;
		}
		#endregion
	}

	internal class AnalogTvTuner : Tuner, IAnalogTvTuner
	{
		private tagAnalogTvInputType _inputType = tagAnalogTvInputType.itAntenna;
		private tagAnalogTvAudioMode _audioMode = tagAnalogTvAudioMode.amStereo;

		public AnalogTvTuner(string name, DeviceSource source) : base(name, source, "analog", "TV Tuner Audio",
			new AnalogBand("VHF", 47000, 230000), new AnalogBand("UHF", 470000, 862000)) { }

		public bool SetInputType(tagAnalogTvInputType InputType) { _inputType = InputType; return true; }
		public void GetInputType(out tagAnalogTvInputType pInputType, ref bool pVal) { pInputType = _inputType; pVal = true; }
		public bool GetAvailableAudioModes(out int Modes) { Modes = Station == null ? 0 : (int)(tagAnalogTvAudioMode.amMono | tagAnalogTvAudioMode.amStereo); return true; }
		public bool GetSupportedAudioModes(out int pModes) { pModes = (int)(tagAnalogTvAudioMode.amMono | tagAnalogTvAudioMode.amStereo | tagAnalogTvAudioMode.amLangA | tagAnalogTvAudioMode.amLangB); return true; }
		public bool GetAudioMode(out tagAnalogTvAudioMode pMode) { pMode = _audioMode; return true; }
		public void SetAudioMode(tagAnalogTvAudioMode Mode, ref bool pVal) { _audioMode = Mode; pVal = true; }
	}

	internal class FmRadioTuner : Tuner, IFMRadioTuner
	{
		private tagFmRadioAudioMode _audioMode = tagFmRadioAudioMode.fmStereo;

		public FmRadioTuner(string name, DeviceSource source) : base(name, source, "fm", "FM Radio Audio",
			new FmBand("FM", 87500, 108000)) { }

		public bool GetAvailableAudioModes(out int Modes) { Modes = Station == null ? 0 : (int)(tagFmRadioAudioMode.fmMono | tagFmRadioAudioMode.fmStereo); return true; }
		public bool GetSupportedAudioModes(out int pModes) { pModes = (int)(tagFmRadioAudioMode.fmMono | tagFmRadioAudioMode.fmStereo); return true; }
		public bool GetAudioMode(out tagFmRadioAudioMode pMode) { pMode = _audioMode; return true; }
		public void SetAudioMode(tagFmRadioAudioMode Mode, ref bool pVal) { _audioMode = Mode; pVal = true; }
	}

	internal abstract class DvbTuner : Tuner, IDVBTuner
	{
		protected DvbTuner(string name, DeviceSource source, string kind, params Band[] bands) : base(name, source, kind, "Digital Audio", bands) { }

		/// <summary>
		/// The streams of the tuned service.
		/// </summary>
		public ISubStreams SubStreams
		{
			get { return CurrentChannel == null ? new Coll() : ((DvbChannel)CurrentChannel).SubStreams; }
		}
	}

	internal class DvbtTuner : DvbTuner, IDVBTTuner
	{
		private bool _antennaPowered;

		public DvbtTuner(string name, DeviceSource source) : base(name, source, "dvbt",
			new DvbtBand("VHF III", 174000, 230000), new DvbtBand("UHF", 470000, 862000)) { }

		public tagDvbtAntennaStatus AntennaStatus { get { return _antennaPowered ? tagDvbtAntennaStatus.dasOn : tagDvbtAntennaStatus.dasOff; } }
		public bool SetSelfPoweredAntenna(bool On) { _antennaPowered = On; return true; }

		bool IDVBTTuner.GetCountryCode(ref int pCountryCode)
		{
			return GetCountryCode(out pCountryCode);
		}
	}

	internal class DvbsTuner : DvbTuner, IDVBSTuner
	{
		private int _satellite;

		public DvbsTuner(string name, DeviceSource source) : base(name, source, "dvbs",
			new DvbsBand("Ku Low", 10700000, 11700000), new DvbsBand("Ku High", 11700000, 12750000)) { }

		public int GetSatellite() { return _satellite; }
		public void SetSatellite(int Satellite) { _satellite = Satellite; }
	}

	/// <summary>
	/// A frequency band of a tuner (kHz).
	/// </summary>
	internal class Band : IBand, INamed
	{
		private static int _lastId;
		private string _name;
		private int _id;
		public readonly int Lower;
		public readonly int Upper;
		public readonly string Kind;

		public Band(string name, int lower, int upper, string kind)
		{
			_name = name;
			_id = Interlocked.Increment(ref _lastId);
			Lower = lower;
			Upper = upper;
			Kind = kind;
		}

		public string Name { get { return _name; } }
		public string ItemName { get { return _name; } }
		public int Id { get { return _id; } }
		public int LowerFrequency { get { return Lower; } }
		public int UpperFrequency { get { return Upper; } }
		public int MidFrequency { get { return (Lower + Upper) / 2; } }
		public tagAnalogVideoStandard VideoStandard { get { return tagAnalogVideoStandard.AnalogVideo_PAL_B | tagAnalogVideoStandard.AnalogVideo_PAL_G; } }
		public int InnerFEC { get { return 0; } }
		public int InnerFECRate { get { return 0; } }
		public int Modulation { get { return 0; } }
		public int OuterFEC { get { return 0; } }
		public int OuterFECRate { get { return 0; } }
		public int SymbolRate { get { return Kind == "dvbs" ? 27500 : 0; } }
		public int Bandwidth { get { return Kind == "dvbt" ? (Upper <= 230000 ? 7 : 8) : 0; } }
		public int Guard { get { return 0; } }
		public int HAlpha { get { return 0; } }
		public int LPInnerFEC { get { return 0; } }
		public int LPInnerFECRate { get { return 0; } }
		public int Mode { get { return 0; } }
		public int Polarisation { get { return 0; } }
		public int Satellite { get { return 0; } }
	}

	internal class AnalogBand : Band, IAnalogTvBand
	{
		public AnalogBand(string name, int lower, int upper) : base(name, lower, upper, "analog") { }
	}

	internal class FmBand : Band, IFMRadioBand
	{
		public FmBand(string name, int lower, int upper) : base(name, lower, upper, "fm") { }
	}

	internal class DvbtBand : Band, IDVBTBand
	{
		public DvbtBand(string name, int lower, int upper) : base(name, lower, upper, "dvbt") { }
	}

	internal class DvbsBand : Band, IDVBSBand
	{
		public DvbsBand(string name, int lower, int upper) : base(name, lower, upper, "dvbs") { }
	}

	internal class ScanInfo : IScanInfo
	{
		private string _description;
		private int _start, _end, _current, _error;
		private tagScanState _state;

		public ScanInfo(string description, int start, int end, int current, tagScanState state) : this(description, start, end, current, state, 0) { }

		public ScanInfo(string description, int start, int end, int current, tagScanState state, int error)
		{
			_description = description;
			_start = start;
			_end = end;
			_current = current;
			_state = state;
			_error = error;
		}

		public string Description { get { return _description; } }
		public int CurrentPos { get { return _current; } }
		public int StartPos { get { return _start; } }
		public int EndPos { get { return _end; } }
		public tagScanState State { get { return _state; } }
		public int Error { get { return _error; } }
	}
}
