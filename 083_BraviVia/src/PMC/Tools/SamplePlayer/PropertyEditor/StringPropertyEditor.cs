/*
 * A labelled text box that edits a string property of an object by name. Each text change is
 * written back through PropertyHelper, and the layout stretches the text box across the rest of
 * the row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class StringPropertyEditor : Control
	{
		object _object;
		string _propertyName;

		TextBox tb;
		Label l;

		public StringPropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();
			// The factory builds this editor only when the value is a string, so the value is not
			// null here. Assigning Text fires TextChanged, which writes the same text back once.
			tb.Text = Base.PropertyHelper.GetValue ( obj,propertyName).ToString ();
		}

		void InitializeComponent ()
		{
			this.SuspendLayout ();
			Layout += new LayoutEventHandler(this_Layout);

			tb = new TextBox ();
			tb.Name="property_"+_propertyName;
			tb.TextChanged +=new EventHandler(tb_TextChanged);
			l = new Label ();
			l.Text = _propertyName;
			l.TextAlign = ContentAlignment.MiddleLeft;
			l.Size = new Size ( 140,tb.Height);

			Size = new Size ( Width, tb.Height);
			
			this.Controls.Add ( l );
			this.Controls.Add ( tb );
			this.ResumeLayout ( false );
		}

		private void tb_TextChanged(object sender, EventArgs e)
		{
			Base.PropertyHelper.SetValue ( _object,_propertyName,tb.Text);
		}


		private void this_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			Control ctrl = sender as Control;
			
			int x = 0;
			foreach ( Control c in ctrl.Controls )
			{
				c.Location = new Point ( x,0);
				// The text box fills the rest of the row less 20 pixels; for example, width 300
				// gives 300 - 140 - 20 = 140.
				if ( c is TextBox )
					c.Size = new Size ( ctrl.ClientSize.Width-x-20 ,c.Height );
				x += c.Width;
			}
		}

	}
}
