/*
 * Describes a channel reached through a URL and resolves it into stream connectors. Update fills
 * Connectors: a .pls URL is downloaded and each fileN entry becomes a connector, a direct stream
 * URL becomes the only connector, and any other URL leaves the list empty. Name, band name, media
 * type, URL and file name are persistent attributes; only URL and Filename fire property changes.
 */
using System;
using System.Net;
using System.IO;
using System.Collections;

using BraviVia.QUASL;
//using BraviVia.PMC.Base.Database; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class URLChannelDescriptor : AbstractPersistentObject, IChannelDescriptor
	{
		private string _name;
		private string _bandname;
		private string _url;
		private MediaItemType _mediaType;
		private string _filename;

		private ArrayList		_connectors;

		#region constructors
		public URLChannelDescriptor( string name, string url, string filename) : this( name, name, url, MediaItemType.Audio )
		{
			if( url.EndsWith( ";stream.nsv" ) || url.EndsWith(".asx") || url.StartsWith( "mms://" ) )
			{
				MediaType = MediaItemType.Video;
			}
			_filename = filename;
		}

		public URLChannelDescriptor() : base()
		{
		}

		public URLChannelDescriptor( URLChannelDescriptor copyFrom ) : this()
		{
			CopyFrom( copyFrom );
		}

		public URLChannelDescriptor( string name, string bandname, string url, MediaItemType mediaType ) : this()
		{
			_name = name;
			_bandname = bandname;
			_url = url;
			_mediaType = mediaType;
		}
		#endregion

		/// <summary>
		/// Copies name, band name, media type and URL only; Filename and Connectors keep their
		/// current values.
		/// </summary>
		public void CopyFrom( URLChannelDescriptor copyFrom )
		{
			_name = copyFrom.Name;
			_bandname = copyFrom.BandName;
			_mediaType = copyFrom.MediaType;
			_url = copyFrom.URL;
		}

		#region properties

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public string Name
		{
			set
			{
				_name = value;
			}
			get
			{
				return _name;
			}			
		}

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public string BandName
		{
			set
			{
				_bandname = value;
			}
			get
			{
				return _bandname;
			}			
		}

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public MediaItemType MediaType
		{
			set
			{
				_mediaType = value;
			}
			get
			{
				return _mediaType;
			}			
		}

		public void UpdateChannel(Channel channel)
		{
		}

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public string URL
		{
			set
			{
				if(_url != value) {
					string oldValue = _url;
					_url = value;
					FirePropertyChange("URL", oldValue, value);
				}
			}
			get
			{
				return _url;
			}
		}

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public string Filename
		{
			set
			{
				if( _filename != value) {
					string oldValue = _filename;
					_filename = value;
					FirePropertyChange("Filename", oldValue, value);
				}
			}
			get
			{
				return _filename;
			}
		}

		public ArrayList Connectors
		{
			get
			{
				if( _connectors == null )
				{
					_connectors = new ArrayList();
				}
				return _connectors;
			}
		}
		#endregion

		public void Update()
		{
			// Connectors are cleared first, so a failed update leaves none.
			Connectors.Clear();

			if( URL.EndsWith(".pls") )
			{
				try
				{
				    WebRequest req = WebRequest.Create(URL);

					WebResponse response = req.GetResponse();
					StreamReader channelList; 
					if ( (channelList =new StreamReader(response.GetResponseStream()))!=null)
					{
						string data = channelList.ReadToEnd();
						channelList.Close(); response.Close();
						ParsePlaylist( data );
					}
				}
				catch
				{
				}
				// Network and parse errors are swallowed above; an empty result is then reported
				// as this exception.
				if( Connectors.Count == 0)
				{
					throw new Exception( "Update failed. Service not available" );
				}
			}
			else if( URL.EndsWith( ";stream.nsv" ) || URL.EndsWith(".asx") || URL.StartsWith( "mms://" ) )
			{
				Connectors.Add( new Connector( URL ) );
			}
		}

		private void ParsePlaylist( string data )
		{
			if( data == null )
			{
				return;
			}
			// Markers are searched case-insensitively in a lowered copy, but the URL is read from
			// the original text at the same offset, so its case is kept.
			string lowerCaseData = data.ToLower();
			int n = 1;
			int pos = 0;
			do {
				string stationUrl = "";
				// pull the url itself out of the file...
				string marker = "file" + n.ToString() + "=";
				pos = lowerCaseData.IndexOf(marker);
				if (pos != -1) {
					StringReader reader = new StringReader( data.Substring(pos + marker.Length) );
					stationUrl = reader.ReadLine();
				}
				// ...and grab the title string if it's in here
				marker = "title" + n.ToString() + "=";
				pos = lowerCaseData.IndexOf(marker);
				if (pos != -1) {
					StringReader reader = new StringReader( data.Substring(pos + marker.Length) );
					reader.ReadLine();
				}

				// be sure we got a url before adding this to the list of valid ones
				if (stationUrl != "") {
					Connectors.Add( new Connector( stationUrl ) );
				}
				// The loop ends after the first N whose titleN= entry is missing, since pos then
				// holds the result of that search. For File1=a, Title1=A, File2=b it adds a and b,
				// then stops at N=2.
				n++;
			}while (pos > -1);
		}

		#region Connector
		
		/// <summary>
		/// Holds one stream URL produced by Update.
		/// </summary>
		public class Connector
		{
			private string _url;

			public Connector( string url )
			{
				_url = url;
			}

			public string URL
			{
				get
				{
					return _url;
				}
			}
		}
		#endregion
	}
}
