/*
 * Stacks Category controls vertically inside an inner content control, and scrolls that control
 * with a vertical scrollbar when their total height is taller than the view. Add and Remove keep
 * the private category list and the content control's children in step. Each public method ends
 * with ResumeLayout(true), so both layout handlers run again. CategoryView_Layout sizes the
 * content control and shows or hides the scrollbar. panelContent_Layout places each category below
 * the previous one with a fixed gap, and scrolling moves the content control up by the scrollbar
 * value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Collections;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	public class CategoryView : Panel
	{
		#region Controls
		private System.Windows.Forms.Control panelContent;
		private System.Windows.Forms.ScrollBar scrollBar;
		private System.ComponentModel.Container components = null;

		#endregion
		//--------------------------------------------------------------------------------------------
		#region Constructor/Destructor
		public CategoryView()
		{
			_categories = new ArrayList();
			InitializeComponent();
		}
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
		private void InitializeComponent()
		{
			this.panelContent = new System.Windows.Forms.Control();
			this.scrollBar = new System.Windows.Forms.VScrollBar();
			this.SuspendLayout();
			// 
			// scrollBar
			// 
			this.scrollBar.ValueChanged += new System.EventHandler(this.scrollBar_ValueChanged);
			// 
			// panelContent
			// 
			this.panelContent.Size = new System.Drawing.Size(10, 10);
			this.panelContent.Layout += new System.Windows.Forms.LayoutEventHandler(this.panelContent_Layout);
			// 
			// CategoryView
			// 
			this.Controls.Add(this.scrollBar);
			this.Controls.Add(this.panelContent);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "CategoryView";
			this.Text = "CategoryView";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CategoryView_Layout);
			this.ResumeLayout(false);
		}
		#endregion
		//--------------------------------------------------------------------------------------------
		#region Properties
		private ArrayList Categories
		{
			get
			{
				return _categories;
			}
		}

		#endregion
		//--------------------------------------------------------------------------------------------
		#region Methods
		public void Add(Category category)
		{
			// Contains uses equality, so adding a category that is already listed only re-runs
			// layout.
			if (!Categories.Contains(category))
			{
				Categories.Add(category);
				panelContent.Controls.Add(category);
			}
			ResumeLayout(true);
		}
		public void Remove(Category category)
		{
			if (Categories.Contains(category))
			{
				Categories.Remove(category);
				panelContent.Controls.Remove(category);
			}
			ResumeLayout(true);
		}
		public void RemoveAll()
		{
			SuspendLayout();
			// Both collections are cleared together, so the list used for height and placement
			// never names a control that has left the content control.
			Categories.Clear();
			panelContent.Controls.Clear();
			ResumeLayout(true);
		}
		public void Expand(Category category)
		{
			category.Expanded = true;
			// Re-runs layout so positions are recomputed from the categories' current heights.
			ResumeLayout(true);
		}
		public void Collapse(Category category)
		{
			category.Expanded = false;
			ResumeLayout(true);
		}
		public void ExpandAll()
		{
			foreach (Category category in Categories)
				Expand(category);
			ResumeLayout(true);
		}
		public void CollapseAll()
		{
			foreach (Category category in Categories)
				Collapse(category);
			ResumeLayout(true);
		}
		#endregion
		//--------------------------------------------------------------------------------------------
		#region Internal
		private void CategoryView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int contentHeight = GetContentHeight();
			int scrollBarWidth = 0;
			// Example: categories 50, 30 and 20 high give a content height of 50+10+30+10+20 =
			// 120. In a view 100 pixels high, the scrollbar then appears with Maximum 120-100+10 =
			// 30.
			if (contentHeight > ClientSize.Height)
			{
				scrollBarWidth = scrollBar.Width;
				scrollBar.Visible = true;
				scrollBar.Location = new Point(ClientSize.Width - scrollBar.Width, 0);
				scrollBar.Size = new Size(scrollBar.Width, ClientSize.Height);
				scrollBar.Maximum = contentHeight - ClientSize.Height + Gap;
				// If the content was scrolled further than the new Maximum allows, it is pulled
				// back. For example, Top at -40 with Maximum 30 becomes -30.
				if (scrollBar.Maximum < -panelContent.Top)
					panelContent.Location = new Point(0, -scrollBar.Maximum);
			}
			else
			{
				scrollBar.Visible = false;
				// Content that fits the view is reset to the top, since no scrollbar remains to
				// move it.
				panelContent.Location = new Point(0, 0);
			}
			panelContent.Size = new Size(ClientSize.Width - scrollBarWidth, contentHeight);
		}

		private void panelContent_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int contentHeight = GetContentHeight();
			// The width kept free for the scrollbar uses the same test as CategoryView_Layout, so
			// both handlers agree on the content width.
			int scrollBarWidth = contentHeight > ClientSize.Height ? scrollBar.Width : 0;
			panelContent.Size = new Size(ClientSize.Width - scrollBarWidth, contentHeight);
			int curOfs = 0, gap = 0;
			foreach (Category category in Categories)
			{
				// The gap is added before every category but the first. With heights 50, 30 and
				// 20, the tops are 0, 60 and 100.
				curOfs += gap;
				gap = Gap;
				category.Size = new Size(panelContent.Width, category.Height);
				// Each category is stretched to the content width and laid out again before it is
				// positioned.
				category.ResumeLayout(true);
				category.Location = new Point(0, curOfs);
				curOfs += category.Height;
			}
		}

		private int GetContentHeight()
		{
			// Uses the same gap rule as panelContent_Layout, so the total equals the bottom of the
			// last category.
			int height = 0, gap = 0;
			foreach (Category category in Categories)
			{
				height += gap;
				gap = Gap;
				height += category.Height;
			}
			return height;
		}

		private void scrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// The negative offset shifts the content upward. A value of 30 shows the content from
			// its 30th pixel row.
			panelContent.Location = new Point(0, -scrollBar.Value);
		}

		#endregion

		private const int Gap = 10;
		private ArrayList _categories;
	}
}
