/*
 * Wraps the object or objects to configure in a settings category whose page is an
 * LNBConfigurationPanel created lazily. An array argument is flattened into the list, and any
 * other value becomes a one-element list. Apply, Cancel and Reset first forward to the page if it
 * exists. They then call a public parameterless method by reflection on every configured object
 * (Apply, Restore or Reset respectively), and finally run the base implementation.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.PMC.Settings.Base;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	/// <summary>
	/// Summary description for LNBConfigurationImpl.
	/// </summary>
	public class LNBConfigurationSettingsImpl : SettingsImpl
	{
		private string _name = null;
		private string _suffix = "";
		private bool _addButton = true;
		private System.Drawing.Image _backgroundImage = null;
		private ArrayList _objectsToConfigure = null;

		public LNBConfigurationSettingsImpl(string name, object objectToConfigure, string suffix) : this (name, objectToConfigure, suffix, true)
		{
		}

		public LNBConfigurationSettingsImpl(string name, object objectToConfigure, string suffix, bool addButton) : this (name, objectToConfigure, suffix, addButton, null)
		{
		}

		public LNBConfigurationSettingsImpl(string name, object objectToConfigure, string suffix, bool addButton, Image backgroundImage) : base(name, typeof(ConfigurationPanel))
		{
			_objectsToConfigure = new ArrayList();
			if (objectToConfigure is System.Array) 
			{
				Array arr = (objectToConfigure as Array);
				foreach (object obj in arr) 
					_objectsToConfigure.Add(obj);
			} 
			else _objectsToConfigure.Add(objectToConfigure);
			_name = name;
			_suffix = suffix;
			_addButton = addButton;
			_backgroundImage = backgroundImage;
		}

		/// <value>The assosiated page, whcich is displayed</value>
		public override System.Windows.Forms.Control Page
		{
			get
			{
				// The page is built on first access and then reused; a background image, if given,
				// goes to its header.
				if (m_Page == null) 
					if (_backgroundImage != null) 
						m_Page = new LNBConfigurationPanel(_name, _objectsToConfigure, _suffix, _addButton, _backgroundImage);
					else 
						m_Page = new LNBConfigurationPanel(_name, _objectsToConfigure, _suffix, _addButton);
				return m_Page;
			}
		}

		/// <value>The id od this category</value>
		public override String Id
		{
			get 
			{
				// E.g. suffix "Sat" and name "A.B" give "SatA_B".
				return _suffix + _name.Replace(".","_");
			}
			// Assigned values are ignored.
			set {}
		}

		/// <value>a description text</value>
		public override String Text
		{
			get 
			{
				return Global.Translated(_name);
			}
			set {}
		}

		public override void  Apply()
		{
			if (m_Page != null) 
				m_Page.Apply();
			CallMethod("Apply");

			base.Apply ();
		}
		public override void  Cancel()
		{
			if (m_Page != null) 
				m_Page.Cancel();
			CallMethod("Restore");

			base.Cancel ();
		}

		public override void  Reset()
		{
			if (m_Page != null) 
				m_Page.Reset();
			CallMethod("Reset");

			base.Reset ();
		}
		private void CallMethod(string methodName)
		{
			MethodInfo method;
			foreach (object o in _objectsToConfigure)
			{
				try
				{
					// Objects without a matching method are skipped. Exceptions from the lookup or
					// the call are swallowed, so one failing object does not stop the rest.
					method = o.GetType().GetMethod(methodName);
					if (method != null)
						method.Invoke(o, null);
				}
				catch
				{
				}
			}
		}

	}
}
