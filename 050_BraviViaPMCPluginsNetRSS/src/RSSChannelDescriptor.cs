/*
 * Models one RSS or RDF feed as a persistent object: its URL, channel fields and a list of RSSItem
 * entries. Update downloads the feed at URL, parses it with XmlDocument and rebuilds Items,
 * raising Changed when anything differs. Change detection rests on the shared _changed flag:
 * Update resets it, and it is set again by any setter given a different value, by any parsed item
 * whose title is missing from the snapshot in _oldItems, and by a changed item count. FromURL sets
 * URL and runs Update at once, so the returned object is already filled.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Xml;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.OOF;
using BraviVia.PMC.Plugins.Net.RSS;

using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.Net.RSS
{
	/// <summary>
	/// Summary description for RSSChannelDescriptor.
	/// </summary>
	public class RSSChannelDescriptor : AbstractPersistentObject, IChannelDescriptor
	{
		#region Private Members

		private string _title;
		private string _url;
		private string _link;
		private string _description;
		private string _language;
		private string _copyright;
		private string _managingEditor;
		private string _webMaster;
		private string _category;
		private string _generator;
		private string _docs;
		private string _cloud;
		private string _image;
		private string _rating;
		private string _textInput;
		private string _skipHours;
		private string _skipDays;
		private int    _ttl;
		private DateTime _pubDate;
		private DateTime _lastBuildDate;
		private ArrayList _items;
		/// <summary>
		/// Non-null only while Update runs. ParseItem reads it, so ParseItem must run inside
		/// Update.
		/// </summary>
		private ArrayList _oldItems;
		/// <summary>
		/// Shared by every setter and by ParseItem. Update reads it only after parsing ends.
		/// </summary>
		private bool    _changed;

		private EventHandler m_ChangedEvents;
		#endregion
		#region Public Members

		/// <summary>
		/// Update rethrows on failure, so a feed that cannot be fetched or parsed produces no
		/// object.
		/// </summary>
		public static RSSChannelDescriptor FromURL(string link)
		{
			RSSChannelDescriptor channelDescriptor = new RSSChannelDescriptor();
			channelDescriptor.URL = link;
			channelDescriptor.Update();
			return channelDescriptor;
		}

		public RSSChannelDescriptor()
		{
			_items = new ArrayList();
		}


		#region IChannelDescriptor Members

		public event EventHandler Changed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ChangedEvents += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ChangedEvents -= value; }
		}

		public void Update()
		{
			try
			{
				// Resets the flag, which also discards the change that setting URL in FromURL
				// flagged.
				_changed = false;
				
				WebRequest request = WebRequest.Create(URL);
				WebResponse response = request.GetResponse();
				StreamReader sr = new StreamReader(response.GetResponseStream());

				XmlDocument xmlDocument = new XmlDocument();
				// A null resolver leaves external resources referenced by the document unresolved.
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(response.GetResponseStream());
				response.Close();

				// The copy is taken only after the download and load succeed, so a network or XML
				// error leaves Items untouched. It is copied because Items is cleared next.
				_oldItems = new ArrayList(Items);
				Items.Clear();

				// Top-level names are lowercased, so "rdf:RDF" matches "rdf:rdf". Any other root
				// element is ignored, which leaves Items empty and the count check flags a change
				// if items existed before.
				XmlNode node = xmlDocument.FirstChild;

				while (node != null)
				{
					string nodeName = node.Name.ToLower();
					if (nodeName == "rss" || nodeName == "rdf" || nodeName == "rdf:rdf")
					{
						ParseNode(node);
					}
					node = node.NextSibling;
				}
				// Titles absent from the previous list already set _changed in ParseItem, so a
				// count difference here marks entries that were dropped from the feed.
				if (_oldItems.Count != Items.Count)
				{
					_changed = true;
				}

				// Changed fires only when something differed. Handler exceptions are swallowed.
				if (_changed && m_ChangedEvents != null)
				{
					try
					{
						m_ChangedEvents(this, EventArgs.Empty);
					}
					catch
					{
					}
				}
			}
			catch(Exception e)
			{
				// The error is printed and rethrown; callers such as ChannelFinder catch it.
				Console.WriteLine("Error: " + e.Message);
				throw e;
			}
			finally
			{
				_oldItems = null;
			}
		}

		private void ParseNode(XmlNode root)
		{
			// Looks at the root's direct children. In RDF feeds, items are siblings of channel,
			// which is why item is handled here as well as inside ParseChannel.
			XmlNode node = root.FirstChild;
			while (node != null)
			{
				string nodeName = node.Name.ToLower();
				if (nodeName == "channel")
				{
					ParseChannel(node);
				}
				else if (nodeName == "item")
				{
					ParseItem(node);
				}
				node = node.NextSibling;
			}
		}

		/// <summary>
		/// Element names match case-insensitively, and each known field takes the element's
		/// InnerText. For nested elements such as image, this is the children's text joined
		/// together.
		/// </summary>
		private void ParseChannel(XmlNode channelNode)
		{
			XmlNode node = channelNode.FirstChild;
			while (node != null)
			{
				string nodeName = node.Name.ToLower();
				if (nodeName == "title")		Title = node.InnerText;
				else if (nodeName == "link")	Link = node.InnerText;
				else if (nodeName == "description")	Description = node.InnerText;
				else if (nodeName == "language")	Language = node.InnerText;
				else if (nodeName == "copyright")	Copyright = node.InnerText;
				else if (nodeName == "managingeditor")	ManagingEditor = node.InnerText;
				else if (nodeName == "webmaster")	WebMaster = node.InnerText;
				else if (nodeName == "pubdate")	
				{
					try
					{
						// DateTime.Parse follows the current culture. Text that cannot be parsed
						// keeps the previous value and does not flag a change.
						PubDate = DateTime.Parse(node.InnerText);
					}
					catch
					{
					}
				}
				else if (nodeName == "lastbuilddate")	
				{
					try
					{
						LastBuildDate = DateTime.Parse(node.InnerText);
					}
					catch
					{
					}
				}
				else if (nodeName == "category")	Category = node.InnerText;
				else if (nodeName == "generator")	Generator = node.InnerText;
				else if (nodeName == "docs")	Docs = node.InnerText;
				else if (nodeName == "cloud")	Cloud = node.InnerText;
				else if (nodeName == "ttl")	
				{
					try
					{
						// A non-numeric ttl keeps the previous value.
						TTL = int.Parse(node.InnerText);
					}
					catch
					{
					}
				}
				else if (nodeName == "image")	Image = node.InnerText;
				else if (nodeName == "rating")	Rating = node.InnerText;
				else if (nodeName == "textinput")	TextInput = node.InnerText;
				else if (nodeName == "skiphours")	SkipHours = node.InnerText;
				else if (nodeName == "skipdays")	SkipDays = node.InnerText;

				// In RSS 2.0, items are children of channel.
				if (nodeName == "item")	ParseItem(node);
				node = node.NextSibling;
			}
		}

		private void ParseItem(XmlNode itemNode)
		{
			RSSItem item = RSSItem.FromXmlNode(itemNode);
			if (item != null)
			{
				bool found = false;
				// Items are matched by Title alone. An entry present in the previous list does not
				// mark a change, even if its other fields changed.
				foreach(RSSItem exItem in _oldItems)
				{
					// Titles compare by value, so two null titles match. Example: old titles {A,
					// B}, new {A, A}: no new title is found and the counts are equal, so no change
					// is reported.
					if (exItem.Title == item.Title)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					_changed = true;
				}
				// Duplicates are kept; the list follows feed order.
				_items.Add(item);
			}
		}

		#endregion

		#region Public PropertyAccessors
		[BraviVia.OOF.PersistentAttributeADO]
		[BraviVia.OOF.PersistentAttributeWinReg]
		public string Title
		{
			// Each setter flags a change only when the value differs, so re-parsing an identical
			// channel leaves _changed false.
			set 
			{
				if (value != _title)
				{
					_changed = true;
					_title = value;
				}
			}
			get 
			{
				return _title;
			}
		}

		[BraviVia.OOF.PersistentAttributeADO]
		[BraviVia.OOF.PersistentAttributeWinReg]
		public string Link
		{
			set 
			{
				if (value != _link)
				{
					_changed = true;
					_link = value;
				}
			}
			get 
			{
				return _link;
			}
		}

		[BraviVia.OOF.PersistentAttributeADO]
		[BraviVia.OOF.PersistentAttributeWinReg]
		public string URL
		{
			set 
			{
				if (value != _url)
				{
					_changed = true;
					_url = value;
				}
			}
			get 
			{
				return _url;
			}
		}

		[BraviVia.OOF.PersistentAttributeADO]
		[BraviVia.OOF.PersistentAttributeWinReg]
		public string Description
		{
			set 
			{
				if (value != _description)
				{
					_changed = true;
					_description = value;
				}
			}
			get 
			{
				return _description;
			}
		}

		public string Language
		{
			set 
			{
				if (value != _language)
				{
					_changed = true;
					_language = value;
				}
			}
			get 
			{
				return _language;
			}
		}

		public string Copyright
		{
			set 
			{
				if (value != _copyright)
				{
					_changed = true;
					_copyright = value;
				}
			}
			get 
			{
				return _copyright;
			}
		}

		public string ManagingEditor
		{
			set 
			{
				if (value != _managingEditor)
				{
					_changed = true;
					_managingEditor = value;
				}
			}
			get 
			{
				return _managingEditor;
			}
		}

		public string WebMaster
		{
			set 
			{
				if (value != _webMaster)
				{
					_changed = true;
					_webMaster = value;
				}
			}
			get 
			{
				return _webMaster;
			}
		}

		public string Category
		{
			set 
			{
				if (value != _category)
				{
					_changed = true;
					_category = value;
				}
			}
			get 
			{
				return _category;
			}
		}

		public string Generator
		{
			set 
			{
				if (value != _generator)
				{
					_changed = true;
					_generator = value;
				}
			}
			get 
			{
				return _generator;
			}
		}

		public string Docs
		{
			set 
			{
				if (value != _docs)
				{
					_changed = true;
					_docs = value;
				}
			}
			get 
			{
				return _docs;
			}
		}

		public string Cloud
		{
			set 
			{
				if (value != _cloud)
				{
					_changed = true;
					_cloud = value;
				}
			}
			get 
			{
				return _cloud;
			}
		}

		public string Image
		{
			set 
			{
				if (value != _image)
				{
					_changed = true;
					_image = value;
				}
			}
			get 
			{
				return _image;
			}
		}

		public string Rating
		{
			set 
			{
				if (value != _rating)
				{
					_changed = true;
					_rating = value;
				}
			}
			get 
			{
				return _rating;
			}
		}

		public string TextInput
		{
			set 
			{
				if (value != _textInput)
				{
					_changed = true;
					_textInput = value;
				}
			}
			get 
			{
				return _textInput;
			}
		}

		public string SkipHours
		{
			set 
			{
				if (value != _skipHours)
				{
					_changed = true;
					_skipHours = value;
				}
			}
			get 
			{
				return _skipHours;
			}
		}

		public string SkipDays
		{
			set 
			{
				if (value != _skipDays)
				{
					_changed = true;
					_skipDays = value;
				}
			}
			get 
			{
				return _skipDays;
			}
		}

		public int TTL
		{
			set 
			{
				if (value != _ttl)
				{
					_changed = true;
					_ttl = value;
				}
			}
			get 
			{
				return _ttl;
			}
		}

		public DateTime PubDate
		{
			set 
			{
				if (value != _pubDate)
				{
					_changed = true;
					_pubDate = value;
				}
			}
			get 
			{
				return _pubDate;
			}
		}

		public DateTime LastBuildDate
		{
			set 
			{
				if (value != _lastBuildDate)
				{
					_changed = true;
					_lastBuildDate = value;
				}
			}
			get 
			{
				return _lastBuildDate;
			}
		}

		/// <summary>
		/// Returns the live list. Update clears and refills this same instance, so outside
		/// references see the refresh.
		/// </summary>
		public ArrayList Items
		{
			get 
			{
				return _items;
			}
		}

		#endregion

		#region IMediaItem Members

		public string Name
		{
			// Name maps onto Title, so setting Name flags a change.
			get { return Title;}
			set { Title = value;}
		}

		public string BandName
		{
			get { return Title;}
			// Reads Title; assignments are discarded.
			set {}
		}

		public MediaItemType MediaType
		{
			get{return MediaItemType.Text;}
		}

		#endregion

		#region IChannelDescriptor

		public void UpdateChannel(Channel channel)
		{}
		#endregion
		#endregion
	}
}
