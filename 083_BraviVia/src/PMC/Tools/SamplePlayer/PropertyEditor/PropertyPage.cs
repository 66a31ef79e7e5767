/*
 * A scrolling panel that builds one editor row for each property of the object assigned to
 * CurrentObject, grouped under category headings. Properties are gathered once into a table that
 * maps each category to a list of IProperty items or property-name strings; names taken from the
 * object's Settings value carry a Settings. prefix. CreateView asks PropertyEditorCreator for a
 * control for each entry and stacks the results top to bottom. Assigning a different object clears
 * the cached table, the settings and the controls, then builds the view again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.QUASL;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class PropertyPage : Panel
	{

		object _currentObject;
		/// <summary>
		/// Cached value of CurrentObject's Settings property, reset with each new object.
		/// </summary>
		object _settings;
		/// <summary>
		/// Maps each category name to an ArrayList of entries; Properties builds it lazily.
		/// </summary>
		Hashtable _properties;

		/// <summary>
		/// Both flags are read only when the property table is built, so a change affects the next
		/// object assigned, not the current view.
		/// </summary>
		bool _enableSettings=true;
		bool _enableComponent=true;



		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PropertyPage()
		{
			InitializeComponent ();
			AutoScroll=true;

			Layout+= new LayoutEventHandler(PropertyPage_Layout);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			_currentObject = null;
			base.Dispose( disposing );
		}


		public object CurrentObject
		{
			get { return _currentObject; }
			set 
			{
				// Assigning the same object does nothing. A new object, including null, discards
				// the old view, and only a non-null one gets a new view.
				if ( value!=_currentObject )
				{
					// The caches are cleared before the new object is stored, so Properties and
					// Settings rebuild from it.
					_settings=null;
					_properties = null;
					Controls.Clear ();
					_currentObject = value;
					if ( _currentObject !=null )
						CreateView ();
				}

			}
		}


		public bool EnableComponent
		{
			get { return _enableComponent; }
			set { _enableComponent = value; }
		}

		public bool EnableSettings
		{
			get { return _enableSettings; }
			set { _enableSettings = value; }
		}

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.Size = new System.Drawing.Size(300, 300);
			this.Text = "PropertyPage";
		}


		void CreateView ()
		{
			// save collected properties list
			Hashtable properties = Properties;
			// Settings is read once here, so entries with the Settings. prefix resolve against the
			// same cached object.
			object settings = Settings;
			// y is the next free vertical position; each category adds 5 pixels before its
			// heading.
			int y = 5;
			SuspendLayout ();
			// Categories appear in Hashtable enumeration order, which follows neither insertion
			// nor the alphabet.
			foreach ( string category in properties.Keys )
			{
				y += 5;
				// create label with category name
				Label catlabel = new Label (); 
				catlabel.Text = category;
				catlabel.Name = "category_"+category;
				catlabel.Location = new Point ( 10,y );
				catlabel.Size = new Size ( Width-20,catlabel.Height);
				catlabel.BackColor = Color.Wheat;
				catlabel.TextAlign = ContentAlignment.MiddleLeft;
				ArrayList list = properties [ category ] as ArrayList ;
				foreach ( object o in list )
				{
					Control ctrl = null;
					if ( o is IProperty )
					{


						// An unavailable IProperty gets no editor and so no row.
						if ( ((IProperty)o ).Available )
							ctrl = PropertyEditorCreator.CreateEditor ( o as IProperty ) as Control;
						
						
					}
					else
					{
						string pname = o.ToString ();
						try
						{
							object val,cobj;
							// For example, Settings.Volume is read from the settings object as
							// Volume, and its editor targets settings under the plain name.
							if ( pname.StartsWith ( "Settings." ))
							{
								val = PropertyHelper.GetValue ( settings,pname.Substring ( "Settings.".Length ) );
								pname = pname.Replace ( "Settings.","" );
								cobj = settings;
							}
							else
							{
								// Reading the value first lets an unknown name throw into the
								// catch below, which logs it and leaves the row out.
								val = PropertyHelper.GetValue ( CurrentObject,pname);
								cobj = CurrentObject;
							}
							ctrl = PropertyEditorCreator.CreateEditor ( cobj,pname ) as Control;
						}
						catch ( Exception ex )
						{
							// unknown property choice
							PTrace.DERR ( ex.Message );
							PTrace.D2 ( ex.StackTrace );
						}
					}

					if ( ctrl!=null )
					{

						// The heading is added only before the category's first editor and then
						// cleared, so a category with no editable entries shows no heading.
						if ( catlabel!=null )
						{
							Controls.Add ( catlabel );
							y += catlabel.Height + 5;
							catlabel = null;
						}
						// Each row is indented 10 pixels and is 20 narrower than the page; at
						// width 300 a row is 280 wide.
						ctrl.Location = new Point ( 10,y );
						ctrl.Size = new Size ( Width-20,ctrl.Height);
						Controls.Add ( ctrl );
						y += ctrl.Height+5;
					}
				}
			}

			ResumeLayout ();
		}


		Hashtable Properties
		{
			get 
			{
				// Built at most once per object. Component properties come first, and settings
				// entries join the same category lists.
				if ( _properties == null )
				{
					_properties = new Hashtable ();
					if ( EnableComponent )
					{ // collect component properties
						CollectProperties ( _properties,CurrentObject,"" );
					} 
					if ( EnableSettings )
					{
						object settings;
						settings = Settings;
						if ( settings!=null )
						{
							CollectProperties ( _properties,settings,"Settings." );
						}
					}
				}
				return _properties; 
			}
		}

		object Settings
		{
			get 
			{
				// A failed lookup leaves _settings null, so the lookup is tried again on the next
				// read.
				if ( _settings == null && CurrentObject!=null )
				{
					try
					{
						_settings = PropertyHelper.GetValue ( CurrentObject,"Settings" );
					}
					catch { }
				}
				return _settings; 
			}
		}

		void CollectProperties ( Hashtable properties,object obj,string prefix )
		{
			// An ArrayList contributes both its IProperty items and the browsable properties of
			// the list object itself.
			if ( obj is ArrayList )
				CollectPropertiesFromArrayList ( properties,obj as ArrayList);
			CollectPropertiesFromObject ( properties,obj,prefix );
		}

		void CollectPropertiesFromArrayList ( Hashtable properties,ArrayList list )
		{
			ArrayList catlist;
			string category;
			IProperty p;

			foreach ( object o in list )
			{
				p = o as IProperty;
				// Items that are not IProperty are skipped.
				if ( p!=null )
				{
					category = p.Category;
					// Items without a category go under Misc.
					if ( category == null )
						category = "Misc";

					catlist = GetCategoryList ( properties,category );
					catlist.Add ( o );
				}
			}
		}

		void CollectPropertiesFromObject ( Hashtable properties,object obj,string prefix )
		{
			string [] propertyList;
			propertyList = PropertyHelper.GetBrowsableProperties ( obj );
			if ( propertyList.Length==0 )
				return;

			string category;
			ArrayList catlist;

			// Site, Container and Settings are left out; settings are listed through their own
			// prefixed properties instead.
			foreach ( string key in propertyList )
				if ( key!="Site" && key!="Container" && key!="Settings")
				{
					category = PropertyHelper.GetCategory ( obj, key );
					if ( category==null ) category = "Misc";

					catlist = GetCategoryList ( properties,category );
					// Names are stored as strings with the prefix, which CreateView uses to choose
					// the target object.
					catlist.Add ( prefix+key);
				
				}
			return ;

		}
		/// <summary>
		/// Returns the category's list, adding an empty one on first use.
		/// </summary>
		ArrayList GetCategoryList ( System.Collections.Hashtable properties,string category )
		{
			ArrayList catlist = null ;
			if ( properties.ContainsKey ( category ))
				catlist = properties [ category ] as ArrayList ;
			else
			{
				catlist = new ArrayList ();
				properties.Add ( category,catlist );
			}
			return catlist;
		}


		/// <summary>
		/// Keeps each child 20 pixels narrower than the panel on resize, leaving positions as
		/// CreateView set them.
		/// </summary>
		private void PropertyPage_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			foreach ( Control c in Controls )
			{
				c.Size = new Size ( Width-20,c.Height);
			}
		}
	}
}
