/*
 * Hosts an owner-drawn image list above a slider and two buttons, and keeps the list's image size
 * between a minimum and a maximum. The slider maps its 0 to 100 range onto that interval and
 * writes ImageSize, which passes the value on to the list so it recomputes its tiles. Resizing the
 * control lays out the children again and moves the slider to match ImageSize. Browse adds an item
 * for each .jpg file in a fixed folder, and Render asks each item to render and repaints its image
 * area.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Elreno.Spezi.Controls.Frame;
using System.IO;
using Elreno.Spezi.Controls.WinAPI;


namespace Elreno.Spezi.Controls.ImageList
{
	/// <summary>
	/// Image list view with a slider for the image size and buttons to load and render images.
	/// </summary>
	public class ImageListControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private GalrozaSlider galrozaSlider1;
		private GalrozaButton galrozaButton1;
		private GalrozaButton galrozaButton2;
		private ImageListView listView;

		private float		fImageSize			= 1.0f;
		private float		fMinImageSize		= 0.0f;
		private float		fMaxImageSize		= 1.0f;

		public ImageListControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		[System.ComponentModel.CategoryAttribute( "Elreno" )]
		[System.ComponentModel.BrowsableAttribute(true)]
		[DefaultValue( 1.0f )]
		public float ImageSize
		{
			get { return fImageSize; }
			set 
			{ 
				// Out-of-range values are ignored, not clamped, so the list keeps its previous
				// size.
				if((value < fMinImageSize))return;
				if((value > fMaxImageSize))return;
				fImageSize = value; 
				listView.ImageSize = fImageSize;
			}
		}

		[System.ComponentModel.CategoryAttribute( "Elreno" )]
		[System.ComponentModel.BrowsableAttribute(true)]
		[DefaultValue( 0.0f )]
		public float MinImageSize
		{
			get { return fMinImageSize; }
			set 
			{
				// The minimum must be positive and not above the maximum; other values are dropped
				// silently. A raised minimum pulls the stored size up with it.
				if(value <= 0.0f)return;
				if(value > fMaxImageSize)return;

				fMinImageSize = value;

				if(fImageSize < fMinImageSize)
					fImageSize = fMinImageSize;

				Invalidate(true);
			}
		}

		[System.ComponentModel.CategoryAttribute( "Elreno" )]
		[System.ComponentModel.BrowsableAttribute(true)]
		[DefaultValue( 0.1f )]
		public float MaxImageSize
		{
			get { return fMaxImageSize; }
			set 
			{
				// The maximum must exceed the minimum and be at most 1.0, which keeps the divisor
				// in UpdateSlider and in the slider handler above zero.
				if(value <= fMinImageSize)return;
				if(value > 1.0f)return;

				fMaxImageSize = value;

				if(fImageSize > fMaxImageSize)
					fImageSize = fMaxImageSize;

				Invalidate(true);
			}
		}

		public void AddItem(ImageListViewItem item)
		{
			listView.Items.Add(item);
		}
		public void RemoveItem(ImageListViewItem item)
		{
			listView.Items.Remove(item);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageListControl));
			this.listView = new Elreno.Spezi.Controls.ImageList.ImageListView();
			this.galrozaSlider1 = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
			this.galrozaButton1 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.galrozaButton2 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.BackColor = System.Drawing.Color.LightGray;
			this.listView.ForeColor = System.Drawing.Color.DimGray;
			this.listView.GridLineColor = System.Drawing.Color.DarkGray;
			this.listView.GridLines = true;
			this.listView.GridLineShadowColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(230)));
			this.listView.ImageSize = 0.25F;
			this.listView.Location = new System.Drawing.Point(17, 17);
			this.listView.Name = "listView";
			this.listView.SelectRectColor = System.Drawing.Color.Yellow;
			this.listView.Size = new System.Drawing.Size(320, 240);
			this.listView.TabIndex = 0;
			this.listView.Text = "ImageListView";
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// galrozaSlider1
			// 
			this.galrozaSlider1.BackColor = System.Drawing.Color.Transparent;
			this.galrozaSlider1.ControlID = null;
			this.galrozaSlider1.Image = ((System.Drawing.Image)(resources.GetObject("galrozaSlider1.Image")));
			this.galrozaSlider1.ImageCursor = ((System.Drawing.Image)(resources.GetObject("galrozaSlider1.ImageCursor")));
			this.galrozaSlider1.ImageCursorFocused = ((System.Drawing.Image)(resources.GetObject("galrozaSlider1.ImageCursorFocused")));
			this.galrozaSlider1.ImageTick = ((System.Drawing.Image)(resources.GetObject("galrozaSlider1.ImageTick")));
			this.galrozaSlider1.Location = new System.Drawing.Point(16, 264);
			this.galrozaSlider1.Name = "galrozaSlider1";
			this.galrozaSlider1.Size = new System.Drawing.Size(150, 25);
			this.galrozaSlider1.TabIndex = 1;
			this.galrozaSlider1.Text = "galrozaSlider1";
			this.galrozaSlider1.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(this.galrozaSlider1_ValueChanged);
			// 
			// galrozaButton1
			// 
			this.galrozaButton1.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButton1.ControlID = null;
			this.galrozaButton1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDisabled")));
			this.galrozaButton1.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDown")));
			this.galrozaButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageMouseOver")));
			this.galrozaButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageNormal")));
			this.galrozaButton1.ImageStretch = true;
			this.galrozaButton1.Location = new System.Drawing.Point(184, 264);
			this.galrozaButton1.Name = "galrozaButton1";
			this.galrozaButton1.Size = new System.Drawing.Size(64, 29);
			this.galrozaButton1.TabIndex = 2;
			this.galrozaButton1.Text = "Browse";
			this.galrozaButton1.Click += new System.EventHandler(this.galrozaButton1_Click);
			// 
			// galrozaButton2
			// 
			this.galrozaButton2.BackColor = System.Drawing.Color.Transparent;
			this.galrozaButton2.ControlID = null;
			this.galrozaButton2.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageDisabled")));
			this.galrozaButton2.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageDown")));
			this.galrozaButton2.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageMouseOver")));
			this.galrozaButton2.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButton2.ImageNormal")));
			this.galrozaButton2.ImageStretch = true;
			this.galrozaButton2.Location = new System.Drawing.Point(272, 264);
			this.galrozaButton2.Name = "galrozaButton2";
			this.galrozaButton2.Size = new System.Drawing.Size(56, 29);
			this.galrozaButton2.TabIndex = 3;
			this.galrozaButton2.Text = "Render";
			this.galrozaButton2.Click += new System.EventHandler(this.galrozaButton2_Click);
			// 
			// ImageListControl
			// 
			this.Controls.Add(this.galrozaButton2);
			this.Controls.Add(this.galrozaButton1);
			this.Controls.Add(this.galrozaSlider1);
			this.Controls.Add(this.listView);
			this.Name = "ImageListControl";
			this.Size = new System.Drawing.Size(640, 480);
			this.SizeChanged += new System.EventHandler(this.listView_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void listView_SizeChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}

		private void UpdateSlider()
		{  
			int imgMax = 100;
			if(imgMax != galrozaSlider1.Max)
			{
				galrozaSlider1.Max = imgMax;
				galrozaSlider1.Min = 0;
			}
			// Maps the size linearly onto 0..100 and truncates: with bounds 0.1 and 0.5 and size
			// 0.25, (0.15/0.4)*100 = 37.5 gives position 37.
			int imgPos = (int)(((ImageSize - MinImageSize)/(MaxImageSize - MinImageSize))*imgMax);
			if(imgPos != galrozaSlider1.Value)
				galrozaSlider1.Value = imgPos;
		}
		private void UpdateUI()
		{
			SuspendLayout();

			// The bottom 35 pixels are kept for the slider and buttons; the list fills the full
			// width and the rest of the height.
			int yPos = this.ClientRectangle.Bottom-35;
			listView.Location = new Point(0,0);
			listView.Size = new Size(this.Width,yPos);
			// Setting the image size again fits the tiles to the list's new width.
			listView.ImageSize = listView.ImageSize;

			// Slider and buttons sit 2 pixels below the list; the buttons keep their horizontal
			// positions.
			galrozaSlider1.Location = new Point(listView.Location.X,listView.Location.Y+listView.Height+2);
			galrozaButton1.Location = new Point(galrozaButton1.Location.X,listView.Location.Y+listView.Height+2);
			galrozaButton2.Location = new Point(galrozaButton2.Location.X,listView.Location.Y+listView.Height+2);

			UpdateSlider();
			ResumeLayout(false);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);			
		}

		private void addImages()
		{
			// Reads from a fixed folder; if it does not exist, the exception is caught by the
			// Browse handler and shown in a message box.
			DirectoryInfo dirInfo= new DirectoryInfo(@"D:\Pictures\04_04_23 Sample 1 Million Dollar Car");
			ArrayList files= new ArrayList();

			//see If the directory actually exist
			if(!dirInfo.Exists)
				throw(new Exception("Source directory doesn't exist: " + dirInfo.FullName));

			//Get all the files in the directories 
			FileInfo[] file= dirInfo.GetFiles();

			

			foreach(FileInfo fileInfo in file)
			{

				// Only files whose extension is .jpg, in any letter case, become items, each
				// showing its file name as the top text.
				if(string.Equals(fileInfo.Extension, ".JPG", StringComparison.OrdinalIgnoreCase))
				{
					ImageListViewItem itm = new ImageListViewItem();
					itm.FileName = fileInfo.FullName;
					itm.TopText = fileInfo.Name; 
					AddItem(itm);
				}

			}

			file = null;
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{		
		
		}

		private void galrozaSlider1_ValueChanged(int oldValue, int newValue)
		{
			// Inverse of UpdateSlider: with bounds 0.1 and 0.5, slider value 37 of 100 gives
			// 0.4*37/100+0.1 = 0.248. The clamp keeps slider values outside 0..Max inside the size
			// bounds.
			float size = (((MaxImageSize - MinImageSize)*galrozaSlider1.Value/galrozaSlider1.Max)+ MinImageSize);
			if(size < MinImageSize)size = MinImageSize;
			if(size > MaxImageSize)size = MaxImageSize;
			ImageSize = size;			
		}

		private void galrozaButton1_Click(object sender, System.EventArgs e)
		{
			try
			{
				addImages();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message);
			}
		}

		private void galrozaButton2_Click(object sender, System.EventArgs e)
		{
			int dwCount = listView.Items.Count;
			for(int i =0;i<dwCount;i++)
			{
				// Every item in the list must be an ImageListViewItem, or this cast throws.
				ImageListViewItem curItem = (ImageListViewItem)listView.Items[i];
				curItem.Render();
				// The float image rectangle is truncated to whole pixels, and only that area of
				// the list is invalidated.
				Rectangle rect = new Rectangle((int)curItem.ImageRect.X,(int)curItem.ImageRect.Y,(int)curItem.ImageRect.Width,(int)curItem.ImageRect.Height);
				listView.Invalidate(rect);
			}
		}


	}
}
