/*
 * Re-skins a form that already exists instead of building a new one: the nested supplier resolves
 * each XML element to a control already on the form, by ControlID or by Name, and the builder
 * applies the element's attributes to that control. After that, when the document root says
 * AutoUpdate="true", the form's current control hierarchy is written back to the file. Attribute
 * values from matching old elements are carried over, so new controls appear in the file without
 * losing existing skin settings.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using XmlForms.Collections;
using XmlForms.Controls;

namespace XmlForms
{
	public class XmlFormSkinner : XmlResourceReader
	{
    private class ControlSupplier : InstanceFactory
    {
      public XmlFormSkinner m_skinner = null;
      private System.Windows.Forms.Form m_Form = null;
      private Control m_DummyControl = null;

      public ControlSupplier(System.Windows.Forms.Form f) 
      {
        m_Form = f;
        m_DummyControl = new Label();
      }

      public override object GetObject(string typename, XmlElement node)
      {
        // determine the depth of the node...
        int nDepth = -3;
        // Starting at -3, the document element counts to -1 (itself, then the document node) and
        // its children count to 0, so 0 marks the form element directly under the root.
        XmlNode root = node;
        while (root != null)
        {
          nDepth++;
          root = root.ParentNode;
        }

        // ... to see wether this is the root skin node
        if (nDepth == 0)
        {
          // the root skin node creates the form
          return m_Form;
        }

        string strName, strID;
 		    strName = node.GetAttribute("Name");
		    strID = node.GetAttribute("ControlID");

		    object obj = null;
        // ControlID takes precedence over Name; an element with neither gets a throwaway label, so
        // its attributes change nothing on the form.
        if (strID != string.Empty)
          obj = XmlForms.Controls.Form.FindControlById(m_Form, strID);
        else
        {
          if (strName == string.Empty)
            return m_DummyControl;

          obj = XmlForms.Controls.Form.FindControl(m_Form, strName);
        }

        // m_skinner must already be set here; with IgnoreMissingObject a null is returned and the
        // builder skips that subtree.
        if (obj == null && !m_skinner.IgnoreMissingObject)
        {
          string s = "Object not found in Form '{0}'\nType:\t{1}\nName:\t{2}\nID:\t{3}";
          throw (new XmlException(string.Format(s, m_Form.Name, typename, strName, strID)));
        }
		    return obj;
      }

      /// <summary>
      /// The controls are already parented on the form, so nothing is linked.
      /// </summary>
      public override void LinkObjects(object parent, object obj)
      {
      }
      
      public override bool SetProperty(object obj, string propname, string val)
      {
        string proplow = propname.ToLower();
        // Name only selects the control, so it is not applied as a property.
        if (proplow == "name")
          return true;

        return base.SetProperty(obj, propname, val);
      }
    }

    private System.Windows.Forms.Form m_form;

    /// <summary>
    /// Copies the attributes of every element in the old subtree onto its counterpart in the
    /// regenerated tree, searching the whole new tree for each one; old elements without a
    /// counterpart are lost when the old node is replaced.
    /// </summary>
    private static void UpdateXml(XmlElement OldNode, XmlElement NewNode)
    {
      string strControlType = OldNode.Name;
      string strControlName = OldNode.GetAttribute("Name");
      string strControlID = OldNode.GetAttribute("ControlID");

      XmlElement OldNodeInNew = FindNode(NewNode, strControlType, strControlName, strControlID);
    
      // Update attributes with (possibly) new values...
      if (OldNodeInNew != null)
      {
        TransferAttributes(OldNode, OldNodeInNew);
      }
			
      foreach (XmlNode child in OldNode.ChildNodes)
      {
        XmlElement element = child as XmlElement;
        if (element != null)
          UpdateXml(element, NewNode);
      }
    }

    private static XmlElement FindNode(XmlElement node, string type, string name, string id)
    {
      if (node == null || IsEqualNode(node, type, name, id))
        return node;

      foreach (XmlNode child in node.ChildNodes)
      {
        XmlElement childNode = FindNode(child as XmlElement, type, name, id);
        if (childNode != null)
          return childNode;
      }

      return null;
    }

    private static bool IsEqualNode(XmlElement node, string type, string name, string id)
    {
      if (node == null || node.Name == string.Empty || node.Name != type)
        return false;

      // A given ID decides alone; otherwise a non-empty Name must match, so an element with
      // neither never matches.
      if (id != string.Empty)
      {
        return (id == node.GetAttribute("ControlID"));
      }
      else
      {
        return (name != string.Empty && name == node.GetAttribute("Name"));
      }
    }

    private static void TransferAttributes(XmlElement src, XmlElement dst)
    {
      foreach (XmlAttribute attr in src.Attributes)
      {
        dst.SetAttribute(attr.Name, attr.Value);
      }
    }
    
    public XmlFormSkinner(System.Windows.Forms.Form form, string filename) : 
      base(filename, new ControlSupplier(form))
    {
      // The supplier is created in the base-constructor call before this object exists, so its
      // back reference is set here afterwards.
      m_form = form;
      ((ControlSupplier)m_InstanceSupplier).m_skinner = this;
    }

    public override Control CreateControl(string ControlType, string ControlName)
    {
      // Without a name, the form's own Name selects the element; for example, a form named
      // MainForm queries Form[@Name="MainForm"].
      if (ControlName == null || ControlName == String.Empty)
        ControlName = m_form.Name;

      // A skeleton holding only the form element is saved when the file is not there.
      if (!File.Exists(ResourceFullPath))
      {
        XmlDocument xmldoc = XmlFormHelper.CreateDocument(ControlType, ControlName);
        xmldoc.Save(ResourceFullPath);
      }
      Control ctrl = base.CreateControl(ControlType, ControlName);
      AutoUpdateXml(ctrl);

      return ctrl;
    }

    /// <summary>
    /// Does all the work that is required for automatic updating.
    /// </summary>
    /// <param name="ctrl">The control that was created for automatic update.</param>
    private void AutoUpdateXml(Control ctrl)
    {
      if (ctrl != null)
      {
        XmlNode root = this.Document.DocumentElement;
        // The comparison is case-insensitive, so "True" also enables the write-back.
        XmlAttribute attAutoUpdate = root.Attributes["AutoUpdate"];
        if (attAutoUpdate != null && (attAutoUpdate.Value.ToLower() == "true"))
        {
          // Update the document
          string controlType = ctrl.GetType().Name;
          string strSelectName = XmlFormHelper.MakeXPath(controlType, ctrl.Name);
          XmlElement OldNode = this.Document.SelectSingleNode(strSelectName) as XmlElement;
          if (OldNode != null)
          {
            // The new node is rebuilt from the live controls, keeping only the old Name; UpdateXml
            // then copies the old attribute values onto matching elements.
            XmlElement NewNode = this.Document.CreateElement(controlType);
            NewNode.SetAttribute("Name", OldNode.GetAttribute("Name"));
            XmlFormHelper.AddChildren(this.Document, ctrl, NewNode);
        
            UpdateXml(OldNode, NewNode);

            // Insert new Node
            XmlNode parent = OldNode.ParentNode;
            if (parent != null)
            {
              parent.RemoveChild(OldNode);
              // The replacement node ends up last among its parent's children, and the file at
              // ResourceFullPath is overwritten.
              parent.AppendChild(NewNode);
            }
            this.Document.Save(this.ResourceFullPath);
          }
        }
      }
    }
	}
}
