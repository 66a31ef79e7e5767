/*
 * Builds a panel-based label whose text layout lives in one StringFormat, m_Format. The alignment,
 * trimming, mnemonic and wrapping properties all read and write that object, and OnPaint passes it
 * with the text to the ILabelRenderer. PreferredSize measures the text with the same format and
 * pads it by the renderer's margins and border. OnTextChanged applies that size when AutoSize is
 * on, and setting AutoSize runs the same path by raising OnTextChanged. DrawDisabled forces the
 * disabled look whatever the control's real state is.
 */
using System;
using System.ComponentModel;
using BraviVia.Misc.Drawing;
using System.Drawing;
using System.Drawing.Printing;
using BraviVia.BaseControls.Themes;
using System.Windows.Forms;

namespace BraviVia.BaseControls
{
	public class GalrozaLabelBase : PclePanel
  {
    protected StringFormat m_Format;
    protected bool m_bAutoSize = false;
    protected bool m_bDrawDisabled = false;
    
    public GalrozaLabelBase()
      : base()
    {
      // NoWrap makes a new label single-line; MultiLine clears or sets this same flag.
      m_Format = new StringFormat(StringFormatFlags.NoWrap);
      this.TextAlign = ContentAlignment.MiddleLeft;
      // A label takes no focus by default; Selectable can turn this style back on.
      SetStyle(ControlStyles.Selectable, false);
    }

    [DefaultValue(false)]
    public bool AutoSize
    {
      get { return m_bAutoSize; }
      set
      {
        m_bAutoSize = value;
        // Raising OnTextChanged reuses its resize-and-repaint path, so switching AutoSize on
        // resizes the label at once.
        OnTextChanged(EventArgs.Empty);
      }
    }

    public ContentAlignment TextAlign
    {
      get { return AlignConverter.GetContentAlignment(m_Format.Alignment, m_Format.LineAlignment); }
      set
      {
        m_Format.Alignment = AlignConverter.GetHorizontalStringAlignment(value);
        m_Format.LineAlignment = AlignConverter.GetVerticalStringAlignment(value);
      }
    }

    public StringTrimming Trimming
    {
      get { return m_Format.Trimming; }
      set
      {
        m_Format.Trimming = value;
      }
    }

    public bool UseMnemonic
    {
      get { return m_Format.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show; }
      set
      {
        if(value)
          m_Format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
        else
          m_Format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
        this.Invalidate();
      }
    }
    
    public bool Selectable
    {
      get { return GetStyle(ControlStyles.Selectable); }
      set { SetStyle(ControlStyles.Selectable, value); }
    }

    [DefaultValue(false)]
    public bool DrawDisabled
    {
      get { return m_bDrawDisabled; }
      set
      {
        m_bDrawDisabled = value;
      }
    }

    public bool MultiLine
    {
      get
      {
        // The label counts as multi-line when the NoWrap bit is absent from the format flags.
        return (m_Format.FormatFlags & StringFormatFlags.NoWrap) == 0;
      }
      set
      {
        if (value)
          m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
        else
          m_Format.FormatFlags |= StringFormatFlags.NoWrap;
      }
    }

    /// <summary>
    /// Returns the preferred height of the control based on its width
    /// and the content with the renderers border width and margin size
    /// taken into account
    /// </summary>
    /// <returns>The preferred height of the control</returns>
    public virtual int PreferredHeight
    {
      get { return PreferredSize.Height; }
    }

    /// <summary>
    /// Returns the preferred width of the control based on its height
    /// and the content with the renderers border width and margin size
    /// taken into account
    /// </summary>
    /// <returns>The preferred width of the control</returns>
    public virtual int PreferredWidth
    {
      get { return PreferredSize.Width; }
    }

    public virtual Size PreferredSize
    {
      get
      {
        string str = Text;
        // Empty text is measured as "X", so an empty label still gets the height of one line
        // instead of zero.
        if (str == String.Empty)
          str = "X";
        Size size;
        using (Graphics g = CreateGraphics())
          size = g.MeasureString(str, this.Font, PointF.Empty, m_Format).ToSize();
        // The size grows only when the renderer has a non-empty margin/border: first inflated by
        // 1,1, then by MarginsBorder itself.
        if (!DrawingHelper.IsEmpty(LabelRenderer.MarginsBorder))
        {
          size = DrawingHelper.Inflate(size, 1,1);
          size = DrawingHelper.Inflate(size, LabelRenderer.MarginsBorder);
        }
        return size;
      }
    }

    public override Type RendererType
    {
      get { return typeof(ILabelRenderer); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // With DrawDisabled set, the renderer always gets the Disabled state, even when the control
      // is enabled.
      ControlState st = m_bDrawDisabled ? ControlState.Disabled : ControlsHelper.GetState(this);
      LabelRenderer.Draw(e, this.ClientRectangle, st, Opacity, Text, m_Format);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      // With AutoSize on, each text change resizes the control to the measured PreferredSize
      // before the repaint is requested.
      if (AutoSize)
        Size = PreferredSize;

      base.Invalidate();
    }

    protected ILabelRenderer LabelRenderer
    {
      // OnCreateDefaultRenderer supplies a LabelRenderer; a renderer that does not implement
      // ILabelRenderer makes this cast throw.
      get { return (ILabelRenderer)Renderer; }
    }
    
    protected override IRenderer OnCreateDefaultRenderer()
    {
      return new LabelRenderer();
    }
  }
}
