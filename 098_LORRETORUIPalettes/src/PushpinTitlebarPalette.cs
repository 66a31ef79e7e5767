/*
 * Adds a pushpin checkbox to the inherited titlebar's main panel and republishes its checked
 * changes as the Pushpin event: the button's CheckedChanged calls OnCheckedChangedPushpin, which
 * invokes the handlers stored under PushpinEvent with the new state.
 */
using System.Windows.Forms;
using System.Drawing;
using LORRETOR.UI.Controls;

namespace LORRETOR.UI.Palettes {
	/// <summary>
	/// The pushpin titlebar palette enables the user to pin floating palettes into their docked position.
	/// </summary>
	public class PushpinTitlebarPalette : TitlebarPalette {
		private PaletteCheckBox pushpinButton;

		/// <summary>
		/// Default member
		/// </summary>
		public PushpinTitlebarPalette() {
			InitializeComponent();
		}

		#region Events

		// Pushpin Event
		private static readonly object PushpinEvent = new object();

		/// <summary>
		/// Occurs when the pushpin is pressed and released.
		/// </summary>
		public event CheckedChangedHandler Pushpin
		{
			add
			{
				AddEventHandler(PushpinEvent, pushpinButton, value);
			}
			remove
			{
				RemoveEventHandler(PushpinEvent, pushpinButton, value);
			}
		}

		#endregion Events

		#region Properties

		/// <summary>
		/// Sets if the pushpin button on the palette is enabled or not.
		/// </summary>
		public bool EnabledPushpinButton
		{
			// Write-only; the button is created disabled, so set this true before it can be
			// toggled.
			set { pushpinButton.Enabled = value; }
		}

		/// <summary>
		/// Gets or sets the state of the pushpin button.
		/// </summary>
		public bool PushpinButtonState 
		{
			get
			{
				return pushpinButton.Checked;
			}
			set
			{
				pushpinButton.Checked = value;
			}
		}

		#endregion Properties

		private void InitializeComponent() {
			pushpinButton = new PaletteCheckBox();
			mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// closeFormButton
			// 
			this.closeFormButton.Name = "closeFormButton";
			// 
			// captionTextControl
			// 
			this.captionTextControl.Name = "captionTextControl";
			this.captionTextControl.Text = "Caption";
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.pushpinButton);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Controls.SetChildIndex(this.closeFormButton, 0);
			this.mainPanel.Controls.SetChildIndex(this.captionTextControl, 0);
			this.mainPanel.Controls.SetChildIndex(this.leftPanel, 0);
			this.mainPanel.Controls.SetChildIndex(this.centeredPanel, 0);
			this.mainPanel.Controls.SetChildIndex(this.rightPanel, 0);
			this.mainPanel.Controls.SetChildIndex(this.pushpinButton, 0);
			// 
			// leftPanel
			// 
			this.leftPanel.Name = "leftPanel";
			// 
			// centeredPanel
			// 
			this.centeredPanel.Name = "centeredPanel";
			// 
			// rightPanel
			// 
			this.rightPanel.Name = "rightPanel";
			// 
			// pushpinButton
			// 
			this.pushpinButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.pushpinButton.BackColor = System.Drawing.Color.Transparent;
			this.pushpinButton.Checked = false;
			this.pushpinButton.ClickSound = "";
			this.pushpinButton.ControlID = "3";
			this.pushpinButton.DoubleBuffer = false;
			this.pushpinButton.Enabled = false;
			this.pushpinButton.GotFocusSound = "";
			this.pushpinButton.IgnoreArrowKeys = true;
			this.pushpinButton.ImageChecked = null;
			this.pushpinButton.ImageCheckedDisabled = null;
			this.pushpinButton.ImageCheckedDown = null;
			this.pushpinButton.ImageCheckedMouseOver = null;
			this.pushpinButton.ImageDisabled = null;
			this.pushpinButton.ImageDown = null;
			this.pushpinButton.ImageMouseOver = null;
			this.pushpinButton.ImageNormal = null;
			this.pushpinButton.ImageStretch = true;
			this.pushpinButton.Location = new System.Drawing.Point(1112, 40);
			this.pushpinButton.LostFocusSound = "";
			this.pushpinButton.Name = "pushpinButton";
			this.pushpinButton.Selectable = false;
			this.pushpinButton.Size = new System.Drawing.Size(47, 40);
			this.pushpinButton.TabIndex = 12;
			this.pushpinButton.TabStop = false;
			this.pushpinButton.ToolTip = "";
			this.pushpinButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnCheckedChangedPushpin);
			// 
			// PushpinTitlebarPalette
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ClientSize = new System.Drawing.Size(1290, 193);
			this.Name = "PushpinTitlebarPalette";
			mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Passes the new checked value as the sole argument to the handlers keyed by PushpinEvent.
		/// </summary>
		private void OnCheckedChangedPushpin(bool newValue) {
			eventsTable.Invoke(PushpinEvent, new object[] { newValue });
		}
	}
}
