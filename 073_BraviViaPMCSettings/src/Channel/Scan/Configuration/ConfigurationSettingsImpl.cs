/*
 * Provides a settings entry that wraps one object, or each element of an array, and lazily creates
 * a ConfigurationPanel for them. Apply, Cancel and Reset are forwarded by reflection to public
 * methods named Apply, Restore and Reset on each wrapped object, before the base handling runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using BraviVia.PMC.Settings.Base;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	public class ConfigurationSettingsImpl : SettingsImpl
	{
		string _name = null;
		string _suffix = null;
		bool _addButton = false;
		ArrayList _objectsToConfigure;
		Image _backgroundImage = null;

		public ConfigurationSettingsImpl(string name , object objectToConfigure, string suffix)
			: this(name, objectToConfigure, suffix, true)
		{
		}
	
		public ConfigurationSettingsImpl(string name, object objectToConfigure, string suffix, bool addButton)
			: this(name, objectToConfigure, suffix, addButton, null)
		{
		}
		
		public ConfigurationSettingsImpl(string name, object objectToConfigure, string suffix, bool addButton, Image backgroundImage)
			: base(name, typeof(ConfigurationPanel))
		{
			_objectsToConfigure = new ArrayList();
			// Only arrays are split into their elements; any other object, including another kind
			// of collection, is kept as a single item.
			if (objectToConfigure is Array)
			{
				Array al = objectToConfigure as Array;
				foreach (object o in al)
					_objectsToConfigure.Add(o);
			}
			else
				_objectsToConfigure.Add(objectToConfigure);

			_name = name;
			_suffix = suffix;
			_addButton = addButton;
			_backgroundImage = backgroundImage;
		}

		public override System.Windows.Forms.Control Page
		{
			get
			{
				// The page is created once and cached in m_Page; a background image selects the
				// constructor that overrides the header image.
				if (m_Page == null)
					if (_backgroundImage != null)
						m_Page = new ConfigurationPanel(_name, _objectsToConfigure, _suffix, _addButton, _backgroundImage);
					else
						m_Page = new ConfigurationPanel(_name, _objectsToConfigure, _suffix, _addButton);
				return m_Page;
			}
		}
	
		#region ISettings Members
		public override string Id
		{
			// For example, suffix "X." and name "A.B" give "X.A_B"; the setters ignore
			// assignments.
			get { return _suffix + _name.Replace(".", "_"); }
			set { }
		}

		public override string Text
		{
			get { return Global.Translated(_name); }
			set { }
		}
		#endregion
		
		#region ISettingsContent Members
		public override void Apply()
		{
			CallMethod("Apply");
			base.Apply();
		}
	
		public override void Cancel()
		{
			CallMethod("Restore");
			base.Cancel();
		}

		public override void Reset()
		{
			CallMethod("Reset");
			base.Reset();
		}

		/// <summary>
		/// Objects without a public method of this name are skipped. Any lookup or invocation
		/// exception, such as an overloaded name or a method that needs arguments, is swallowed so
		/// the remaining objects are still processed.
		/// </summary>
		private void CallMethod(string methodName)
		{
			foreach (object o in _objectsToConfigure)
			{
				try
				{
					MethodInfo methodInfo = o.GetType().GetMethod(methodName);
					if (methodInfo != null)
						methodInfo.Invoke(o, null);
				}
				catch { }
			}
		}
		#endregion
	}
}
