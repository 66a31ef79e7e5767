/*
 * A title bar palette that hides the inherited left, centered and right panels and adds an icon, a
 * maximize check box and a hidden list of two state images. Maximize handlers are stored in the
 * inherited event table, keyed to the maximize button, and raised whenever the button's checked
 * state changes. Call Initialize after construction to place the icon and compute MinWidth.
 */
using Elreno.Spezi;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Palettes
{
	public class PipTitlebarPalette : TitlebarPalette
	{
		private static readonly object MaximizeEvent = new object();
		private PaletteCheckBox maximizeButton;
		private PictureBox icon;
		private LORRETOR.UI.Forms.Controls.WinImageList stateImageList;
		private int minWidth = 0;

		public PipTitlebarPalette()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			rightPanel.Hide();
			centeredPanel.Hide();
			leftPanel.Hide();
		}

		#region Public Events

		public event EventHandler Maximize
		{
			add { AddEventHandler(MaximizeEvent, maximizeButton, value); }
			remove { RemoveEventHandler(MaximizeEvent, maximizeButton, value); }
		}

		#endregion

		#region Public Properties

		public int MinWidth
		{
			get { return minWidth; }
		}

		#endregion

		#region Public Methods

		public void SetIcon(Image anIcon)
		{
			icon.Image = anIcon;
			icon.Refresh();
		}

		public void SetActiveState(bool active)
		{
			// The designer leaves the list empty, so this does nothing until exactly two images
			// are assigned: index 0 is the inactive background and index 1 the active one.
			if (stateImageList.Images.Length != 2)
				return;
			int index = (active) ? 1 : 0;
			mainPanel.BackgroundImage = stateImageList.Images[index];
			mainPanel.Invalidate(true);
			mainPanel.Refresh();
		}

		public override void Initialize()
		{
			base.Initialize();

			icon.Top = 0;
			icon.Left = captionTextControl.Left;
			// The caption moves right by the icon's width, so the icon takes the caption's old
			// left edge.
			captionTextControl.Left += icon.Size.Width;

			// With the designer sizes this is (26 + 70 + 58) * 2.7 = 415.8, which the cast
			// truncates to 415.
			minWidth = (int)((icon.Width + closeFormButton.Width + maximizeButton.Width) * 2.7f );
		}
		#endregion

		#region Private Methods

		private void InitializeComponent()
		{
			this.maximizeButton = new PaletteCheckBox();
			this.icon = new PictureBox();
			this.stateImageList = new LORRETOR.UI.Forms.Controls.WinImageList();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// closeFormButton
			// 
			this.closeFormButton.DrawParentBackground = true;
			this.closeFormButton.Location = new System.Drawing.Point(1160, 40);
			this.closeFormButton.Name = "closeFormButton";
			this.closeFormButton.Size = new System.Drawing.Size(70, 45);
			// 
			// captionTextControl
			// 
			base.captionTextControl.Location = new System.Drawing.Point(23, 21);
			base.captionTextControl.Name = "captionTextControl";
			base.captionTextControl.Size = new System.Drawing.Size(288, 42);
			base.captionTextControl.Text = "Caption";
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.icon);
			this.mainPanel.Controls.Add(this.maximizeButton);
			this.mainPanel.Controls.Add(this.stateImageList);
			this.mainPanel.Location = new System.Drawing.Point(23, 21);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new System.Drawing.Size(1249, 181);
			this.mainPanel.Controls.SetChildIndex(this.stateImageList, 0);
			this.mainPanel.Controls.SetChildIndex(this.captionTextControl, 0);
			this.mainPanel.Controls.SetChildIndex(this.closeFormButton, 0);
			this.mainPanel.Controls.SetChildIndex(this.leftPanel, 0);
			this.mainPanel.Controls.SetChildIndex(this.centeredPanel, 0);
			this.mainPanel.Controls.SetChildIndex(this.rightPanel, 0);
			this.mainPanel.Controls.SetChildIndex(this.maximizeButton, 0);
			this.mainPanel.Controls.SetChildIndex(this.icon, 0);
			// 
			// leftPanel
			// 
			this.leftPanel.Location = new System.Drawing.Point(48, 104);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(254, 53);
			// 
			// centeredPanel
			// 
			this.centeredPanel.Location = new System.Drawing.Point(432, 106);
			this.centeredPanel.Name = "centeredPanel";
			this.centeredPanel.Size = new System.Drawing.Size(369, 53);
			// 
			// rightPanel
			// 
			this.rightPanel.Location = new System.Drawing.Point(952, 104);
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Size = new System.Drawing.Size(277, 53);
			// 
			// maximizeButton
			// 
			this.maximizeButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.maximizeButton.BackColor = System.Drawing.Color.Transparent;
			this.maximizeButton.Checked = false;
			this.maximizeButton.ClickSound = "";
			this.maximizeButton.ControlID = "5";
			this.maximizeButton.DoubleBuffer = false;
			this.maximizeButton.DrawParentBackground = true;
			this.maximizeButton.Enabled = false;
			this.maximizeButton.GotFocusSound = "";
			this.maximizeButton.IgnoreArrowKeys = true;
			this.maximizeButton.ImageChecked = null;
			this.maximizeButton.ImageCheckedDisabled = null;
			this.maximizeButton.ImageCheckedDown = null;
			this.maximizeButton.ImageCheckedMouseOver = null;
			this.maximizeButton.ImageDisabled = null;
			this.maximizeButton.ImageDown = null;
			this.maximizeButton.ImageMouseOver = null;
			this.maximizeButton.ImageNormal = null;
			this.maximizeButton.ImageStretch = true;
			this.maximizeButton.Location = new System.Drawing.Point(1080, 40);
			this.maximizeButton.LostFocusSound = "";
			this.maximizeButton.Name = "maximizeButton";
			this.maximizeButton.Selectable = false;
			this.maximizeButton.Size = new System.Drawing.Size(58, 40);
			this.maximizeButton.TabIndex = 0;
			this.maximizeButton.TabStop = false;
			this.maximizeButton.ToolTip = "";
			this.maximizeButton.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnCheckedChangedMaximize);
			// 
			// icon
			// 
			this.icon.BackColor = System.Drawing.Color.Transparent;
			this.icon.Location = new System.Drawing.Point(278, 28);
			this.icon.Name = "icon";
			this.icon.Size = new System.Drawing.Size(26, 24);
			this.icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.icon.TabIndex = 12;
			this.icon.TabStop = false;
			// 
			// stateImageList
			// 
			this.stateImageList.ControlID = "176";
			this.stateImageList.Enabled = false;
			this.stateImageList.Images = new System.Drawing.Image[0];
			this.stateImageList.Location = new System.Drawing.Point(19, 72);
			this.stateImageList.Name = "stateImageList";
			this.stateImageList.Size = new System.Drawing.Size(285, 24);
			this.stateImageList.TabIndex = 3;
			this.stateImageList.TabStop = false;
			this.stateImageList.Visible = false;
			// 
			// PipTitlebarPalette
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(1296, 224);
			this.Name = "PipTitlebarPalette";
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private Methods
		private void OnCheckedChangedMaximize(bool newValue)
		{
			// This fires for both checking and unchecking, because newValue is ignored.
			eventsTable.Invoke(MaximizeEvent, maximizeButton, EventArgs.Empty);
		}
		#endregion
	}
}
