/*
 * A context menu that passes its theme, visual style, owner-draw, opacity and image settings to a
 * GalrozaMenuHelper it owns, and has that helper apply owner drawing each time the menu opens.
 */
using System;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	public class GalrozaContextMenu : ContextMenu
	{
		/// <summary>
		/// Created with the menu and pointed back at it in every constructor; each public property
		/// reads or writes through it.
		/// </summary>
		private GalrozaMenuHelper m_Helper = new GalrozaMenuHelper();

		public GalrozaContextMenu() : this(false)
		{
		}
		public GalrozaContextMenu(bool bOwnerDraw)
		{
			m_Helper.Menu = this;
			OwnerDraw = bOwnerDraw;
		}

		/// <summary>
		/// This constructor does not set OwnerDraw, so it keeps whatever the helper starts with.
		/// </summary>
		public GalrozaContextMenu(MenuItem[] items) : base(items)
		{
			m_Helper.Menu = this;
		}

		public string ThemeItemID { get => m_Helper.ThemeItemID;  set => m_Helper.ThemeItemID = value;  }
		public Themes.VisualStyle VisualStyle { get => m_Helper.VisualStyle;  set => m_Helper.VisualStyle = value; }
		public bool OwnerDraw { get => m_Helper.OwnerDraw; set => m_Helper.OwnerDraw = value; }
		public double Opacity { get => m_Helper.Opacity; set => m_Helper.Opacity = value; }
		public bool ShowImages { get => m_Helper.ShowImages; set => m_Helper.ShowImages = value; }

		/// <summary>
		/// Makes the protected ProcessCmdKey callable from outside, so a shortcut key can be routed
		/// through this menu.
		/// </summary>
		public bool CallProcessCmdKey(ref Message msg, Keys keyData)
		{
			return ProcessCmdKey(ref msg, keyData);
		}

		#region Menu handling
		protected override void OnPopup(EventArgs e)
		{
			base.OnPopup(e);
			
			// Runs after base.OnPopup, which raises Popup, so items added by Popup handlers are
			// also covered.
			m_Helper.ApplyOwnerDrawn();
		}
		#endregion
	}

}
