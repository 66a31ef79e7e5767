/*
 * Serves as the base for transparent, user-painted controls. OnPaint runs PrePaint, then
 * DrawBackground, then PostPaint. PrePaint returns null when DrawFlag is off, or lets a
 * GalrozaOSDPanel parent substitute the paint arguments, and PostPaint hands the result to a
 * GalrozaPanel parent. Background painting happens only in that path, since OnPaintBackground is
 * emptied. OsdVisible hides the control by swapping a saved back color with Transparent and
 * setting Transparency to 0 or 1, and a tooltip is rebuilt through ToolTipManager on every mouse
 * enter.
 */
using Elreno.Spezi.Controls.Sound;
using Elreno.Spezi.Controls.ToolTip;

namespace Elreno.Spezi.Controls
{
    public class GalrozaControlBase : System.Windows.Forms.Control, IToolTipOwner
    {
        public GalrozaControlBase()
        {
            // SupportsTransparentBackColor must be on before BackColor is set to Transparent,
            // since WinForms rejects a transparent back color otherwise; UserPaint with
            // AllPaintingInWmPaint routes all drawing through OnPaint.
            SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = System.Drawing.Color.Transparent;
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
        }

        #region properties

        [System.ComponentModel.Category("Elreno")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Browsable(true)]
        public string OsdGroup
        {
            get
            { return this.osdGroup; }
            set
            { this.osdGroup = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool DoubleBuffer
        {
            // Reads and writes the DoubleBuffer control style flag directly; Selectable below does
            // the same for its flag.
            get
            { return GetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer); }
            set
            { SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, value); }
        }

        public bool Selectable
        {
            get {return GetStyle(System.Windows.Forms.ControlStyles.Selectable);}
            set {SetStyle(System.Windows.Forms.ControlStyles.Selectable, value); }
        }

        [System.ComponentModel.Category("Elreno")]
        [System.ComponentModel.DefaultValue(1d)]
        public virtual double Transparency
        {
            // OsdVisible sets this to 1 when shown and 0 when hidden; it is passed to background
            // image drawing, and every change repaints the control.
            get
            { return this.transparency; }
            set
            {
                this.transparency = value;
                this.Invalidate();
            }
        }

        public string ControlID
        {
            get
            { return this.control_id; }
            set
            { this.control_id = value; }
        }

        [System.ComponentModel.Category("Elreno")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DrawParentBackground
        {
            get 
            { return this.draw_parent_background; }
            set 
            { 
                this.draw_parent_background = value;
                this.Invalidate();
            }
        }

        public string ToolTip
        {
            get 
            { return this.tip; }
            set
            { this.tip = value; }
        }
        
       public System.Windows.Forms.Control ControlReference 
        {
            // Exposes the control itself to tooltip code that works through IToolTipOwner.
            get 
            { return this; }
        }
        #endregion properties

        [System.ComponentModel.Category("Elreno")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DrawFlag
        {
            // When false, PrePaint returns null and PostPaint returns early, so OnPaint draws
            // nothing.
            get
            { return this.drawFlag; }
            set
            { this.drawFlag = value; }
        }

        /// <summary>
        /// draws the control on the passed graphics object
        /// </summary>
        /// <param name="gfx">graphics to draw the control on</param>
        public virtual void DrawControl(System.Drawing.Graphics gfx)
        {
            // Paints the whole control onto another Graphics by calling OnPaint with a clip of the
            // full client area. The parent background is suppressed for the call and the old
            // setting restored; both assignments go through the property and so invalidate the
            // control.
            System.Windows.Forms.PaintEventArgs pevent = new System.Windows.Forms.PaintEventArgs(gfx, new System.Drawing.Rectangle(System.Drawing.Point.Empty, this.Size));

            bool drawParentBackground = this.DrawParentBackground;
            this.DrawParentBackground = false;
            this.OnPaint(pevent);
            this.DrawParentBackground = drawParentBackground;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // A null result cancels painting; otherwise the returned arguments, possibly replaced
            // by an OSD panel parent, are used for the rest.
            if (null == (pe = this.PrePaint(pe)))
            { return; }

            this.DrawBackground(pe);
            this.PostPaint(pe);
        }

        protected override void OnBackgroundImageChanged(System.EventArgs e)
        {
            this.Invalidate();
            base.OnBackgroundImageChanged(e);
        }

        protected override void OnResize(System.EventArgs e)
        {
            // Forces a repaint after every size change, and OnMove below does the same after every
            // position change.
            this.Invalidate();
        }
    
        protected override void OnMove(System.EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// disables background painting to ensure the class overriding draws the complete background itself
        /// </summary>
        /// <param name="pevent">the event arguments</param>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// drawes the background according to the properties - if in design mode - otherwise draws the default background
        /// </summary>
        /// <param name="pevent">the piant event arguments</param>
        protected void DrawBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            if (null == pevent)
            {
                return;
            }

            // Without a background image, the base background is drawn only if
            // DrawParentBackground is set; in design mode a transparent, textless control also
            // gets a one-pixel black outline and its ID so it stays visible.
            if (null == this.BackgroundImage)
			{
                // don't draw parentbackground if just drawing a class which isn't the actual c lass being parented => use property
			    if (this.DrawParentBackground)
                {
				    base.OnPaintBackground(pevent);
                }

			    // nicer default control - shows ID
			    if ((this.DesignMode) && (System.Drawing.Color.Transparent == this.BackColor) && ("" == this.Text))
			    {
				    System.Drawing.Rectangle r = base.ClientRectangle;
				    // Shrinking by one keeps the right and bottom lines inside the client area; a
				    // 100 by 40 control gets a 99 by 39 rectangle from (0,0).
				    r.Width -= 1;
				    r.Height -= 1;
				    pevent.Graphics.DrawRectangle(System.Drawing.Pens.Black,r);
				    if ("" != this.ControlID)
				    {
					    string x = "ID=" + this.ControlID;
					    pevent.Graphics.DrawString(x,this.Font,System.Drawing.Brushes.Black,5.0f,4.0f);
				    }
			    }
            }
            else
            {
                // With a background image, ControlsHelper draws it over the clip rectangle using
                // Transparency and the parent-background flag.
                ControlsHelper.DrawBackgroundImage(this, pevent.ClipRectangle, pevent.Graphics, this.Transparency, this.draw_parent_background);
            }
        }

        /// <summary>
        /// draws the default background
        /// </summary>
        /// <param name="pevent">event parameters</param>
        protected virtual void DrawClassicBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        #region scene switching/fading support

        /// <summary>
        /// sets visibility for OSD scene switching/fading
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("Elreno")]
        [System.ComponentModel.Browsable(true)]
        public virtual bool OsdVisible
        {
            get
            {
                return osdVisible;
            }
            set
            {
                osdVisible = value;
                // Hiding saves the current back color, then sets Transparent on the base property
                // so the BackColor override does not overwrite the saved value; showing restores
                // it.
                if (osdVisible == false)
                {
                    backColor = BackColor;
                    base.BackColor = System.Drawing.Color.Transparent;
                }
                else
                {
                    base.BackColor = backColor;
                }
                this.Transparency = value ? (double)1.0 : (double)0.0;
            }
        }

        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Recording the value here means a later OsdVisible = true restores the last color
                // set through this property.
                backColor = value;
                base.BackColor = value;
            }
        }

        #endregion

        #region Events

        protected virtual System.Windows.Forms.PaintEventArgs PrePaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            if (!this.DrawFlag)
            {
                return null;
            }

            // Whatever ChildPrePaint returns is used, and a null from it also cancels painting in
            // OnPaint.
            GalrozaOSDPanel osdparent = this.Parent as GalrozaOSDPanel;
            if (osdparent != null)
            {
                return osdparent.ChildPrePaint(this, pevent);
            }

            return pevent;
        }


        #endregion

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            // The previous tooltip is disposed before a new one is requested, so this field holds
            // at most one; an empty tip is still passed on.
            if (this.toolTip != null)
            {
                this.toolTip.Dispose();
            }
            this.toolTip = ToolTipManager.Instance.SetToolTip(this, this.tip);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the tooltip created on mouse enter before the base disposal.
            if (this.toolTip != null)
            {
                this.toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual void PostPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            if (!this.DrawFlag)
            {
                return;
            }

            // PostPaint hands off to a GalrozaPanel parent, while PrePaint looks for a
            // GalrozaOSDPanel.
            GalrozaPanel parent = this.Parent as GalrozaPanel;
            if (parent != null)
            {
                parent.ChildPostPaint(this, pevent);
            }
        }

        protected virtual void PlaySound(string fileName)
        {
            // Delegates playback to the shared WavPlayer instance.
            WavPlayer.Instance.Play(fileName);
        }

        #region private members
        /// <summary>
        /// Last back color set through BackColor or saved by OsdVisible, restored when the control
        /// is shown again.
        /// </summary>
        private System.Drawing.Color backColor;
        private double transparency = 1.0;
        private string control_id = "";
        private bool draw_parent_background = true;
        private bool drawFlag = true;
        private bool osdVisible = true;
        private string osdGroup = string.Empty;
        protected bool skipPainting = false;
        private string tip = string.Empty;
        private System.Windows.Forms.ToolTip toolTip = null;
        #endregion
    }
}
