// This code uses Platform Invocation for SendMessage and ReleaseCapture.
//

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace XmlForms.Util
{
	/// <summary>
	/// Lets the mouse on the client area move or resize m_ctrl by posting the non-client
	/// button-down message that Windows uses for the title bar or sizing borders. It also shows
	/// matching resize cursors near the edges.
	/// </summary>
	public class ClientMouseHandler
	{
		#region Declarations
		/// <summary>
		/// Sent to m_ctrl with one of the hit-test codes below, this message makes Windows start a
		/// move (HTCAPTION) or a resize from that edge or corner.
		/// </summary>
		private const int WM_NCLBUTTONDOWN = 0xA1; 
		private const int HTCAPTION = 2; 
		/// <summary>
		/// HTLEFT through HTBOTTOMRIGHT form the contiguous range 10 to 17, which HandleMouseDown
		/// tests as sizing codes.
		/// </summary>
		private const int HTLEFT         = 10;
		private const int HTRIGHT        = 11;
		private const int HTTOP          = 12;
		private const int HTTOPLEFT      = 13;
		private const int HTTOPRIGHT     = 14;
		private const int HTBOTTOM       = 15;
		private const int HTBOTTOMLEFT   = 16;
		private const int HTBOTTOMRIGHT  = 17;
		#endregion Declarations

		MouseEventHandler m_mouseDownHandler;
		MouseEventHandler m_mouseMoveHandler;

		Control m_ctrl;
		/// <summary>
		/// Used as a set of hooked controls, so AddControl never subscribes the same control twice.
		/// </summary>
		Hashtable m_addedControls;
		/// <summary>
		/// Width and height of the edge zones; with the default Size.Empty, every inner point
		/// counts as caption.
		/// </summary>
		Size m_sizingBorder;
		bool m_bClientDrag;

		[DllImport("user32.dll")]
		private static extern int SendMessage( IntPtr hWnd, int Msg, int wParam, int lParam );

		[DllImport("user32.dll")]
		private static extern bool ReleaseCapture();

		public ClientMouseHandler( Control ctrl )
		{
			m_ctrl = ctrl;
			m_addedControls = new Hashtable();
			m_sizingBorder = Size.Empty;
			m_bClientDrag = false;

			m_mouseDownHandler = new MouseEventHandler( HandleMouseDown );
			m_ctrl.MouseDown += m_mouseDownHandler;

			m_mouseMoveHandler = new MouseEventHandler( HandleMouseMove );
			m_ctrl.MouseMove += m_mouseMoveHandler;
		}

		public void AddControl( Control ctrl )
		{
			if ( ! m_addedControls.ContainsKey( ctrl ) )
			{
				m_addedControls.Add( ctrl, null );
				ctrl.MouseDown += m_mouseDownHandler;
				ctrl.MouseMove += m_mouseMoveHandler;
			}
		}

		public Size SizingBorder { get { return m_sizingBorder; } set { m_sizingBorder = value; } }
		public bool IsClientDrag { get { return m_bClientDrag; } set { m_bClientDrag = value; } }

		protected Point GetFormClientPoint( object sender, MouseEventArgs e )
		{
			Point pt = new Point( e.X, e.Y );


			// Walks up from the sender, adding each control's offset inside its parent, until it
			// reaches m_ctrl. A button at (10,20) inside a panel at (5,5) turns a click at (3,4)
			// into (18,29).
			for ( Control ctrl = (Control)sender ; ctrl != null && ctrl != m_ctrl ; ctrl = ctrl.Parent  )
			{
				pt.Offset( ctrl.Left, ctrl.Top );
			}

			return pt;
		}

		private void HandleMouseDown( object sender, MouseEventArgs e )
		{
			Type sender_type = sender.GetType();
			PropertyInfo clientDrag_info = sender_type.GetProperty("ClientDrag");
			bool bDragOk = true;

			// A sender with a ClientDrag property decides whether caption dragging is allowed, and
			// a non-bool property cancels handling entirely; any other selectable control keeps
			// its clicks.
			if ( clientDrag_info != null )
			{
				if ( clientDrag_info.PropertyType != typeof(bool) )
					return;

				bDragOk = (bool)clientDrag_info.GetValue(sender,null);
			}
			else
			{
				Control ctrl = sender as Control;
				if ( ctrl != null && ctrl.CanSelect )
					return;
			}

			if ( e.Button == MouseButtons.Left )
			{
				// else drag client area (well, okay, we're already sitting on the client area),
				// simulate grabbing title bar
				ReleaseCapture();
				int ht = GetNcHitTestValue(GetFormClientPoint(sender, e));

				if ( ht == HTCAPTION && ! bDragOk )
					return;

				// Edge codes always resize, while the caption code moves only when IsClientDrag is
				// set; 161 equals WM_NCLBUTTONDOWN (0xA1).
				if ( m_bClientDrag || (ht >= HTLEFT && ht <= HTBOTTOMRIGHT) )
					SendMessage( m_ctrl.Handle, 161, ht, 0 );
			}
		}

		private void HandleMouseMove( object sender, MouseEventArgs e )
		{
			// Uses the same hit test as mouse-down, so the cursor shows the action a press would
			// start.
			switch ( GetNcHitTestValue( GetFormClientPoint(sender, e) ) )
			{
				case HTTOPLEFT:
				case HTBOTTOMRIGHT:
					m_ctrl.Cursor = Cursors.SizeNWSE;
					break;

				case HTTOPRIGHT:
				case HTBOTTOMLEFT:
					m_ctrl.Cursor = Cursors.SizeNESW;
					break;

				case HTLEFT:
				case HTRIGHT:
					m_ctrl.Cursor = Cursors.SizeWE;
					break;

				case HTTOP:
				case HTBOTTOM:
					m_ctrl.Cursor = Cursors.SizeNS;
					break;

				case HTCAPTION:
				default:
					m_ctrl.Cursor = Cursors.Arrow;
					break;

			}
		}

		private int GetNcHitTestValue( Point pt )
		{
			// With a 4x4 SizingBorder on a 200x100 control, (2,50) gives HTLEFT, (198,98) gives
			// HTBOTTOMRIGHT and (100,50) gives HTCAPTION.
			if ( pt.X < m_sizingBorder.Width )
			{
				if ( pt.Y < m_sizingBorder.Height )
					return HTTOPLEFT;
				else if ( pt.Y >= m_ctrl.Size.Height - m_sizingBorder.Height )
					return HTBOTTOMLEFT;
				else
					return HTLEFT;
			}
			else if ( pt.X >= m_ctrl.Size.Width - m_sizingBorder.Width )
			{
				if ( pt.Y < m_sizingBorder.Height )
					return HTTOPRIGHT;
				else if ( pt.Y >= m_ctrl.Size.Height - m_sizingBorder.Height )
					return HTBOTTOMRIGHT;
				else
					return HTRIGHT;
			}
			else
			{
				if ( pt.Y < m_sizingBorder.Height )
					return HTTOP;
				else if ( pt.Y >= m_ctrl.Size.Height - m_sizingBorder.Height )
					return HTBOTTOM;
				else
					return HTCAPTION;
			}
		}
	}
}
