/*
 * PTraceConfig holds one shared trace module for the settings code. SettingsImpl is a base
 * ISettings entry that stores an id and a panel type. It builds its SettingsPanel from that type
 * the first time Page is read, and keeps it. It derives its display text through Translator, and
 * passes Activate and Deactivate on to the panel once the panel exists. Apply, Cancel, Reset and
 * GetImage do nothing by default. Apply and Cancel are reported as available and Reset is not.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using BraviVia.RALRONOR;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;
using BraviVia.PMC;
using System.Globalization;

using BraviVia.PMC.Settings.Base;

namespace BraviVia.PMC.Settings.Base
{
	public class PTraceConfig
	{
		public static BraviVia.QUASL.PTraceModule DefaultTraceModule = new BraviVia.QUASL.PTraceModule("PMC.Settings");
		public PTraceConfig()
		{
		}
	}
}

namespace BraviVia.PMC.Settings
{
	public class SettingsImpl : BraviVia.RALRONOR.ISettings
	{
		#region Init
		public SettingsImpl( string id, Type ViewType )
		{
			m_Id = id;
			m_ViewType = ViewType;
			m_Page = null;
			m_Image = null;
		}
		#endregion

		#region Properties
		private string m_Id = null;
		public virtual string Id
		{
			get {	return m_Id; }
			set {	m_Id = value; }
		}
		/// <summary>
		/// Tries the whole id first, then only its last dot-separated part. For example, if
		/// "General.Language" has no translation, "Language" is looked up instead.
		/// </summary>
		public virtual string Text
		{
			get
			{
				// try to translate the full item string
				string ret = Translator.Translated(Id);
				if( ret != Id )
				{
					return ret;
				}

				// if the full string could not be translated try the last
				// part of the string.
				string [] split = Id.Split(new char[1]{'.'});
				if( split!= null )
				{
					int splitCount = split.Length;
					if( splitCount > 0 )
					{
						return Translator.Translated( split[splitCount - 1] );
					}
				}

				return "???";
			}
			set {}
		}

		public virtual System.Drawing.Size MinSize
		{
			get	{ return new Size( 640, 480 ); }
			set {}
		}

		public virtual System.Collections.IList AdditionalItems
		{
			get	{ return null; }
		}

		private Type m_ViewType;
		protected SettingsPanel m_Page;
		public virtual System.Windows.Forms.Control Page
		{
			get
			{
				if( m_Page == null )
				{
					// The view type needs a public parameterless constructor and must derive from
					// SettingsPanel, or the cast fails. The instance is cached so Activate and
					// Deactivate reach the same panel.
					m_Page = (SettingsPanel)Activator.CreateInstance(m_ViewType);
				}
				return m_Page;
			}
		}

		public virtual System.Globalization.CultureInfo Language
		{
			get { return Translator.LM.CurrentCulture; }
			set	{}
		}

		public virtual bool HasApply
		{
			get { return true; }
		}
		public virtual bool HasCancel
		{
			get	{ return true; }
		}

		public virtual bool HasReset
		{
			get	{ return false; }
		}

		protected Image m_Image;
		#endregion

		#region Methods
		public virtual void Apply()
		{
		}
		public virtual void Cancel()
		{

		}
		public virtual void Reset()
		{

		}

		public virtual Image GetImage( System.Drawing.Size size )
		{
			return null;
		}

		public virtual void Activate()
		{
			// Calls made before Page was ever read are ignored, because no panel has been created
			// yet.
			if( m_Page != null )
				m_Page.OnActivated();
		}

		public virtual void Deactivate()
		{
			if( m_Page != null )
				m_Page.OnDeactivated();
		}
		#endregion
	}
}
