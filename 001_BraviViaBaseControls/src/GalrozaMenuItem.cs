/*
 * A WinForms MenuItem that carries an extra Image and Tag. It makes its protected measure, draw
 * and popup handlers public as Fire methods, so other code can raise those events on the item. The
 * constructors pass their arguments straight to MenuItem.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using BraviVia.Misc;

namespace BraviVia.BaseControls
{
  public class GalrozaMenuItem : MenuItem
  {
    public static GalrozaMenuItem Separator
    {
      // Each read builds a new item with text "-", which MenuItem shows as a separator; no
      // instance is shared between reads.
      get { return new GalrozaMenuItem("-"); }
    }

    #region kindly wrapped constructors
    public GalrozaMenuItem() : base() {}
    public GalrozaMenuItem(string text) : base(text) {}
    public GalrozaMenuItem(string text, EventHandler onClick) : base(text, onClick) {}
    public GalrozaMenuItem(string text, MenuItem[] items) : base(text, items) {}
    public GalrozaMenuItem(string text, EventHandler onClick, Shortcut shortcut) : base(text, onClick, shortcut){}
    public GalrozaMenuItem(MenuMerge mergeType, int mergeOrder, Shortcut shortcut, string text, EventHandler onClick,
                        EventHandler onPopup, EventHandler onSelect, MenuItem[] items) : base(mergeType, mergeOrder, shortcut, 
                        text, onClick, onPopup, onSelect, items) {}
    #endregion

    private Image m_Image;
    public Image Image
    {
      get { return m_Image; }
      set { m_Image = value; }
    }
    
    private object m_Tag;
    public object Tag
    {
      get { return m_Tag; }
      set { m_Tag = value; }
    }
    #region EventWrappers

    public void FireMeasureItem(MeasureItemEventArgs e)
    {
      // Runs the base OnMeasureItem, which raises MeasureItem to any attached handlers.
      base.OnMeasureItem(e);
    }

    public void FireDrawItem(DrawItemEventArgs e)
    {
      base.OnDrawItem(e);
    }

    public void FirePopup(EventArgs e)
    {
      base.OnPopup(e);
    }

    #endregion
  }
}
