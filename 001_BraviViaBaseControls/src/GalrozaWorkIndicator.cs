/*
 * Animated busy indicator. While the control is visible, a WinForms timer advances a step counter
 * that wraps at the renderer's StepsPerLoop, and each paint passes that step to the renderer.
 * Showing the control starts the timer and hiding it disposes the timer. With AutoSize on, bounds
 * changes and renderer resets adjust the size from the renderer's original size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
public class GalrozaWorkIndicator : PclePanel, IAutoSize
{
	public GalrozaWorkIndicator() : base()
	{
		m_bAutoSize = false;
		SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, false);
		Size = new System.Drawing.Size(150, 16);
	}

	bool m_bAutoSize;
	[System.ComponentModel.DefaultValue(false)]
	public bool AutoSize
	{
		get { return m_bAutoSize; }
		set
		{
			m_bAutoSize = value;
			ResetRenderer();
		}
	}

	public AutoSizeHelper AutoSizeHelper
	{
		get { return new AutoSizeHelper(Renderer.OriginalSize, true, true); }
	}

	public override System.Type RendererType
	{
		get { return typeof(BraviVia.BaseControls.Themes.IWorkIndicatorRenderer); }
	}

	public override void ResetRenderer()
	{
		base.ResetRenderer();
		if (m_bAutoSize)
			this.AutoSizeHelper.AdjustSize(this);
	}

	System.Windows.Forms.Timer m_Timer;
	public void Start()
	{
		// Repeated Start calls keep the existing timer, so the animation speed does not stack.
		if(m_Timer == null)
		{
			m_Timer = new System.Windows.Forms.Timer();
			// Spreads one loop over its steps using integer division; for example, AnimationTime
			// 1000 and 20 steps give a 50 ms interval.
			m_Timer.Interval = Renderer.AnimationTime / Renderer.StepsPerLoop;
			m_Timer.Tick += new System.EventHandler(OnTimer_Tick);
			m_Timer.Enabled = true;
		}
	}

	public void Stop()
	{
		if(m_Timer != null)
		{
			m_Timer.Dispose();
			m_Timer = null;
		}
	}

	protected override void OnVisibleChanged(System.EventArgs e)
	{
		base.OnVisibleChanged(e);
		if (Visible)
			Start();
		else
			Stop();
	}

	int m_nPos;
	protected override void OnPaint(PaintEventArgs e)
	{
		Renderer.Draw(e, ClientRectangle, State, Opacity, m_nPos);
	}

	protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
	{
		if (m_bAutoSize)
			this.AutoSizeHelper.AdjustSize(ref width, ref height);
		base.SetBoundsCore(x, y, width, height, specified);
	}

	protected override IRenderer OnCreateDefaultRenderer()
	{
		return new WorkIndicatorRenderer();
	}

	protected IWorkIndicatorRenderer Renderer
	{
		get
		{
			// Creates the default renderer on first use, so Start and painting work before a
			// renderer has been assigned.
			if(base.Renderer == null)
				InitializeDefaultRenderer();
			return (IWorkIndicatorRenderer) base.Renderer;
		}
	}

	void OnTimer_Tick(object sender, System.EventArgs e)
	{
		IWorkIndicatorRenderer renderer = Renderer;
		// Wraps to 0 after the last step; with 12 steps, 11 becomes 0.
		m_nPos = (m_nPos + 1) % renderer.StepsPerLoop;
		Invalidate();
	}
}
} // BraviVia.BaseControls
