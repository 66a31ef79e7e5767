using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using BraviVia.Misc.Windows;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Implementation of menu paint code called by GalrozaMenuStrip and
	/// GalrozaMainMenu.
	/// </summary>
	internal class GalrozaMenuHelper
	{
		/// <summary>
		/// Starts from system menu colours and font, then replaces them with the theme's style when
		/// the theme supplies one for ThemeItemID.
		/// </summary>
		public GalrozaMenuHelper()
		{
			// construct shared properties
			m_VisualStyle = new VisualStyle();
			m_VisualStyle.BackColor = SystemColors.Menu;
			m_VisualStyle.BackColorHotTrack	= SystemColors.Highlight;
			m_VisualStyle.BackColorSelected	= SystemColors.Highlight;
			m_VisualStyle.ForeColor = SystemColors.MenuText;
			m_VisualStyle.ForeColorDisabled	= SystemColors.GrayText;
			m_VisualStyle.ForeColorHotTrack	= SystemColors.MenuText;
			m_VisualStyle.ForeColorSelected	= SystemColors.MenuText;
			m_VisualStyle.GridLineColor	= SystemColors.GrayText;

			m_VisualStyle.CellFont = SystemInformation.MenuFont;

			// add handler for theme changed event
			m_ThemeHandler = new WeakThemeHandler(this);
			Theme.GlobalInstance.ThemeChanged += 
				new ThemeChangedHandler(m_ThemeHandler.OnThemeChanged);

			// retrieve theme
			ResetRenderer();
		}

		/// <summary>
		/// The global theme holds this helper only through a weak reference, so the finalizer
		/// can run and remove the subscription.
		/// </summary>
		~GalrozaMenuHelper()
		{
			// remove handler for theme changed event
			if (m_ThemeHandler != null)
			{
				Theme.GlobalInstance.ThemeChanged -= 
					new ThemeChangedHandler(m_ThemeHandler.OnThemeChanged);
			}
		}

		//*********************************************************************
		#region Theme support code
		// -------------------------------------------------------------
		private const int c_ImageTextGap = 5;
		// -------------------------------------------------------------
		private VisualStyle m_VisualStyle;
		private WeakThemeHandler m_ThemeHandler = null;
		private Menu		m_Menu			= null;
		private double		m_Opacity		= 1.0;

		private bool		m_ShowImages	= false;
		private bool		m_OwnerDraw		= false;

		private string		m_ThemeItemID	= "Menu";

		// -------------------------------------------------------------
		/// <summary>
		/// The current theme name set when theming is active
		/// </summary>
		public string ThemeItemID
		{
			get { return m_ThemeItemID; }
			set
			{
				m_ThemeItemID = value;
				// Changing the ID reloads the style at once. Setting it to null keeps the current
				// style.
				ResetRenderer();
			}
		}

		// -------------------------------------------------------------
		private Type RendererType
		{
			get { return typeof(VisualStyle); }
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Resets the renderer using theme or the systemcolors
		/// </summary>
		private void ResetRenderer()
		{
			if (ThemeItemID != null)
			{
				object renderer;
				renderer = Theme.GlobalInstance.GetObject(
					RendererType, 
					ThemeItemID);
				
				// When the theme has no style for this ID, the current colours stay as they are.
				if (renderer != null)
				{
					VisualStyle = (VisualStyle)renderer;
				}
			}
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Event handler for the ThemeChanged event
		/// </summary>
		private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
		{
			// A null type means every themed type changed. Other types are ignored.
			if ((e.Type != null) && (e.Type != RendererType))
			{
				return;
			}

			ResetRenderer();
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Forwards theme changes to the helper without keeping it alive
		/// </summary>
		private sealed class WeakThemeHandler
		{
			private readonly WeakReference m_Target;

			public WeakThemeHandler(GalrozaMenuHelper target)
			{
				m_Target = new WeakReference(target);
			}

			public void OnThemeChanged(object sender, ThemeChangedEventArgs e)
			{
				GalrozaMenuHelper target = m_Target.Target as GalrozaMenuHelper;
				if (target == null)
				{
					Theme.GlobalInstance.ThemeChanged -= 
						new ThemeChangedHandler(OnThemeChanged);
					return;
				}
				target.OnThemeChanged(sender, e);
			}
		}
		#endregion

		//*********************************************************************
		#region Members
		// -------------------------------------------------------------
		/// <summary>
		/// The color set to use for menu paint code. Defaults to systemcolors.
		/// </summary>
		public VisualStyle VisualStyle
		{
			get {return m_VisualStyle;}
			set	{m_VisualStyle = value;}
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Menu to hook up with the helper class
		/// </summary>
		public Menu Menu
		{
			get {return m_Menu;}
			set	{m_Menu = value;}
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Menu opacity, 0 to 1
		/// </summary>
		public double Opacity
		{
			get {return m_Opacity;}
			set	{m_Opacity = value;}
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Flag to enable display of menu item images.
		/// </summary>
		public bool ShowImages
		{
			get {return m_ShowImages;}
			set	{m_ShowImages = value;}
		}	

		// -------------------------------------------------------------
		/// <summary>
		/// Flag to enable owner draw
		/// </summary>
		public bool OwnerDraw
		{
			get {return m_OwnerDraw;}
			set {m_OwnerDraw = value; ApplyOwnerDrawn();}
		}

		/// <summary>
		/// Sets owner draw codes
		/// </summary>
		/// <remarks>
		/// Recursive driver function
		/// </remarks>
		public void ApplyOwnerDrawn()
		{
			if ( m_OwnerDraw)
			{
				// The items are walked recursively, so submenus at any depth are covered too.
				__MakeOwnerDrawn(Menu.MenuItems);
			}
			else
			{
				__ResetOwnerDrawn(Menu.MenuItems);
			}			
		}
		#endregion

		//*********************************************************************
		#region Menu paint code
		// -------------------------------------------------------------
		/// <summary>
		/// Sets owner draw codes
		/// </summary>
		/// <remarks>
		/// Recursive worker function
		/// </remarks>
		private void __MakeOwnerDrawn(Menu.MenuItemCollection items)
		{
			foreach ( MenuItem item in items)
			{
				item.OwnerDraw		= true;

				// Setting OwnerDraw to true twice adds these handlers twice, and each item is then
				// drawn twice.
				item.DrawItem	+= new DrawItemEventHandler(OnMenuDrawItem);
				item.MeasureItem+= new MeasureItemEventHandler(OnMenuMeasureItem);

				if ( item.IsParent)
				{
					__MakeOwnerDrawn(item.MenuItems);
				}
			}
		}

		// -------------------------------------------------------------
		/// <summary>
		/// Resets owner draw codes
		/// </summary>
		/// <remarks>
		/// Recursive worker function
		/// </remarks>
		private void __ResetOwnerDrawn(Menu.MenuItemCollection items)
		{
			foreach ( MenuItem item in items)
			{
				item.OwnerDraw		= false;

				item.DrawItem	-= new DrawItemEventHandler(OnMenuDrawItem);
				item.MeasureItem-= new MeasureItemEventHandler(OnMenuMeasureItem);

				if ( item.IsParent)
				{
					__ResetOwnerDrawn(item.MenuItems);
				}
				
			}
		}

		// -------------------------------------------------------------
		private void OnMenuDrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem item = sender as MenuItem;

			// Only the direct items of a MainMenu count as top bar items. Drop-down items and
			// context menus do not.
			bool isMenu		= m_Menu is MainMenu && item.Parent == m_Menu;
			bool isMenuTail = isMenu && item.Index == m_Menu.MenuItems.Count - 1;

			bool isDisabled	= (e.State & DrawItemState.Disabled)	!= 0;
			bool isHotlight = (e.State & DrawItemState.HotLight)	!= 0;
			bool isSelected	= (e.State & DrawItemState.Selected)	!= 0;
	
			// ------------
			// transparency backdrop fix
			if ( m_Opacity < 1.0)
			{
				IntPtr pPaintDC;
				IntPtr pHwnd;
				int	   windowsStyle;
				
				// The drop-down window is found through the paint DC. The HDC must be released
				// before drawing goes on with Graphics.
				pPaintDC = e.Graphics.GetHdc();
				pHwnd = User32.WindowFromDC( pPaintDC);
			
				// The top bar belongs to the form, so only drop-down windows are made layered.
				if ( ! isMenu && User32.IsWindow( pHwnd) != 0)
				{				
					// Get the current window style
					windowsStyle = User32.GetWindowLong( 
						pHwnd, 
						User32.GWL_EXSTYLE);
				
					// Set window to be a layered window
					User32.SetWindowLong(
						pHwnd, 
						User32.GWL_EXSTYLE, 
						windowsStyle | User32.WS_EX_LAYERED);
	
					// Set the alpha
					User32.SetLayeredWindowAttributes(
						pHwnd,
						0,
						(byte) ( m_Opacity * 255), 
						User32.LWA_ALPHA);
				}

				e.Graphics.ReleaseHdc( pPaintDC);
			}

			// ------------
			// Clear background
			Rectangle clientRectangle = e.Bounds;

			Color backColor = isMenu ? VisualStyle.BackColorAlt : VisualStyle.BackColor;
 
			if ( isDisabled == false)
			{
				if ( isHotlight)
				{
					backColor = VisualStyle.BackColorHotTrack;
				}
				else if ( isSelected)
				{
					backColor = VisualStyle.BackColorSelected;
				}
			}
			
			// With a transparent back colour, whatever is already under the item shows through.
			if ( backColor != Color.Transparent)
			{
				e.Graphics.FillRectangle(
					new SolidBrush( backColor),
					clientRectangle);
			}

			// The last top item also paints the rest of the bar to the form's right edge, with 4
			// extra pixels, so the bar has one colour past the items.
			if ( isMenuTail)
			{
				Form form = m_Menu.GetMainMenu().GetForm();

				if ( form != null)
				{
					Rectangle rect = new Rectangle(
						e.Bounds.Right,
						e.Bounds.Top,
						form.ClientSize.Width - e.Bounds.Right + 4,
						e.Bounds.Height);

					e.Graphics.FillRectangle(
						new SolidBrush(VisualStyle.BackColor),
						rect);
				}
			}
			
			// ------------
			// Another weird hack:
			// If its a menu item indicating a separator, just draw a line
			// and exit rather than side into odd code...
			if ( item.Text == "-" )
			{
				int yM = e.Bounds.Top + e.Bounds.Height / 2;
				e.Graphics.DrawLine
					(new Pen(m_VisualStyle.GridLineColor), 
					e.Bounds.Left, 
					yM, 
					e.Bounds.Right, 
					yM);
				return;
			}			
				
			Rectangle paintRectangle = e.Bounds;

			if ( ShowImages)
			{
				// The image cell is a square with the item's height as its side.
				Rectangle imageRect = new Rectangle(
					paintRectangle.Left,
					paintRectangle.Top,
					paintRectangle.Height,
					paintRectangle.Height);

				Image image = __GetImage(item);
				Size  size;
				
				if ( image != null)
				{
					size = image.Size;
	
					if ( size.Width > imageRect.Width ||
						 size.Height> imageRect.Height)
					{
						// Large images keep their aspect ratio. For example, a 32x16 image in an
						// 18 pixel cell has a ratio of 1.78 and becomes 18x9, centred.
						float ratio = Math.Max(
							(float) size.Width  / imageRect.Width, 
							(float) size.Height / imageRect.Height);
						
						size.Width	= (int) (size.Width  / ratio);
						size.Height = (int) (size.Height / ratio);
					}
	
					e.Graphics.DrawImage(
						image,
						imageRect.Left + (imageRect.Width  - size.Width)/2,
						imageRect.Top  + (imageRect.Height - size.Height)/2,
						size.Width,
						size.Height);
				}

				// Reserve the image space if there is an image
				// or this is a dropdown item (not a top menu item).

				if ( image != null || isMenu == false)
				{
					paintRectangle.Offset(imageRect.Width + c_ImageTextGap, 0);
					paintRectangle.Width -= (imageRect.Width + c_ImageTextGap);
				}
			}

			Color color = m_VisualStyle.ForeColor;

			if ( isDisabled)
			{
				color = m_VisualStyle.ForeColorDisabled;
			}
			else if (isHotlight)
			{
				color = m_VisualStyle.ForeColorHotTrack;
			}
			else if ( isSelected)
			{
				color = m_VisualStyle.ForeColorSelected;
			}

			StringFormat format= new StringFormat();
			format.Alignment	= isMenu ? StringAlignment.Center : StringAlignment.Near;
			format.LineAlignment= StringAlignment.Center;
			// The ampersand mnemonic shows as an underline and is not drawn as a literal
			// character.
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			Rectangle normRect = paintRectangle;
			
			e.Graphics.DrawString(
				item.Text,
				m_VisualStyle.CellFont,
				new SolidBrush(color),
				normRect,
				format);

			if ( item.ShowShortcut && item.Shortcut != 0)
			{
				// The shortcut is drawn right aligned in the same rectangle, on the same line as
				// the text.
				format.Alignment = StringAlignment.Far;

				e.Graphics.DrawString(
					__TranslateShortcut( item.Shortcut),
					m_VisualStyle.CellFont,
					new SolidBrush(color),
					paintRectangle,
					format);
			}

			if ( (e.State & DrawItemState.Focus) != 0 )
			{
				Rectangle rectF = Rectangle.Inflate(e.Bounds, -1, -1);

				ControlPaint.DrawFocusRectangle(
					e.Graphics,
					rectF,
					m_VisualStyle.ForeColor,
					backColor);
			}
		}

		// -------------------------------------------------------------
		private void OnMenuMeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem item = sender as MenuItem;

			bool isMenu	= m_Menu is MainMenu && item.Parent == m_Menu;

			// ------------
			// Hack to paint separator, assuming
			// a "-" text item is a separator indicator
			if ( item.Text == "-" )
			{
				// Separators are 5 pixels tall and never make the drop-down wider.
				e.ItemWidth		= 0;
				e.ItemHeight	= 5;
				return;
			}

			string s = item.Text;

			// Empty text is measured as "X" so the item still gets a text height.
			if (s.Equals(string.Empty))
				s = "X";

			if ( item.ShowShortcut && item.Shortcut != 0)
			{
				// The text and shortcut are measured as one string with no gap. The measured width
				// is the only space between them.
				s += __TranslateShortcut( item.Shortcut);
			}
			
			SizeF size = e.Graphics.MeasureString(
				s,
				m_VisualStyle.CellFont);

			e.ItemWidth		= (int) size.Width;
			e.ItemHeight	= (int) size.Height + 6;

			if ( ShowImages)
			{
				Image image = __GetImage(item);

				// only add area for image if there is an image
				// or this is not a top menu item

				if ( image != null || isMenu == false)
				{
					// This adds a square of the final item height plus the gap, the same space
					// OnMenuDrawItem takes.
					e.ItemWidth += e.ItemHeight + c_ImageTextGap;
				}

			}
		}

		// -------------------------------------------------------------
		private Image __GetImage(MenuItem item)
		{
			// Only GalrozaMenuItem carries an image. Plain MenuItems draw without one.
			GalrozaMenuItem menuItem = item as GalrozaMenuItem;

			if ( menuItem == null)
			{
				return null;
			}
			else
			{
				return menuItem.Image;
			}
		}

		// -------------------------------------------------------------
		private string __TranslateShortcut(Shortcut shortcut)
		{
			string s = shortcut.ToString();

			// For example, CtrlShiftS becomes "Ctrl+Shift+S".
			s = s.Replace(	"Alt",	 "Alt+");
			s = s.Replace(	"Ctrl",	"Ctrl+");
			s = s.Replace(	"Shift","Shift+");

			return s;
		}
		#endregion
	}
}
