using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.LORRETOR.Tools.SamplePlayer
{
	/// <summary>
	/// This tab page shows only a centred message filling the page. It is for when there is no
	/// channel finder to show.
	/// </summary>
	public class NoChannelFindersTabPage : System.Windows.Forms.TabPage
	{
		private System.Windows.Forms.Label labelError;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NoChannelFindersTabPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelError = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelError
			// 
			this.labelError.Name = "labelError";
			this.labelError.Dock = DockStyle.Fill;
			this.labelError.Text = "no channel finder available";
			this.labelError.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// NoChannelFindersTabPage
			// 
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.labelError);
			this.Name = "NoChannelFindersTabPage";
			this.Text = "NoChannelFindersTabPage";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
