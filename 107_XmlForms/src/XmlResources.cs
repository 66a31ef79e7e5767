using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Collections.Specialized;
using XmlForms.Collections;
using XmlForms.TypeConverters;

namespace XmlForms
{
  /// <summary>
  /// Class to build objects of a tree.
  /// </summary>
  /// 
  public class XmlObjectBuilder
  {
    protected IInstanceSupplier	m_InstanceSupplier;	//!< InstanceSupplier
    private bool m_bIgnoreMissingObject;
    private bool m_bIgnoreUnknownAttribute;
    public delegate void PostCreateObjectEventHandler(object objCreated, XmlNode node);
    private PostCreateObjectEventHandler m_PostCreateObjectHandler;
    private StringCollection m_CustomNamespaces;
	
#region construction
    /// <summary>
    /// Constructor: Initializes all members
    /// </summary>
    /// <param name="f">The IInstanceSupplier to use for all object creation commands.</param>
    public XmlObjectBuilder(IInstanceSupplier f)
    {
      m_InstanceSupplier = f;
      m_bIgnoreMissingObject = false;
      m_bIgnoreUnknownAttribute = false;
      m_CustomNamespaces = new StringCollection();
    }
#endregion

    /// <summary>
    /// Reading certain subtree of an XML document tree.
    /// </summary>
    /// <param name="doc">The XmlDocument to process (Tree: Structure).</param>
    /// <param name="typename">Name of Object.</param>
    /// <param name="bMissingAllowed">Determines whether it is valid if object is missing.
    /// If false, an XmlException is thrown when the object does not exist in the tree.</param>
    /// <returns>The newly created Object.</returns>
    public object CreateObjectTree(XmlDocument doc, string typename, string name, bool bMissingAllowed)
    { 
      // The name is placed unescaped inside a double-quoted XPath predicate, so a name containing
      // a double quote makes the expression invalid.
      return CreateObjectTree(doc, string.Format("{0}[@Name=\"{1}\"]", typename, name), bMissingAllowed);
    } 

    /// <summary>
    /// Reading certain subtree of an XML document tree.
    /// </summary>
    /// <param name="doc">The XmlDocument to process (Tree: Structure).</param>
    /// <param name="typename">Name of Object.</param>
    /// <param name="bMissingAllowed">Determines whether it is valid if object is missing.
    /// If false, an XmlException is thrown when the object does not exist in the tree.</param>
    /// <returns>The newly created Object.</returns>
    public object CreateObjectTree(XmlDocument doc, string typename, bool bMissingAllowed)
    { 
      // The descendant axis from the document node finds the first element of that name anywhere
      // in the file, in document order, not only directly under the root.
      string strSelectTypename = string.Format("descendant::{0}", typename);
      XmlElement nodeStart = doc.SelectSingleNode(strSelectTypename) as XmlElement;
      if (nodeStart == null)
      {
        if (bMissingAllowed)
          return null;
        else
        {
          string ErrorMessage = string.Format(
            "Cannot find object '{0}' in XML document.\nMake sure that the object is spelled correctly.\nNote: The XML language is case-sensitive.", typename);
          throw(new XmlException(ErrorMessage));
        }
      }
      // Starts with no parent, so the top object is never filled from a parent list property;
      // LinkObjects then receives a null parent.
      return CreateObjectTree(nodeStart, null, 0);
    } 

    /// <summary>
    /// Event handler being raised every time an object has been created.
    /// </summary>
    public event PostCreateObjectEventHandler PostCreateObjectHandler
    {
      // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls cannot
      // lose a handler from the combined delegate.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        m_PostCreateObjectHandler += value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove 
      {
        m_PostCreateObjectHandler -= value;
      }
    }

    public bool IgnoreMissingObject
    {
      set
      {
        m_bIgnoreMissingObject = value;
      }
      get
      {
        return m_bIgnoreMissingObject;
      }
    }

    public bool IgnoreUnknownAttribute
    {
      set
      {
        m_bIgnoreUnknownAttribute = value;
      }
      get
      {
        return m_bIgnoreUnknownAttribute;
      }
    }

    /// <summary>
    /// Does all the work that is required for evaluation of the mapping processing instructions.
    /// </summary>
    /// <param name="doc"></param>
    public void CreateMapping(XmlDocument doc)
    {
      XmlNode textNode = doc.SelectSingleNode("//processing-instruction('mapping')");
      XmlProcessingInstruction pi = textNode as XmlProcessingInstruction;
      if (pi != null)
      {
        // Custom namespaces are only added when the file has a mapping instruction; without one,
        // CustomNamespaces is ignored.
        foreach (string str in m_CustomNamespaces)
          m_InstanceSupplier.Namespaces.Add(str);

        StringCollection namespaces = NamespaceCollection.FromXmlProcessingInstruction(pi);
        foreach (string str in namespaces)
          m_InstanceSupplier.Namespaces.Add(str);
      }
      // Load the specified assemblies in the order
      // they appear.
      XmlNodeList nl = doc.SelectNodes("//processing-instruction('assembly')");
      // Each assembly is loaded before any object is built, since attribute values may name types
      // from it.
      foreach (XmlProcessingInstruction asmpi in nl)
      {
        try 
        {
          // Any failure, including a missing name attribute parse or a load error, is swallowed so
          // one bad assembly entry does not stop the others.
          XmlNode assemblyNode = Xml.XmlNodeFromProcessingInstruction(asmpi);
          XmlAttribute name, version, culture, token;
          name = assemblyNode.Attributes["name"];				
          if (name != null)
          {
            string assemblyReference = name.Value;
            version = assemblyNode.Attributes["version"];
            if (version != null)
            {
              assemblyReference += ", " + version.Value;
            }
            culture = assemblyNode.Attributes["culture"];
            if (culture != null)
            {
              assemblyReference += ", " + culture.Value;
            }
            token = assemblyNode.Attributes["PublicKeyToken"];
            if (token != null)
            {
              assemblyReference += ", " + token.Value;
            }
            // Explicitly load the type-library. 
            // Do it already here, since it might contain
            // types that are used in the attributes of the XML
            // file we are about to process...
            AppDomain.CurrentDomain.Load(assemblyReference);
          }
        }
        catch(Exception)
        {
          // Do nothing...
        }
      }
    }

    public StringCollection CustomNamespaces
    {
      get
      {
        return m_CustomNamespaces;
      }
    }

#region protected methods
    /// <summary>
    /// Recursively process a certain node of the tree.
    /// </summary>
    /// <param name="node">The node to process (branch).</param>
    /// <param name="parent">parent:not null, if this is a child of another object.</param>
    /// <param name="nLevel">The level: For Debugging purposes</param>
    private object CreateObjectTree(XmlElement node, object parent, int nLevel)
    {
      if (node == null)
        return null;

      XmlElement nodeUsing = null;

      // Preprocess all "Using" commands.
      if (node.Name == "Using")
      {
        nodeUsing = node;
        // The Using element is replaced by a clone of the referenced class element; its own
        // attributes are applied later, after the children, so they override the template.
        node = ExpandUsingCommand(node);
      }

      object obj = null;
      // Get list type object of parent
      if (parent != null)
      {
        Type parentType = parent.GetType();
        // If the parent exposes a list property named like the element, that existing list is
        // filled instead of creating a new object, e.g. a Controls element under a form.
        PropertyInfo parentPropertyInfo = parentType.GetProperty(node.Name, BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Public);
        // Yes, it is a list type object
        if ((parentPropertyInfo != null) && (parentPropertyInfo.PropertyType.GetInterface("IList") != null))
        {
          obj = parentPropertyInfo.GetValue(parent, null);
        }
      }
      // Create the object if it has not already been created.
      if (obj == null)
      {
        // Create the Object.
        obj = m_InstanceSupplier.GetObject(node.Name, node);

        // Here, the object creation is already done...
        if (obj == null)
        {
          // Error always throws, so execution never continues with a null object.
          if (IgnoreMissingObject)
            return null;
          else
            Error(string.Format("Cannot create object of type '{0}'", node.Name));
        }

        // Read Attributes of the Node and modify the Object accordingly.
        ReadAttributes(node, obj);
        // Post object creation event
        if (m_PostCreateObjectHandler != null)
          m_PostCreateObjectHandler(obj, node);

      }
      else
        // Read Attributes of the Node and modify the Object accordingly.
        ReadAttributes(node, obj);

      XmlNodeList nodelist = node.ChildNodes;
      // Only elements survive the cast, so the Text case is never reached and text content is not
      // applied.
      for (int i = 0; i < nodelist.Count; i++)
      {
        XmlElement child = nodelist[i] as XmlElement;
        if (child == null)
          continue;
        switch (child.NodeType)
        {
          case XmlNodeType.Element:
            CreateObjectTree(child, obj, nLevel + 1);
            break;
          case XmlNodeType.Text:
            m_InstanceSupplier.SetProperty(obj, "Text", child.Value);
            break;
          default:
            break;
        }
      }

      if (nodeUsing != null)
        ApplyUsingCommandProperties(obj, nodeUsing);

      // Set the object into or link it to the parent object.
      m_InstanceSupplier.LinkObjects(parent, obj);
      return obj;
    }


    protected static void Error(string s)
    {
      throw(new XmlException(s + '\n'));
    }
    /// <summary>
    /// Read all attributes of node and modify obj accordingly.
    /// </summary>
    /// <param name="node">The Node from which to read the attributes.</param>
    /// <param name="obj">Thje Object to search for matching properties.</param>
    /// <exception cref="System.Xml.XmlException" />
    private void ReadAttributes(XmlNode node, object obj)
    {
      // Attributes are applied in document order; a later attribute can overwrite what an earlier
      // one set.
      if (node.Attributes != null)
      {
        foreach (XmlAttribute attribute in node.Attributes)
        {
          // Fill the details of the object.
          bool bSuccess = m_InstanceSupplier.SetProperty(obj, attribute.Name, attribute.Value);
          if (!bSuccess && !m_bIgnoreUnknownAttribute)
          {
            Error(string.Format("Object type '{0}' has no property '{1}'.", obj.GetType().Name, attribute.Name));
          }
        }
      }
    }

    private static XmlElement ExpandUsingCommand(XmlElement node)
    {
      XmlDocument doc = node.OwnerDocument;

      XmlAttribute classAttribute = node.Attributes["Class"];
      if (classAttribute == null)
        Error(string.Format("{0}: Missing attribute 'Class'", "Using"));

      string strSelectTypename = string.Format("descendant::{0}", classAttribute.Value);
      XmlElement nodeStart = doc.SelectSingleNode(strSelectTypename) as XmlElement;
      if (nodeStart != null)
        nodeStart = nodeStart.Clone() as XmlElement;

      if (nodeStart == null)
        Error(string.Format("{1}: No object of type '{0}' found.", classAttribute.Value, "Using"));

      return nodeStart;
    }

    private void ApplyUsingCommandProperties(object obj, XmlElement node)
    {
      // Handle Attributes for "Using" Command
      XmlAttribute attrClass = node.Attributes["Class"];
      // Class is removed so it is not reported as an unknown property, then re-added at the end of
      // the collection, which changes attribute order in the document.
      node.Attributes.Remove(attrClass);
      ReadAttributes(node, obj);
      node.Attributes.Append(attrClass);

    }
#endregion

  }

  /// <summary>
  /// Class to create controls and resources from an XML resource file.
  /// </summary>
  public class XmlResourceReader : XmlObjectBuilder
  {
    #region members
    private string m_FileName;
    private string m_ResourceDirectory;
    private string m_ImageDirectory = "";

    private Bitmaps m_bitmaps;
    private Colors m_colors;
    private Fonts m_fonts;
    private XmlDocument	m_doc;
    #endregion

    #region construction
    /// <summary>
    /// Constructor: Initializes all members
    /// </summary>
    /// <param name="filename">The file to load as a resource.</param>
    /// <param name="factory">The instance supplier to use.</param>
    public XmlResourceReader(string filename, IInstanceSupplier factory) :
      base(factory)
    {
      this.ImageDirectory = "";
      if (System.IO.Path.IsPathRooted(filename))
      {
        this.m_FileName = Path.GetFileName(filename);
        this.m_ResourceDirectory = Path.GetDirectoryName(filename);
      }
      else
      {
        // default to the current directory
        this.m_FileName = Path.GetFileName(filename);
        // A relative path is resolved against the current directory at construction time, not at
        // later load time.
        this.m_ResourceDirectory = System.IO.Directory.GetCurrentDirectory();
        string RelPath = Path.GetDirectoryName(filename);
        if (RelPath != "")
          this.m_ResourceDirectory += Path.DirectorySeparatorChar + RelPath;
      }

      m_doc = new XmlDocument();
      // The file is loaded and its assemblies are loaded once here; later edits to the file are
      // not seen.
      m_doc.Load(this.ResourceFullPath);
      CreateMapping(m_doc);
    }
    #endregion 

    public string GetControlAttribute(string ControlType, string ControlName, string AttributeName)
    {
      string strSelectTypename = string.Format("descendant::{0}[@Name=\"{1}\"]", ControlType, ControlName);
      XmlElement nodeStart = m_doc.SelectSingleNode(strSelectTypename) as XmlElement;
      if (nodeStart == null)
        return null;
      return nodeStart.GetAttribute(AttributeName);
    }

    /// <summary>
    /// Creates a control specified in the xml resource.
    /// </summary>
    /// <param name="ControlType">The element name of the control to create.</param>
    /// <param name="ControlName">The name of the control to create. If the name is null,
    /// the first control element of the specified type is created.</param>
    /// <returns>The newly created control</returns>
    public virtual Control CreateControl(string ControlType, string ControlName)
    {
      // Image file names are resolved relative to the current directory, so it is switched for the
      // build and restored afterwards; an exception during the build leaves it switched.
      string cwd = System.IO.Directory.GetCurrentDirectory();
      if (this.ImageDirectory != "")
      {
        if (System.IO.Directory.Exists(this.ImageDirectory))
          System.IO.Directory.SetCurrentDirectory(this.ImageDirectory);
      }
      else
      {
        System.IO.Directory.SetCurrentDirectory(this.ResourceDirectory);
      }

      // Tables are loaded before the control tree so attribute converters can look up named
      // colours, bitmaps and fonts.
      LoadColorTable();
      LoadBitmapTable();
      LoadFontTable();

      // With a null name the first element of the type is built; otherwise the one whose Name
      // attribute matches.
      object control = (ControlName == null) ? CreateObjectTree(m_doc, ControlType, false) : CreateObjectTree(m_doc, ControlType, ControlName, false);
      System.IO.Directory.SetCurrentDirectory(cwd);

      // Throws InvalidCastException if the element builds a non-control object.
      return (Control)control;
    }

    public System.Windows.Forms.Form CreateForm(string FormType, string FormName)
    {
      return (System.Windows.Forms.Form)CreateControl(FormType, FormName);
    }

    public System.Windows.Forms.Form CreateForm(string FormType)
    {
      return CreateForm(FormType, null);
    }

    public string ResourceFullPath
    { 
      get
      {
        return this.m_ResourceDirectory + System.IO.Path.DirectorySeparatorChar + this.m_FileName;
      }
    } 

    public string ResourceDirectory
    { 
      get
      {
        return this.m_ResourceDirectory;
      }
    } 

    public string ImageDirectory
    { 
      set
      {
        m_ImageDirectory = value;
      }
      get
      {
        return m_ImageDirectory;
      }
    } 

    public string AltImageDirectory
    { 
      set
      {
        XmlForms.TypeConverters.ImageConverter.AltImageDirectory = value;
      }
      get
      {
        return XmlForms.TypeConverters.ImageConverter.AltImageDirectory;
      }
    } 

    public System.Drawing.Image GetImage(string name)
    {
      // The bitmap table must be loaded before the converter resolves a name against it.
      LoadBitmapTable();
      ICustomConverter converter = new XmlForms.TypeConverters.ImageConverter();
      if (converter == null)
        return null;

      string cwd = System.IO.Directory.GetCurrentDirectory();
      if (this.ImageDirectory != "")
      {
        if (System.IO.Directory.Exists(this.ImageDirectory))
          System.IO.Directory.SetCurrentDirectory(this.ImageDirectory);
      }
      else
      {
        System.IO.Directory.SetCurrentDirectory(this.ResourceDirectory);
      }

      System.Drawing.Image img = converter.FromString(name) as System.Drawing.Image;
      System.IO.Directory.SetCurrentDirectory(cwd);
      return img;
    }

    public System.Drawing.Color GetColor(string name)
    {
      LoadColorTable();
      ICustomConverter converter = new XmlForms.TypeConverters.ColorConverter();
      if (converter == null)
        return System.Drawing.Color.Empty;

      return (System.Drawing.Color)converter.FromString(name);
    }

    public System.Drawing.Font GetFont(string name)
    {
      LoadFontTable();
      ICustomConverter converter = new XmlForms.TypeConverters.FontConverter();
      if (converter == null)
        return null;

      return (System.Drawing.Font)converter.FromString(name);
    }
    
    /// <summary>
    /// The image resources
    /// </summary>
    public static ResourceManager ImageResources
    {
      set
      {
        XmlForms.TypeConverters.ImageConverter.Resources = value;
      }
      get
      {
        return XmlForms.TypeConverters.ImageConverter.Resources;
      }
    }

    public static ResourceManager AltImageResources
    {
      set
      {
        XmlForms.TypeConverters.ImageConverter.AltImageResources = value;
      }
      get
      {
        return XmlForms.TypeConverters.ImageConverter.AltImageResources;
      }
    }

    protected XmlDocument Document
    {
      get
      {
        return m_doc;
      }
    }

    #region Load tables
    /// <summary>
    /// Load the root-colors and retrieve all their properties.
    /// </summary>
    private void LoadColorTable()
    {
      // Each table is loaded once per reader, but the static global is overwritten, so the reader
      // that loaded last wins for all converters.
      if (m_colors == null)
      {
        // A file without a Colors element leaves the table null and it is searched again on every
        // call.
        m_colors = CreateObjectTree(m_doc, "Colors", true) as Colors;
        Colors.g_colors = m_colors;
      }
    }
    /// <summary>
    /// Load the root-bitmaps and retrieve all their properties.
    /// </summary>
    private void LoadBitmapTable()
    {
      if (m_bitmaps == null)
      {
        m_bitmaps = CreateObjectTree(m_doc, "Bitmaps", true) as Bitmaps;
        Bitmaps.g_bitmaps = m_bitmaps;
      }
    }

    private void LoadFontTable()
    {
      if (m_fonts == null)
      {
        m_fonts = CreateObjectTree(m_doc, "Fonts", true) as Fonts;
        Fonts.g_fonts = m_fonts;
      }
    }
    #endregion

  }
}
