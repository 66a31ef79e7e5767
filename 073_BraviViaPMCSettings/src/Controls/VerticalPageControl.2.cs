using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// panel stacking <see cref="PageControl"/>s vertically, with one of them expanded.
	/// </summary>
	public class VerticalPageControl : Panel
	{
		PageControl	_expandedControl					= null;
		bool		_autoDragExpand						= true;
		private System.ComponentModel.Container components = null;

		private int minExpandedHeight = 230;
		private Control lastControl = null;

		public VerticalPageControl()
		{
			InitializeComponent();
			this.BorderStyle = BorderStyle.FixedSingle;
			this.AutoScroll = true;
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.VerticalPageControl_DragOver);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region events
		public event EventHandler Expanded;
		#endregion

		#region R/W properties
		/// <summary>
		/// flag to enable dragging expanding <see cref="PageControl"/>
		/// </summary>
		public bool AutoDragExpand
		{
			get{ return _autoDragExpand; }
			set{ _autoDragExpand = value; }
		}
		#endregion

		#region read-only properties
		/// <summary>
		/// get the expanded <see cref="PageControl"/>
		/// </summary>
		public PageControl ExpandedPage
		{
			get{ return _expandedControl; }
		}
		#endregion

		#region methods
		/// <summary>
		/// add a page control for the specified control
		/// </summary>
		/// <param name="ctrl"></param>
		public void AddPageControl( Control ctrl )
		{
			PageControl	page	= ctrl as PageControl;	
			if( page == null )
				page = new PageControl( ctrl );
			page.HeaderClicked += new EventHandler(pageControl_HeaderClicked);
			// The first page added becomes the expanded one, so the layout always has a page to
			// size.
			if( _expandedControl == null )
			{
				_expandedControl = page;
				page.Expanded = true;
			}
			this.Controls.Add( page );
			page.MouseMove += new MouseEventHandler(pageControl_MouseMove);
			Refresh();
		}

		/// <summary>
		/// remove the page control holding the specifed child control or the <see cref="PageControl"/> itself.
		/// </summary>
		/// <param name="page"></param>
		public void RemovePageControl( Control page )
		{
			Control prevPage=null;
			foreach( Control c	in this.Controls )
			{
				if( c is PageControl )
				{
					// This matches either the page itself or the page wrapping the given content.
					if( c == page || ((PageControl)c).Content == page )
					{
						if( c == _expandedControl )
						{
							if( prevPage == null )
							{
								foreach( Control cc	in this.Controls )
								{
									if( cc is PageControl && cc != c )
									{
										prevPage = cc;
										break;
									}
								}
							}
							// The replacement page is expanded before this one is removed: the one
							// before it, or the first other page if this was first. It is null
							// when no page is left.
							Expand( prevPage as PageControl);
						}
						this.Controls.Remove( c );
						((PageControl)c).HeaderClicked			-= new EventHandler(pageControl_HeaderClicked);
						c.MouseMove								-= new MouseEventHandler(pageControl_MouseMove);
					}
					prevPage = c;
				}
			}
		}

		/// <summary>
		/// expand the specified <see cref="PageControl"/>
		/// </summary>
		/// <param name="pageControl"></param>
		public void Expand( PageControl pageControl )
		{
			// This does nothing when the page is already expanded, so Expanded fires only on a
			// real change. Exceptions from handlers are swallowed.
			if( pageControl != _expandedControl )
			{
				if( _expandedControl != null )
					_expandedControl.Expanded = false;
				_expandedControl				= pageControl;
				if( _expandedControl != null )
					_expandedControl.Expanded	= true;
				
				this.PerformLayout();
				if( Expanded != null )
				{
					try
					{
						//this is LayoutTransaction failure safe
						Expanded( this, EventArgs.Empty ) ;
					}
					catch{}
				}
			}
		}

		/// <summary>
		/// sort the pages
		/// </summary>
		public void Sort()
		{
			this.SuspendLayout();
			for( int i=0;i<Controls.Count-1;i++ )
			{
				Control	c1 = Controls[i];
				Control	c2 = Controls[i+1];
				int		n = c1.Name.CompareTo( c2.Name );
				if( n > 0 )
				{
					Controls.RemoveAt( i );
					Controls.Add( c1 );
					// The out-of-order control is moved to the end and the scan restarts at 0,
					// e.g. C,A,B gives A,B,C. The order comes from culture-sensitive Name
					// comparison.
					i = -1 ;
				}
			}
			this.ResumeLayout(true);
		}
		#endregion

		#region private members
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			ArrangeControls();
			base.OnLayout (levent);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			ArrangeControls();
			base.OnSizeChanged (e);
		}

		private void ArrangeControls()
		{
			if( Controls.Count == 0 || _expandedControl == null )
				return;
			// The expanded page gets the client height minus one header per other page, e.g. 500 -
			// (4-1)*25 = 425. It never goes below 230; beyond that the panel scrolls. This
			// assumes every header has the expanded page's height.
			int		expandedHeight = ClientSize.Height - (Controls.Count-1)*_expandedControl.HeaderHeight;
			if( expandedHeight < minExpandedHeight )
				expandedHeight = minExpandedHeight;
			// Scroll back to the origin first, so each page is placed from top 0 rather than from
			// the scrolled offset.
			if( this.AutoScrollPosition != Point.Empty )
				this.AutoScrollPosition = Point.Empty;
			int	top = 0;
			// Every child must be a PageControl, or this cast throws.
			foreach( PageControl	page in this.Controls )
			{
				page.Location	= new Point( 0, top );
				int	height = 0;
				if( page == this.ExpandedPage )
					height		= expandedHeight;
				else
					height		= page.HeaderHeight;
				page.Size		= new Size( ClientSize.Width, height );
				top				+= height;
			}
			// When the stacked height exceeds the client area, this brings the expanded page back
			// into view after the scroll reset.
			this.ScrollControlIntoView( ExpandedPage );
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// base.OnPaint is not called, so this panel raises no Paint event. It only flushes
			// pending repaints of the pages.
			foreach( PageControl	page in this.Controls )
				page.Update();
		}

		private void pageControl_HeaderClicked(object sender, EventArgs e)
		{
			Expand( sender as PageControl ) ;
		}

		private void VerticalPageControl_DragOver(object sender, DragEventArgs e)
		{
			Point pt = this.PointToClient( new Point( e.X, e.Y));
			Control	c = GetChildAtPoint( pt );
			if( c != null )
			{
				// A page is expanded only when the drag pointer reaches a different child, not on
				// every DragOver over the same one.
				if( lastControl != c )
				{
					lastControl = c;
					if( this.AutoDragExpand )
						Expand( c as PageControl );
				}
				e.Effect = DragDropEffects.Move;
			}
			else
				e.Effect = DragDropEffects.None;
		}

		private void pageControl_MouseMove(object sender, MouseEventArgs e)
		{
			// Child coordinates are shifted by the child's Left/Top, so listeners get coordinates
			// in this panel's client space.
			this.OnMouseMove( new MouseEventArgs( e.Button, e.Clicks, 
				e.X + (sender as Control).Left, e.Y + (sender as Control).Top, e.Delta ) );
		}
		#endregion
	}
}
