/*
 * Applies skin attributes to an existing control tree rather than creating controls. The builder
 * walks the XML as usual. For each element that has a ControlID, the nested supplier searches the
 * whole tree from the root and sets the element's attributes on every control whose public
 * ControlID property equals that ID. A shared dummy label is returned as the built object so the
 * builder keeps going.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;

using XmlForms.Collections;
using XmlForms.TypeConverters;

namespace XmlForms
{
  /// <summary>
  /// Applies skin attributes from an XML resource to the controls of an existing control tree,
  /// matched by their ControlID.
  /// </summary>
  public class XmlStandardFormSkinner : XmlResourceReader
  {
    private class StandardControlSkinner : InstanceFactory
    {
      private Control m_RootControl;
      private Control m_DummyControl;

      public StandardControlSkinner(Control ctrl)
      {
        m_RootControl = ctrl;
        m_DummyControl = new Label();
      }

      public override object GetObject(string typename, XmlElement node)
      {
        string strControlID = node.GetAttribute("ControlID");
        if (strControlID != string.Empty)
        {
          SkinChildren(m_RootControl, strControlID, node.Attributes);
        }

        // but we need to create something (???)
        return m_DummyControl;
      }

      private void SkinChildren(Control ctrl, string ControlID, XmlAttributeCollection attributes)
      {
        if (ctrl == null)
          return;

        // Controls without a public ControlID property are skipped, but their children are still
        // searched, so every control sharing an ID gets the same attributes.
        PropertyInfo prop = ctrl.GetType().GetProperty("ControlID", BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Public);
        if (prop != null)
        {
          string val = prop.GetValue(ctrl, null) as string;
          if (val != null && val == ControlID)
          {
            foreach (XmlAttribute attr in attributes)
            {
              SetProperty(ctrl, attr.Name, attr.Value);
            }
          }
        }

        foreach(Control child in ctrl.Controls)
          SkinChildren(child, ControlID, attributes);
      }

      public override void LinkObjects(object parent, object obj)
      {
      }
      
      public override bool SetProperty(object obj, string propname, string val)
      {
        string propnameLow = propname.ToLower();
        // These two attributes only select the control, so they are not set on it; this also
        // filters what SkinChildren forwards.
        if (propnameLow == "Name".ToLower() ||
            propnameLow == "ControlID".ToLower())
          return true;

        return base.SetProperty(obj, propname, val);
      }
    }

    private Control m_RootControl;

    public XmlStandardFormSkinner(Control ctrl, string filename) :
      base(filename, new StandardControlSkinner(ctrl))
    {
      // Unknown attributes and missing objects are ignored instead of raising XmlException.
      IgnoreMissingObject = true;
      IgnoreUnknownAttribute = true;
      m_RootControl = ctrl;
    }

    public bool ApplyStandardSkin(string FormName)
    {
      // A null name selects the first element of type FormName; if there is no such element, an
      // exception is still thrown, because the lookup is not marked optional.
      return (CreateControl(FormName, null) != null);
    }
  }
}
