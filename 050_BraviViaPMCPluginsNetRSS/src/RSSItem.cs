/*
 * Holds one feed entry taken from an item element. Properties are plain, with no change tracking;
 * RSSChannelDescriptor matches items by Title alone.
 */
using System;
using System.Xml;

namespace BraviVia.PMC.Plugins.Net.RSS
{
	/// <summary>
	/// Summary description for RSSItem.
	/// </summary>
	public class RSSItem
	{
		/// <summary>
		/// Always returns a new item, never null. Only direct children are read, names match
		/// case-insensitively, unknown children are skipped, and a repeated child overwrites the
		/// earlier value. An item with no title child keeps a null Title.
		/// </summary>
		public static RSSItem FromXmlNode(XmlNode itemNode)
		{
			RSSItem item = new RSSItem();
			XmlNode node = itemNode.FirstChild;
			while (node != null)
			{
				string nodeName = node.Name.ToLower();
				if (nodeName == "title")
				{
					item.Title = node.InnerText;
				}
				else if (nodeName == "link")
				{
					item.Link = node.InnerText;
				}
				else if (nodeName == "description")
				{
					item.Description = node.InnerText;
				}
				else if (nodeName == "author")
				{
					item.Author = node.InnerText;
				}
				else if (nodeName == "category")
				{
					item.Category = node.InnerText;
				}
				else if (nodeName == "comments")
				{
					item.Comments = node.InnerText;
				}
				else if (nodeName == "enclosure")
				{
					// Only the text content is kept. An enclosure whose data sits in attributes,
					// as RSS 2.0 defines it, yields an empty string.
					item.Enclosure = node.InnerText;
				}
				else if (nodeName == "source")
				{
					item.Source = node.InnerText;
				}
				else if (nodeName == "guid")
				{
					item.Guid = node.InnerText;
				}
				else if (nodeName == "pubdate")
				{
					try
					{
						// On a parse failure PubDate stays at DateTime.MinValue.
						item.PubDate = DateTime.Parse(node.InnerText);
					}
					catch
					{
					}
				}
				node = node.NextSibling;
			}
			return item;
		}

		#region Pivate Members

		private string	 _title;
		private string	 _link;
		private string	 _description;
		private string	 _author;
		private string	 _category;
		private string	 _comments;
		private string	 _enclosure;
		private string	 _source;
		private string	 _guid;
		private DateTime _pubDate;
		#endregion
		public RSSItem()
		{
		}

		#region PropertyAccessors
		public string Title
		{
			set 
			{ 
				_title = value;
			}
			get	{ return _title; }
		}

		public string Link
		{
			set 
			{ 
				_link = value;
			}
			get	{ return _link; }
		}

		public string Description
		{
			set 
			{ 
				_description = value;
			}
			get	{ return _description; }
		}

		public string Category
		{
			set 
			{ 
				_category = value;
			}
			get	{ return _category; }
		}

		public string Author
		{
			set 
			{ 
				_author = value;
			}
			get	{ return _author; }
		}

		public string Comments
		{
			set 
			{ 
				_comments = value;
			}
			get	{ return _comments; }
		}

		public string Enclosure
		{
			set 
			{ 
				_enclosure = value;
			}
			get	{ return _enclosure; }
		}

		public string Source
		{
			set 
			{ 
				_source = value;
			}
			get	{ return _source; }
		}

		public string Guid
		{
			set 
			{ 
				_guid = value;
			}
			get	{ return _guid; }
		}

		public DateTime PubDate
		{
			set 
			{ 
				_pubDate = value;
			}
			get	{ return _pubDate; }
		}
		#endregion
	}
}
