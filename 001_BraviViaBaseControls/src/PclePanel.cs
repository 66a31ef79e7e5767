/*
 * Panel that paints itself through a renderer looked up in the global theme by renderer type and
 * theme item ID. At construction it subscribes to theme changes and installs the theme's Default
 * renderer, creating and registering a solid gray one if the theme has none. ThemeItemID changes
 * and matching theme change events reload the renderer from the theme. Subclasses pick the
 * renderer interface and the fallback by overriding RendererType and OnCreateDefaultRenderer.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BraviVia.BaseControls;
using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.Themes.DesignerSupport;
using BraviVia.Misc.App;
using BraviVia.Misc.Windows;
using BraviVia.Misc.Windows.Forms;

#endregion

namespace BraviVia.BaseControls
{
	public class PclePanel : Panel, IPcleControl, IRendererClient, IMouseMessageFilterControl
	{
		public PclePanel()
		{
			// The static theme keeps a reference to this panel through the handler until the
			// handler is removed in Dispose.
			Theme.GlobalInstance.ThemeChanged += new ThemeChangedHandler(OnThemeChanged);

			// User painting with double buffering; Opaque is cleared and the back color made
			// transparent, so the parent shows through wherever the renderer does not paint.
			SetStyle(ControlStyles.UserPaint |
					 ControlStyles.ResizeRedraw |
					 ControlStyles.SupportsTransparentBackColor |
					 ControlStyles.AllPaintingInWmPaint |
					 ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, false);
			BackColor = Color.Transparent;

			// This runs from the base constructor, so subclass overrides of RendererType and
			// OnCreateDefaultRenderer must not rely on fields set in the subclass constructor.
			InitializeDefaultRenderer();
		}

		[Category("Elreno")]
		public string ControlID
		{
			get {return control_id;}
			set {control_id = value;}
		}

		[Category("Elreno")]
		public virtual double Opacity
		{
			// Passed to the renderer on every paint.
			get {return m_Opacity;}
			set
			{
				m_Opacity = value;
				Invalidate();
			}
		}

		[Category("Elreno")]
		[DefaultValue(1.0)]
		public double OpacityForeground
		{
			get {return m_OpacityForeground;}
			set
			{
				m_OpacityForeground = value;
				Invalidate();
			}
		}

		[Category("Appearance"), Description("The Panel's theme item."), DefaultValue("Default")]
		[Editor(typeof(ThemeItemIDEditor),typeof(UITypeEditor))]
		public virtual String ThemeItemID
		{
			get {return m_ThemeItemID;}
			set
			{
				m_ThemeItemID = value;
				ResetRenderer();
			}
		}

		public virtual Type RendererType
		{
			get {return typeof(IPanelRenderer);}
		}

		public virtual void ResetRenderer()
		{
			// A null ThemeItemID keeps the current renderer. Otherwise the theme's result replaces
			// it even when null, and OnPaint then falls back to ordinary Panel painting.
			if(ThemeItemID != null)
			{
				m_Renderer = (IRenderer)Theme.GlobalInstance.GetObject(RendererType, m_ThemeItemID);
				Invalidate();
			}
		}

		[Category("Elreno"), DefaultValue(true)]
		public bool ClientToNonClientRedirection
		{
			get {return m_bClientToNonClientRedirection;}
			set {m_bClientToNonClientRedirection = value;}
		}

		[Category("Elreno"), DefaultValue(true)]
		public bool MouseWheelRedirection
		{
			get {return m_bMouseWheelRedirection;}
			set {m_bMouseWheelRedirection = value;}
		}

		public virtual ControlState State
		{
			get
			{
				// OnPaint passes this state to the renderer.
				return ControlsHelper.GetState(this);
			}
		}

		public bool Selectable
		{
			get {return GetStyle(ControlStyles.Selectable);}
			set {SetStyle(ControlStyles.Selectable, value);}
		}

		public IRenderer Renderer
		{
			get {return m_Renderer;}
			set
			{
				// Unlike ResetRenderer, direct assignment rejects null.
				if(value == null)
					throw(new ArgumentNullException());
				m_Renderer = value;
				Invalidate();
			}
		}

		// Overrides
		protected override void Dispose(bool disposing)
		{
			// A new delegate for the same method and target removes the one added in the
			// constructor, because delegates compare by method and target.
			if(disposing)
				Theme.GlobalInstance.ThemeChanged -= new ThemeChangedHandler(OnThemeChanged);
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The renderer is cast to IPanelRenderer, so any renderer stored here must implement
			// it.
			if(m_Renderer != null)
			{
				((IPanelRenderer)m_Renderer).Draw(e, ClientRectangle, State, Opacity);
			}
			else
			{
				base.OnPaint (e);
			}
		}

		protected virtual IRenderer OnCreateDefaultRenderer()
		{
			PanelRenderer rendererPanel = new PanelRenderer();
			rendererPanel.Style = AreaRendererStyle.SolidColor;
			rendererPanel.SetColor(ControlState.Normal, Color.FromArgb(202, 202, 204));
			return rendererPanel;
		}

		// Implementation

		// Default renderer
		protected virtual void InitializeDefaultRenderer()
		{
			// The fallback is shared: the first panel of a renderer type that finds none creates
			// one and stores it in the theme under Default, and later panels of that type receive
			// the same object.
			string strThemeItemID = "Default";
			ITheme theme = Theme.GlobalInstance;
			Type rendererType = RendererType;
			m_Renderer = (IRenderer)theme.GetObject(rendererType, strThemeItemID);
			if(m_Renderer == null)
			{
				m_Renderer = OnCreateDefaultRenderer();
				theme.SetObject(rendererType, strThemeItemID, m_Renderer);
			}
		}

		// Control data
		private IRenderer m_Renderer = null;

		// Theme
		private void OnThemeChanged(object sender, ThemeChangedEventArgs e)
		{
			// Check
			if(e.Type != null && e.Type != RendererType)
				return;

			// Update
			ResetRenderer();

			// Determine color and brush defaults
			if(m_Renderer == null && ThemeItemID != null)
				InitializeDefaultRenderer();
		}


		// data
		private string control_id = string.Empty;
		private double m_OpacityForeground = 1;
		private double m_Opacity = 1;
		/// <summary>
		/// Starts as Default, the same item InitializeDefaultRenderer loads.
		/// </summary>
		private string m_ThemeItemID = "Default";
		private bool m_bClientToNonClientRedirection = true;
		private bool m_bMouseWheelRedirection = true;
	}
}
