/*
 * Renders a control's appearance from per-state AreaRenderer objects held in a Hashtable keyed by
 * ControlState. Writes go through GetArea, which creates a state's area on first use and copies
 * the renderer-wide Style and resize modes into it. Reads go through GetFallbackArea, which asks
 * ControlStateHelper which entry to use, since a state may lack its own area. Setting Style,
 * BorderResizeMode or CenterResizeMode pushes the value into every existing area, so existing and
 * later areas share those settings. Draw, OriginalSize and the many per-state Image, Color,
 * AlternateColor and Angle properties are thin wrappers over these two lookups.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes
{
    /// <summary>
    /// The attribute only records IImageRenderer as a Type for whatever reads ThemeTypeAttribute.
    /// </summary>
    [ThemeType(typeof(IImageRenderer))]
    public class ImageRenderer : RendererBase, IImageRenderer
    {
        #region IRenderer Members

		public virtual void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
		{
            // A zero or negative width or height draws nothing. So does a state for which the
            // fallback lookup yields no area, for example before any image or color has been set.
            if(rcDest.Width <= 0 || rcDest.Height <= 0) return;
            var r = GetFallbackArea(state);
            if (r != null)
                r.Draw(e, rcDest, opacity);
		}

        #endregion

        #region RendererBase

        public override ControlState[] SupportedStates
        {
            // The array is static and shared by all instances; areas can still be created for the
            // checked states and Indeterminate, which it does not list.
            get { return m_States; }
        }

        public override Size OriginalSize
        {
            get 
            {
                // Measured from the area the Normal state resolves to; Size.Empty when there is
                // none.
                var r = GetFallbackArea(ControlState.Normal);
                if (r == null) return Size.Empty;
                return r.OriginalSize; 
            }
        }

        public override ResizeOptions ResizeOptions
        {
            // Any Style other than NormalImage allows full resizing, so the default CompositeImage
            // reports Full.
            get { return Style != AreaRendererStyle.NormalImage ? ResizeOptions.Full : ResizeOptions.None; }
        }
        #endregion

        #region Public

        public AreaRendererStyle Style
        {
            get { return m_Style; }
            set 
            {
                // The field is set first so that areas GetArea creates later copy the new value;
                // the loop updates areas that already exist.
                m_Style = value;
				foreach(DictionaryEntry e in m_AreaRenderers)
                    ((AreaRenderer)e.Value).Style = value;
            }
        }

        public CompositeImage.Modes BorderResizeMode
        {
            get { return m_BorderResizeMode; }
            set 
            {
                // Same propagation as Style: existing areas are updated here, and new ones copy
                // the field in GetArea.
                m_BorderResizeMode = value;
                foreach(DictionaryEntry e in m_AreaRenderers)
                    ((AreaRenderer)e.Value).BorderResizeMode = value;
            }
        }

        public CompositeImage.Modes CenterResizeMode
        {
            get { return m_CenterResizeMode; }
            set 
            {
                m_CenterResizeMode = value;
                foreach(DictionaryEntry e in m_AreaRenderers)
                    ((AreaRenderer)e.Value).CenterResizeMode = value;
            }
        }

        /// <summary>
        /// Per-state getters read through the fallback, so ImageDown can return another state's
        /// image when Down has no area. Setters write the exact state's area, creating it if
        /// needed, even when the value is null.
        /// </summary>
        public Image Image
        {
            get { return GetImage(ControlState.Normal); }
            set { SetImage(ControlState.Normal, value); }
        }

    	public Image ImageDisabled
        {
            get { return GetImage(ControlState.Disabled); }
            set { SetImage(ControlState.Disabled, value); }
        }

		public Image ImageDown
        {
            get { return GetImage(ControlState.Down); }
            set { SetImage(ControlState.Down, value); }
        }

		public Image ImageMouseOver
        {
            get { return GetImage(ControlState.MouseOver); }
            set { SetImage(ControlState.MouseOver, value); }
        }

		public Image ImageChecked
        {
            get { return GetImage(ControlState.Checked); }
            set { SetImage(ControlState.Checked, value); }
        }

		public Image ImageCheckedMouseOver
        {
            get { return GetImage(ControlState.CheckedMouseOver); }
            set { SetImage(ControlState.CheckedMouseOver, value); }
        }

		public Image ImageCheckedDisabled
        {
            get { return GetImage(ControlState.CheckedDisabled); }
            set { SetImage(ControlState.CheckedDisabled, value); }
        }

		public Image ImageCheckedDown
        {
            get { return GetImage(ControlState.CheckedDown); }
            set { SetImage(ControlState.CheckedDown, value); }
        }

		/// <summary>
		/// Color getters return Color.Empty when no area resolves, rather than throwing.
		/// </summary>
		public Color Color
		{
			get { return GetColor(ControlState.Normal); }
			set { SetColor(ControlState.Normal, value); }
		}

		public Color ColorDisabled
		{
			get { return GetColor(ControlState.Disabled); }
			set { SetColor(ControlState.Disabled, value); }
		}

		public Color ColorDown
		{
			get { return GetColor(ControlState.Down); }
			set { SetColor(ControlState.Down, value); }
		}

        public Color ColorMouseOver
		{
			get { return GetColor(ControlState.MouseOver); }
			set { SetColor(ControlState.MouseOver, value); }
		}

        public Color ColorChecked
		{
			get { return GetColor(ControlState.Checked); }
			set { SetColor(ControlState.Checked, value); }
		}

		public Color ColorCheckedMouseOver
		{
			get { return GetColor(ControlState.CheckedMouseOver); }
			set { SetColor(ControlState.CheckedMouseOver, value); }
		}

		public Color ColorCheckedDisabled
		{
			get { return GetColor(ControlState.CheckedDisabled); }
			set { SetColor(ControlState.CheckedDisabled, value); }
		}

		public Color ColorCheckedDown
		{
			get { return GetColor(ControlState.CheckedDown); }
			set { SetColor(ControlState.CheckedDown, value); }
		}

		/// <summary>
		/// AlternateColor follows the same pattern: it reads through the fallback with Color.Empty
		/// as the no-area result and writes to the exact state.
		/// </summary>
		public Color AlternateColor
		{
			get { return GetAlternateColor(ControlState.Normal); }
			set { SetAlternateColor(ControlState.Normal, value); }
		}

		public Color AlternateColorDisabled
		{
			get { return GetAlternateColor(ControlState.Disabled); }
			set { SetAlternateColor(ControlState.Disabled, value); }
		}

		public Color AlternateColorDown
		{
			get { return GetAlternateColor(ControlState.Down); }
			set { SetAlternateColor(ControlState.Down, value); }
		}

		public Color AlternateColorMouseOver
		{
			get { return GetAlternateColor(ControlState.MouseOver); }
			set { SetAlternateColor(ControlState.MouseOver, value); }
		}

		public Color AlternateColorChecked
		{
			get { return GetAlternateColor(ControlState.Checked); }
			set { SetAlternateColor(ControlState.Checked, value); }
		}

		public Color AlternateColorCheckedMouseOver
		{
			get { return GetAlternateColor(ControlState.CheckedMouseOver); }
			set { SetAlternateColor(ControlState.CheckedMouseOver, value); }
		}

		public Color AlternateColorCheckedDisabled
		{
			get { return GetAlternateColor(ControlState.CheckedDisabled); }
			set { SetAlternateColor(ControlState.CheckedDisabled, value); }
		}

		public Color AlternateColorCheckedDown
		{
			get { return GetAlternateColor(ControlState.CheckedDown); }
			set { SetAlternateColor(ControlState.CheckedDown, value); }
		}

		/// <summary>
		/// Angle reads as 0 when no area resolves.
		/// </summary>
		public float Angle
		{
			get { return GetAngle(ControlState.Normal); }
			set { SetAngle(ControlState.Normal, value); }
		}

		public float AngleDisabled
		{
			get { return GetAngle(ControlState.Disabled); }
			set { SetAngle(ControlState.Disabled, value); }
		}

		public float AngleDown
		{
			get { return GetAngle(ControlState.Down); }
			set { SetAngle(ControlState.Down, value); }
		}

		public float AngleMouseOver
		{
			get { return GetAngle(ControlState.MouseOver); }
			set { SetAngle(ControlState.MouseOver, value); }
		}

		public float AngleChecked
		{
			get { return GetAngle(ControlState.Checked); }
			set { SetAngle(ControlState.Checked, value); }
		}

		public float AngleCheckedMouseOver
		{
			get { return GetAngle(ControlState.CheckedMouseOver); }
			set { SetAngle(ControlState.CheckedMouseOver, value); }
		}

		public float AngleCheckedDisabled
		{
			get { return GetAngle(ControlState.CheckedDisabled); }
			set { SetAngle(ControlState.CheckedDisabled, value); }
		}

		public float AngleCheckedDown
		{
			get { return GetAngle(ControlState.CheckedDown); }
			set { SetAngle(ControlState.CheckedDown, value); }
		}

        /// <summary>
        /// Unlike the getters above, these call GetArea, so reading one creates and stores an empty
        /// area for that state if none exists. From then on, the state has its own entry in the
        /// table the fallback lookup searches.
        /// </summary>
        public AreaRenderer Normal
        {
            get { return GetArea(ControlState.Normal); }
        }

        public AreaRenderer Disabled
        {
            get { return GetArea(ControlState.Disabled); }
        }

        public AreaRenderer Down
        {
            get { return GetArea(ControlState.Down); }
        }

        public AreaRenderer MouseOver
        {
            get { return GetArea(ControlState.MouseOver); }
        }

        public AreaRenderer Checked
        {
            get { return GetArea(ControlState.Checked); }
        }

        public AreaRenderer CheckedMouseOver
        {
            get { return GetArea(ControlState.CheckedMouseOver); }
        }

        public AreaRenderer CheckedDisabled
        {
            get { return GetArea(ControlState.CheckedDisabled); }
        }

        public AreaRenderer CheckedDown
        {
            get { return GetArea(ControlState.CheckedDown); }
        }

		/// <summary>
		/// Indeterminate has no Image, Color or Angle wrappers; its area is reached here or through
		/// the Get/Set methods with ControlState.Indeterminate.
		/// </summary>
		public AreaRenderer Indeterminate
		{
			get { return GetArea(ControlState.Indeterminate); }
        }

		#endregion

		#region Get/Set methods

		/// <summary>
		/// Null when no area resolves for the state.
		/// </summary>
		public Image GetImage(ControlState state)
		{
			var a = GetFallbackArea(state);
			if(a == null) return null;
			return a.Image;
		}

		public void SetImage(ControlState state, Image image)
		{
			// GetArea never returns null, so setting any value for a state leaves an area for it
			// in the table.
			GetArea(state).Image = image;
		}

		public ColorBlend GetColorBlend(ControlState state)
		{
			// Null when no area resolves for the state.
			var a = GetFallbackArea(state);
			if(a == null) return null;
			return a.ColorBlend;
		}

		public void SetColorBlend(ControlState state, ColorBlend cb)
		{
			GetArea(state).ColorBlend = cb;
		}

		public float GetAngle(ControlState state)
		{
			var a = GetFallbackArea(state);
			return (a != null) ? a.Angle : 0f;
		}

		public void SetAngle(ControlState state, float angle)
		{
			GetArea(state).Angle = angle;
		}

		public Color GetColor(ControlState state)
		{
			var a = GetFallbackArea(state);
			return (a != null) ? a.Color : Color.Empty;
		}

		public void SetColor(ControlState state, Color c)
		{
			GetArea(state).Color = c;
		}

		public Color GetAlternateColor(ControlState state)
		{
			var a = GetFallbackArea(state);
			return (a != null) ? a.AlternateColor : Color.Empty;
		}

		public void SetAlternateColor(ControlState state, Color c)
		{
			GetArea(state).AlternateColor = c;
		}

        /// <summary>
        /// A null from GetFallbackObject passes through the cast as null, and every caller in this
        /// class checks for it.
        /// </summary>
        public AreaRenderer GetFallbackArea(ControlState state)
        {
            return (AreaRenderer)ControlStateHelper.GetFallbackObject(m_AreaRenderers, state);
        }

		#endregion

        #region Private

        private AreaRenderer GetArea(ControlState state)
        {
            // Boxed ControlState keys compare by value, so each state maps to at most one area.
            object obj = m_AreaRenderers[state];
            if (obj != null) return (AreaRenderer)obj;

            AreaRenderer newObj = new AreaRenderer();
            m_AreaRenderers[state] = newObj;
			// Owner and the renderer-wide settings are copied in so the new area matches areas
			// created earlier; later Style or resize-mode changes then keep them all equal.
			newObj.Owner = this;
			newObj.Style = Style;
			newObj.BorderResizeMode = BorderResizeMode;
			newObj.CenterResizeMode = CenterResizeMode;
            return newObj;
        }

		private static ControlState[] m_States = 
			new ControlState[] {ControlState.Normal, ControlState.Disabled, ControlState.Down};

		/// <summary>
		/// Holds at most one AreaRenderer per ControlState; GetArea adds entries and nothing in
		/// this class removes them.
		/// </summary>
		private Hashtable m_AreaRenderers = new Hashtable();

		/// <summary>
		/// Both resize modes start as Stretch and are copied into each new area.
		/// </summary>
		private CompositeImage.Modes m_BorderResizeMode = CompositeImage.Modes.Stretch;
        private CompositeImage.Modes m_CenterResizeMode = CompositeImage.Modes.Stretch;

		/// <summary>
		/// This default style makes ResizeOptions report Full.
		/// </summary>
		private AreaRendererStyle m_Style = AreaRendererStyle.CompositeImage;
        #endregion
    }

}
