/*
 * Builds a settings entry for one supplied object. It creates an LNB configuration panel for that
 * object and passes Apply, Cancel and Reset both to the panel and to public methods on the object,
 * which it finds by name through reflection. The two shorter constructors default to showing the
 * add button and to no background image. The panel is built on first access to Page, so a page
 * that was never shown has only the object's methods called.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Scheduler;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	/// <summary>
	/// settings page for the LNB configuration of the supplied object.
	/// </summary>
	public class LNBConfigurationSettingsImpl : SettingsImpl
	{
		private string							_name;
		private string							_suffix;
		private bool							_addButton;
		private Image							_backgroundImage;
		private ArrayList						_objectsToConfigure;
		

		/// <summary>
		/// Defaults addButton to true, then chains to the constructor that passes a null background
		/// image.
		/// </summary>
		public LNBConfigurationSettingsImpl( string name, object objectToConfigure, string suffix ) 
			: this( name, objectToConfigure, suffix, true )
		{
		}

		public LNBConfigurationSettingsImpl( string name, object objectToConfigure, string suffix, bool addButton ) 
			: this( name, objectToConfigure, suffix, addButton, null )
		{
		}

		public LNBConfigurationSettingsImpl( string name, object objectToConfigure, string suffix, 
			bool addButton , Image backgroundImage) 
			: base( name, typeof( ConfigurationPanel ) )
		{
			// The single object is stored in a list because the panel constructor and CallMethod
			// both take a collection.
			_objectsToConfigure				= new ArrayList();
			_objectsToConfigure.Add( objectToConfigure );
			_name							= name;
			_suffix							= suffix;
			_addButton						= addButton;
			_backgroundImage				= backgroundImage;
		}

		public override Control Page
		{ 
			get
			{ 
				if( m_Page == null )
				{
					// A null image selects the panel constructor without an image parameter.
					if (_backgroundImage != null)
						m_Page				= new LNBConfigurationPanel( _name, _objectsToConfigure, _suffix, 
							_addButton, _backgroundImage );
					else
						m_Page				= new LNBConfigurationPanel( _name, _objectsToConfigure, _suffix, 
							_addButton );
				}
				return m_Page;
			}
		}


		#region IPage methods
		/// <summary>
		/// the id is built from the suffix and the name specified in the constructor of <see cref="LNBConfigurationSettingsImpl"/>
		/// </summary>
		public override string Id
		{
			// Dots become underscores: with name "LNB.Sat" and suffix "Scan" the id is
			// "ScanLNB_Sat"; the setter ignores assignments.
			get { return _suffix + _name.Replace(".", "_"); }
			set { ;}
		}

		/// <summary>
		/// the translated name specified in the constructor.
		/// </summary>
		public override string Text
		{
			get { return Global.Translated( _name ); }
			set { ;}
		}

		public override void Apply()
		{
			if( m_Page != null )
				m_Page.Apply();
			// The panel applies its edits first, and then the object's own Apply runs.
			CallMethod("Apply");
			base.Apply ();
		}

		public override void Cancel()
		{
			if( m_Page != null )
				m_Page.Cancel();
			// Cancel calls the object's "Restore" method; there is no "Cancel" method lookup.
			CallMethod("Restore");
			base.Cancel ();
		}

		public override void Reset()
		{
			if( m_Page != null )
				m_Page.Reset();
			CallMethod("Reset");
			base.Reset ();
		}
		#endregion

		#region Methods
		private void CallMethod(string methodName)
		{
			foreach( Object o in this._objectsToConfigure )
			{
				try
				{
					// GetMethod matches a public method by exact name. Objects without one are
					// skipped. Any exception from the lookup or the parameterless Invoke is
					// swallowed, so the remaining objects are still processed.
					MethodInfo	info = o.GetType().GetMethod( methodName );
					if( info != null )
						info.Invoke( o, null );
				}
				catch{}
			}
		}
		#endregion
	}
}
