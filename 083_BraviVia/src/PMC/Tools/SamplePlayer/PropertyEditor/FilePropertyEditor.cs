/*
 * A labelled text box with a browse button that edits a file path held in a named object property.
 * Each text change is written through PropertyHelper. The button opens a file dialog seeded from
 * the current path, and the chosen file replaces the text and is stored. The layout handler pins
 * the label left and the button right and stretches the text box between them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.QUASL;
using System.IO;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class FilePropertyEditor : Control
	{
		object _object;
		string _propertyName;

		TextBox tb;
		Label l;
		Button b;

		public FilePropertyEditor ( object obj,string propertyName )
		{
			_object=obj;
			_propertyName=propertyName;
			InitializeComponent ();
			// Assigning Text fires TextChanged, which writes the same string straight back to the
			// object.
			tb.Text = Base.PropertyHelper.GetValue ( obj,propertyName).ToString ();
		}

		void InitializeComponent ()
		{
			this.SuspendLayout ();
			Layout += new LayoutEventHandler(p_Layout);

			tb = new TextBox ();
			tb.Name="property_"+_propertyName;
			tb.TextChanged +=new EventHandler(tb_TextChanged);
			l = new Label ();
			l.Text = _propertyName;
			l.TextAlign = ContentAlignment.MiddleLeft;
			l.Size = new Size ( 140,tb.Height);
			b = new Button ();
			b.Name="property_"+_propertyName;
			b.Text= "...";
			// The button is square, as wide as the text box is tall.
			b.Size = new Size ( tb.Height,tb.Height);
			b.Click +=new EventHandler ( browse_Click );


			Size = new Size ( Width, tb.Height);
			
			this.Controls.Add ( l );
			this.Controls.Add ( tb );
			this.Controls.Add ( b );
			this.ResumeLayout ( false );
		}

		private void tb_TextChanged(object sender, EventArgs e)
		{
			Base.PropertyHelper.SetValue ( _object,_propertyName,tb.Text);
		}

		private void browse_Click(object sender, EventArgs args)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Multiselect=false;
			// An empty path leaves the dialog at its default folder and file name.
			if ( tb.Text.Length>0 )
			{
				fd.InitialDirectory = Path.GetDirectoryName ( tb.Text );
				fd.FileName = Path.GetFileName ( tb.Text );
			}

			if ( fd.ShowDialog(this)==DialogResult.OK )
			{	
				string newpath = fd.FileName;
				tb.Text = newpath;
				// Setting tb.Text above already stored the path through tb_TextChanged; this call
				// stores it again.
				Base.PropertyHelper.SetValue ( _object, _propertyName,newpath);
			}
		}


		private void p_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			Control ctrl = sender as Control;
			// Relies on the add order in InitializeComponent: index 0 is the label, 1 the text box
			// and 2 the button.
			ctrl.Controls [ 0 ].Location = new Point ( 0,0);
			ctrl.Controls [ 1 ].Location = new Point ( ctrl.Controls [ 0 ].Right,0 );
			// For example, with client width 400, label 140 and button 20, the button sits at x =
			// 380 and the text box spans 380 - 140 = 240 pixels.
			ctrl.Controls [ 2 ].Location = new Point ( ctrl.ClientSize.Width-ctrl.Controls[2].Width,0);	
			// fit width of textbox
			ctrl.Controls [ 1 ].Size = new Size ( ctrl.Controls[2].Left-ctrl.Controls[0].Right, ctrl.Controls [ 1 ].Height );
		}

	}
}
