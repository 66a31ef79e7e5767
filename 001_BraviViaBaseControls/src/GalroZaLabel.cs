/*
 * Gives the label opt-in tooltips. AutoTip registers or unregisters the control with
 * GalrozaToolTip, and the IToolTipClient members give the tooltip the control's bounds, its text,
 * the renderer's font and the base class's StringFormat. Dispose unregisters the control before
 * the base disposal runs.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing.Design;
using BraviVia.BaseControls.Themes;

namespace BraviVia.BaseControls
{
	public class GalrozaLabel : GalrozaLabelBase, IToolTipClient
	{
    protected override void Dispose(bool disposing)
    {
      GalrozaToolTip.Unadvise(this);
      base.Dispose(disposing);
    }

    [DefaultValue(false)]
    public bool AutoTip
    {
      get { return GalrozaToolTip.IsAdvised(this); }
      set
      {
        if(value)
          GalrozaToolTip.Advise(this);
        else
          GalrozaToolTip.Unadvise(this);
      }
    }

    #region IToolTipClient Members

    public Rectangle TT_Rect
    {
      get { return Bounds; }
    }

    public string TT_Text
    {
      get { return Text; }
    }

    public Font TT_Font
    {
      get { return ((TextRendererBase)Renderer).Font; }
    }

    public StringFormat TT_Format
    {
      get { return m_Format; }
    }

    #endregion
  }
}
