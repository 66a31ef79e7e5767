/*
 * Implements a drop-down button that holds a list of checkable items. Each click builds a fresh
 * context menu from Items and shows it beneath the button. Each entry copies its item's IsChecked
 * into the menu's check mark. Picking an entry flips the IsChecked of the item at the same index
 * and raises CheckedStateChanged. Checked here is a plain flag: it is set to true around the
 * menu's Show call and reset afterwards, and it raises no event of its own.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using BraviVia.BaseControls.Themes;
using System.Drawing.Printing;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// A plain data holder with public mutable fields. ShowMenu reads them again on every click, so
	/// changes show up the next time the menu opens.
	/// </summary>
	public class GalrozaCheckedMenuButtonItem
	{
		public string Text;
		public bool IsChecked;
		public object Tag;

		public GalrozaCheckedMenuButtonItem(string text, bool isChecked, object tag)
		{
			Text      = text;
			IsChecked = isChecked;
			Tag       = tag;
		}
	}

	[DefaultEvent("CheckedStateChanged")]
	public class GalrozaCheckedMenuButton : PcleCheckable
	{
		#region Constructors --------------------------------------------------------

		public GalrozaCheckedMenuButton()
		{
		}

		#endregion

		#region Public properties ----------------------------------------------------

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ArrayList Items
		{
			get
			{
				// Created on first access, so Items never returns null.
				if (m_Items == null)
					m_Items = new ArrayList();

				return m_Items;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Checked
		{
			get 
			{
				return m_bChecked;
			}
			set 
			{
				// Stores the flag only, with no event and no repaint, unlike the checkbox's
				// setter.
				m_bChecked = value;
			}
		}

		public override Type RendererType 
		{ 
			get 
			{ 
				return typeof(ICheckedMenuButtonRenderer); 
			}
		}

		#endregion

		#region Public events --------------------------------------------------------

		public event EventHandler CheckedStateChanged;

		#endregion

		#region Public methods -------------------------------------------------------

		protected virtual void OnCheckedStateChanged(EventArgs e)
		{
            if (CheckedStateChanged != null)
                CheckedStateChanged(this, e);
		}

		#endregion

		#region Private methods -------------------------------------------------------

		protected override void HandleClickEvent()
		{
			if (Renderer == null)
				InitializeDefaultRenderer();

			ShowMenu();
		}

		protected virtual void ShowMenu()
		{
			// Checked stays true from here until Show returns, and is then cleared.
			Checked = true;

			GalrozaContextMenu contextMenu = new GalrozaContextMenu();
			contextMenu.ShowImages        = true;

			// Entries are added in Items order, so a menu item's Index equals its item's position
			// in Items.
			foreach (GalrozaCheckedMenuButtonItem item in Items)
			{
				GalrozaMenuItem menuItem = new GalrozaMenuItem(item.Text);
				menuItem.Checked      = item.IsChecked;
				menuItem.Click       += new EventHandler(OnMenuItemClick);
				contextMenu.MenuItems.Add(menuItem);
			}

			// Point(0, Height) is the button's bottom-left corner in its own client coordinates,
			// so the menu opens directly below it.
			contextMenu.Show(this, new Point(0, Height));
			Checked = false;
		}

		private void OnMenuItemClick(object sender, EventArgs e)
		{
			MenuItem menuItem = (MenuItem) sender;

			// toggle the Checked state
			GalrozaCheckedMenuButtonItem item = (GalrozaCheckedMenuButtonItem) Items[menuItem.Index];
			item.IsChecked = !item.IsChecked;

			// This is raised once per chosen entry, after the toggle, so handlers can read the
			// updated IsChecked values from Items.
			OnCheckedStateChanged(EventArgs.Empty);
		}

		/// <summary>
		/// An empty override that does not call base, so key-ups never reach the base handling.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs kevent)
		{
		}

		protected override IButtonRenderer OnCreateDefaultRenderer()
		{
			CheckedMenuButtonRenderer renderer = new CheckedMenuButtonRenderer();

			// Set up renderer images.
			renderer.Image          = ControlsHelper.LoadBitmap(@"CheckedMenuButtonNormal.png");
			renderer.ImageMouseOver = ControlsHelper.LoadBitmap(@"CheckedMenuButtonMouseOver.png");
			renderer.ImageDown      = ControlsHelper.LoadBitmap(@"CheckedMenuButtonDown.png");
			renderer.ImageDisabled  = ControlsHelper.LoadBitmap(@"CheckedMenuButtonDisabled.png");

			renderer.ImageChecked          = ControlsHelper.LoadBitmap(@"CheckedMenuButtonChecked.png");
			renderer.ImageCheckedMouseOver = ControlsHelper.LoadBitmap(@"CheckedMenuButtonCheckedOver.png");

			// Set up text properties.
			renderer.Text.Color = Color.Black;
			// These Margins are left 14, right 48, top 8 and bottom 8, and they set the text area
			// inside the button.
			renderer.Margins    = new Margins(14, 48, 8, 8);

			AreaRenderer focus = renderer.Focus;
			focus.Style                = AreaRendererStyle.Rectangle;
			focus.Color                = Color.Empty;
			focus.ShapeBorder.Color    = Color.Black;
			focus.ShapeBorder.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			// These Margins are left 7, right 26, top 3 and bottom 5, and they set the dotted
			// focus rectangle's insets.
			focus.Margins              = new Margins(7, 26, 3, 5);

			return renderer;
		}

		#endregion

		#region Member Fields ----------------------------------------------------------

		private ArrayList m_Items = null;
		private bool m_bChecked;

		#endregion
	}
}
