/*
 * Wraps a single object as a settings entry whose page is a ConfigurationPanel, and forwards
 * Apply, Cancel and Reset to that object by reflection.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	public class ConfigurationSettingsImpl : SettingsImpl
	{
		private ArrayList _objectsToConfigure;
		private string _suffix;
		private string _name;
		private bool _addButton;
		private Image _backgroundImage;

		public ConfigurationSettingsImpl(string name, object objectToConfigure, string suffix) : this(name, objectToConfigure, suffix, true)
		{
		}

		public ConfigurationSettingsImpl(string name, object objectToConfigure, string suffix, bool addButton) : this(name, objectToConfigure, suffix, addButton, null)
		{
		}

		public ConfigurationSettingsImpl(string name, object objectToConfigure, string suffix, bool addButton, Image backgroundImage) : base(name, typeof(ConfigurationPanel))
		{
			_objectsToConfigure = new ArrayList();
			_objectsToConfigure.Add(objectToConfigure);
			_name = name;
			_suffix = suffix;
			_addButton = addButton;
			_backgroundImage = backgroundImage;
		}

		public override Control Page
		{
			get
			{
				// The panel is created on first access and reused; a null background keeps the
				// panel's own resource image.
				if (m_Page == null)
				{
					if (_backgroundImage != null)
						m_Page = new ConfigurationPanel(_name, _objectsToConfigure, _suffix, _addButton, _backgroundImage);
					else
						m_Page = new ConfigurationPanel(_name, _objectsToConfigure, _suffix, _addButton);
				}
				return m_Page;
			}
		}

		/// <summary>
		/// ID for the group
		/// </summary>
		public override string Id
		{
			get
			{
				// Dots in the name become underscores, so suffix "S" and name "a.b" give "S_a_b"
				// without the first underscore, that is "Sa_b".
				return _suffix + _name.Replace(".", "_");
			}
			set
			{
			}
		}

		/// <summary>
		/// Text for the group
		/// </summary>
		public override string Text
		{
			get
			{
				return Global.Translated(_name); 
			}
			// The setter ignores its value because the text always comes from translating the
			// name.
			set
			{
			}
		}

		public override void Apply()
		{
			// The object's method runs before the base class's Apply; Cancel maps to the object's
			// "Restore".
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
		/// Looks up a public method by name on each object and invokes it with no arguments;
		/// objects without it are skipped, and any exception from lookup or invocation is ignored.
		/// </summary>
		private void CallMethod(string methodName)
		{
			foreach(object objectToConfigure in _objectsToConfigure)
			{
				try 
				{
					MethodInfo info = objectToConfigure.GetType().GetMethod(methodName);

					if (info != null)
						info.Invoke(objectToConfigure, null);
				}
				catch 
				{ }
			}
		}
	}
}
