using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BraviVia.Misc.Windows.Forms
{
    /// <summary>
    /// A control that tells the MouseMessageFilter how to treat mouse messages over it.
    /// </summary>
    public interface IMouseMessageFilterControl
    {
        /// <summary>
        /// A left button press on the control moves the form as a press on its caption would.
        /// </summary>
        bool ClientToNonClientRedirection { get; }

        /// <summary>
        /// The mouse wheel goes to the control under the cursor rather than the focused one.
        /// </summary>
        bool MouseWheelRedirection { get; }
    }

    /// <summary>
    /// Message filter for a form without the standard frame: lets the user resize it at its
    /// ResizingBorder, move it through controls that ask for it, and sends the mouse wheel and
    /// mouse moves to the controls under the cursor.
    /// </summary>
    public class MouseMessageFilter : IMessageFilter
    {
        const int WM_MOUSEMOVE = 0x0200, WM_LBUTTONDOWN = 0x0201, WM_MOUSEWHEEL = 0x020A;
        const int HTCAPTION = 2, HTLEFT = 10, HTRIGHT = 11, HTTOP = 12, HTTOPLEFT = 13, HTTOPRIGHT = 14,
            HTBOTTOM = 15, HTBOTTOMLEFT = 16, HTBOTTOMRIGHT = 17;

        private Form m_Form;
        private bool m_ClientAreaResizing = true;
        private bool m_RedirectMouseMove = false;
        private Margins m_ResizingBorder = new Margins(0, 0, 0, 0);

        public MouseMessageFilter(Form form)
        {
            m_Form = form;
        }

        public bool ClientAreaResizing
        {
            get { return m_ClientAreaResizing; }
            set { m_ClientAreaResizing = value; }
        }

        /// <summary>
        /// Mouse moves over disabled children are handed to them, so their tooltips show.
        /// </summary>
        public bool RedirectMouseMove
        {
            get { return m_RedirectMouseMove; }
            set { m_RedirectMouseMove = value; }
        }

        /// <summary>
        /// Width of the band along each form edge that resizes the form.
        /// </summary>
        public Margins ResizingBorder
        {
            get { return m_ResizingBorder; }
            set { m_ResizingBorder = value; }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_MOUSEMOVE && m.Msg != WM_LBUTTONDOWN && m.Msg != WM_MOUSEWHEEL)
                return false;
            Control target = Control.FromHandle(m.HWnd);
            if (target == null || target.FindForm() != m_Form || m_Form.WindowState != FormWindowState.Normal)
                return false;

            Point ptForm = m_Form.PointToClient(Cursor.Position);
            Control under = ChildAt(m_Form, ptForm);
            switch (m.Msg)
            {
                case WM_MOUSEWHEEL:
                    {
                        IMouseMessageFilterControl fc = FilterControlOf(under);
                        Control c = fc as Control;
                        if (fc == null || !fc.MouseWheelRedirection || c.Handle == m.HWnd)
                            return false;
                        Messages.SendMessage(c.Handle, m.Msg, m.WParam, m.LParam);
                        return true;
                    }

                case WM_LBUTTONDOWN:
                    {
                        int hit = BorderHit(ptForm);
                        if (hit == 0 && under != null && under.Handle == m.HWnd)
                        {
                            IMouseMessageFilterControl fc = under as IMouseMessageFilterControl;
                            if (fc != null && fc.ClientToNonClientRedirection)
                                hit = HTCAPTION;
                        }
                        if (hit == 0)
                            return false;
                        Messages.ReleaseCapture();
                        Messages.SendMessage(m_Form.Handle, Messages.WM_NCLBUTTONDOWN, (IntPtr)hit, IntPtr.Zero);
                        return true;
                    }

                default:
                    {
                        Cursor cursor = CursorOf(BorderHit(ptForm));
                        if (cursor != null)
                            Cursor.Current = cursor;
                        if (m_RedirectMouseMove && under != null && !under.Enabled && under.Handle != m.HWnd)
                        {
                            Point pt = under.PointToClient(Cursor.Position);
                            Messages.SendMessage(under.Handle, m.Msg, m.WParam, (IntPtr)((pt.Y << 16) | (pt.X & 0xFFFF)));
                        }
                        return false;
                    }
            }
        }

        /// <summary>
        /// The innermost visible child at pt, disabled ones included; the parent itself where none.
        /// </summary>
        private static Control ChildAt(Control parent, Point pt)
        {
            Control child = parent.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);
            if (child == null)
                return parent;
            return ChildAt(child, child.PointToClient(parent.PointToScreen(pt)));
        }

        private static IMouseMessageFilterControl FilterControlOf(Control c)
        {
            while (c != null && !(c is IMouseMessageFilterControl))
                c = c.Parent;
            return c as IMouseMessageFilterControl;
        }

        /// <summary>
        /// The HT* code of the resize band at pt, 0 outside the bands.
        /// </summary>
        private int BorderHit(Point pt)
        {
            if (!m_ClientAreaResizing || m_Form.FormBorderStyle != FormBorderStyle.None)
                return 0;
            bool left = pt.X < m_ResizingBorder.Left, right = pt.X >= m_Form.Width - m_ResizingBorder.Right;
            bool top = pt.Y < m_ResizingBorder.Top, bottom = pt.Y >= m_Form.Height - m_ResizingBorder.Bottom;
            if (top) return left ? HTTOPLEFT : right ? HTTOPRIGHT : HTTOP;
            if (bottom) return left ? HTBOTTOMLEFT : right ? HTBOTTOMRIGHT : HTBOTTOM;
            return left ? HTLEFT : right ? HTRIGHT : 0;
        }

        private static Cursor CursorOf(int hit)
        {
            switch (hit)
            {
                case HTLEFT: case HTRIGHT: return Cursors.SizeWE;
                case HTTOP: case HTBOTTOM: return Cursors.SizeNS;
                case HTTOPLEFT: case HTBOTTOMRIGHT: return Cursors.SizeNWSE;
                case HTTOPRIGHT: case HTBOTTOMLEFT: return Cursors.SizeNESW;
            }
            return null;
        }
    }
}
