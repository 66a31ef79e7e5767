// Stands in for the channel objects, channel lists and channel manager (ChannelManagerClass) of
// the TaldeVel engine. A channel keeps its values by property id (_ChannelProperty); its media
// streams and teletext come from the station that sends on its frequency (Engine.cs). The
// channel manager keeps its lists in channellists.xml in the engine's data folder.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Interop.TaldeVel
{
	internal abstract class ChannelBase : ParamBag, IChannel, INamed
	{
		private MediaStreams _streams;

		public static ChannelBase Create(string kind)
		{
			ChannelBase channel;
			switch (kind)
			{
				case "analog": channel = new AnalogChannel(); break;
				case "dvbt": channel = new DvbtChannel(); break;
				case "dvbs": channel = new DvbsChannel(); break;
				default: channel = new FmChannel(); break;
			}
			channel.SetValue((int)_ChannelProperty.propChannelTunerType, (int)Engine.TunerType(kind));
			return channel;
		}

		public string Kind
		{
			get { return Engine.KindOf((_TunerType)Int((int)_ChannelProperty.propChannelTunerType)); }
		}

		public string Name { get { return Str((int)_ChannelProperty.propChannelName); } set { SetValue((int)_ChannelProperty.propChannelName, value); } }
		public string ItemName { get { return Name; } }
		public int Id { get { return Int((int)_ChannelProperty.propChannelId); } }
		public int TunedFrequency { get { return Int((int)_ChannelProperty.propChannelFrequency); } }
		public int ServiceIdToTune { get { return Int((int)_ChannelProperty.propChannelServiceId); } }

		public override void SetValue(int id, object value)
		{
			base.SetValue(id, value);
			if (id == (int)_ChannelProperty.propChannelFrequency || id == (int)_ChannelProperty.propChannelServiceId)
				_streams = null;
		}

		/// <summary>
		/// Takes the values a scan reads from a station it finds.
		/// </summary>
		public void TakeStation(Station station, int countryCode)
		{
			SetValue((int)_ChannelProperty.propChannelName, station.Name);
			SetValue((int)_ChannelProperty.propChannelFrequency, station.Frequency);
			SetValue((int)_ChannelProperty.propChannelValid, 1);
			string[,] keys = {
				{ "sid", "ServiceId" }, { "tsid", "TransportStreamId" }, { "onid", "OriginalNetworkId" },
				{ "nid", "NetworkId" }, { "sr", "SymbolRate" }, { "pol", "Polarisation" }, { "sat", "Satellite" },
				{ "cnid", "CountryNetworkId" }, { "std", "VideoStandard" }, { "scrambled", "Scrambled" } };
			for (int i = 0; i < keys.GetLength(0); i++)
				if (station.Keys.Contains(keys[i, 0]))
					SetValue((int)Enum.Parse(typeof(_ChannelProperty), "propChannel" + keys[i, 1]), station.Get(keys[i, 0], 0));
			if (Kind == "analog")
				SetValue((int)_ChannelProperty.propChannelCountryCode, countryCode);
		}

		/// <summary>
		/// The station that sends on the channel's frequency, or null.
		/// </summary>
		public Station Station
		{
			get { return Engine.StationAt(Kind, TunedFrequency, ServiceIdToTune); }
		}

		public MediaStreams MediaStreams
		{
			get
			{
				if (_streams == null)
					_streams = new MediaStreams(Kind, Station);
				return _streams;
			}
		}

		public override void GetObjectParam(int Id, ref object val)
		{
			if (Id == (int)_ChannelProperty.propChannelMediaStreams)
				val = MediaStreams;
			else if (Id == (int)_ChannelProperty.propChannelTeletextCache)
				val = Station == null ? null : new TeletextCache(Station);
			else
				base.GetObjectParam(Id, ref val);
		}

		public ChannelBase Copy()
		{
			ChannelBase copy = (ChannelBase)MemberwiseClone();
			copy._values = Values;
			copy._streams = null;
			return copy;
		}
	}

	internal class AnalogChannel : ChannelBase, IAnalogTvChannel
	{
		public int Frequency { get { return Int((int)_ChannelProperty.propChannelFrequency); } set { SetValue((int)_ChannelProperty.propChannelFrequency, value); } }
		public int CountryCode { get { return Int((int)_ChannelProperty.propChannelCountryCode); } set { SetValue((int)_ChannelProperty.propChannelCountryCode, value); } }
		public int CountryAndNetworkId { get { return Int((int)_ChannelProperty.propChannelCountryNetworkId); } set { SetValue((int)_ChannelProperty.propChannelCountryNetworkId, value); } }
		public tagAnalogVideoStandard VideoStandard { get { return (tagAnalogVideoStandard)Int((int)_ChannelProperty.propChannelVideoStandard); } set { SetValue((int)_ChannelProperty.propChannelVideoStandard, (int)value); } }
	}

	internal class FmChannel : ChannelBase, IFMRadioChannel
	{
		public int Frequency { get { return Int((int)_ChannelProperty.propChannelFrequency); } set { SetValue((int)_ChannelProperty.propChannelFrequency, value); } }
	}

	internal abstract class DvbChannel : ChannelBase
	{
		/// <summary>
		/// Values the property ids do not name (DVB-T mode).
		/// </summary>
		private const int ModeId = 0x20F0;

		private int Get(_ChannelProperty id) { return Int((int)id); }
		private void Set(_ChannelProperty id, int value) { SetValue((int)id, value); }

		public int CarrierFrequency { get { return Get(_ChannelProperty.propChannelFrequency); } set { Set(_ChannelProperty.propChannelFrequency, value); } }
		public int InnerFEC { get { return Get(_ChannelProperty.propChannelInnerFecMethod); } set { Set(_ChannelProperty.propChannelInnerFecMethod, value); } }
		public int InnerFECRate { get { return Get(_ChannelProperty.propChannelInnerFecRate); } set { Set(_ChannelProperty.propChannelInnerFecRate, value); } }
		public int OuterFEC { get { return Get(_ChannelProperty.propChannelOuterFecMethod); } set { Set(_ChannelProperty.propChannelOuterFecMethod, value); } }
		public int OuterFECRate { get { return Get(_ChannelProperty.propChannelOuterFecRate); } set { Set(_ChannelProperty.propChannelOuterFecRate, value); } }
		public int Modulation { get { return Get(_ChannelProperty.propChannelModulation); } set { Set(_ChannelProperty.propChannelModulation, value); } }
		public int SymbolRate { get { return Get(_ChannelProperty.propChannelSymbolRate); } set { Set(_ChannelProperty.propChannelSymbolRate, value); } }
		public int NetworkId { get { return Get(_ChannelProperty.propChannelNetworkId); } set { Set(_ChannelProperty.propChannelNetworkId, value); } }
		public int OriginalNetworkId { get { return Get(_ChannelProperty.propChannelOriginalNetworkId); } set { Set(_ChannelProperty.propChannelOriginalNetworkId, value); } }
		public int TransportStreamId { get { return Get(_ChannelProperty.propChannelTransportStreamId); } set { Set(_ChannelProperty.propChannelTransportStreamId, value); } }
		public int ServiceId { get { return Get(_ChannelProperty.propChannelServiceId); } set { Set(_ChannelProperty.propChannelServiceId, value); } }
		public int PcrPid { get { return Get(_ChannelProperty.propChannelPcrPid); } set { Set(_ChannelProperty.propChannelPcrPid, value); } }
		public bool Scrambled { get { return Get(_ChannelProperty.propChannelScrambled) != 0; } }
		public int Bandwidth { get { return Get(_ChannelProperty.propChannelBandwidth); } set { Set(_ChannelProperty.propChannelBandwidth, value); } }
		public int Guard { get { return Get(_ChannelProperty.propChannelGuardInterval); } set { Set(_ChannelProperty.propChannelGuardInterval, value); } }
		public int HAlpha { get { return Get(_ChannelProperty.propChannelHAlpha); } set { Set(_ChannelProperty.propChannelHAlpha, value); } }
		public int LPInnerFEC { get { return Get(_ChannelProperty.propChannelLpInnerFecMethod); } set { Set(_ChannelProperty.propChannelLpInnerFecMethod, value); } }
		public int LPInnerFECRate { get { return Get(_ChannelProperty.propChannelLpInnerFecRate); } set { Set(_ChannelProperty.propChannelLpInnerFecRate, value); } }
		public int Mode { get { return Int(ModeId); } set { SetValue(ModeId, value); } }
		public int Polarisation { get { return Get(_ChannelProperty.propChannelPolarisation); } set { Set(_ChannelProperty.propChannelPolarisation, value); } }
		public int Satellite { get { return Get(_ChannelProperty.propChannelSatellite); } set { Set(_ChannelProperty.propChannelSatellite, value); } }

		/// <summary>
		/// The elementary streams of the service.
		/// </summary>
		public ISubStreams SubStreams
		{
			get
			{
				Coll streams = new Coll();
				foreach (MediaStream stream in MediaStreams.ToList())
				{
					SubStream sub = new SubStream();
					sub.Pid = stream.Pid;
					sub.Mpeg2StreamType = stream.StreamType;
					streams.Add(sub);
				}
				return streams;
			}
		}
	}

	internal class DvbtChannel : DvbChannel, IDVBTChannel
	{
	}

	internal class DvbsChannel : DvbChannel, IDVBSChannel
	{
	}

	/// <summary>
	/// An elementary stream (video, an audio language, teletext) with its values by
	/// _MediaStreamProperty id.
	/// </summary>
	internal class MediaStream : ParamBag
	{
		public MediaStream(int id, _MediaStreamType type, int pid, string language)
		{
			SetValue((int)_MediaStreamProperty.propMediaStreamId, id);
			SetValue((int)_MediaStreamProperty.propMediaStreamType, (int)type);
			SetValue((int)_MediaStreamProperty.propMediaStreamPid, pid);
			SetValue((int)_MediaStreamProperty.propMediaStreamStreamType, StreamTypeOf(type));
			if (language != null)
				SetValue((int)_MediaStreamProperty.propMediaStreamLanguageCode, LanguageCode(language));
		}

		public int Id { get { return Int((int)_MediaStreamProperty.propMediaStreamId); } }
		public int Pid { get { return Int((int)_MediaStreamProperty.propMediaStreamPid); } }
		public int StreamType { get { return Int((int)_MediaStreamProperty.propMediaStreamStreamType); } }

		/// <summary>
		/// The MPEG-2 stream_type of a stream.
		/// </summary>
		private static int StreamTypeOf(_MediaStreamType type)
		{
			switch (type)
			{
				case _MediaStreamType.mediaMpeg2Video: return 2;
				case _MediaStreamType.mediaMpeg4AvcVideo: return 0x1B;
				case _MediaStreamType.mediaMpeg2Audio: return 4;
				case _MediaStreamType.mediaAc3Audio:
				case _MediaStreamType.mediaDvbTeletext: return 6;
				default: return 0;
			}
		}

		/// <summary>
		/// An ISO 639 code as the 24 bits DVB sends it: "deu" is 0x646575.
		/// </summary>
		public static int LanguageCode(string language)
		{
			int code = 0;
			foreach (char c in language.ToLower())
				code = (code << 8) | (c & 0xFF);
			return code;
		}
	}

	internal class MediaStreams : ParamBag, IMediaStreams3
	{
		private ArrayList _items = new ArrayList();
		private int _lastId;

		public MediaStreams()
		{
		}

		/// <summary>
		/// The streams the station sends: for a DVB service video, one MPEG audio stream a
		/// language of its key "audio" (e.g. audio=deu,eng), AC3 audio with key ac3=1, and teletext
		/// when the data folder has pages for it; for analog TV video, audio and teletext likewise.
		/// </summary>
		public MediaStreams(string kind, Station station)
		{
			if (station == null)
				return;
			bool teletext = Directory.Exists(Path.Combine(Engine.DataFile("teletext"), station.Name));
			if (kind == "analog")
			{
				Add(new MediaStream(++_lastId, _MediaStreamType.mediaAnalogVideo, 0, null));
				Add(new MediaStream(++_lastId, _MediaStreamType.mediaAnalogAudio, 0, null));
				if (teletext)
					Add(new MediaStream(++_lastId, _MediaStreamType.mediaAnalogTeletext, 0, null));
			}
			else if (kind == "fm")
				Add(new MediaStream(++_lastId, _MediaStreamType.mediaAnalogAudio, 0, null));
			else
			{
				int pid = 0x100;
				Add(new MediaStream(++_lastId, _MediaStreamType.mediaMpeg2Video, pid++, null));
				string audio = station.Keys.Contains("audio") ? (string)station.Keys["audio"] : "";
				foreach (string language in audio.Split(','))
					Add(new MediaStream(++_lastId, _MediaStreamType.mediaMpeg2Audio, pid++, language.Trim().Length == 3 ? language.Trim() : null));
				if (station.Get("ac3", 0) != 0)
					Add(new MediaStream(++_lastId, _MediaStreamType.mediaAc3Audio, pid++, null));
				if (teletext)
					Add(new MediaStream(++_lastId, _MediaStreamType.mediaDvbTeletext, pid++, null));
			}
		}

		public ArrayList ToList() { lock (_items) return (ArrayList)_items.Clone(); }
		public int Count { get { lock (_items) return _items.Count; } }
		public object this[int idx] { get { lock (_items) return _items[idx - 1]; } }
		public object _NewEnum { get { return ToList().GetEnumerator(); } }

		public void FindItem(int Id, ref object Item)
		{
			Item = null;
			foreach (MediaStream stream in ToList())
				if (stream.Id == Id)
					Item = stream;
		}

		public void Add(object Item) { lock (_items) _items.Add(Item); }

		public void Remove(int Id)
		{
			object item = null;
			FindItem(Id, ref item);
			lock (_items) _items.Remove(item);
		}

		public void RemoveAll() { lock (_items) _items.Clear(); }

		public void Create(_MediaStreamType type, ref object Item)
		{
			Item = new MediaStream(++_lastId, type, 0, null);
		}
	}

	/// <summary>
	/// A channel list of one tuner type; items are channel objects (in a list of LNBs,
	/// tunerLnb, DVB-S objects holding LNB values), 1-based, with ids unique in the list.
	/// </summary>
	internal class ChannelList : ParamBag, IChannelList4, IFilePorter
	{
		private ArrayList _items = new ArrayList();

		public ChannelList(int id, _TunerType type)
		{
			SetValue((int)_ChannelListProperty.propChannelListId, id);
			SetValue((int)_ChannelListProperty.propChannelListTunerType, (int)type);
		}

		public int Id { get { return Int((int)_ChannelListProperty.propChannelListId); } }
		public string Kind { get { return Engine.KindOf((_TunerType)Int((int)_ChannelListProperty.propChannelListTunerType)); } }
		public ArrayList ToList() { lock (_items) return (ArrayList)_items.Clone(); }

		public int Count { get { lock (_items) return _items.Count; } }
		public object this[int idx] { get { lock (_items) return _items[idx - 1]; } }
		public IEnumerator GetEnumerator() { return ToList().GetEnumerator(); }

		public void Create(ref object Item)
		{
			Item = ChannelBase.Create(Kind);
		}

		/// <summary>
		/// Adds a channel; one without an id gets the next id of the list.
		/// </summary>
		public void Add(object Item)
		{
			ChannelBase channel = Item as ChannelBase;
			if (channel == null)
				throw new ArgumentException("not a channel of this engine", "Item");
			lock (_items)
			{
				if (channel.Id == 0)
				{
					int max = Int((int)_ChannelListProperty.propChannelListMaxChannelId) + 1;
					SetValue((int)_ChannelListProperty.propChannelListMaxChannelId, max);
					channel.SetValue((int)_ChannelProperty.propChannelId, max);
				}
				else if (channel.Id > Int((int)_ChannelListProperty.propChannelListMaxChannelId))
					SetValue((int)_ChannelListProperty.propChannelListMaxChannelId, channel.Id);
				channel.SetValue((int)_ChannelProperty.propChannelChannelListId, Id);
				_items.Add(channel);
			}
		}

		/// <summary>
		/// Adds a channel a scan found, or updates the channel of the list on the same frequency and
		/// service (which keeps its id); returns the channel of the list.
		/// </summary>
		public ChannelBase Merge(ChannelBase found)
		{
			foreach (ChannelBase channel in ToList())
			{
				if (channel.TunedFrequency == found.TunedFrequency && channel.ServiceIdToTune == found.ServiceIdToTune)
				{
					foreach (DictionaryEntry entry in found.Values)
						channel.SetValue((int)entry.Key, entry.Value);
					return channel;
				}
			}
			Add(found);
			return found;
		}

		public void FindItem(int Id, ref object Item)
		{
			Item = null;
			foreach (ChannelBase channel in ToList())
				if (channel.Id == Id)
					Item = channel;
		}

		public void Remove(int Index)
		{
			lock (_items) _items.RemoveAt(Index - 1);
		}

		public void RemoveById(int Id)
		{
			object item = null;
			FindItem(Id, ref item);
			if (item == null)
				throw new ArgumentException("no channel " + Id, "Id");
			lock (_items) _items.Remove(item);
		}

		public void RemoveAll()
		{
			lock (_items) _items.Clear();
		}

		/// <summary>
		/// Replaces the items with copies of those of the other list.
		/// </summary>
		public void Take(ChannelList other)
		{
			ArrayList items = new ArrayList();
			foreach (ChannelBase channel in other.ToList())
				items.Add(channel.Copy());
			lock (_items) _items = items;
			SetValue((int)_ChannelListProperty.propChannelListMaxChannelId, other.Int((int)_ChannelListProperty.propChannelListMaxChannelId));
		}

		public void Export(string strFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(ToXml(doc));
			doc.Save(strFile);
		}

		/// <summary>
		/// Adds the channels of an exported list (they get new ids).
		/// </summary>
		public void Import(string strFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			foreach (XmlElement item in doc.DocumentElement.SelectNodes("channel"))
			{
				ChannelBase channel = ChannelBase.Create(Kind);
				Store.Read(item, channel);
				channel.SetValue((int)_ChannelProperty.propChannelId, 0);
				Add(channel);
			}
		}

		public XmlElement ToXml(XmlDocument doc)
		{
			XmlElement list = doc.CreateElement("list");
			Store.Write(list, this);
			foreach (ChannelBase channel in ToList())
			{
				XmlElement item = doc.CreateElement("channel");
				Store.Write(item, channel);
				list.AppendChild(item);
			}
			return list;
		}

		public static ChannelList FromXml(XmlElement element)
		{
			ChannelList list = new ChannelList(0, _TunerType.tunerAnalogTv);
			Store.Read(element, list);
			foreach (XmlElement item in element.SelectNodes("channel"))
			{
				ChannelBase channel = ChannelBase.Create(list.Kind);
				Store.Read(item, channel);
				list._items.Add(channel);
			}
			return list;
		}
	}

	/// <summary>
	/// Values of a parameter store in XML: &lt;p id="8195" t="s"&gt;name&lt;/p&gt;.
	/// </summary>
	internal class Store
	{
		public static void Write(XmlElement element, ParamBag bag)
		{
			foreach (DictionaryEntry entry in bag.Values)
			{
				string type = entry.Value is int ? "i" : entry.Value is string ? "s" : entry.Value is double ? "d" : entry.Value is Guid ? "g" : null;
				if (type == null)
					continue;
				XmlElement p = element.OwnerDocument.CreateElement("p");
				p.SetAttribute("id", entry.Key.ToString());
				p.SetAttribute("t", type);
				p.InnerText = Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture);
				element.AppendChild(p);
			}
		}

		public static void Read(XmlElement element, ParamBag bag)
		{
			foreach (XmlElement p in element.SelectNodes("p"))
			{
				string text = p.InnerText;
				object value;
				switch (p.GetAttribute("t"))
				{
					case "i": value = int.Parse(text); break;
					case "d": value = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture); break;
					case "g": value = new Guid(text); break;
					default: value = text; break;
				}
				bag.SetValue(int.Parse(p.GetAttribute("id")), value);
			}
		}
	}

	/// <summary>
	/// Stands in for the COM class ChannelManagerClass: the engine's store of channel lists. The
	/// lists and channels it hands out are its own objects; Import with the cookie of Create or
	/// Edit stores a list (or one channel) in channellists.xml in the data folder.
	/// </summary>
	public class ChannelManagerClass : ChannelManager, IChannelManager3, IChannelManager4
	{
		private static Hashtable _lists;
		private static string _file;
		private static Hashtable _cookies = new Hashtable();
		private static int _lastListId;
		private static int _lastCookie;

		private static Hashtable Lists
		{
			get
			{
				string file = Engine.DataFile("channellists.xml");
				if (_lists == null || _file != file)
				{
					_lists = new Hashtable();
					_file = file;
					_lastListId = 0;
					if (File.Exists(file))
					{
						XmlDocument doc = new XmlDocument();
						doc.Load(file);
						foreach (XmlElement element in doc.DocumentElement.SelectNodes("list"))
						{
							ChannelList list = ChannelList.FromXml(element);
							_lists[list.Id] = list;
							_lastListId = Math.Max(_lastListId, list.Id);
						}
					}
				}
				return _lists;
			}
		}

		private static void Save()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("channellists");
			doc.AppendChild(root);
			ArrayList ids = new ArrayList(Lists.Keys);
			ids.Sort();
			foreach (int id in ids)
				root.AppendChild(((ChannelList)Lists[id]).ToXml(doc));
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			doc.Save(_file);
		}

		/// <summary>
		/// The list of that id, or null.
		/// </summary>
		internal static ChannelList Find(int id)
		{
			lock (Engine.Sync) return (ChannelList)Lists[id];
		}

		private static ChannelList Stored(int id)
		{
			ChannelList list = (ChannelList)Lists[id];
			if (list == null)
				throw new ArgumentException("no channel list " + id, "Id");
			return list;
		}

		public void ExportList(int Id, ref IChannelList3 channellist)
		{
			lock (Engine.Sync) channellist = Stored(Id);
		}

		public void ExportChannel(int listid, int Id, ref object Channel)
		{
			lock (Engine.Sync)
			{
				object channel = null;
				Stored(listid).FindItem(Id, ref channel);
				if (channel == null)
					throw new ArgumentException("no channel " + Id + " in list " + listid, "Id");
				Channel = channel;
			}
		}

		/// <summary>
		/// Stores a list (its channels go into the list the cookie is for) or one channel of it.
		/// </summary>
		public void Import(int cookie, object Item)
		{
			lock (Engine.Sync)
			{
				if (!_cookies.Contains(cookie))
					throw new ArgumentException("no list is edited with cookie " + cookie, "cookie");
				ChannelList stored = Stored((int)_cookies[cookie]);
				if (Item is ChannelList)
				{
					if (Item != stored)
						stored.Take((ChannelList)Item);
				}
				else if (Item is ChannelBase)
				{
					ChannelBase channel = (ChannelBase)Item;
					if (!stored.ToList().Contains(channel))
					{
						object old = null;
						stored.FindItem(channel.Id, ref old);
						if (old != null)
							stored.RemoveById(channel.Id);
						stored.Add(channel);
					}
				}
				else
					throw new ArgumentException("neither a channel list nor a channel", "Item");
				Save();
			}
		}

		public void QueryLists(_TunerType type, ref IIdCollection channellists)
		{
			lock (Engine.Sync)
			{
				ArrayList ids = new ArrayList();
				foreach (ChannelList list in Lists.Values)
					if (list.Int((int)_ChannelListProperty.propChannelListTunerType) == (int)type)
						ids.Add(list.Id);
				ids.Sort();
				channellists = new IdColl(ids);
			}
		}

		public void QueryChannels(int listid, ref IIdCollection Channels)
		{
			lock (Engine.Sync)
			{
				ArrayList ids = new ArrayList();
				foreach (ChannelBase channel in Stored(listid).ToList())
					ids.Add(channel.Id);
				Channels = new IdColl(ids);
			}
		}

		/// <summary>
		/// Makes a new, empty list; the cookie stores its channels.
		/// </summary>
		public void Create(_TunerType type, out int cookie, ref IChannelList3 channellist)
		{
			lock (Engine.Sync)
			{
				Hashtable lists = Lists;
				ChannelList list = new ChannelList(++_lastListId, type);
				lists[list.Id] = list;
				Save();
				cookie = Edit(list.Id);
				channellist = list;
			}
		}

		/// <summary>
		/// A list that is not stored.
		/// </summary>
		public void CreateTemp(_TunerType type, ref IChannelList3 channellist)
		{
			channellist = new ChannelList(0, type);
		}

		public int Edit(int Id)
		{
			lock (Engine.Sync)
			{
				Stored(Id);
				_cookies[++_lastCookie] = Id;
				return _lastCookie;
			}
		}

		public void Unedit(int Id, int cookie)
		{
			lock (Engine.Sync)
			{
				if (!_cookies.Contains(cookie) || (int)_cookies[cookie] != Id)
					throw new ArgumentException("list " + Id + " is not edited with cookie " + cookie, "cookie");
				_cookies.Remove(cookie);
			}
		}
	}
}
