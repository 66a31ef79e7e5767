using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.Themes.DesignerSupport;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Themed form: paints its background and frame through an IFormRenderer from the global
	/// theme and follows changes of that theme.
	/// </summary>
	public class PcleForm : Form, IRendererClient
	{
		public PcleForm()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
			Theme.GlobalInstance.ThemeChanged += new ThemeChangedHandler(OnThemeChanged);
			InitializeDefaultRenderer();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				Theme.GlobalInstance.ThemeChanged -= new ThemeChangedHandler(OnThemeChanged);
			base.Dispose(disposing);
		}

		[Category("Appearance"), Description("The form's theme item."), DefaultValue("Default")]
		[Editor(typeof(ThemeItemIDEditor), typeof(UITypeEditor))]
		public virtual string ThemeItemID
		{
			get { return m_ThemeItemID; }
			set
			{
				m_ThemeItemID = value;
				ResetRenderer();
			}
		}

		public virtual Type RendererType
		{
			get { return typeof(IFormRenderer); }
		}

		/// <summary>
		/// Takes the renderer of ThemeItemID from the theme; without one the default stays.
		/// </summary>
		public virtual void ResetRenderer()
		{
			IFormRenderer renderer = Theme.GlobalInstance.GetObject(RendererType, m_ThemeItemID) as IFormRenderer;
			if (renderer != null)
				m_Renderer = renderer;
			else if (m_Renderer == null)
				InitializeDefaultRenderer();
			Invalidate();
		}

		public IFormRenderer Renderer
		{
			get { return m_Renderer; }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			m_Renderer.Draw(e, ClientRectangle, ControlsHelper.GetState(this), 1.0);
		}

		protected virtual IRenderer OnCreateDefaultRenderer()
		{
			FormRenderer renderer = new FormRenderer();
			renderer.Style = AreaRendererStyle.SolidColor;
			renderer.Color = SystemColors.Control;
			return renderer;
		}

		/// <summary>
		/// The "Default" renderer is shared through the theme and made on first use.
		/// </summary>
		protected virtual void InitializeDefaultRenderer()
		{
			ITheme theme = Theme.GlobalInstance;
			m_Renderer = theme.GetObject(RendererType, "Default") as IFormRenderer;
			if (m_Renderer == null)
			{
				m_Renderer = (IFormRenderer)OnCreateDefaultRenderer();
				theme.SetObject(RendererType, "Default", m_Renderer);
			}
		}

		private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
		{
			if (e.Type != null && e.Type != RendererType)
				return;
			ResetRenderer();
		}

		private IFormRenderer m_Renderer;
		private string m_ThemeItemID = "Default";
	}
}
