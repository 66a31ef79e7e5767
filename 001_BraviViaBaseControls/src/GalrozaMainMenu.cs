using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BraviVia.Misc.Windows;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Custom main menu class with appearance support
	/// </summary>
	/// <remarks>
	/// GalrozaMenuHelper is used to implement all menu behavior. This class is a wrapper 
	/// for MainMenu.
	/// </remarks>
	public class GalrozaMainMenu : MainMenu
	{
		/// <summary>
		/// Each menu owns one helper. The helper carries the colours, opacity, image and owner draw
		/// settings and does all the painting.
		/// </summary>
		private GalrozaMenuHelper m_Helper = new GalrozaMenuHelper();

		/// <summary>
		/// Constructor
		/// </summary>
		public GalrozaMainMenu()
		{
			// The helper walks this menu's items when owner draw is applied, so it must point back
			// here before OwnerDraw is set.
			m_Helper.Menu = this;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public GalrozaMainMenu(MenuItem[] items)
		: base (items)
		{
			m_Helper.Menu = this;
		}


		/// <summary>
		/// Current theme name
		/// </summary>
		public string ThemeItemID
		{
			get {return m_Helper.ThemeItemID;}
			set	{m_Helper.ThemeItemID = value;}
		}

		/// <summary>
		/// Current text appearance
		/// </summary>
		public VisualStyle VisualStyle
		{
			get {return m_Helper.VisualStyle;}
			set {m_Helper.VisualStyle = value;}
		}

		/// <summary>
		/// Flag to enable owner draw for the menu. Needs to be set after all menu items are added.
		/// </summary>
		public bool OwnerDraw
		{
			get {return m_Helper.OwnerDraw;}
			set 
			{
				// The helper hooks only the items present when this runs. Items added later are
				// not owner drawn until OwnerDraw is set again.
				if ( MenuItems.Count == 0)
				{
					throw new Exception("OwnerDraw has to be set after all menu items have been added.");
				}

				m_Helper.OwnerDraw = value;
			}			
		}		 

		/// <summary>
		/// Opacity of the menu
		/// </summary>
		public double Opacity
		{
			get {return m_Helper.Opacity;}
			set {m_Helper.Opacity = value;}
		}

		/// <summary>
		/// Flag to enable display of menu item images.
		/// </summary>
		public bool ShowImages
		{
			get {return m_Helper.ShowImages;}
			set {m_Helper.ShowImages = value;}
		}

		/// <summary>
		/// Expose hidden function
		/// </summary>
		public bool CallProcessCmdKey(ref Message msg, Keys keyData)
		{
			// ProcessCmdKey is protected on Menu. This lets a host pass keystrokes on so menu
			// shortcuts still fire.
			return this.ProcessCmdKey(ref msg, keyData);
		}
	}
}
