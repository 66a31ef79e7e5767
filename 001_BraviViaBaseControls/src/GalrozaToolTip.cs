/*
 * Shows a borderless popup holding a label with a client control's full text when that text does
 * not fit the client's rectangle. Clients register through the static Advise, which creates one
 * shared instance on first use and hooks each client's MouseMove and MouseUp. A move over a client
 * whose text overflows captures the mouse and shows the popup without activating it. A move
 * outside the stored rectangle, or a button release, hides it and releases capture.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.Misc.Windows;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Shows the full text of a client control in a popup when it does not fit the control.
	/// </summary>
	public class GalrozaToolTip
	{
		/// <summary>
		/// Shared by all clients; nothing shown here sets it back to null.
		/// </summary>
		private static GalrozaToolTip s_Instance = null;
		private Form m_Form;
		private GalrozaLabelBase m_Label;
		private Rectangle m_Rect;		// screen rectangle where to display tooltip

		public static void Advise( IToolTipClient client )
		{
			if (s_Instance == null)
				s_Instance = new GalrozaToolTip();
			s_Instance.AdviseCore( client );
		}

		public static void Unadvise( IToolTipClient client )
		{
			if (s_Instance != null)
				s_Instance.UnadviseCore(client);
		}

		public static bool IsAdvised( IToolTipClient client )
		{
			return ((s_Instance != null) && (s_Instance.IsAdvisedCore(client)));
		}

		/// <summary>
		/// Each client appears here at most once, because AdviseCore checks Contains before adding,
		/// so handlers are never attached twice.
		/// </summary>
		private ArrayList m_Clients = new ArrayList();
		private GalrozaToolTip()		// This is a singleton; access just one object through Advise
		{
			m_Label = new GalrozaLabelBase();
			m_Label.AutoSize = true;
			m_Label.Location = Point.Empty;
			m_Label.TextAlign = ContentAlignment.MiddleLeft; // ignore RTL for now
			m_Label.ThemeItemID = "ToolTip";

			m_Form = new Form();
			m_Form.FormBorderStyle = FormBorderStyle.None;
			m_Form.ShowInTaskbar = false;
			m_Form.StartPosition = FormStartPosition.Manual;
			m_Form.Visible = false;
			m_Form.Controls.Add(m_Label);
		}

		private void AdviseCore( IToolTipClient client )
		{
			// Client could be the GalrozaLabelBase, which we don't want to recursively advise
			if (!Object.ReferenceEquals(client, m_Label) && client is Control && !m_Clients.Contains(client))
			{
				m_Clients.Add(client);
				Control target = client as Control;
				target.MouseUp += new MouseEventHandler(OnMouseClick);
				target.MouseMove += new MouseEventHandler(OnMouseMove);
				// MouseLeave is NOT enough to hide ourselves...
			}
		}

		private void UnadviseCore( IToolTipClient client )
		{
			if (m_Clients.Contains(client))
			{
				m_Clients.Remove(client);
				Control target = client as Control;
				// Removing a new delegate works because delegates built from the same target and
				// method compare equal.
				target.MouseUp -= new MouseEventHandler(OnMouseClick);
				target.MouseMove -= new MouseEventHandler(OnMouseMove);
			}
		}

		private bool IsAdvisedCore( IToolTipClient client )
		{
			return m_Clients.Contains(client);
		}

		private void OnMouseClick(Object sender, MouseEventArgs e )
		{
			if (m_Form.Visible)
			{
				((Control)sender).Capture = false;
				m_Form.Visible = false;
			}
		}

		private void OnMouseMove(Object sender, MouseEventArgs e)
		{
			Control control = sender as Control;
			IToolTipClient client = sender as IToolTipClient;

			// While capture is held, moves outside the control still arrive here, so this test is
			// what hides the popup once the pointer leaves.
			if (m_Form.Visible && !m_Rect.Contains(m_Rect.Left + e.X, m_Rect.Top + e.Y))
			{
				control.Capture = false;
				m_Form.Visible = false;
				return;
			}

			if (!m_Form.Visible && TextTooLarge(client))
			{
				control.Capture = true;

				m_Rect = control.RectangleToScreen(client.TT_Rect);
				m_Label.Text = client.TT_Text;

				// Center the form vertically relative to the client's bounds
				Point ptTopLeft = new Point(0, (m_Rect.Height - m_Label.Height) / 2);
				Rectangle rcScreenized = new Rectangle(control.PointToScreen(ptTopLeft), m_Label.Size);
				rcScreenized = Misc.Drawing.DrawingHelper.MoveInto(rcScreenized,
					System.Windows.Forms.SystemInformation.WorkingArea);
				m_Form.Location = rcScreenized.Location;

				m_Form.Size = Size.Empty;
				User32.ShowWindow(m_Form.Handle, 8);	// SW_SHOWNA
				m_Form.Size = m_Label.Size;				// called after window's truly visible
			}
		}

		private bool TextTooLarge(IToolTipClient client)
		{
			// Trimming is turned off so the whole text is measured.
			StringFormat sfmt = new StringFormat(client.TT_Format);
			sfmt.Trimming = StringTrimming.None;
			bool bWrap = (sfmt.FormatFlags & StringFormatFlags.NoWrap) == 0;

			Graphics g = (client as Control).CreateGraphics();
			SizeF size = g.MeasureString(client.TT_Text, client.TT_Font, -1, sfmt);
			g.Dispose();
			sfmt.Dispose();

			// Overflow in width always counts, but overflow in height counts only when the format
			// allows wrapping, so a NoWrap format whose text fits the width returns false.
			return size.Width > client.TT_Rect.Width || bWrap && size.Height > client.TT_Rect.Height;
		}
	}
}
