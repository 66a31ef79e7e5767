/*
 * Builds and queries the XML skin description. CreateDocument writes a minimal document whose root
 * element carries AutoUpdate="true" and a mapping processing instruction. AddChildren mirrors a
 * live control hierarchy into elements named after each control's type. MakeXPath forms the
 * descendant queries used to find those elements again.
 */
using System.Windows.Forms;
using System.Xml;

namespace XmlForms
{
	public class XmlFormHelper
	{
    public static void AddChildren(XmlDocument doc, Control ctrl, XmlNode node)
    {
      // Leaf controls get no empty Controls element, so the written tree only grows where children
      // exist.
      if (!ctrl.HasChildren) return;

      XmlNode children = doc.CreateElement("Controls");
      node.AppendChild(children);

      foreach (Control child in ctrl.Controls)
      {
        XmlNode childnode = NodeFromControl(doc, child);
        children.AppendChild(childnode);

        // Recursion follows the control nesting, and each element holds only the type name and a
        // Name attribute.
        AddChildren(doc, child, childnode);
      }
    }

    public static string MakeXPath(string type)
    {
      return string.Format("descendant::{0}", type);
    }

    public static string MakeXPath(string type, string name)
    {
      // For example, ("Button", "ok") gives descendant::Button[@Name="ok"].
      return string.Format("descendant::{0}[@Name=\"{1}\"]", type, name);
    }

    public static XmlDocument CreateDocument(string FormType, string FormName)
    {
      XmlDocument result = new XmlDocument();
      string strXml;
      strXml =  "";
      strXml += @"<?xml version=""1.0"" encoding=""UTF-8""?>";
      strXml += @"<!-- Automatically generated file -->";
      strXml += @"<?mapping namespace=""Elreno.Spezi.Controls;System.Windows.Forms;XmlForms;XmlForms.TypeConverters;XmlForms.Collections"" ?>";

      strXml += @"<ElrenoSkinDescription version=""0.3"" AutoUpdate=""true"">";
      if (FormType != null)
      {
        // A null or empty name yields a bare element such as <MainForm/>.
        if (FormName != null && FormName != string.Empty)
          strXml += @"<" + FormType + @" Name=""" + FormName + @""" />";
        else
          strXml += @"<" + FormType + @"/>";
      }

      strXml += @"</ElrenoSkinDescription>";

      result.LoadXml(strXml);

      return result;
    }

    private static XmlNode NodeFromControl(XmlDocument doc, Control ctrl)
    {
      XmlElement node = doc.CreateElement(ctrl.GetType().Name);
    
      node.SetAttribute("Name", ctrl.Name);

      return node;
    }
	}
}
