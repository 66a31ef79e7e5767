/*
 * A panel that stacks a full-width header button above one content control. It forwards header
 * clicks as HeaderClicked and pointer moves from both children as its own, in panel coordinates.
 * Text is stored on the header button, and Expanded only changes PreferredHeight.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.Controls
{
	public class PageControl : System.Windows.Forms.Panel
	{
		private Button _headerButton;
		private bool _expanded = false;

		/// <summary>
		/// Leaves subclasses to call Initialize once their content control is ready.
		/// </summary>
		protected PageControl() : base()
		{
		}

		public PageControl(Control ctrl)
		{
			Initialize(ctrl);
		}

		protected void Initialize(Control ctrl)
		{
			base.Name = ctrl.Name;
			// Setting Text already creates the header button, so the block below does not replace
			// this translated caption.
			this.Text = Global.Translated(ctrl.Name);

			if( _headerButton == null )
			{
				_headerButton = new Button();
				_headerButton.Text = ctrl.Name;
			}			
			_headerButton.Size = new Size(_headerButton.Width, 20);
			_headerButton.Name = ctrl.Name + "Header";
			_headerButton.Click += new EventHandler(_headerButton_Click);
			_headerButton.MouseMove += new MouseEventHandler(_headerButton_MouseMove);
			ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);

			// The header is added first and the content second, which Content relies on when it
			// reads Controls[1].
			base.Controls.Add(_headerButton);
			base.Controls.Add(ctrl);

			Layout += new LayoutEventHandler(PageControl_Layout);
		}

		private void _headerButton_Click(object sender, EventArgs e)
		{
			if( HeaderClicked != null )
				try
				{
					HeaderClicked(this, EventArgs.Empty);
				}
				catch{}
		}

		public event EventHandler HeaderClicked;

		public override string Text
		{
			get
			{
				if( _headerButton == null )
					_headerButton = new Button();
				return _headerButton.Text;
			}
			set
			{
				if( _headerButton == null )
					_headerButton = new Button();
				_headerButton.Text = value;
			}
		}

		public Control Content
		{
			get
			{
				return Controls[1];
			}
		}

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

		/// <summary>
		/// Example: a 200-pixel-high client area with a 20-pixel header puts the content at y 20
		/// with height 180.
		/// </summary>
		private void PageControl_Layout(object sender, LayoutEventArgs e)
		{
			_headerButton.Location = new Point(0,0);
			_headerButton.Size = new Size(ClientSize.Width, _headerButton.Height);

			Content.Location	= new Point(0, _headerButton.Bottom);
			Content.Size		= new Size(ClientSize.Width, ClientSize.Height - _headerButton.Height);
		}

		public int PreferredHeight
		{
			get
			{
				if( Expanded )
					return _headerButton.Height + Content.Height;
				else
					return _headerButton.Height;
			}
		}

		public int HeaderHeight
		{
			get
			{
				return _headerButton.Height;
			}
		}

		private void _headerButton_MouseMove(object sender, MouseEventArgs e)
		{			
			// The child's Left and Top are added so handlers receive positions relative to the
			// panel.
			this.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X + (sender as Control).Left, e.Y + (sender as Control).Top, e.Delta));
		}

		private void ctrl_MouseMove(object sender, MouseEventArgs e)
		{
			this.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X + (sender as Control).Left, e.Y + (sender as Control).Top, e.Delta));
		}
	}
}
