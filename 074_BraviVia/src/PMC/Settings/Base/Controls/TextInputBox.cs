/*
 * Shows a modal prompt with a message label, a text box and OK/Cancel buttons, which closes with
 * DialogResult OK or Cancel. The caller sets Message, button texts, Value, ValueMaximumLength and
 * Validator through the accessors and reads Value afterwards. Each text change reruns the
 * validator to enable or disable OK. Pressing Enter triggers OK after a 100 ms timer, but only
 * while OK is enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Base.Controls { 	public class TextInputBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.TextBox textBoxInput;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonOK;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonCancel;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Null means any text enables OK; otherwise the delegate's bool result decides.
		/// </summary>
		private TextInputBoxValidatorMethod _validator = null;
		private System.Windows.Forms.Timer _closeTimer;

		public TextInputBox() {
			// Erforderlich für die Windows Form-Designer-Unterstützung
			try {
				InitializeComponent();

			} catch(Exception ex) {
				Console.WriteLine( ex.Message );
			}
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextInputBox));
			this.labelMessage = new System.Windows.Forms.Label();
			this.textBoxInput = new System.Windows.Forms.TextBox();
			this.pcleButtonOK = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(8, 8);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(352, 23);
			this.labelMessage.TabIndex = 0;
			// 
			// textBoxInput
			// 
			this.textBoxInput.Location = new System.Drawing.Point(8, 40);
			this.textBoxInput.Name = "textBoxInput";
			this.textBoxInput.Size = new System.Drawing.Size(352, 20);
			this.textBoxInput.TabIndex = 1;
			this.textBoxInput.Text = "";
			this.textBoxInput.TextChanged += new System.EventHandler(this.textBoxInput_TextChanged);
			this.textBoxInput.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxInput_KeyUp);
			// 
			// pcleButtonOK
			// 
			this.pcleButtonOK.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonOK.ClickSound = "";
			this.pcleButtonOK.ControlID = null;
			this.pcleButtonOK.DoubleBuffer = false;
			this.pcleButtonOK.GotFocusSound = "";
			this.pcleButtonOK.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageDisabled")));
			this.pcleButtonOK.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageDown")));
			this.pcleButtonOK.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageMouseOver")));
			this.pcleButtonOK.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageNormal")));
			this.pcleButtonOK.ImageStretch = true;
			this.pcleButtonOK.Location = new System.Drawing.Point(176, 80);
			this.pcleButtonOK.LostFocusSound = "";
			this.pcleButtonOK.Name = "pcleButtonOK";
			this.pcleButtonOK.Selectable = true;
			this.pcleButtonOK.Size = new System.Drawing.Size(88, 29);
			this.pcleButtonOK.TabIndex = 2;
			this.pcleButtonOK.Text = "Add";
			this.pcleButtonOK.ToolTip = "";
			this.pcleButtonOK.Click += new System.EventHandler(this.pcleButtonOK_Click);
			// 
			// pcleButtonCancel
			// 
			this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonCancel.ClickSound = "";
			this.pcleButtonCancel.ControlID = null;
			this.pcleButtonCancel.DoubleBuffer = false;
			this.pcleButtonCancel.GotFocusSound = "";
			this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
			this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
			this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
			this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
			this.pcleButtonCancel.ImageStretch = true;
			this.pcleButtonCancel.Location = new System.Drawing.Point(272, 80);
			this.pcleButtonCancel.LostFocusSound = "";
			this.pcleButtonCancel.Name = "pcleButtonCancel";
			this.pcleButtonCancel.Selectable = true;
			this.pcleButtonCancel.Size = new System.Drawing.Size(88, 29);
			this.pcleButtonCancel.TabIndex = 3;
			this.pcleButtonCancel.Text = "Cancel";
			this.pcleButtonCancel.ToolTip = "";
			this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
			// 
			// TextInputBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ClientSize = new System.Drawing.Size(370, 122);
			this.Controls.Add(this.pcleButtonCancel);
			this.Controls.Add(this.pcleButtonOK);
			this.Controls.Add(this.textBoxInput);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TextInputBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TextInputBox";
			this.ResumeLayout(false);

		}
		#endregion

		public void SelectText() {
			textBoxInput.SelectAll();
		}

		#region Accessors

		public TextInputBoxValidatorMethod Validator {
			get { return _validator; }
			set { _validator = value; }
		}

		public string Message {
			get { return labelMessage.Text; }
			set { labelMessage.Text = value; }
		}

		public string OKText {
			get { return pcleButtonOK.Text; }
			set { pcleButtonOK.Text = value; }
		}

		public string CancelText {
			get { return pcleButtonCancel.Text; }
			set { pcleButtonCancel.Text = value; }
		}

		public string Value {
			get { return textBoxInput.Text; }
			set { textBoxInput.Text = value; }
		}

		public int ValueMaximumLength {
			get { return textBoxInput.MaxLength; }
			set { textBoxInput.MaxLength = value; }
		}

		#endregion

		#region Events

		private void pcleButtonOK_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
			Close();
		}

		private void pcleButtonCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void textBoxInput_KeyUp(object sender, KeyEventArgs e) {
			if ( e.KeyCode == Keys.Enter ) {
				e.Handled = true;
				// Enter key-ups arriving within the 100 ms window, such as from key repeat, find a
				// timer already running and start no second one.
				if ( _closeTimer == null ) {
					// Close the dialog with a short delay
					_closeTimer = new Timer();
					_closeTimer.Interval = 100;
					_closeTimer.Tick += new EventHandler(_closeTimer_Tick);
					_closeTimer.Start();
				}
			}
		}

		private void _closeTimer_Tick(object sender, EventArgs e) {
			// Stopping and clearing the timer first makes it fire once, and lets a later Enter
			// start a fresh one.
			_closeTimer.Stop();
			_closeTimer = null;

			// If the validator rejected the current text, Enter leaves the dialog open.
			if ( pcleButtonOK.Enabled ) {
				this.pcleButtonOK_Click(this.pcleButtonOK, EventArgs.Empty);
			}
		}

		private void textBoxInput_TextChanged(object sender, EventArgs e) {
			bool enabled = true;

			// This only runs when the text changes, so a Validator assigned after Value first
			// takes effect at the next edit.
			if ( Validator != null ) {
				enabled = Validator(Value);
			}

			pcleButtonOK.Enabled = enabled;
		}

		#endregion

	}
}
