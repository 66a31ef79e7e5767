/*
 * Shows ImageListViewItem entries as square tiles that each item draws itself. The constructor
 * turns on double buffering and owner draw in the base list, and the get-only DoubleBuffered,
 * OwnerDraw and TileSize hide the base setters from callers of this type. ImageSize, a fraction
 * from 0 to 1, sets how many tiles fit across the client width, and each change recomputes the
 * tile size and pushes it to the base. The colour and width properties rebuild the matching pens,
 * which are exposed read-only with TextBrush.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.ImageList
{
	/// <summary>
	/// Owner drawn tile list view that shows image items.
	/// </summary>
	public class ImageListView : ListView2005
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private float imageSize = 0.25f;
		private Brush textBrush = Brushes.Gray;
		private Color selectRectColor = Color.Yellow;
		private Pen selectRectPen = new Pen(Color.Yellow,2.0f);
		private float selectRectBorderWidth = 2.0f;
		private Color gridLineColor = Color.DarkGray;
		private Pen gridLinePen = new Pen(Color.DarkGray);
		private Color gridLineShadowColor = Color.LightGray;
		private Pen gridLineShadowPen = new Pen(Color.LightGray);

		[CategoryAttribute( "Appearance" )]
		public float ImageSize
		{
			get { return imageSize; }
			set
			{
				imageSize = value;
				CalculateTileSize();
			}
		}
		[BrowsableAttribute( false )]
		public Brush TextBrush
		{
			get { return textBrush; }
		}

		[CategoryAttribute( "Appearance" )]
		public Color SelectRectColor
		{
			get { return selectRectColor; }
			set
			{
				selectRectColor = value;
				// The old pen is disposed before a new one is built from the current colour and
				// width, so colour and width changes both end up in one pen.
				if(selectRectPen!=null)selectRectPen.Dispose();
				selectRectPen = new Pen(selectRectColor, selectRectBorderWidth);
			}
		}
		[BrowsableAttribute( false )]
		public Pen SelectRectPen
		{
			get { return selectRectPen; }
		}

		[DefaultValue( 2.0f )]
		[CategoryAttribute( "Appearance" )]
		public float SelectRectBorderWidth
		{
			get { return selectRectBorderWidth; }
			set 
			{
				selectRectBorderWidth = value;
				if(selectRectPen!=null)selectRectPen.Dispose();
				selectRectPen = new Pen(selectRectColor, selectRectBorderWidth);
			}
		}
		[CategoryAttribute( "Appearance" )]
		public Color GridLineColor
		{
			get { return gridLineColor; }
			set 
			{
				gridLineColor = value;
				if(gridLinePen!=null)gridLinePen.Dispose();
				gridLinePen = new Pen(gridLineColor);
			}
		}
		[BrowsableAttribute( false )]
		public Pen GridLinePen
		{
			get { return gridLinePen; }
		}
		[CategoryAttribute( "Appearance" )]
		public Color GridLineShadowColor
		{
			get { return gridLineShadowColor; }
			set 
			{
				gridLineShadowColor = value;
				if(gridLineShadowPen!=null)gridLineShadowPen.Dispose();
				gridLineShadowPen = new Pen(gridLineShadowColor);
			}
		}
		[BrowsableAttribute( false)]
		public Pen GridLineShadowPen
		{
			get { return gridLineShadowPen; }
		}

		[BrowsableAttribute( false )]
		public new bool DoubleBuffered
		{
			get { return base.DoubleBuffered; }
		}
		[BrowsableAttribute( false )]
		public new bool OwnerDraw
		{
			get { return base.OwnerDraw; }
		}

		[BrowsableAttribute( false )]
		public new System.Drawing.Size TileSize
		{
			get	{ return base.TileSize; }
		}

		public ImageListView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			base.DoubleBuffered = true;
			base.OwnerDraw = true;
		}


		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged (e);
			// The brush follows ForeColor; until the first change it is the stock gray brush.
			textBrush = new SolidBrush(this.ForeColor); 
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			Graphics gx = e.Graphics;
			// Every item must be an ImageListViewItem or this cast throws; the item paints itself
			// onto the supplied graphics.
			ImageListViewItem lvi = (ImageListViewItem)e.Item;

			lvi.Draw(gx);
		}
		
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

		private void CalculateTileSize()
		{
			// Tiles fill the width in equal square columns. With client width 321 and ImageSize
			// 0.25: w=320, minW=308, maxItem=20+288*0.25=92, minTile=104, colCount=3, tileW=106.
			// ImageSize 1 gives one tile of 320, and 0 gives ten tiles of 32.
			int w = ClientSize.Width - 1;
			float minW = w - 12;
			float minItem = 20;
			float maxItem = minItem + (minW-minItem) * imageSize;
			float minTile = maxItem + 12;
			int colCount = (int)(w/minTile);
			// A client narrower than one minimum tile still gets one column, which also keeps the
			// next division from dividing by zero.
			if(colCount==0)
				colCount=1;
			int tileW = w/colCount;
			// The base TileSize setter sends the size to the native list only when it differs from
			// the stored one.
			base.TileSize = new Size(
				tileW,
				tileW
				);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Size = new System.Drawing.Size(300,300);
			this.Text = "ImageListView";			
		}
		#endregion

	}
}
