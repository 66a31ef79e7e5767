/*
 * A check box that edits one boolean value, read either from an IProperty or from a named object
 * property through PropertyHelper. Each toggle writes Checked back to whichever source the
 * constructor was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class CheckboxPropertyEditor : CheckBox
	{
		Base.IProperty _property;
		object _object;
		string _propertyName;

		public CheckboxPropertyEditor ( IProperty property )
		{
			_property = property;
			_propertyName=property.Name;
			InitializeComponent ();
			
			// InitializeComponent has already hooked CheckedChanged, so a true value here fires
			// the handler and writes the same value back once.
			Checked = (bool) property.Value;
		}


		public CheckboxPropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();

			Checked =(bool) Base.PropertyHelper.GetValue ( obj,propertyName);
		}

		void InitializeComponent ()
		{
			Name="property_"+_propertyName;
			Text=_propertyName;
			TextAlign = ContentAlignment.MiddleLeft;
			CheckedChanged +=new EventHandler(CheckboxPropertyEditor_CheckedChanged);			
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

		private void CheckboxPropertyEditor_CheckedChanged(object sender, EventArgs e)
		{
			// A non-null _property means the IProperty constructor was used; otherwise the object
			// and name pair is the target.
			if ( _property!=null)
				_property.Value = Checked;
			else
				Base.PropertyHelper.SetValue ( _object,_propertyName,Checked );
		}


	}
}
