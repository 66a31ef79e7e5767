/*
 * A labelled numeric spinner that edits an int property of an object by name. It reads the value
 * at construction and writes each change back through PropertyHelper as an int.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class NumericUpDownPropertyEditor : Control
	{
		object _object;
		string _propertyName;

		System.Windows.Forms.NumericUpDown tb;
		Label l;

		public NumericUpDownPropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();
			// This runs after InitializeComponent widens the range; the spinner's default 0 to 100
			// range would reject values outside it.
			tb.Value=(int)Base.PropertyHelper.GetValue ( obj,propertyName);
		}

		void InitializeComponent ()
		{
			this.SuspendLayout ();
			Layout += new LayoutEventHandler(this_Layout);

			tb = new NumericUpDown ();
			// The range covers the whole int span, so any int read in fits and every value written
			// back converts to int.
			tb.Minimum = int.MinValue;
			tb.Maximum = int.MaxValue;
			tb.Name="property_"+_propertyName;
			tb.ValueChanged +=new EventHandler(tb_ValueChanged);
			l = new Label ();
			l.Text = _propertyName;
			l.TextAlign = ContentAlignment.MiddleLeft;
			l.Size = new Size ( 140,tb.Height);

			Size = new Size ( Width, tb.Height);
			
			this.Controls.Add ( l );
			this.Controls.Add ( tb );
			this.ResumeLayout ( false );
		}

		private void tb_ValueChanged(object sender, EventArgs e)
		{
			Base.PropertyHelper.SetValue ( _object,_propertyName,(int)tb.Value);
		}


		/// <summary>
		/// Places the label, then the spinner, left to right; the spinner starts at x = 140.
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
