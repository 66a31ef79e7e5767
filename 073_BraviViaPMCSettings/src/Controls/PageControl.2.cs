using System;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// A panel that is enclosed within an expandable area with a header bar, similar to iTunes.
	/// </summary>
	public class PageControl : Panel
	{
		// Fields
		private Button _headerButton;
		private bool _expanded = false;

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected PageControl()
		{
		}

		/// <summary>
		/// Creates a new collapsible control from a given control.
		/// </summary>
		/// <param name="ctrl">The control to use as the bulk of the control.</param>
		public PageControl( Control ctrl )
		{
			Initialize( ctrl );
		}

		/// <summary>
		/// Initialize the control with a given underlying control.
		/// </summary>
		/// <param name="ctrl">The control to use as the bulk of the control.</param>
		protected void Initialize( Control ctrl )
		{
			Name = ctrl.Name;
			// Setting Text goes through the Text property, which creates the header button if
			// needed.
			Text = Global.Translated( ctrl.Name );

			if ( _headerButton == null )
			{
				_headerButton = new Button();
				_headerButton.Text = ctrl.Name;
			}
			_headerButton.Size = new System.Drawing.Size( _headerButton.Width, 20 );
			_headerButton.Name = ctrl.Name + "Header";
			_headerButton.Click += new EventHandler( _headerButton_Click );
			_headerButton.MouseMove += new System.Windows.Forms.MouseEventHandler(_headerButton_MouseMove);
			ctrl.MouseMove += new MouseEventHandler( ctrl_MouseMove );

			// Order matters: Content reads Controls[1], so the header must be added first and the
			// embedded control second.
			Controls.Add( _headerButton );
			Controls.Add( ctrl );
			
			// The layout handler is hooked only after both controls are added, because it uses the
			// header and Content.
			Layout += new LayoutEventHandler( PageControl_Layout );
		}

		/// <summary>
		/// Invoked when the button that represents the control has been clicked.
		/// </summary>
		private void _headerButton_Click(object sender, EventArgs e)
		{
			if (HeaderClicked != null)
			{
				// Exceptions thrown by subscribers are swallowed, so a failing handler never
				// escapes the button click.
				try
				{
					HeaderClicked(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The text displayed on the control. A proxy for <see cref="Button.Text"/>.
		/// </summary>
		public override string Text
		{
			get
			{
				// Text can be read or set before Initialize runs, so the button is created on
				// demand in both accessors.
				if (_headerButton == null) _headerButton = new Button();
				return _headerButton.Text;
			}
			set
			{
				if (_headerButton == null) _headerButton = new Button();
				_headerButton.Text = value;
			}
		}

		/// <summary>
		/// The actual control embedded in the panel.
		/// </summary>
		public Control Content
		{
			get
			{
				return Controls[1];
			}
		}

		/// <summary>
		/// Boolean value indicating whether this control is currently expanded or not.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return _expanded;
			}
			set
			{
				_expanded = value;
			}
		}

		private void PageControl_Layout( object sender, LayoutEventArgs e )
		{
			_headerButton.Location = new System.Drawing.Point( 0, 0 );
			_headerButton.Size = new System.Drawing.Size( this.ClientSize.Width, _headerButton.Height );

			// Content sits under the header and fills the rest. For example, a client height of
			// 300 with a 20-pixel header puts the content at y=20 with a height of 280.
			Content.Location = new System.Drawing.Point( 0, _headerButton.Bottom );
			Content.Size = new System.Drawing.Size( this.ClientSize.Width, this.ClientSize.Height - _headerButton.Height );
		}

		/// <summary>
		/// The height of the control in its current expanded or collapsed state.
		/// </summary>
		public int PreferredHeight
		{
			get
			{
				// When collapsed, only the header counts towards the height.
				if ( Expanded )
					return _headerButton.Height + Content.Height;
				return _headerButton.Height;
			}
		}

		/// <summary>
		/// The height of the header button. Not adviced for generic use.
		/// </summary>
		public int HeaderHeight
		{
			get
			{
				return _headerButton.Height;
			}
		}

		public event EventHandler HeaderClicked;

		private void _headerButton_MouseMove(object sender, MouseEventArgs e)
		{
			// The child's offset is added so that MouseMove listeners get coordinates relative to
			// this panel. For example, e.Y 5 on a child at Top 20 is reported as 25.
			OnMouseMove( new MouseEventArgs( e.Button, e.Clicks, e.X + ( sender as Control ).Left, e.Y + ( sender as Control ).Top, e.Delta ) );
		}

		private void ctrl_MouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove( new MouseEventArgs( e.Button, e.Clicks, e.X + ( sender as Control ).Left, e.Y + ( sender as Control ).Top, e.Delta ) );
		}
	}
}
