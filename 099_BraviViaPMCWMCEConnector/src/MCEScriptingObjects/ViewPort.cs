using System;
using System.Windows.Forms;

namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// A view port of the browser (custom or shared): the control a player shows its picture in.
	/// </summary>
	public class ViewPort : AbstractScriptingObject, IViewPort
	{
		private Control _control;
		private Rectangle _rectangle;
		private bool _fullScreen = false;
		private System.Drawing.Rectangle _bounds;

		public ViewPort(Control control)
		{
			_control = control;
			_rectangle = new Rectangle(control);
		}

		public Control Control
		{
			get
			{
				return _control;
			}
		}

		#region IViewPort Members

		public bool Visible
		{
			get
			{
				return _control.Visible;
			}
			set
			{
				_control.Visible = value;
				if (value)
					_control.BringToFront();
			}
		}

		public IRectangle Rectangle
		{
			get
			{
				return _rectangle;
			}
		}

		/// <summary>
		/// Full screen fills the browser; leaving it puts the view port back where it was.
		/// </summary>
		public bool FullScreen
		{
			get
			{
				return _fullScreen;
			}
			set
			{
				if (value == _fullScreen)
					return;
				_fullScreen = value;
				if (value)
				{
					_bounds = _control.Bounds;
					_control.Bounds = _control.Parent.ClientRectangle;
				}
				else
					_control.Bounds = _bounds;
			}
		}

		public void Focus()
		{
			_control.Focus();
		}

		#endregion
	}

	/// <summary>
	/// The position and size of a view port's control.
	/// </summary>
	public class Rectangle : AbstractScriptingObject, IRectangle
	{
		private Control _control;

		public Rectangle(Control control)
		{
			_control = control;
		}

		public int Left
		{
			get { return _control.Left; }
			set { _control.Left = value; }
		}

		public int Top
		{
			get { return _control.Top; }
			set { _control.Top = value; }
		}

		public int Width
		{
			get { return _control.Width; }
			set { _control.Width = value; }
		}

		public int Height
		{
			get { return _control.Height; }
			set { _control.Height = value; }
		}
	}
}
