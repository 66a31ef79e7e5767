using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{	
	/// <summary>
	/// List box renderer registered under IListBoxRenderer. Draw paints the list background and
	/// then clips the Graphics to the area inside Margins, leaving that clip in place so that item
	/// drawing on the same Graphics stays inside it. DrawItem maps the item's DrawItemState to a
	/// ControlState for the item background and text renderers. GetItemRectangle gives the
	/// fixed-height slot for an index.
	/// </summary>
	[ThemeType(typeof(IListBoxRenderer))]
	public class ListBoxRenderer : RendererBase, IListBoxRenderer
	{
		#region Member variables
		private bool		m_bHighlightHover	= false;
		/// <summary>
		/// Default row height in pixels, used by GetItemRectangle for every item.
		/// </summary>
		private int			m_nItemHeight		= 13;
        private ImageRenderer m_irBgd           = new ImageRenderer();
        private ImageRenderer m_irItemBgd       = new ImageRenderer();
        private TextRenderer  m_trItem          = new TextRenderer();
		#endregion 	

        #region Public methods
		
		//-------------------------------------------------------------
        public void Draw(PaintEventArgs e, Rectangle rc, ControlState state, double opacity)
        {
            m_irBgd.Draw(e, rc, state, opacity);
            
            Margins mgn = Margins;
            // The clip is not restored here; it stays on the Graphics for whatever the caller
            // draws next.
            e.Graphics.SetClip(Rectangle.FromLTRB(rc.Left + mgn.Left, rc.Top + mgn.Top, rc.Right - mgn.Right, rc.Bottom - mgn.Bottom));        
        }

		//-------------------------------------------------------------
        public void DrawItem(DrawItemEventArgs e, Rectangle rcDest, ControlState cs, double opacity, string text)
        {
        	DrawItemState dis = e.State;

            ControlState csItem = ControlState.Normal;

			// With HighlightHover the hot-lit item is drawn as Down; otherwise the selected item
			// is.
			if (m_bHighlightHover)
			{
				if ((dis & DrawItemState.HotLight) != 0)
                    csItem = ControlState.Down;
			}
			else
			{
				if ((dis & DrawItemState.Selected) != 0)
                    csItem = ControlState.Down;
			}

            // When csItem equals zero and the index is odd (1, 3, 5, ...), the item gets
            // Alternate, giving striped rows; ControlStateHelper falls back to the plain state if
            // no Alternate look is defined.
            if (csItem == 0 && (e.Index & 1) == 1)
                csItem = ControlState.Alternate;

            // The item renderers take PaintEventArgs, so the item's Graphics is wrapped with
            // rcDest as the clip rectangle.
            PaintEventArgs e2 = new PaintEventArgs(e.Graphics, rcDest);
            m_irItemBgd.Draw(e2, rcDest, csItem, opacity);
            m_trItem.Draw(e2, rcDest, csItem, opacity, text);
        }

		//-------------------------------------------------------------
		public Rectangle GetItemRectangle(Rectangle rc, IList items, int nItem)
		{
            Margins mgn = Margins;
			// Rows are stacked from the top margin, e.g. Margins 2 and ItemHeight 13 put item 3 at
			// y = 2 + 39 = 41, with a height of 13.
			return new Rectangle(rc.Left + mgn.Left, mgn.Top + nItem * ItemHeight, rc.Width - mgn.Left - mgn.Right, ItemHeight);
		}
        #endregion

        #region Overrides

		//-------------------------------------------------------------
        public override Margins Margins
        {
            get
            {
                return base.Margins;
            }
            set
            {
                // Also passed to the background renderer, so the background and the item area
                // agree on the same inset.
                base.Margins = value;
                m_irBgd.Margins = value;
            }        
        }
		#endregion
		#region Public properties
		//-------------------------------------------------------------
		public int ItemHeight 
		{
			get
			{
				return m_nItemHeight;
			}
			set
			{
				m_nItemHeight = value;
			}
		}

		//-------------------------------------------------------------
		public bool HighlightHover 
		{
			get
			{
				return m_bHighlightHover;
			}
			set
			{
				m_bHighlightHover = value;
			}
		}  

        //---------------------------------------------------------------------
		public ImageRenderer Background
		{
			get
			{
				return m_irBgd;
            }
        }

        //-------------------------------------------------------------
		public ImageRenderer ItemBackground
		{
			get
			{
				return m_irItemBgd;
            }
        }
        
        //---------------------------------------------------------------------
        public TextRenderer TextRenderer
        {
            get 
            {
                return m_trItem;
            }
        }
        #endregion
    }
}
