/*
 * Shows an animated setup guide for detected PCTV devices. On activation it collects the distinct
 * device names from the installed channel finders. A slow timer then steps a slideshow of up to
 * three stages per device, and a fast timer fades each stage's picture in over the earlier ones
 * while the lower panel shows that stage's caption. After the last loaded stage, the next device's
 * pictures and texts are loaded. The pause button stops only the stage stepping.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.QUASL;


namespace BraviVia.PMC.Settings.Channel.Scan
{
    /// <summary>
    /// The user interface that allows the user to configure a channel finder.
    /// </summary>
    public class ScanWizard : SettingsPanel
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// timer1 runs the fade at 10 ms per tick; timer2 steps the slideshow, first after 50 ms
		/// and then every 4000 ms.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.Label label1;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private System.Windows.Forms.Label label2;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonPause;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelScanWizard;

		/// <summary>
		/// When true, timer2 ticks skip advancing, but a fade already running on timer1 still
		/// completes.
		/// </summary>
		bool bPause = false;
		/// <summary>
		/// At most one of these flags is true at a time; it tells timer1_Tick which picture's
		/// opacity to raise.
		/// </summary>
		bool fadeInMiddle = false;
		bool fadeInLast = false;
		bool fadeInStart = false;

		/// <summary>
		/// Opacities from 0 to 1; being static, they are shared by every ScanWizard instance.
		/// </summary>
		private static float masterTransparency = 1.0f;
		private static float startTransparency = 1.0f;
		private static float middleTransparency = 1.0f;
		private static float outerTransparency = 1.0f;

		private Bitmap btmProduct = null;
		private Bitmap btmProduct_Antennas = null;
		private Bitmap btmProduct_Antennas_Connected = null;
		private string strProduct_Antennas_Connected = "";
		private string strProduct_Antennas = "";
		private string strProduct = "";

		/// <summary>
		/// Next is the stage to show next (0 to 2), maxBmps is how many of the current device's
		/// pictures loaded, and listIndex is the hwList entry to load next.
		/// </summary>
		int Next = 0;
		int maxBmps = 3;
		int listIndex = 0;

		float Count = 0;

		ImageAttributes startImageAttributes = new ImageAttributes();
		ImageAttributes middleImageAttributes = new ImageAttributes();
		ImageAttributes outerImageAttributes = new ImageAttributes();

		/// <summary>
		/// Distinct PCTV device names, refilled by HasPCTVHardware and read in turn by
		/// LoadStringsAndBitmaps.
		/// </summary>
		private static ArrayList hwList = new ArrayList();

		ColorMatrix startColorMatrix = new ColorMatrix();
		ColorMatrix middleColorMatrix = new ColorMatrix();
		ColorMatrix outerColorMatrix = new ColorMatrix();

		public ScanWizard()
		{
			InitializeComponent();
			// Double buffering
			SetStyle(ControlStyles.AllPaintingInWmPaint | 
				ControlStyles.UserPaint |
				ControlStyles.DoubleBuffer, true);
		}


		protected override void Dispose( bool disposing )
		{
			// The timers belong to the components container, so they are stopped before it is
			// disposed.
			timer2.Stop();
			timer1.Stop();

			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	

		/// <summary>
		/// Verifies whether the computer has a PCTV device installed.
		/// </summary>
		/// <returns>false if the device is not found, true if found.</returns>
		private static bool HasPCTVHardware()
		{
			ArrayList channelFinders = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
			int count=0;
			string strFinderList="";

			hwList.Clear();

			if ((channelFinders!=null)&&(channelFinders.Count>0))
			{
				foreach (IChannelFinder finder in channelFinders)
				{
					// Matches "pctv" in any case. A device-independent name is kept only if it is
					// not empty and is not found within strFinderList, so "X 1" is skipped after
					// "X 10".
					if (finder.Name.ToLower().IndexOf("pctv") >=0)
					{
						string strTrimName = Global.GetDeviceNameIndependent(finder.Name);
						if (!hwList.Contains(strTrimName) 
							&& !strTrimName.Equals("") 
							&& (strFinderList.IndexOf(strTrimName)==-1))
						{
							hwList.Add(strTrimName);
							strFinderList+=" "+strTrimName;
							count++;
						}
					}
				}
			}

			return (count > 0);
		}

		private bool LoadStringsAndBitmaps()
		{
			if(hwList.Count <= 0)
				return false;

			// Wraps around, so with devices A and B successive calls load A, B, A, B.
			if(listIndex >= hwList.Count)
				listIndex = 0;

			bool returnValue = true;
			string productname = (string) hwList[listIndex];
			// Only the first asterisk is removed before the name is used in translation keys and
			// file names.
			int index = productname.IndexOf("*");
			if(index > -1)
				productname = productname.Remove(index,1);

			panelScanWizard.Translate("ScanPrepare.",productname);


			// Begin of loading the bitmaps and the description texts
			maxBmps = 0;
			// Cleared first, so pictures after a failed load stay null instead of showing the
			// previous device's pictures.
			btmProduct = btmProduct_Antennas = btmProduct_Antennas_Connected = null;
			
			// Each step formats the translated text with the product name as {0} and loads
			// StartupPath\Products\<name>.N.png. The first exception ends the chain, so maxBmps is
			// 2 when only the .3.png file is missing.
			try
			{
				strProduct = String.Format(Global.Translated(productname + ".Product"),productname);
				btmProduct = new Bitmap(Path.Combine(Application.StartupPath + "\\Products", productname + ".1.png"));
				maxBmps++;

				strProduct_Antennas = String.Format(Global.Translated(productname + ".ProductAntennas"),productname);
				btmProduct_Antennas = new Bitmap(Path.Combine(Application.StartupPath + "\\Products", productname + ".2.png"));
				maxBmps++;

				strProduct_Antennas_Connected = String.Format(Global.Translated(productname + ".ProductAntennasConnected"),productname);
				btmProduct_Antennas_Connected = new Bitmap(Path.Combine(Application.StartupPath + "\\Products", productname + ".3.png"));
				maxBmps++;
			}
			catch
			{
				returnValue = false;
			}
			// End of loading the bitmaps and the description texts

			listIndex++;

			return (returnValue);
		}

		public override void OnActivated()
		{
			base.OnActivated();
			Global.Expand("Scan");

			Global.Expand("Scan");
			Translate();

			Application.DoEvents();
			PTrace.D2(PTraceConfig.DefaultTraceModule,"Activate and Connect");

			Global.Initialize();
            HasPCTVHardware();
			
			timer2.Enabled = true;
		}

		void Translate()
		{
			panelScanWizard.Translate("Scan.");
			this.pclePanel1.Text = Global.Translated("Device.Setup");

			this.pcleButtonPause.Text = Global.Translated("animation.pause");
		}


		public override void OnDeactivated()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule,"Deactivate and Disconnect");
			timer2.Enabled = false;

			base.OnDeactivated();
		}


		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BraviVia.PMC.Settings.Channel.Scan.ScanWizard));
			this.panelScanWizard = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.timer1 = new System.Windows.Forms.Timer( this.components );
			this.timer2 = new System.Windows.Forms.Timer( this.components );
			this.label1 = new System.Windows.Forms.Label();
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleButtonPause = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.pclePanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelScanWizard
			// 
			this.panelScanWizard.BackColor = System.Drawing.Color.FromArgb( 202, 202, 204 );
			this.panelScanWizard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelScanWizard.BackgroundImage")));
			this.panelScanWizard.Location = new System.Drawing.Point( 0, 0 );
			this.panelScanWizard.Name = "panelScanWizard";
			this.panelScanWizard.Size = new System.Drawing.Size( 616, 68 );
			this.panelScanWizard.TabIndex = 8;
			// 
			// timer1
			// 
			this.timer1.Interval = 10;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// timer2
			// 
			this.timer2.Interval = 50;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			// 
			// pclePanel1
			// 
			this.pclePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.label2);
			this.pclePanel1.Controls.Add(this.pcleButtonPause);
			this.pclePanel1.GroupBoxCaption = "Antenna connections";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(8, 392);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(144, 145, 153);
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(600, 80);
			this.pclePanel1.TabIndex = 14;
			this.pclePanel1.Text = "Antenna connections";
			this.pclePanel1.Transparency = 1;
			// 
			// pcleButtonPause
			// 
			this.pcleButtonPause.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonPause.ClickSound = "";
			this.pcleButtonPause.ControlID = null;
			this.pcleButtonPause.DoubleBuffer = false;
			this.pcleButtonPause.GotFocusSound = "";
			this.pcleButtonPause.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonPause.ImageDisabled")));
			this.pcleButtonPause.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonPause.ImageDown")));
			this.pcleButtonPause.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonPause.ImageMouseOver")));
			this.pcleButtonPause.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonPause.ImageNormal")));
			this.pcleButtonPause.ImageStretch = true;
			this.pcleButtonPause.Location = new System.Drawing.Point(472, 16);
			this.pcleButtonPause.LostFocusSound = "";
			this.pcleButtonPause.Name = "pcleButtonPause";
			this.pcleButtonPause.Selectable = true;
			this.pcleButtonPause.Size = new System.Drawing.Size(120, 29);
			this.pcleButtonPause.TabIndex = 13;
			this.pcleButtonPause.Text = "Pause Animation";
			this.pcleButtonPause.ToolTip = "";
			this.pcleButtonPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pcleButtonPause.Click += new System.EventHandler(this.pcleButtonPause_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(450, 48);
			this.label2.TabIndex = 12;
			this.label2.Text = "labelInfo";
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			// 
			// ScanWizard
			// 
			this.BackColor = System.Drawing.Color.FromArgb( 202, 202, 204 );
			this.Controls.Add(this.pclePanel1);
			this.Controls.Add(this.panelScanWizard);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ScanWizard";
			this.Size = new System.Drawing.Size(616, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScanWizard_Layout);
			this.pclePanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		#endregion

		private void ScanWizard_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.panelScanWizard.Location = new Point( 0, 0 );
			this.panelScanWizard.Size = new System.Drawing.Size( this.ClientSize.Width, this.panelScanWizard.Height );
		}

		private void AdvanceSlideshow(object sender, System.EventArgs e)
		{
			// Case 0 loads the next device and zeroes all three opacities, so the stack restarts
			// from an empty area. Cases 1 and 2 fade one more picture over those already shown.
			switch(Next)
			{
				case 0:
					LoadStringsAndBitmaps();

					fadeInStart = true;
					fadeInMiddle = false;
					fadeInLast = false;
					startTransparency = 0.0f;
					outerTransparency = 0.0f;
					middleTransparency = 0.0f;

					label2.Text = strProduct;
					timer1.Enabled = true;
					break;
				case 1:
					fadeInStart = false;
					fadeInMiddle = true;
					fadeInLast = false;
					middleTransparency = 0.0f;

					label2.Text = strProduct_Antennas;
					timer1.Enabled = true;
					break;
				case 2:
					fadeInStart = false;
					fadeInMiddle = false;
					fadeInLast = true;
					outerTransparency = 0.0f;

					label2.Text = strProduct_Antennas_Connected;
					timer1.Enabled = true;
					break;
				default:
					timer1.Enabled = false;
					break;
			}
			this.Refresh();

			// Runs after case 0 has set maxBmps for the new device. With 3 loaded pictures, Next
			// goes 0, 1, 2, 0; with 2 it goes 0, 1, 0; with 0 or 1 it stays 0, so every step loads
			// the next device.
			if(Next < maxBmps - 1)
				Next++;
			else
				Next = 0;
		}

		private void pcleButtonPause_Click(object sender, System.EventArgs e)
		{
			bPause = !bPause;
			pcleButtonPause.Text = Global.Translated(bPause ? "animation.resume" : "animation.pause");
		}

		private void timer2_Tick(object sender, System.EventArgs e)
		{
			if(!bPause)
				AdvanceSlideshow(null, null);

			// After the first tick, the 50 ms start delay becomes the 4 s slide period.
			timer2.Interval = 4000;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// masterTransparency sorgt für die Steuerung
			// masterTransparency hochzählen
			masterTransparency = Count;

			// Count goes 0, 0.05, 0.10 and so on, one step per tick. Near 0.95 the fade ends with
			// opacity forced to exactly 1 and Count reset for the next fade, about 20 ticks or 0.2
			// s in all.
			if(Count < 0.95)
			{
				Count += 0.05f;
			}
			else
			{
				Count = 0;
				timer1.Enabled = false;
				masterTransparency = 1.0f;
			}

			// Only the flagged picture follows the fade; the others keep their opacity.
			if(fadeInStart)			startTransparency  = masterTransparency;
			if(fadeInLast)			outerTransparency  = masterTransparency;
			if(fadeInMiddle)		middleTransparency = masterTransparency;

			this.Invalidate();
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );

			// The pictures fill the area from the header's bottom to the lower panel's top; with
			// the designer sizes that is 616 by 324 at y 68 (392 minus 68).
			int x = 0;
			int y = this.panelScanWizard.Size.Height;
			int width = this.Size.Width;
			int height = this.pclePanel1.Location.Y - y;

			Rectangle rect = new Rectangle( x, y, width, height);

			// Drawn first, second, third, so later pictures cover earlier ones where opaque.
			// Matrix33 scales alpha by each picture's opacity, and a picture that did not load is
			// skipped.
			if(btmProduct != null)
			{
				this.startColorMatrix.Matrix33 = startTransparency;
				this.startImageAttributes.SetColorMatrix( this.startColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				e.Graphics.DrawImage( btmProduct, rect , 0, 0, btmProduct.Size.Width, btmProduct.Size.Height, GraphicsUnit.Pixel, startImageAttributes);
			}

			if(btmProduct_Antennas != null)
			{
				this.middleColorMatrix.Matrix33 = middleTransparency;
				this.middleImageAttributes.SetColorMatrix( middleColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				e.Graphics.DrawImage( btmProduct_Antennas, rect , 0, 0, btmProduct_Antennas.Size.Width, btmProduct_Antennas.Size.Height, GraphicsUnit.Pixel, middleImageAttributes);
			}

			if(btmProduct_Antennas_Connected != null)
			{
				this.outerColorMatrix.Matrix33 = outerTransparency;
				this.outerImageAttributes.SetColorMatrix( outerColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				e.Graphics.DrawImage( btmProduct_Antennas_Connected, rect, 0, 0, btmProduct_Antennas_Connected.Size.Width, btmProduct_Antennas_Connected.Size.Height, GraphicsUnit.Pixel, outerImageAttributes);
			}
		}

		private void pcleTextStep1_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
