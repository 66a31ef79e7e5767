/*
 * A read-only display for an integer property: a name label, a progress bar and a small boxed
 * label showing the number. The IProperty constructor takes the bar's range from the first two
 * PossibleValues, shows the current value and subscribes to ValueChanged so later changes redraw
 * the bar. The object-and-name constructor shows the value once and keeps the bar's default range.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class ProgressBarPropertyEditor : Control
	{
		object _object;
		string _propertyName;
		Base.IProperty _property;

		System.Windows.Forms.ProgressBar tb;
		Label l;
		Label v;

		public ProgressBarPropertyEditor ( IProperty property )
		{
			_property = property;
			InitializeComponent ();
			// PossibleValues[0] is the minimum and [1] the maximum; both are set before Value so
			// the bar accepts an in-range value.
			tb.Minimum=(int)_property.PossibleValues[0];
			tb.Maximum=(int)_property.PossibleValues[1];
			tb.Value=(int)_property.Value;
			v.Text = tb.Value.ToString ();
			_property.ValueChanged+=new EventHandler(_property_ValueChanged);
		}

		public ProgressBarPropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();
			// With no range given, the value must lie in the bar's default 0 to 100 range.
			tb.Value=(int)Base.PropertyHelper.GetValue ( obj,propertyName);
			v.Text = tb.Value.ToString ();
		}

		void InitializeComponent ()
		{
			// The IProperty constructor sets _property before calling this, so the name comes from
			// it there and from _propertyName otherwise.
			string name = _property!=null ? _property.Name:_propertyName;

			this.SuspendLayout ();
			Layout += new LayoutEventHandler(this_Layout);

			tb = new ProgressBar ();
			tb.Name="property_"+name;
			l = new Label ();
			l.Text = name;
			l.TextAlign = ContentAlignment.MiddleLeft;
			l.Size = new Size ( 140,tb.Height);
			v = new Label ();
			v.BorderStyle=BorderStyle.FixedSingle;
			v.Text="";
			v.TextAlign = ContentAlignment.MiddleLeft;
			v. Size = new Size ( 40,v.Height );

			Size = new Size ( Width, tb.Height);
			
			this.Controls.Add ( l );
			this.Controls.Add ( tb );
			this.Controls.Add ( v );
			this.ResumeLayout ( false );
		}

		private void this_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			Control ctrl = sender as Control;
			
			l.Location = new Point ( 0,0);
			tb.Location=new Point ( ctrl.Controls [ 0 ].Right,0);
			// Centres the number label vertically against the bar; for example, a bar 23 high and
			// a label 20 high give y = (23 - 20) / 2 = 1.
			v.Location = new Point ( ctrl.ClientSize.Width-ctrl.Controls[2].Width,(tb.Height-v.Height)/2);
			// fit width of bar
			tb.Size = new Size ( ctrl.Controls[2].Left-ctrl.Controls[0 ].Right,ctrl.Controls[1].Height);
		}

		private void _property_ValueChanged(object sender, EventArgs e)
		{
			// The new value is read again from the property and must stay within the range set at
			// construction.
			tb.Value=(int)_property.Value;
			v.Text = tb.Value.ToString ();
		}


	}
}
