/*
 * Adds a configurable border to the scroll container. BorderStyle picks window style bits in
 * CreateParams, and for any style but None the non-client paint message is handled here instead of
 * by the base class. DrawBorder paints either a two-ring 3D frame from four cached shades of
 * BorderColor or a single solid line, then removes the client rectangle from the region it was
 * given. Changing BorderStyle recreates the window so CreateParams is read again, while changing
 * BorderColor only recomputes the shades and forces a frame redraw.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using BraviVia.Misc.Util;
using BraviVia.Misc.Windows;
using BraviVia.Misc.Windows.Forms;
using Point=System.Drawing.Point;

namespace BraviVia.BaseControls {
    #region GalrozaScrollContainer

    public class GalrozaScrollContainer : GalrozaScrollContainerBase {

        /// <summary>
        /// Base border color; the four shade fields below derive from it and must stay in step,
        /// which the BorderColor setter ensures.
        /// </summary>
        protected Color m_BorderColor = SystemColors.Control;
        protected Color m_BorderColorDark = ControlPaint.Dark(
         SystemColors.Control,-.35f);
        protected Color m_BorderColorDarkest = ControlPaint.Dark(
         SystemColors.Control,-.2f);
        protected Color m_BorderColorLight = ControlPaint.Light(
         SystemColors.Control,.35f);
        protected Color m_BorderColorLightest = ControlPaint.Light(
         SystemColors.Control,.5f);
        protected BorderStyle m_BorderStyle = BorderStyle.None;

        [
        Category("Appearance"),
        Description("The color of the border."),
        DefaultValue(typeof(Color),"Control")
        ]
        public virtual Color BorderColor {
            get {
                return m_BorderColor;
            }
            set {
                m_BorderColor = value;
                // The four shades are cached here for the 3D frame; their initial values match the
                // default BorderColor.
                m_BorderColorDark = ControlPaint.Dark(
                 m_BorderColor,-.35f);
                m_BorderColorDarkest = ControlPaint.Dark(
                 m_BorderColor,-.2f);
                m_BorderColorLight = ControlPaint.Light(
                 m_BorderColor,.35f);
                m_BorderColorLightest = ControlPaint.Light(
                 m_BorderColor,.5f);
                // Frame makes the non-client area, where the border lives, repaint too, and
                // UpdateNow makes that happen before the setter returns.
                User32.RedrawWindow(
                 Handle,IntPtr.Zero,IntPtr.Zero,
                 (UInt32)RedrawWindowFlags.Invalidate |
                 (UInt32)RedrawWindowFlags.Frame |
                 (UInt32)RedrawWindowFlags.UpdateNow);
            }
        }
        [
        Category("Appearance"),
        Description("The style of the border."),
        DefaultValue(BorderStyle.None)
        ]
        public virtual BorderStyle BorderStyle {
            get {
                return m_BorderStyle;
            }
            set {
                m_BorderStyle = value;
                // Window styles are read from CreateParams only when the handle is created, so the
                // handle is rebuilt for a new style to take effect.
                RecreateHandle();
            }
        }

        protected override CreateParams CreateParams {
            get {
                CreateParams pCreateParams = base.CreateParams;
                if(BorderStyle==BorderStyle.Fixed3D) {
                    // The mask is the bitwise complement of 0x00800000, so this clears that style
                    // bit while extended bit 0x200 is set; FixedSingle does the reverse, and None
                    // leaves the base parameters untouched.
                    pCreateParams.Style&=-0x00800001;
                    pCreateParams.ExStyle|=0x00000200;
                }
                else if(BorderStyle==BorderStyle.FixedSingle) {
                    pCreateParams.ExStyle&=-0x00000201;
                    pCreateParams.Style|=0x00800000;
                }
                return pCreateParams;
            }
        }

        protected override void WndProc(ref Message m) {
            // When a border is shown, base.WndProc never sees this message, so the default frame
            // drawing is replaced rather than drawn over.
            if(((int)WindowMessage.NCPAINT)==m.Msg&&BorderStyle!=
             BorderStyle.None) {
                DrawBorder(ref m);
            }
            else {
                base.WndProc(ref m);
            }
        }

        private void DrawBorder(ref Message msg) {
            // WParam carries the update region; it is passed to GetDCEx and later shrunk by the
            // client rectangle.
            IntPtr hRgn = msg.WParam;
            IntPtr hDC = User32.GetDCEx(msg.HWnd,hRgn,
             (UInt32)(GetDCExFlags.Cache|GetDCExFlags.Window));
            Rectangle rect;
            Pen pen;
            if(hDC!=IntPtr.Zero) {
                using(Graphics g = Graphics.FromHdc(hDC)) {
                    Rectangle rectClient = new Rectangle(0,0,Width,Height);
                    if(BorderStyle==BorderStyle.Fixed3D) {
                        // Line end points are inclusive, so for a 100x50 control the outer ring
                        // runs from (0,0) to (99,49), and Inflate(-1,-1) below gives the inner
                        // ring (1,1) to (98,48).
                        rect = new Rectangle(0,0,Width-1,Height-1);
                        pen = new Pen(m_BorderColorLightest);
                        // Each ring is light on the bottom and right and dark on the top and left;
                        // the outer ring uses the extreme shades.
                        g.DrawLines(pen,new Point[] {
                         new Point(rect.Left,rect.Bottom),
                         new Point(rect.Right,rect.Bottom),
                         new Point(rect.Right,rect.Top)});
                        pen.Dispose();
                        pen = new Pen(m_BorderColorDark);
                        g.DrawLines(pen,new Point[] {
                         new Point(rect.Left,rect.Bottom),
                         new Point(rect.Left,rect.Top),
                         new Point(rect.Right,rect.Top)});
                        pen.Dispose();
                        rect.Inflate(-1,-1);
                        pen = new Pen(m_BorderColorLight);
                        g.DrawLines(pen,new Point[] {
                         new Point(rect.Left,rect.Bottom),
                         new Point(rect.Right,rect.Bottom),
                         new Point(rect.Right,rect.Top)});
                        pen.Dispose();
                        pen = new Pen(m_BorderColorDarkest);
                        g.DrawLines(pen,new Point[] {
                         new Point(rect.Left,rect.Bottom),
                         new Point(rect.Left,rect.Top),
                         new Point(rect.Right,rect.Top)});
                        pen.Dispose();
                        // The 3D frame is two pixels thick, so 100x50 leaves a client area from
                        // (2,2) to (98,48); the single border below shrinks it by only 1.
                        rectClient.Inflate(-2,-2);
                    }
                    else {
                        ControlPaint.DrawBorder(
                         g,rectClient,BorderColor,ButtonBorderStyle.Solid);
                        rectClient.Inflate(-1,-1);
                    }
                    IntPtr hRgnClient = GDI32.CreateRectRgn(
                     rectClient.Left,rectClient.Top,rectClient.Right,
                     rectClient.Bottom);
                    // If the client region cannot be created, WParam is set to the error value
                    // instead of the update region being reduced.
                    if(hRgnClient==(IntPtr)Function.ERROR) {
                        msg.WParam = hRgnClient;
                    }
                    else {
                        // Diff removes the client rectangle from the update region in place,
                        // leaving only the border area; the temporary region is then deleted.
                        GDI32.CombineRgn(hRgn,hRgn,hRgnClient,
                         (UInt32)CombineRgnOp.Diff);
                        GDI32.DeleteObject(hRgnClient);
                    }
                }
                // Marks the message handled; the DC is released only when GetDCEx returned one.
                msg.Result = (IntPtr)1;
                User32.ReleaseDC(msg.HWnd,hDC);
            }
            // Runs whether or not a DC was obtained, queuing a repaint of the client area.
            Invalidate();
        }

    }

    #endregion

}
