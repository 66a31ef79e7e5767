/*
 * Shows a fixed-size, centered dialog with a warning icon, a translated heading and a read-only,
 * scrollable text area, and closes with Retry, Ignore or Abort as its DialogResult. Callers fill
 * the text area through Clear and Append, show the form, then read DialogResult once it closes.
 * The title bar has no control box, so the three buttons are the on-form way to close it.
 */
namespace BraviVia.PMC.Settings
{
	public class HardwareVerificationDialog : System.Windows.Forms.Form
	{
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonRetry;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonIgnore;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonAbort;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HardwareVerificationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// translate
			this.Text = Global.Translated( "HardwareVerificationDialog.Text" );
			label1.Text = Global.Translated( "HardwareVerificationDialog.labelInfo.Text" );
			// label2 shows no text; it only carries the system warning icon, converted to a
			// bitmap.
			label2.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
			pcleButtonAbort.Text = Global.Translated( "HardwareVerificationDialog.pcleButtonAbort.Text" );
			pcleButtonIgnore.Text = Global.Translated( "HardwareVerificationDialog.pcleButtonIgnore.Text" );
			pcleButtonRetry.Text = Global.Translated( "HardwareVerificationDialog.pcleButtonRetry.Text" );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
				if(null!=components)
					components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HardwareVerificationDialog));
			this.pcleButtonRetry = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonIgnore = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonAbort = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pcleButtonRetry
			// 
			this.pcleButtonRetry.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonRetry.ClickSound = "";
			this.pcleButtonRetry.ControlID = "";
			this.pcleButtonRetry.DoubleBuffer = false;
			this.pcleButtonRetry.GotFocusSound = "";
			this.pcleButtonRetry.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonRetry.ImageDisabled")));
			this.pcleButtonRetry.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonRetry.ImageDown")));
			this.pcleButtonRetry.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonRetry.ImageMouseOver")));
			this.pcleButtonRetry.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonRetry.ImageNormal")));
			this.pcleButtonRetry.ImageStretch = true;
			this.pcleButtonRetry.Location = new System.Drawing.Point(72, 256);
			this.pcleButtonRetry.LostFocusSound = "";
			this.pcleButtonRetry.Name = "pcleButtonRetry";
			this.pcleButtonRetry.Selectable = true;
			this.pcleButtonRetry.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonRetry.TabIndex = 0;
			this.pcleButtonRetry.Text = "pcleButtonRetry";
			this.pcleButtonRetry.ToolTip = "";
			this.pcleButtonRetry.Click += new System.EventHandler(this.pcleButtonRetry_Click);
			// 
			// pcleButtonIgnore
			// 
			this.pcleButtonIgnore.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonIgnore.ClickSound = "";
			this.pcleButtonIgnore.ControlID = "";
			this.pcleButtonIgnore.DoubleBuffer = false;
			this.pcleButtonIgnore.GotFocusSound = "";
			this.pcleButtonIgnore.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonIgnore.ImageDisabled")));
			this.pcleButtonIgnore.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonIgnore.ImageDown")));
			this.pcleButtonIgnore.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonIgnore.ImageMouseOver")));
			this.pcleButtonIgnore.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonIgnore.ImageNormal")));
			this.pcleButtonIgnore.ImageStretch = true;
			this.pcleButtonIgnore.Location = new System.Drawing.Point(216, 256);
			this.pcleButtonIgnore.LostFocusSound = "";
			this.pcleButtonIgnore.Name = "pcleButtonIgnore";
			this.pcleButtonIgnore.Selectable = true;
			this.pcleButtonIgnore.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonIgnore.TabIndex = 1;
			this.pcleButtonIgnore.Text = "pcleButtonIgnore";
			this.pcleButtonIgnore.ToolTip = "";
			this.pcleButtonIgnore.Click += new System.EventHandler(this.pcleButtonIgnore_Click);
			// 
			// pcleButtonAbort
			// 
			this.pcleButtonAbort.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonAbort.ClickSound = "";
			this.pcleButtonAbort.ControlID = "";
			this.pcleButtonAbort.DoubleBuffer = false;
			this.pcleButtonAbort.GotFocusSound = "";
			this.pcleButtonAbort.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonAbort.ImageDisabled")));
			this.pcleButtonAbort.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonAbort.ImageDown")));
			this.pcleButtonAbort.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonAbort.ImageMouseOver")));
			this.pcleButtonAbort.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonAbort.ImageNormal")));
			this.pcleButtonAbort.ImageStretch = true;
			this.pcleButtonAbort.Location = new System.Drawing.Point(360, 256);
			this.pcleButtonAbort.LostFocusSound = "";
			this.pcleButtonAbort.Name = "pcleButtonAbort";
			this.pcleButtonAbort.Selectable = true;
			this.pcleButtonAbort.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonAbort.TabIndex = 2;
			this.pcleButtonAbort.Text = "pcleButtonAbort";
			this.pcleButtonAbort.ToolTip = "";
			this.pcleButtonAbort.Click += new System.EventHandler(this.pcleButtonAbort_Click);
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(212)), ((System.Byte)(214)));
			this.textBox1.Location = new System.Drawing.Point(24, 64);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(520, 160);
			this.textBox1.TabIndex = 3;
			this.textBox1.Text = "textBox1";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(72, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(464, 32);
			this.label1.TabIndex = 4;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 32);
			this.label2.TabIndex = 5;
			// 
			// HardwareVerificationDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ClientSize = new System.Drawing.Size(568, 304);
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.pcleButtonAbort);
			this.Controls.Add(this.pcleButtonIgnore);
			this.Controls.Add(this.pcleButtonRetry);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Name = "HardwareVerificationDialog";
			this.Text = "HardwareVerificationDialog";
			this.ResumeLayout(false);

		}
		#endregion

		public void Clear()
		{
			// Empties the text, so a reused dialog does not keep the lines of an earlier run.
			textBox1.Text = "";
		}

		public void Append( string str )
		{
			// AppendText adds at the end with no separator, so callers supply their own line
			// breaks.
			textBox1.AppendText( str );
		}

		private void pcleButtonRetry_Click(object sender, System.EventArgs e)
		{
			// Each button handler sets the result the caller reads, then closes the form.
			DialogResult = System.Windows.Forms.DialogResult.Retry;
			Close();
		}

		private void pcleButtonIgnore_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Ignore;
			Close();
		}

		private void pcleButtonAbort_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Abort;
			Close();
		}
	}
}
