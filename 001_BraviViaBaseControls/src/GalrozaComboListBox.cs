/*
 * Supplies the drop-down list of a GalrozaComboBox: it closes the drop-down on outside clicks,
 * reports the hovered item while open, and builds a default renderer from system colors.
 */
namespace BraviVia.BaseControls
{
  using System;
  using System.Drawing;
  using System.Drawing.Printing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using BraviVia.BaseControls.Themes;

  /// <summary>
  /// Drop-down list shown under a GalrozaComboBox; m_ComboBox must be set before any mouse or index
  /// query, since both dereference it without a null check.
  /// </summary>
  internal class GalrozaComboListBox : GalrozaListBox
  {
    internal GalrozaComboBox m_ComboBox;

    public override Type RendererType
    {
      get { return typeof(IComboListBoxRenderer); }
    }

    /// <summary>
    /// Base handling is skipped entirely; a press only closes the drop-down when the cursor lies
    /// outside the top-level window's bounds.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if(!TopLevelControl.Bounds.Contains(Cursor.Position))
        m_ComboBox.DroppedDown = false;
    }

    /// <summary>
    /// While the list is open, the hovered item is the source, so hovering previews it; when
    /// closed, the real selection is used.
    /// </summary>
    protected override int GetSourceIndex()
    {
      if(!m_ComboBox.DroppedDown)
        return SelectedIndex;

      return m_nHighlightedIndex;
    }

    protected override IListBoxRenderer OnCreateDefaultRenderer()
    {
      ComboListBoxRenderer r = new ComboListBoxRenderer();
      r.HighlightHover = true;
      r.Margins = new Margins(1, 1, 1, 1);

      r.Background.Style = AreaRendererStyle.Frame;
      // System colors make the default look follow the Windows palette; the Down state uses
      // Highlight colors for the chosen item.
      r.Background.SetColor(ControlState.Normal, Color.FromKnownColor(KnownColor.WindowFrame));
      r.Background.SetAlternateColor(ControlState.Normal, Color.FromKnownColor(KnownColor.Window));

      r.ItemBackground.Style = AreaRendererStyle.SolidColor;
      r.ItemBackground.SetColor(ControlState.Normal, Color.FromArgb(240, 240, 240));
      r.ItemBackground.SetColor(ControlState.Down, Color.FromKnownColor(KnownColor.Highlight));

      r.TextRenderer.SetTextColor(ControlState.Normal, Color.FromKnownColor(KnownColor.WindowText));
      r.TextRenderer.SetTextColor(ControlState.Down, Color.FromKnownColor(KnownColor.HighlightText));
      return r;
    }
  }
}
