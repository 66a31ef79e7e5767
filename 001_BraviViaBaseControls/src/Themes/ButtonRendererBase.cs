/*
 * Draws a button in four layers: the background image through the inherited ImageRenderer, a focus
 * rectangle, the caption text, and a foreground image. The content rectangle is the control
 * rectangle shrunk by ContentMargins. Text and image are laid out within it according to
 * ImageAlign, and the text area is cut back on the side the image takes. Derived classes decide
 * where the background goes through GetBackgroundImageRectangle and may override DrawBackground
 * and GetTextRectangle. A single foreground renderer is reused, and it is given the caller's image
 * for the current state on each Draw.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Printing;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Base class for buttons.
	/// derivedClasses must overload GetBackgroundImageRectangle to determine how the background
	/// image are laid out.
	/// </summary>
	public abstract class ButtonRendererBase : ImageRenderer, IButtonRenderer
	{
		#region Overrides

		//----------------------------------------------------------------------
		public virtual void Draw(PaintEventArgs e, Rectangle rc, ControlState state, 
            double opacity, string text, IImageRenderer foreground)
		{
			// Order matters: background first, then focus, text and finally the image, so the
			// image paints over any text it overlaps.
			DrawBackground(e, rc, state, opacity);

			// Example: rc 0,0,80,24 with ContentMargins 4 on all sides gives a content rectangle
			// from 4,4 to 76,20.
			Rectangle rcContent = Rectangle.FromLTRB(
                rc.Left + m_ContentMargins.Left, rc.Top + m_ContentMargins.Top,
				rc.Right - m_ContentMargins.Right, rc.Bottom - m_ContentMargins.Bottom);

			// The focus rectangle uses the full control rectangle, not the content rectangle; its
			// own 4-pixel margins set in the constructor pull it inward.
			if ((state & ControlState.Focused) != 0)
				m_FocusRenderer.Draw(e, rc, opacity);


            // The caller's foreground renderer only supplies the image for this state; drawing
            // goes through this class's own foreground renderer so its NormalImage style and
            // layout apply.
            Image imgForeground = (foreground != null) ? foreground.GetImage(state) : null;
			
            // Null and empty captions both skip the text renderer entirely.
            if (text != null && text != string.Empty)
            {
                m_TextRenderer.Draw(e, 
                    GetTextRectangle(rcContent, imgForeground), state, 
					opacity, text);
            }
            
            if (imgForeground != null)
			{
                // The image is stored under the current state just before drawing, so the shared
                // foreground renderer always draws the image the caller supplied for this call.
                m_ForegroundRenderer.SetImage(state, imgForeground);
                m_ForegroundRenderer.Draw(
                    e, GetImageRectangle(rcContent, imgForeground), state, 
					opacity);
			}

		}

        //-----------------------------------------------------------------------
        public Size GetTextSize(Graphics gr, string text)
        {
            // Measures with the same TextRenderer that Draw uses, so measured and drawn text match
            // in font and format.
            return m_TextRenderer.GetTextSize(gr, text);
        }
		#endregion

		#region Public properties
		
		//-----------------------------------------------------------------------
		public TextRenderer Text
		{
			get
			{
				return m_TextRenderer;
			}
		}

		//-----------------------------------------------------------------------
		public AreaRenderer Focus
		{
			get
			{
				return m_FocusRenderer;
			}
		}
		
		//-----------------------------------------------------------------------
		public ContentAlignment ImageAlign
		{
			get
			{
				return m_ImageAlign;
			}
			set
			{
				m_ImageAlign = value;
			}
		}
		
		//-----------------------------------------------------------------------
		public Margins ContentMargins
		{
			get
			{
				return m_ContentMargins;
			}
			set
			{
				m_ContentMargins = value;
			}
		}
		#endregion
		
		#region Protected abstract methods
		
		//-----------------------------------------------------------------------
        protected abstract Rectangle GetBackgroundImageRectangle(Rectangle rc);

		#endregion
		
		#region Protected virtual functions

		//-----------------------------------------------------------------------
		protected virtual Rectangle GetTextRectangle(Rectangle rc, Image imgForeground)
		{
			// A centred image, or no image, leaves the text the whole content rectangle, so text
			// and image may overlap.
			if (m_ImageAlign == ContentAlignment.MiddleCenter 
                || imgForeground == null)
			{
				return rc;
			}
			
			int nLeft = rc.Left;
			int nRight = rc.Right;
			int nTop = rc.Top;
			int nBottom = rc.Bottom;
			Rectangle rcImg = GetImageRectangle(rc, imgForeground);

			// Left and right are exclusive here, and so are top and bottom; an alignment that
			// counts as both left and top moves both edges. Example: MiddleLeft with an image
			// rectangle whose Right is 20 makes the text run from x=20 to rc.Right.
			if (ObjectAlign.IsLeft(m_ImageAlign))
			{
				nLeft = rcImg.Right;
			}
			else
			if (ObjectAlign.IsRight(m_ImageAlign))
			{
				nRight = rcImg.Left;
			}

			if (ObjectAlign.IsTop(m_ImageAlign))
			{
				nTop = rcImg.Bottom;
			}
			else
			if (ObjectAlign.IsBottom(m_ImageAlign))
			{
				nBottom = rcImg.Top;
			}

            return Rectangle.FromLTRB(nLeft, nTop, nRight, nBottom);
		}

		#endregion 

		#region	Data members 
        
        /// <summary>
        /// MiddleCenter is the default, which makes GetTextRectangle give text the full content
        /// area.
        /// </summary>
        ContentAlignment	m_ImageAlign = ContentAlignment.MiddleCenter;
        Margins				m_ContentMargins = new Margins(0, 0, 0, 0);

        /// <summary>
        /// Draws whatever image the caller's foreground renderer supplies; it owns no images of its
        /// own beyond those set during Draw.
        /// </summary>
        ImageRenderer       m_ForegroundRenderer  = new ImageRenderer();
        TextRenderer        m_TextRenderer        = new TextRenderer();
        AreaRenderer        m_FocusRenderer       = new AreaRenderer();   

		#endregion

		#region Constructions
		
		//-----------------------------------------------------------------------
		public ButtonRendererBase()
		{
            // NormalImage draws the foreground at its own size at the rectangle GetImageRectangle
            // computes.
            m_ForegroundRenderer.Style = AreaRendererStyle.NormalImage;
            
            // The focus cue is a dotted black outline with a transparent fill, inset 4 pixels from
            // the control edge.
            m_FocusRenderer.Margins = new Margins(4, 4, 4, 4);
            m_FocusRenderer.Style = AreaRendererStyle.Rectangle;
            m_FocusRenderer.ShapeBorder.DashStyle = DashStyle.Dot;
            m_FocusRenderer.ShapeBorder.Color = Color.Black;
            m_FocusRenderer.Color = Color.Transparent;	
		}


		#endregion

        #region Private methods
        
        //-----------------------------------------------------------------------
        protected virtual void DrawBackground(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
        {
            base.Draw(e, GetBackgroundImageRectangle(rcDest), state, opacity);
        }

        //-----------------------------------------------------------------------
        Rectangle GetImageRectangle(Rectangle rc, Image img)
        {
            if (img == null)
                return rc;

            return new Rectangle(ObjectAlign.Align(m_ImageAlign, img.Size, rc), img.Size);
        }

        #endregion
        }
}
