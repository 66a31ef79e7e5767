/*
 * A persistent channel record taken from the GIST data set, built either from a Channels XML node
 * or, given an ID, from the native GistLib getters. Name, DVBLoator, CountryNetworkId and CNIVPS
 * carry persistence attributes and raise property-change events only when their value changes. The
 * link to a PMC Channel is held in memory through the Channel property. Channels asks
 * GistChannelMapper for the mappings each time it is read.
 */
using System.Runtime.InteropServices;
using System.Xml;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	/// <summary>
	/// Reads information of the "Channels" element of the GIST XML data set.
	/// </summary>
	public class GistChannel : AbstractPersistentObject
	{
		#region private fields
		/// <summary>
		/// Not persisted; holds whatever PMC channel a caller assigns through the Channel property.
		/// </summary>
		private Channel _channel=null;
		private string _id;
		private string _nameFull;
		private string _nameShort;
		/// <summary>
		/// Hex string taken from the VPS or 830f1 CNI, or from the native library; CountryNetworkId
		/// parses it.
		/// </summary>
		private string _cni;
		private string _cnivps;
		private string _cni830f1;
		private string _cni830f2;
		private string _cnix26dw;
		private string _dvblocator;
		private string _language;
		private string _country;
		private string _sortingPosition;
		private string _packageId;
		private string _channelType;
		#endregion

		#region data access methods
		[DllImport("GistLib.Dll", EntryPoint="get_ChannelName")]
		public static extern string get_ChannelName(string id);
		[DllImport("GistLib.Dll", EntryPoint="get_ChannelSuggestedChannelPosistion")]
		public static extern string get_ChannelSuggestedChannelPosistion(string id);

		[DllImport("GistLib.Dll", EntryPoint="get_ChannelCNI")]
		public static extern string get_ChannelCNI(string id);

		[DllImport("GistLib.Dll", EntryPoint="get_ChannelCNIVPS")]
		public static extern string get_ChannelCNIVPS(string id);
		[DllImport("GistLib.Dll", EntryPoint="get_ChannelCNI830f1")]
		public static extern string get_ChannelCNI830f1(string id);
		[DllImport("GistLib.Dll", EntryPoint="get_ChannelCNI830f2e")]
		public static extern string get_ChannelCNI830f2e(string id);
		[DllImport("GistLib.Dll", EntryPoint="get_ChannelCNIx26dw")]
		public static extern string get_ChannelCNIx26dw(string id);
		[DllImport("GistLib.Dll", EntryPoint="get_ChannelDVBLocator")]
		public static extern string get_ChannelDVBLocator(string id);
		#endregion

		#region constructors
		public GistChannel()
		{
		}
		/// <summary>
		/// Unknown child elements are skipped, and a repeated element overwrites the earlier value.
		/// </summary>
		public GistChannel (XmlNode node)
		{
			for (XmlNode cnode = node.FirstChild; cnode != null; cnode = cnode.NextSibling)
			{
				if (cnode.Name == "ch0")
					_nameFull = cnode.InnerText;
				else if (cnode.Name == "ch1")
					_nameShort = cnode.InnerText;
				else if (cnode.Name == "ch2")
					_language = cnode.InnerText;
				else if (cnode.Name == "ch3")
					_country = cnode.InnerText;
				else if (cnode.Name == "ch4")
					_id = cnode.InnerText;
				else if (cnode.Name == "ch5")
					_sortingPosition = cnode.InnerText;
				else if (cnode.Name == "ch6")
					_packageId = cnode.InnerText;
				else if (cnode.Name == "ch7")
					_cni830f1 = cnode.InnerText;
				else if (cnode.Name == "ch8")
					_cnivps = cnode.InnerText;
				else if (cnode.Name == "ch9")
					_cni830f2 = cnode.InnerText;
				else if (cnode.Name == "ch10")
					_cnix26dw = cnode.InnerText;
				else if (cnode.Name == "ch11")
					_dvblocator = cnode.InnerText;
				else if (cnode.Name == "ch12")
					_channelType = cnode.InnerText;
			}
			// The name falls back from full name to short name to DVB locator. Only a null result
			// throws, so an empty locator with no other names still yields an empty name.
			if (_nameFull == null || _nameFull == string.Empty)
				_nameFull = _nameShort;
			if (_nameFull == null || _nameFull == string.Empty)
				_nameFull = _dvblocator;
			if (_nameFull == null)
				throw new GistChannelNotSupportedException();
			// The CNI prefers VPS, then 830f1, treating empty or "00" as absent, e.g. ch8 "00" and
			// ch7 "1A2B" give "1A2B". With neither present it stays "00".
			_cni = _cnivps;
			if (_cni == null || _cni ==  string.Empty || _cni == "00")
				_cni = _cni830f1;
			if (_cni == null || _cni ==  string.Empty || _cni == "00")
				_cni = "00";
		}
		/// <summary>
		/// Assigns a GistChannelObjectID parsed from the ID, then fills the short name, VPS CNI,
		/// DVB locator and CNI from the native library; the other fields stay null.
		/// </summary>
		public GistChannel (string id)
		{
			_id = id;
			base.ObjectID = new GistChannelObjectID();
			ObjectID.IDFromString(_id);

			_nameShort = get_ChannelName(id);
			_cnivps = get_ChannelCNIVPS(id);
			_dvblocator = get_ChannelDVBLocator(id);
			_cni = get_ChannelCNI(id);

		}

		#endregion 

		#region public fields
		/// <summary>
		/// Gets the unique identifier of a channel.
		/// </summary>
		public string Id
		{
			get 
			{
				// Once an object ID exists, its string form takes precedence over the raw ID
				// field.
				if (ObjectID != null)
					return ObjectID.IDToString();
				return _id;
			}
		}

		/// <summary>
		/// Gets the corresponding PMC channel instance
		/// </summary>
		public Channel Channel
		{
			get
			{
				return _channel;
			}
			set
			{
				_channel = value;
			}
		}


		/// <summary>
		/// Gets all PMC channel mappings for this channel.
		/// </summary>
		public System.Collections.ICollection Channels
		{
			get {return GistChannelMapper.GetChannels(this);}
		}

		/// <summary>
		/// Gets the full name of a logo and associated name of the service provider.
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		[PersistentAttributeFile]
		public string Name
		{
			get {return _nameFull;}
			set 
			{
				// Equal values raise no change event; the other setters use the same guard.
				if (_nameFull != value)
				{
					string old = _nameFull;
					_nameFull = value;
					FirePropertyChange("Name", old, value);
				}
			}
		}
	
		/// <summary>
		/// Gets the DVB locator of the channel
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public string DVBLoator
		{
			get {return _dvblocator;}
			set 
			{
				if (_dvblocator != value)
				{
					string old = _dvblocator;
					_dvblocator = value;
					FirePropertyChange("DVBLoator", old, value);
				}
			}
		}

		/// <summary>
		/// Gets the country network identifier (CNI) of the channel
		/// </summary>
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public int CountryNetworkId
		{
			
			// Parses the CNI as hexadecimal, e.g. "1A2B" gives 6699 and "00" gives 0; a null or
			// unparseable value also gives 0.
			get
			{
				if (_cni != null)
					try
					{
						return int.Parse(_cni, System.Globalization.NumberStyles.HexNumber);
					}
					catch{};
				return 0;
			}
			set
			{
				// Compares parsed numbers, then stores lowercase hex without padding, so 6699
				// becomes "1a2b" and 0 becomes "0". The change event carries the old and new hex
				// strings, not integers.
				if (CountryNetworkId != value)
				{
					string hexString = value.ToString("x");
					string old = _cni;
					_cni = hexString;
					FirePropertyChange("CountryNetworkId", old, hexString);
				}
			}
		}

		/// <summary>
		/// Setting this does not recompute the derived CNI behind CountryNetworkId.
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public string CNIVPS
		{
			get {return _cnivps;}
			set 
			{
				if (_cnivps != value)
				{
					string old = _cnivps;
					_cnivps = value;
					FirePropertyChange("CNIVPS", old, value);
				}
			}
		}
		#endregion
	}
}
