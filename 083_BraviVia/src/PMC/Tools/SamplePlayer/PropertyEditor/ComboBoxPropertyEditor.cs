/*
 * A labelled drop-down that edits a string property chosen from a fixed list. The IProperty
 * constructor fills the list from PossibleValues and selects either the current value's text or
 * the first entry. Each selection change writes the selected text back to the IProperty, or, when
 * none was given, to the named object property through PropertyHelper.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class ComboBoxPropertyEditor : Control
	{
		Base.IProperty _property;
		object _object;
		string _propertyName;

		ComboBox cb;
		Label l;

		public ComboBoxPropertyEditor ( IProperty property )
		{
			_property = property;
			_propertyName=property.Name;
			InitializeComponent ();
			foreach ( object o in _property.PossibleValues )
				cb.Items.Add ( o.ToString () );
			// A null value falls back to the first entry, which the factory guarantees exists.
			if ( _property.Value!=null )
				cb.SelectedItem = _property.Value.ToString ();
			else
				cb.SelectedIndex=0;
		}

		public ComboBoxPropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();
			object value;
			value =Base.PropertyHelper.GetValue ( obj,propertyName);
		}

		void InitializeComponent ()
		{
			this.SuspendLayout ();
			Layout += new LayoutEventHandler(this_Layout);

			cb = new ComboBox ();
			cb.Name="property_"+_propertyName;
			cb.SelectedValueChanged +=new EventHandler(cb_SelectedValueChanged);
			l = new Label ();
			l.Text = _propertyName;
			l.TextAlign = ContentAlignment.MiddleLeft;
			// The label takes the combo box's height so the whole row has one height.
			l.Size = new Size ( 140,cb.Height);

			Size = new Size ( Width, cb.Height);
			
			this.Controls.Add ( l );
			this.Controls.Add ( cb );
			this.ResumeLayout ( false );
		}

		private void cb_SelectedValueChanged(object sender, EventArgs e)
		{
			// The stored value is the item's text, a string, matching the string ValueType the
			// factory requires.
			object value = cb.SelectedItem.ToString ();
			if ( _property!=null )
				_property.Value = value;
			else
				Base.PropertyHelper.SetValue ( _object,_propertyName,value);
		}


		/// <summary>
		/// Places children left to right in the order they were added, each starting where the
		/// previous one ends; the 140-wide label puts the combo box at x = 140.
		/// </summary>
		private void this_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			Control ctrl = sender as Control;
			
			int x = 0;
			foreach ( Control c in ctrl.Controls )
			{
				c.Location = new Point ( x,0);
				x += c.Width;
				
			}
		}

	}
}
