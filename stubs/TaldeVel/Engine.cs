// Stands in for the TaldeVel tuner engine (the capture service behind the COM library of
// Interop.TaldeVel) and for the tuner hardware. Its devices and what is on the air come from
// files in one folder: the folder named by the environment variable TALDEVEL_DATA, else the
// folder "TaldeVel" beside this assembly. Each file is read when it is needed, so a test may
// change it between calls.
//   devices.txt        the devices, one a line: source name;input;input... An input named
//                      AnalogTV..., DVBT..., DVBS..., FMRadio... is a tuner of that kind, any other
//                      (Composite, SVideo) a plain video input. Without the file: DefaultDevices.
//   frequencies.txt    the stations on the air, one a line: kind;frequency in kHz;name[;key=value]
//                      kind analog|dvbt|dvbs|fm; keys: sid, tsid, onid, nid, cnid (country and
//                      network id), pol (polarisation), sat, sr (symbol rate), quality, strength.
//                      A scan finds the stations of its kind in its frequency range.
//   teletext/<station>/<page hex>[-<subpage>].bin   the raw rows (40 bytes each, row 0 first) of
//                      a teletext page the station sends, e.g. 100.bin, 1F0.bin, 101-2.bin
//   epg/<station>.txt  the guide the station sends, one event a line:
//                      start;stop;title;short text;extended text;language (yyyy-MM-dd HH:mm, ISO 639)
//   channellists.xml   written by the engine: the channel lists of the channel manager
using System;
using System.Collections;
using System.IO;

namespace Interop.TaldeVel
{
	/// <summary>
	/// One station of frequencies.txt.
	/// </summary>
	internal class Station
	{
		public string Kind;
		public int Frequency;
		public string Name;
		public Hashtable Keys = new Hashtable();

		public int Get(string key, int defaultValue)
		{
			return Keys.Contains(key) ? int.Parse((string)Keys[key]) : defaultValue;
		}
	}

	internal class Engine
	{
		/// <summary>
		/// The devices when devices.txt is missing: a PCTV 310i hybrid card and a generic tuner
		/// with all four kinds of tuner.
		/// </summary>
		public static readonly string[] DefaultDevices = {
			"Elreno PCTV 310i;AnalogTV;DVBT;FMRadio;Composite;SVideo",
			"TaldeVel Generic Tuner;AnalogTV;DVBT;DVBS;FMRadio" };

		private static Coll _sources;
		public static readonly Coll Pvrs = new Coll();
		public static readonly object Sync = new object();

		public static string DataFolder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("TALDEVEL_DATA");
				if (folder == null || folder.Length == 0)
					folder = Path.Combine(Path.GetDirectoryName(typeof(Engine).Assembly.Location), "TaldeVel");
				return folder;
			}
		}

		public static string DataFile(string name)
		{
			return Path.Combine(DataFolder, name);
		}

		private static string[] Lines(string name)
		{
			string path = DataFile(name);
			if (!File.Exists(path))
				return null;
			ArrayList lines = new ArrayList();
			foreach (string line in File.ReadAllLines(path))
			{
				string l = line.Trim();
				if (l.Length > 0 && !l.StartsWith("#"))
					lines.Add(l);
			}
			return (string[])lines.ToArray(typeof(string));
		}

		/// <summary>
		/// The capture devices, found once per process (as the engine enumerates its hardware once).
		/// </summary>
		public static Coll Sources
		{
			get
			{
				lock (Sync)
				{
					if (_sources == null)
					{
						_sources = new Coll();
						string[] devices = Lines("devices.txt");
						foreach (string device in devices != null ? devices : DefaultDevices)
						{
							string[] parts = device.Split(';');
							_sources.Add(new DeviceSource(parts[0].Trim(), parts));
						}
					}
					return _sources;
				}
			}
		}

		/// <summary>
		/// The stations of a kind in frequencies.txt, by frequency.
		/// </summary>
		public static ArrayList Stations(string kind)
		{
			ArrayList stations = new ArrayList();
			string[] lines = Lines("frequencies.txt");
			if (lines == null)
				return stations;
			foreach (string line in lines)
			{
				string[] parts = line.Split(';');
				if (parts.Length < 3 || parts[0].Trim().ToLower() != kind)
					continue;
				Station station = new Station();
				station.Kind = kind;
				station.Frequency = int.Parse(parts[1].Trim());
				station.Name = parts[2].Trim();
				for (int i = 3; i < parts.Length; i++)
				{
					int eq = parts[i].IndexOf('=');
					if (eq > 0)
						station.Keys[parts[i].Substring(0, eq).Trim().ToLower()] = parts[i].Substring(eq + 1).Trim();
				}
				stations.Add(station);
			}
			stations.Sort(new StationOrder());
			return stations;
		}

		private class StationOrder : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Station)x).Frequency.CompareTo(((Station)y).Frequency);
			}
		}

		/// <summary>
		/// How far off a station's frequency a tuner still receives it, by kind (kHz).
		/// </summary>
		public static int Tolerance(string kind)
		{
			switch (kind)
			{
				case "fm": return 50;
				case "dvbs": return 4000;
				default: return 1000;
			}
		}

		/// <summary>
		/// The station a tuner of that kind receives at that frequency, or null; for DVB a service
		/// id other than 0 must match too.
		/// </summary>
		public static Station StationAt(string kind, int frequency, int serviceId)
		{
			foreach (Station station in Stations(kind))
			{
				if (Math.Abs(station.Frequency - frequency) <= Tolerance(kind)
					&& (serviceId == 0 || station.Get("sid", 0) == 0 || station.Get("sid", 0) == serviceId))
					return station;
			}
			return null;
		}

		/// <summary>
		/// The kind of tuner an input name stands for ("analog", "dvbt", "dvbs", "fm"), or null
		/// for a plain video input.
		/// </summary>
		public static string KindOf(string inputName)
		{
			string name = inputName.ToLower();
			if (name.StartsWith("analogtv"))
				return "analog";
			if (name.IndexOf("dvbt") >= 0)
				return "dvbt";
			if (name.IndexOf("dvbs") >= 0)
				return "dvbs";
			if (name.IndexOf("fmradio") >= 0)
				return "fm";
			return null;
		}

		public static _TunerType TunerType(string kind)
		{
			switch (kind)
			{
				case "analog": return _TunerType.tunerAnalogTv;
				case "dvbt": return _TunerType.tunerDvbT;
				case "dvbs": return _TunerType.tunerDvbS;
				default: return _TunerType.tunerAnalogRadio;
			}
		}

		public static string KindOf(_TunerType type)
		{
			switch (type)
			{
				case _TunerType.tunerAnalogTv: return "analog";
				case _TunerType.tunerDvbT: return "dvbt";
				case _TunerType.tunerDvbS:
				case _TunerType.tunerDvbS2:
				case _TunerType.tunerLnb: return "dvbs";
				case _TunerType.tunerAnalogRadio: return "fm";
				default: return null;
			}
		}
	}
}
