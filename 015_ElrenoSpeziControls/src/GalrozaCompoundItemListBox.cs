/*
 * Lays out each list item as a grid of sub-items that draw a string or an image inside fixed
 * rectangles, and hands that layout to a compound-item renderer. Callers first register rows with
 * AddDescriptionLine, then place columns in those rows with AddDescriptionColumn, which adds the
 * resulting descriptors to the shared itemDescriptor. SetupLayout passes the descriptor and the
 * reference sizes to the renderer; changing ItemDesignedSize calls it.
 */
using System.Drawing;
using System.Collections;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.CompoundItem;

namespace Elreno.Spezi.Controls
{
	public class GalrozaCompoundItemListBox : GalrozaMiniScrollListBox
    {
		
		/// <summary>
		/// Shared with the renderer by SetupLayout; it collects every sub-item that
		/// AddDescriptionColumn creates.
		/// </summary>
		private ICompoundItemDescriptor itemDescriptor;
		/// <summary>
		/// Each entry is a Point whose X holds a row's top and Y its height, indexed by the number
		/// AddDescriptionLine returns.
		/// </summary>
		private ArrayList lines;
		// Methods

		public GalrozaCompoundItemListBox()
		{
			this.itemDescriptor = new CompoundItemDescriptor();
			// DefaultSize is overridden below as 400x100, so the designed item size starts at
			// 400x12 (100/8 with integer division).
			this.itemDescriptor.ItemDesignedSize = new System.Drawing.Size(DefaultSize.Width,DefaultSize.Height/8);
			//Create List Renderer
			this.ListItemRenderer = new CompoundItemListRenderer();
			// The constructor does not call SetupLayout, so the renderer receives the descriptor
			// only after SetupLayout runs or ItemDesignedSize is set.
			this.lines = new ArrayList(3);
		}

		// Properties
		public System.Drawing.Size ItemDesignedSize
		{
			get { return this.itemDescriptor.ItemDesignedSize; }
			set 
			{ 
				this.itemDescriptor.ItemDesignedSize = value;
				this.SetupLayout();
			}
		}

		public ICompoundItemDescriptor ItemDescriptor
		{
			get {return this.itemDescriptor;}
		}

		// Methods
		public void SetupLayout()
		{	
			// Any other renderer is left untouched and nothing is invalidated.
			if (!(this.ListItemRenderer is ICompoundItemListRenderer))
				return;
			ICompoundItemListRenderer listRenderer = this.ListItemRenderer as ICompoundItemListRenderer;
			listRenderer.ItemDescriptor = this.itemDescriptor;
			listRenderer.ReferenceHeight = this.EffectiveHeight;
			listRenderer.ReferenceWidth = this.ItemDesignedSize.Width;
			this.Invalidate();
		}

		public int AddDescriptionLine(int top, int height)
		{
			// Returns the new row's index, which AddDescriptionColumn takes as lineNo.
			return this.lines.Add(new System.Drawing.Point(top, height));
		}

		public ISubItemDescriptor AddDescriptionColumn(int lineNo, int left, int width, ColumnType columnType, string getterName, object getterObject)
		{
			// An unregistered row number yields null rather than an exception.
			if ((lineNo < 0) || (lineNo >= this.lines.Count))
			{
				return null;
			}
			System.Drawing.Point coordenadas = (System.Drawing.Point) this.lines[lineNo];
			int top = coordenadas.X;
			int height = coordenadas.Y;
			// The column borrows its vertical extent from the row; for example, row (top 10,
			// height 20) with left 5 and width 50 gives the rectangle (5, 10, 50, 20).
			System.Drawing.RectangleF dims = new System.Drawing.RectangleF(left, top, width, height);
			if (columnType == ColumnType.StringColumn)
			{
				return this.itemDescriptor.AddSubItem(new StringDescriptor(dims, getterName, getterObject));
			}
			if (columnType == ColumnType.ImageColumn)
			{
				return this.itemDescriptor.AddSubItem(new ImageDescriptor(dims, getterName, getterObject));
			}
			// Column types other than string and image add nothing and return null.
			return null;
		}

		// Overrides 
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new System.Drawing.Size(0x190, 100);
			}
		}

	}

}
