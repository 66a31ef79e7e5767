/*
 * Builds object trees from XML resource documents and copies control properties between controls
 * and XML. One PropertyHelper is shared by the object builder and both updaters, so ImageDirectory
 * reaches all of them. CreateObject loads the assemblies named in processing instructions, reads
 * the theme tables, installs a fresh namespace mapping and then builds the tree from the selected
 * element.
 */
using System;
using System.Xml;

using BraviVia.Misc.Util;
using BraviVia.Spezi.Themes;

namespace BraviVia.Spezi.XmlResource
{
	/// <summary>
	/// Summary description for XmlResourceManager.
	/// </summary>
	public class XmlResourceManager
	{
		/// <summary>
		/// OnObject reads this manager's handler field on each call, so handlers added after
		/// construction still receive builder events.
		/// </summary>
		public XmlResourceManager()
		{
			m_PropertyHelper = new PropertyHelper();
			m_ThemeBuilder = new ThemeBuilder();
			m_ObjectBuilder = new XmlObjectBuilder();
			m_ObjectBuilder.PropertyHelper = m_PropertyHelper;
			m_ObjectBuilder.PostCreateObjectHandler += new PostCreateObjectEventHandler(OnObject);
		}
		
		/// <summary>
		/// static public property that gets/sets the global manager
		/// </summary>
		public static XmlResourceManager GlobalInstance
		{
			get
			{
				// Creation is double-checked under a lock on the Theme type, and the setter takes
				// the same lock; setting null makes the next read create a new manager.
				if (s_Instance == null)
				{
					lock (typeof(Theme))
					{
						if (s_Instance == null)
						{
							s_Instance = new XmlResourceManager();
						}
					}
				}

				return s_Instance;
			}
			
			set
			{
				lock (typeof(Theme))
				{
					s_Instance = value;
				}
			}
		}
		
		public string ImageDirectory
		{
			get
			{
				return m_PropertyHelper.ImageDirectory;
			}
			set
			{
				m_PropertyHelper.ImageDirectory = value;
			}
		}
		
		/// <summary>
		/// Assemblies are loaded first because the namespace mapping resolves names only against
		/// assemblies already loaded in the current domain.
		/// </summary>
		public object CreateObject(XmlDocument doc, string objname)
		{
			// load all the assemblies needed to run gui file
			LoadAssemblies(doc);
			
			// load theme values
			m_ThemeBuilder.LoadTheme(new XmlThemeReader(doc, ImageDirectory));
			
			XmlNamespaceMapping mapping = new XmlNamespaceMapping();
			// The result of Create is ignored. Without a mapping instruction the namespace list
			// stays empty, so only element names containing a dot resolve to types.
			mapping.Create(doc);
			m_ObjectBuilder.XmlNamespaceMapping = mapping;
			
			return m_ObjectBuilder.CreateObjectTree(__GetControlElement(doc, objname));
		}
		
		public object CreateObject(string fname, string objname)
		{
			XmlDocument doc = new XmlDocument();
			
			doc.Load(fname);

			return CreateObject(doc, objname);
		}
		
		public bool UpdateControlFromXml(System.Windows.Forms.Control ctrl, XmlDocument doc)
		{
			ControlFromXmlUpdater updater = new ControlFromXmlUpdater();

			return updater.UpdateControlFromXml(ctrl, doc, m_PropertyHelper);
		}
		
		public bool UpdateControlFromXml(System.Windows.Forms.Control ctrl, string fname)
		{
			XmlDocument doc = new XmlDocument();
			
			doc.Load(fname);
			
			return UpdateControlFromXml(ctrl, doc);
		}
		
		public bool UpdateXmlFromControl(XmlDocument doc, System.Windows.Forms.Control ctrl)
		{
			XmlFromControlUpdater updater = new XmlFromControlUpdater();

			return updater.UpdateXmlFromControl(doc, ctrl, m_PropertyHelper);
		}
		
		/// <summary>
		/// An existing file is loaded and updated, and a missing file starts a new document. The
		/// file is saved only after the update reports success.
		/// </summary>
		public bool UpdateXmlFromControl(string fname, System.Windows.Forms.Control ctrl)
		{
			XmlDocument doc;

			if (System.IO.File.Exists(fname))
			{
				doc = new XmlDocument();
				doc.Load(fname);
			}
			else
			{
				doc = SpeziXml.CreateDocument();
			}
			
			if (!UpdateXmlFromControl(doc, ctrl))
			{
				return false;
			}
			
			doc.Save(fname);
			
			return true;
		}		
		#region *** events
		
		public event PostCreateObjectEventHandler PostCreateObjectHandler
		{
			add
			{
				m_PostCreateObjectHandler += value;
			}
			
			remove
			{
				m_PostCreateObjectHandler -= value;
			}
		}
		
		#endregion

		#region *** Private methods

		private void OnObject(object obj, XmlNode node)
		{
			if (m_PostCreateObjectHandler != null)
			{
				m_PostCreateObjectHandler(obj, node);
			}
		}

		private static XmlElement __GetControlElement(XmlDocument doc, string name)
		{
			// A null name searches from the document element with no attribute filter. Otherwise
			// the whole document is searched for an element whose Name attribute equals name.
			XmlElement node = (name == null) ? 
				XmlHelper.FindNode(doc.DocumentElement, "*", null, null) as XmlElement : 
				XmlHelper.FindNode(doc, "*", Keywords.Name, name) as XmlElement;
				
			if (node == null)
			{
				string s = string.Format("Cannot find object '{0}' in XML document.\n" + 
					"Make sure that the object is spelled correctly.\n" +
					"Note: The XML language is case-sensitive.", name);
				// A miss throws instead of returning null, so CreateObjectTree never receives a
				// null root.
				throw new XmlException(s);
			}
			
			return node;
		}

		private static void LoadAssemblies(XmlDocument doc)
		{
			XmlNodeList nodes = doc.SelectNodes("//processing-instruction('assembly')");
			foreach (XmlProcessingInstruction pi in nodes)
			{
				// Any exception, including one from a null parsed node, is swallowed, so a failing
				// assembly is skipped without notice.
				try
				{
					XmlNode node = XmlHelper.XmlNodeFromProcessingInstruction(pi);
					
					XmlAttribute name = node.Attributes[Keywords.Assembly.Name];
					if (name != null)
					{
						// The name, version, culture and token values are appended as written,
						// separated by commas, to form the string passed to AppDomain.Load.
						string asmstr = name.Value;

						XmlAttribute version = node.Attributes[Keywords.Assembly.Version];
						if (version != null)
						{
							asmstr += ", " + version.Value;
						}

						XmlAttribute culture = node.Attributes[Keywords.Assembly.Culture];
						if (culture != null)
						{
							asmstr += ", " + culture.Value;
						}

						XmlAttribute token = node.Attributes[Keywords.Assembly.PublicKeyToken];
						if (token != null)
						{
							asmstr += ", " + token.Value;
						}

						AppDomain.CurrentDomain.Load(asmstr);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		private XmlObjectBuilder m_ObjectBuilder;
		private ThemeBuilder m_ThemeBuilder;
		private PropertyHelper m_PropertyHelper;


		private PostCreateObjectEventHandler m_PostCreateObjectHandler;

		private static XmlResourceManager s_Instance;
	}
}
