// Stands in for the EPG decoder that a TaldeVel source offers as its extension "EpgDecoder"
// (Interop.PcleEpgDecoderLib.IEpgDecoder): it decodes the guide the tuned station sends, the file
// epg/<station>.txt of the data folder (Engine.cs), and writes the events to the database its
// ConnectionString names, a SQLite file with the decoder's tables Channel, Service, Event and
// EventLanguage.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Interop.PcleEpgDecoderLib;
using Mono.Data.Sqlite;

namespace Interop.TaldeVel
{
	internal class EpgDecoder : IEpgDecoder, IEpgStatus
	{
		private DeviceSource _source;
		private string _connectionString;
		private bool _available;
		private bool _ready;
		private int _received;
		private int _estimated;

		public EpgDecoder(DeviceSource source)
		{
			_source = source;
		}

		public string ConnectionString { get { return _connectionString; } set { _connectionString = value; } }
		public IEpgStatus Status { get { return this; } }
		public bool EpgAvailable { get { return _available; } }
		public bool EpgReady { get { return _ready; } }
		public int EventsReceived { get { return _received; } }
		public int EventsEstimated { get { return _estimated; } }

		/// <summary>
		/// Decodes the guide of the tuned station (for the enhanced EPG, of every station of the
		/// tuner's kind; for now/next, only the event running and the one after it).
		/// </summary>
		public void Start(tagEpgContent content, EpgServices services)
		{
			_available = _ready = false;
			_received = _estimated = 0;
			Tuner tuner = _source.CurrentInput as Tuner;
			if (tuner == null || tuner.Station == null)
				return;
			ArrayList stations = new ArrayList();
			if (content == tagEpgContent.epgcontentEEPG)
				stations.AddRange(Engine.Stations(tuner.Kind));
			else
				stations.Add(tuner.Station);
			Hashtable events = new Hashtable();
			foreach (Station station in stations)
			{
				ArrayList list = ReadEvents(station);
				if (content == tagEpgContent.SDNowNext)
					list = NowNext(list);
				if (list.Count > 0)
					events[station] = list;
				_estimated += list.Count;
			}
			_available = _estimated > 0;
			if (_connectionString != null)
				Write(tuner, events);
			_ready = true;
		}

		public void Stop()
		{
			_available = false;
		}

		private class EpgEvent
		{
			public DateTime Start, Stop;
			public string Title, Short, Extended, Language;
		}

		private static ArrayList ReadEvents(Station station)
		{
			ArrayList events = new ArrayList();
			string file = Path.Combine(Engine.DataFile("epg"), station.Name + ".txt");
			if (!File.Exists(file))
				return events;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split(';');
				if (parts.Length < 3 || line.TrimStart().StartsWith("#"))
					continue;
				EpgEvent e = new EpgEvent();
				e.Start = DateTime.ParseExact(parts[0].Trim(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				e.Stop = DateTime.ParseExact(parts[1].Trim(), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				e.Title = parts[2].Trim();
				e.Short = parts.Length > 3 ? parts[3].Trim() : "";
				e.Extended = parts.Length > 4 ? parts[4].Trim() : "";
				e.Language = parts.Length > 5 ? parts[5].Trim() : "";
				events.Add(e);
			}
			return events;
		}

		private static ArrayList NowNext(ArrayList events)
		{
			ArrayList result = new ArrayList();
			DateTime now = DateTime.Now;
			foreach (EpgEvent e in events)
				if (e.Stop > now && result.Count < 2)
					result.Add(e);
			return result;
		}

		private void Write(Tuner tuner, Hashtable events)
		{
			if (File.Exists(_connectionString))
				File.Delete(_connectionString);
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + _connectionString))
			{
				connection.Open();
				Execute(connection, "CREATE TABLE Channel (Id INTEGER, TransmissionType INTEGER, CountryAndNetworkId INTEGER, OriginalNetworkId INTEGER, TransportStreamId INTEGER)");
				Execute(connection, "CREATE TABLE Service (Id INTEGER, ChannelKey INTEGER, ServiceId INTEGER)");
				Execute(connection, "CREATE TABLE Event (EventId INTEGER, ServiceKey INTEGER, StartTime DATETIME, StopTime DATETIME)");
				Execute(connection, "CREATE TABLE EventLanguage (EventKey INTEGER, Title TEXT, ShortDescription TEXT, ExtendedDescription TEXT, LanguageCode INTEGER)");
				int channelId = 0, eventId = 0;
				foreach (DictionaryEntry entry in events)
				{
					Station station = (Station)entry.Key;
					channelId++;
					Execute(connection, "INSERT INTO Channel VALUES (@id, @type, @cnid, @onid, @tsid)", "@id", channelId,
						"@type", (int)Engine.TunerType(station.Kind), "@cnid", station.Get("cnid", 0), "@onid", station.Get("onid", 0), "@tsid", station.Get("tsid", 0));
					Execute(connection, "INSERT INTO Service VALUES (@id, @channel, @sid)", "@id", channelId, "@channel", channelId, "@sid", station.Get("sid", 0));
					foreach (EpgEvent e in (ArrayList)entry.Value)
					{
						eventId++;
						Execute(connection, "INSERT INTO Event VALUES (@id, @service, @start, @stop)", "@id", eventId, "@service", channelId, "@start", e.Start, "@stop", e.Stop);
						Execute(connection, "INSERT INTO EventLanguage VALUES (@id, @title, @short, @extended, @language)", "@id", eventId,
							"@title", e.Title, "@short", e.Short, "@extended", e.Extended, "@language", MediaStream.LanguageCode(e.Language));
						_received++;
					}
				}
			}
		}

		private static void Execute(SqliteConnection connection, string sql, params object[] parameters)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				for (int i = 0; i + 1 < parameters.Length; i += 2)
					command.Parameters.Add(new SqliteParameter((string)parameters[i], parameters[i + 1]));
				command.ExecuteNonQuery();
			}
		}
	}
}
