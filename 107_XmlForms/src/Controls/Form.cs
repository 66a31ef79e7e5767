/*
 * Extends the WinForms form with searches over its control tree and with client-area mouse
 * handling. Lookups by ControlID string property, by Name, or by exact runtime type share one
 * recursive walk that returns the first match. A ClientMouseHandler, created on first use, backs
 * ClientSizingBorder and ClientDrag. When the window handle is created, each descendant control is
 * passed to the handler's AddControl.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace XmlForms.Controls
{
	/// <summary>
	/// Summary description for Form.
	/// </summary>
	public class Form : System.Windows.Forms.Form, IXmlControl
	{
		#region Control Finders

		/// <summary>
		/// Depth-first, pre-order search: a control is tested before its children, and the first
		/// match ends the walk; the result is null when nothing matches.
		/// </summary>
		private abstract class ControlFinder
		{
			protected abstract bool Match(Control c);

			public Control Find(Control c)
			{
				if (Match(c))
				{
					return c;
				}

				foreach (Control child in c.Controls)
				{
					Control found = Find(child);

					if (found != null)
					{
						return found;
					}
				}

				return null;
			}
		}

		private class ControlFinderByStringProperty : ControlFinder
		{
			private string m_strPropName;
			private string m_strValue;

			public ControlFinderByStringProperty(string Name, string Value)
			{
				m_strPropName = Name;
				m_strValue = Value;
			}

			protected override bool Match(Control c)
			{
				Type type = c.GetType();
				// Property names match case-insensitively; a control without a public string
				// property of that name never matches.
				PropertyInfo prop = type.GetProperty(m_strPropName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (prop == null || prop.PropertyType != typeof(string))
				{
					return false;
				}

				// String equality here is ordinal and case-sensitive, and a null value matches
				// only a null id.
				return ((string)prop.GetValue(c, null) == m_strValue);
			}
		}

		private class ControlFinderByName : ControlFinder
		{
			private string m_name;

			public ControlFinderByName(string name)
			{
				m_name = name;
			}

			protected override bool Match(Control c)
			{
				return c.Name == m_name;
			}
		}

		private class ControlFinderByType : ControlFinder
		{
			private Type m_type;

			public ControlFinderByType(Type type)
			{
				m_type = type;
			}

			protected override bool Match(Control c)
			{
				// Only the exact type matches, so subclasses of m_type are skipped.
				return (c.GetType() == m_type);
			}
		}
		#endregion

		/// <summary>
		/// Uses the walk as a visitor: Match always returns false, so Find visits the whole tree
		/// and registers every control except the form.
		/// </summary>
		private class MouseHandlerInitializer : ControlFinder
		{
			private Form m_form;

			public MouseHandlerInitializer(Form f)
			{
				m_form = f;
			}

			protected override bool Match(Control c)
			{
				if (c != m_form)
				{
					m_form.MouseHandler.AddControl(c);
				}

				return false;
			}
		}

		public Control FindControlById(string id)
		{
			return FindControlById(this, id);
		}

		public static Control FindControlById(Control ctrl, string id)
		{
			ControlFinderByStringProperty finder
				= new ControlFinderByStringProperty("ControlID", id);
			return finder.Find(ctrl);
		}

		public Control FindControl(string name)
		{
			return FindControl(this, name);
		}

		public static Control FindControl(Control ctrl, string name)
		{
			ControlFinderByName finder = new ControlFinderByName(name);
			return finder.Find(ctrl);
		}

		public Control FindControl(Type type)
		{
			return FindControl(this, type);
		}

		public static Control FindControl(Control ctrl, Type type)
		{
			ControlFinderByType finder = new ControlFinderByType(type);
			return finder.Find(ctrl);
		}

		public Size ClientSizingBorder 
		{
			get { return MouseHandler.SizingBorder; }
			set { MouseHandler.SizingBorder = value; }
		}

		public bool ClientDrag 
		{
			get { return MouseHandler.IsClientDrag; }
			set { MouseHandler.IsClientDrag = value; }
		}

		public string IconFileName
		{
			// A missing file is ignored and the current Icon is kept.
			set {	if (File.Exists(value)) {	Icon = new Icon(value); } }
		}

		#region Client area mouse handling
		private Util.ClientMouseHandler m_clientMouseHandler;

		/// <summary>
		/// Created on first access, so the two properties and OnHandleCreated all share one
		/// handler.
		/// </summary>
		protected Util.ClientMouseHandler MouseHandler 
		{
			get 
			{
				if (m_clientMouseHandler == null)
				{
					m_clientMouseHandler = new Util.ClientMouseHandler(this);
				}
				return m_clientMouseHandler;
			}
		}

		public new FormBorderStyle FormBorderStyle
		{
			get { return base.FormBorderStyle;	}
			set
			{
				base.FormBorderStyle = value;

				// With no border, the client area is set to the form's current outer Size.
				if (value == FormBorderStyle.None) 
				{ 
					ClientSize = this.Size;
				}
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// Runs before the base raises HandleCreated; controls added after this point are not
			// registered by this walk.
			MouseHandlerInitializer initializer = new MouseHandlerInitializer(this);
			initializer.Find(this);

			base.OnHandleCreated (e);
		}

		#endregion
	}
}
