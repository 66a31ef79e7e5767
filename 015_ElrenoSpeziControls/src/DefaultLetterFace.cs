namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// This face holds per-state images, colours and caption settings as plain values; setting them
	/// does not trigger a redraw.
	/// </summary>
	internal class DefaultLetterFace : ILetterFace, I4StateControl
	{
		private System.Drawing.Rectangle captionRectScale = new System.Drawing.Rectangle();
		private System.Drawing.Point imageLocation = new System.Drawing.Point();

		private System.Drawing.Image imageDisabled = null;
		private System.Drawing.Image imageNormal = null;
		private System.Drawing.Image imageMouseOver = null;
		private System.Drawing.Image imageDown = null;

		/// <summary>
		/// A value of 1.0 means fully opaque, which is the same convention the list renderers use
		/// when they compare transparency against 1.
		/// </summary>
		private float buttonTransparency = 1.0f;
		private GalrozaTextStretchModes captionStretchMode = GalrozaTextStretchModes.ShrinkToFit;
		private System.Drawing.StringAlignment captionHorizontalAlign = System.Drawing.StringAlignment.Near;
		private System.Drawing.StringAlignment captionVerticalAlign = System.Drawing.StringAlignment.Near;
		private GalrozaTextAntiAlias captionAntiAlias = GalrozaTextAntiAlias.None;
		private float captionTextTransparency = 1.0f;

		private System.Drawing.Color foreColor = System.Drawing.Color.Black;
		private System.Drawing.Color foreColorDisabled = System.Drawing.Color.Black;
		private System.Drawing.Color foreColorDown = System.Drawing.Color.Black;
		private System.Drawing.Color foreColorOver = System.Drawing.Color.Black;


		/// <summary>
		/// The scaled caption Rectangle
		/// </summary>
		public System.Drawing.Rectangle CaptionRectScale
		{
			set 
			{
				captionRectScale = value;
			}
			get 
			{
				return captionRectScale;
			}
		}

		/// <summary>
		/// The buffered backgound for the normal, non-pressed control state
		/// </summary>
		public System.Drawing.Image ImageNormal
		{
			set
			{
				imageNormal = value; 
			}
			get
			{
				return imageNormal;
			}
		}

		/// <summary>
		/// The buffered backgound for the pressed control state
		/// </summary>
		public System.Drawing.Image ImageDown
		{
			set
			{
				imageDown = value;
			}
			get
			{
				return imageDown;
			}
		}


		/// <summary>
		/// The buffered backgound for the mouse-over control state
		/// </summary>
		public System.Drawing.Image ImageMouseOver
		{
			set
			{
				imageMouseOver = value;
			}
			get
			{
				return imageMouseOver;
			}
		}


		/// <summary>
		/// The buffered backgound for the disabled control state
		/// </summary>
		public System.Drawing.Image ImageDisabled
		{
			set 
			{
				imageDisabled = value;
			}
			get 
			{
				return imageDisabled;
			}
		}


		/// <summary>
		/// The foreground color of the caption
		/// </summary>
		public System.Drawing.Color ForeColor
		{
			set
			{
				foreColor = value;
			}
			get
			{
				return foreColor;
			}
		}

		/// <summary>
		/// The foreground color of the caption (disabled state)
		/// </summary>
		public System.Drawing.Color ForeColorDisabled
		{
			set
			{
				foreColorDisabled = value;
			}
			get
			{
				return foreColorDisabled;
			}
		}


		/// <summary>
		/// The foreground color of the caption (down state)
		/// </summary>
		public System.Drawing.Color ForeColorDown
		{
			set
			{
				foreColorDown = value;
			}
			get
			{
				return foreColorDown;
			}
		}


		/// <summary>
		/// The foreground color of the caption (mouse-over state)
		/// </summary>
		public System.Drawing.Color ForeColorMouseOver
		{
			set
			{
				foreColorOver = value;
			}
			get
			{
				return foreColorOver;
			}
		}


		/// <summary>
		/// The caption vertical and horizontal offset (normal state)
		/// </summary>
		public System.Drawing.Point Offset
		{
			// All four offset properties ignore assignment and always return (0, 0), so captions
			// drawn with this face are never shifted by state.
			set
			{
			}
			get 
			{
				return new System.Drawing.Point(0, 0);
			}
		}


		/// <summary>
		/// The caption vertical and horizontal offset (pressed state)
		/// </summary>
		public System.Drawing.Point OffsetDown
		{
			set
			{
			}
			get 
			{
				return new System.Drawing.Point(0, 0);
			}
		}


		/// <summary>
		/// The caption vertical and horizontal offset (disabled state)
		/// </summary>
		public System.Drawing.Point OffsetDisabled
		{
			set
			{
			}
			get 
			{
				return new System.Drawing.Point(0, 0);
			}
		}


		/// <summary>
		/// The caption vertical and horizontal offset (mouse-over state)
		/// </summary>
		public System.Drawing.Point OffsetOver
		{
			set
			{
			}
			get 
			{
				return new System.Drawing.Point(0, 0);
			}
		}

		public float ButtonTransparency
		{
			set
			{
				buttonTransparency = value;
			}
			get 
			{
				return buttonTransparency;
			}
		}


		/// <summary>
		/// Store the stretch mode
		/// </summary>			
		public GalrozaTextStretchModes CaptionStretchMode
		{
			set
			{
				captionStretchMode = value;
			}
			get
			{
				return captionStretchMode;
			}
		}

		/// <summary>
		/// Store the horizontal align
		/// </summary>			
		public System.Drawing.StringAlignment CaptionHorizontalAlign
		{
			set
			{
				captionHorizontalAlign = value;
			}
			get
			{
				return captionHorizontalAlign;
			}
		}

		/// <summary>
		/// Store the vertical align
		/// </summary>			
		public System.Drawing.StringAlignment CaptionVerticalAlign
		{
			set
			{
				captionVerticalAlign = value;
			}
			get
			{
				return captionVerticalAlign;
			}
		}

		public GalrozaTextAntiAlias CaptionAntiAlias
		{
			set { captionAntiAlias = value; }
			get { return captionAntiAlias; }
		}

		public float CaptionTextTransparency
		{
			set { captionTextTransparency = value; }
			get { return captionTextTransparency; }
		}
	}
}
