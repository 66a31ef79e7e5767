/*
 * A labelled drop-down that edits an enum-typed property of an object by name. The constructor
 * lists the standard values an EnumConverter reports for the current value's runtime type and
 * selects the entry whose text matches. Each selection change parses the chosen text back into the
 * declared property type and stores it through PropertyHelper.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class EnumPropertyEditor : Control
	{
		object _object;
		string _propertyName;

		ComboBox cb;
		Label l;

		public EnumPropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();
			object value;
			// The value must be non-null, since its runtime type drives the converter.
			value =Base.PropertyHelper.GetValue ( obj,propertyName);
			System.ComponentModel.EnumConverter converter =
				new System.ComponentModel.EnumConverter ( value.GetType () );
			System.Collections.ICollection data = converter.GetStandardValues ();
			foreach ( object o in data)
			{
				int cnum=cb.Items.Add ( o.ToString () );
				// Matching is by text, so the entry whose name equals the current value's name
				// becomes selected.
				if ( o.ToString () == value.ToString () )
					cb.SelectedIndex = cnum;
			}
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
			l.Size = new Size ( 140,cb.Height);

			Size = new Size ( Width, cb.Height);
			
			this.Controls.Add ( l );
			this.Controls.Add ( cb );
			this.ResumeLayout ( false );
		}

		private void cb_SelectedValueChanged(object sender, EventArgs e)
		{
			// The enum type comes from the public property found by reflection on _object, so the
			// name must match such a property.
			object value = Enum.Parse ( _object.GetType ().GetProperty ( _propertyName ).PropertyType,cb.SelectedItem.ToString () );
			Base.PropertyHelper.SetValue ( _object,_propertyName,value);
		}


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
