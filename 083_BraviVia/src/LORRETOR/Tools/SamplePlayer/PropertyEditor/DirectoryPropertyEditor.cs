/*
 * A Windows Forms control that edits one property of an object as a folder path, using a label, a
 * text box and a "..." browse button. Every text change in the box is written back through
 * PropertyHelper.SetValue. The browse button opens a folder dialog that starts at the current
 * text. The layout handler places the three children by the order they were added.
 */
namespace BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using BraviVia.PMC.Base;

	public class DirectoryPropertyEditor : System.Windows.Forms.Control
	{
		private object _object;
		private string _propertyName;

		private System.Windows.Forms.TextBox tb;
		private Label l;
		private System.Windows.Forms.Button b;

		public DirectoryPropertyEditor( object obj, string propertyName )
		{
			_object = obj;
			_propertyName = propertyName;

			InitializeComponent();

			// Setting Text here raises TextChanged, so tb_TextChanged writes the string form back
			// to the property right away.
			this.tb.Text = Convert.ToString(PropertyHelper.GetValue(obj,propertyName));
		}

		private void InitializeComponent() 
		{
			this.SuspendLayout();
			this.Layout += new LayoutEventHandler(p_Layout);

			this.tb = new System.Windows.Forms.TextBox();
			this.tb.Name = "property_" + this._propertyName;
			this.tb.TextChanged += new System.EventHandler(this.tb_TextChanged);

			this.l = new Label();
			this.l.Text = _propertyName;
			this.l.TextAlign = ContentAlignment.MiddleLeft;
			this.l.Size = new Size(140,this.tb.Height);

			this.b = new Button();
			this.b.Name = "property_" + this._propertyName;
			this.b.Text = "...";
			this.b.Size = new Size(this.tb.Height,this.tb.Height);
			this.b.Click += new System.EventHandler(this.browse_Click);

			this.Size = new Size( this.Width, this.tb.Height );
			this.Controls.Add(this.l);
			this.Controls.Add(this.tb);
			this.Controls.Add(this.b);

			this.ResumeLayout(false);
		}

		private void tb_TextChanged(object sender, System.EventArgs e)
		{
			PropertyHelper.SetValue(_object, _propertyName,this.tb.Text);
		}

		private void browse_Click(object sender, System.EventArgs args)
		{
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

			dlg.SelectedPath = this.tb.Text;
			if( dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK )
			{
				string path = dlg.SelectedPath;
				// Assigning the text already raises tb_TextChanged, which stores the path before
				// the explicit SetValue below.
				this.tb.Text = path;
				PropertyHelper.SetValue(_object, _propertyName,path);
			}
		}

		/// <summary>
		/// Relies on the Controls order set in InitializeComponent: 0 label, 1 text box, 2 button.
		/// For example, width 400, label 140 and button 20 put the button at 380 and give the box a
		/// width of 240.
		/// </summary>
		private void p_Layout(object sender, LayoutEventArgs e)
		{
			Control p = sender as Control;
			p.Controls[0].Location = new Point(0,0);
			p.Controls[1].Location = new Point(p.Controls[0].Right,0);
			p.Controls[2].Location = new Point(p.ClientSize.Width-p.Controls[2].Width,0);
			p.Controls[1].Size = new Size(p.Controls[2].Left-p.Controls[0].Right,p.Controls[1].Height);
		}
	}
}
