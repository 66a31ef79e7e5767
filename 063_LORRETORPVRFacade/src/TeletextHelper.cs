/*
 * Converts teletext data from the plugin's page, header and menu objects into the ITeletextPage
 * and ITeletextTop shapes the facade exposes, turning BCD page numbers into decimal through
 * Bcd2Dec. A TeletextPage allocates its character grid, DRCS buffer and five links once, then
 * overwrites them in place on each SetPageContent or SetHeader call, so callers holding the arrays
 * see later updates. A TeletextTop mirrors a menu tree: each SetContent call marks existing
 * children invalid, refreshes or adds children for the current menu items, and then removes
 * whatever stayed invalid. Both classes keep an XOR hash of their content so a change can be
 * spotted cheaply.
 */
using System;
using System.Collections;
using BraviVia.PMC.Plugins.PVR.Teletext;

namespace LORRETOR.PVR.Facade
{
  public class TeletextHelper
  {
    /// <summary>
    /// Reads the low two nibbles as BCD digits, e.g. 0x123 gives 3, then 2, then 1, so 1*100+2*10+3
    /// = 123. Whatever is left above the second nibble is multiplied by 100 as a plain binary
    /// number.
    /// </summary>
    public static int Bcd2Dec(int nPage)
    {
      int i01 = nPage &  15;  // Grab BCD unit
      nPage   = nPage >> 4;   // Shift right 4 bits once
      int i10 = nPage &  15;  // Grab BCD deca
      nPage   = nPage >> 4;   // Shift right 4 bits again
      return nPage*100 + i10*10 + i01;
    }
  }

  /// <summary>
  /// This class is a wrapper for page contents (header and all), so it
  /// can be accessed by the ITeletextPage interface.
  /// </summary>
  public class TeletextPage : LORRETOR.Typedefs.ITeletextPage
  {
    internal string dump   = String.Empty;
    internal string dumpEx = String.Empty;

    /// <summary>
    /// Page number, subpage number and subpage count of the page currently held.
    /// </summary>
    TeletextLink       link  = null;
    TeletextChar[]     characters = null;

    byte[]             drcs  = null;

    TeletextLink       red   = null;
    TeletextLink       green = null;
    TeletextLink       yellow= null;
    TeletextLink       blue  = null;

    /// <summary>
    /// XOR of the character codes last written, starting at slot 8; equal codes cancel in pairs, so
    /// the hash flags a change but does not identify content.
    /// </summary>
    private int        hash  = 0;
    private bool       isEmpty = false;

    private bool       isSubtitlePage = false;

    public TeletextPage()
    {
      // 1040 slots, laid out 40 per row by Dump; the setters write from index 8, and a source page
      // must hold no more than 1040 characters.
      characters = new TeletextChar[40*26];
      for (int i=0; i<characters.Length; i++)
      {
        characters[i] = new TeletextChar();
      }
      // Fixed 13500-byte buffer; SetDrcs copies into it, so a source DRCS array must be no longer
      // than this.
      drcs = new byte[13500];
      link = new TeletextLink();
      red = new TeletextLink();
      green = new TeletextLink();
      yellow = new TeletextLink();
      blue = new TeletextLink();
      // Puts every link and slot from 8 on into its cleared state before the first content
      // arrives.
      Initialize();
    }

    public void SetPageContent(object aPage, int aSubpageCount)
    {
      BraviVia.PMC.Plugins.PVR.Teletext.TeletextPage page = aPage as BraviVia.PMC.Plugins.PVR.Teletext.TeletextPage;
      // Anything that is not a plugin page, including null, clears the wrapper instead of keeping
      // stale content.
      if (page == null)
      {
        Initialize();
        return;
      }
      // Only the page number is BCD-converted here; the subpage number is passed through
      // unchanged.
      link.Set(TeletextHelper.Bcd2Dec(page.PageNumber), page.SubpageNumber, aSubpageCount);
      SetCharacters(page);
      SetDrcs(page);
      SetQuickLinks(page);
    }

    public void SetHeader(object aHeader)
    {
      TeletextHeader header = aHeader as TeletextHeader;
      if (aHeader == null)
      {
        return;
      }
      // Only slots 8-39 are replaced, so the body from an earlier SetPageContent stays, while the
      // hash is recomputed from those header slots alone.
      SetHeaderCharacters(header);
    }

    public void Initialize()
    {
      hash = 0;
      red.Reset();
      green.Reset();
      yellow.Reset();
      blue.Reset();
      link.Reset();
      // Slots 0-7 are left untouched, matching the index 8 start used by every setter.
      for (int i=8; i<characters.Length; i++)
      {
        characters[i].Set(null);
      }
      for (int i=0; i<drcs.Length; i++)
      {
        drcs[i] = 0;
      }
      isEmpty = true;
      isSubtitlePage = false;
    }

    #region Private Methods

    private void SetHeaderCharacters(TeletextHeader aHeader)
    {
      hash = 0;
      for (int i=8; i<40; i++)
      {
        characters[i].Set(aHeader.Characters[i]);
        hash ^= characters[i].Code;
      }
      isEmpty = false;
    }

    private void SetCharacters(BraviVia.PMC.Plugins.PVR.Teletext.TeletextPage aPage)
    {
      hash = 0;
      // The flag comes from the top bit (0x80) of raw header byte 5.
      isSubtitlePage = (aPage.RawHeader[5]  &  0x80) == 0x80;
      for (int i=8; i<aPage.Characters.Count; i++)
      {
        characters[i].Set(aPage.Characters[i]);
        hash ^= characters[i].Code;
      }
      // The text dumps are rebuilt only here, not when SetHeader replaces the header row.
      Dump();
      DumpEx(aPage);
      isEmpty = false;
    }

    private void SetDrcs(BraviVia.PMC.Plugins.PVR.Teletext.TeletextPage aPage)
    {
      // Only the first DRCS.Length bytes are overwritten; any bytes past that keep their previous
      // values.
      for (int i=0; i<aPage.DRCS.Length; i++)
      {
        drcs[i] = aPage.DRCS[i];
      }
    }

    private void SetQuickLinks(BraviVia.PMC.Plugins.PVR.Teletext.TeletextPage aPage)
    {
      // All four colours are reset first, so a missing or null entry leaves that colour empty
      // rather than holding the previous page's link.
      red.Reset();
      green.Reset();
      yellow.Reset();
      blue.Reset();
      if (aPage.QuickLinks == null)
      {
        return;
      }

      for (int i=0; i<aPage.QuickLinks.Length; i++)
      {
        BraviVia.PMC.Plugins.PVR.Teletext.TeletextLink link = aPage.QuickLinks[i];
        if (link != null)
        {
          int decimalPage    = TeletextHelper.Bcd2Dec(link.Page);
          int decimalSubpage = TeletextHelper.Bcd2Dec(link.SubPage);
          // Entries 0 to 3 map to red, green, yellow and blue; any further entries are ignored.
          switch (i)
          {
            case 0:
              red.Set(decimalPage, decimalSubpage, 0);
              break;
            case 1:
              green.Set(decimalPage, decimalSubpage, 0);
              break;
            case 2:
              yellow.Set(decimalPage, decimalSubpage, 0);
              break;
            case 3:
              blue.Set(decimalPage, decimalSubpage, 0);
              break;
            default:
              break;
          }
        }
      }
    }
    #endregion Private Methods

    #region ITeletextPage Members

    public LORRETOR.Typedefs.ITeletextLink Link
    {
      get { return link; }
    }

    /// <summary>
    /// Returns the live array, not a copy, so later updates show through it.
    /// </summary>
    public LORRETOR.Typedefs.ITeletextChar[] Characters
    {
      get { return characters; }
    }

    public byte[] DRCS
    {
      get { return drcs; }
    }

    public LORRETOR.Typedefs.ITeletextLink Red
    {
      get { return red; }
    }

    public LORRETOR.Typedefs.ITeletextLink Green
    {
      get { return green; }
    }

    public LORRETOR.Typedefs.ITeletextLink Yellow
    {
      get { return yellow; }
    }

    public LORRETOR.Typedefs.ITeletextLink Blue
    {
      get { return blue; }
    }

    public int Hash
    {
      get { return hash; }
    }

    public bool IsEmpty
    {
      get { return isEmpty; }
    }

    public bool IsSubtitlePage
    {
      get { return isSubtitlePage; }
    }
    #endregion

    internal void Dump()
    {
      dump = String.Empty;
      // A line break follows slots 40, 80, 120 and so on, so the first line holds slots 8-40 (33
      // characters) and each later line holds 40.
      for (int i=8; i<characters.Length; i++)
      {
        dump += characters[i].WideChar;
        if (i%40 == 0)
        {
          dump += "\r\n";
        }
      }
    }

    internal void DumpEx(BraviVia.PMC.Plugins.PVR.Teletext.TeletextPage aPage)
    {
      if (aPage == null)
      {
        return;
      }
      dumpEx = String.Empty;
      // Built from the source page rather than the copied slots; entries that are not
      // ITeletextCharacter add no text but still count toward line breaks.
      for (int i=8; i<aPage.Characters.Count; i++)
      {
        BraviVia.PMC.Base.Teletext.ITeletextCharacter c = aPage.Characters[i] as BraviVia.PMC.Base.Teletext.ITeletextCharacter;
        if (c != null)
        {
          dumpEx += c.WideChar;
        }
        if (i%40 == 0)
        {
          dumpEx += "\r\n";
        }
      }

    }
  }

  /// <summary>
  /// This class is a wrapper for top menu contents, so it
  /// can be accessed by the ITeletextTop interface.
  /// </summary>
  public class TeletextTop : LORRETOR.Typedefs.ITeletextTop
  {
    private   ArrayList   subItemList = null;
    private   string      label       = null;
    private   int         page        = 100;
    private   int         level       = 0;
    private   int         hash        = 0;
    private   bool        isValid     = false;

    public TeletextTop()
    {
      subItemList = new ArrayList();
      Clear();
    }

    #region ITeletextTop Members

    /// <summary>
    /// A null argument clears the whole subtree; any other object that is not a TeletextMenuItem
    /// becomes a root entry with label "/" and page 100.
    /// </summary>
    public void SetContent(object anItem)
    {
      if (anItem == null)
      {
        Clear();
        return;
      }

      TeletextMenuItem item = anItem as TeletextMenuItem;
      if (item == null)
      {
        page  = 100;
        label = "/";
        level = 0;
      }
      else
      {
        page  = TeletextHelper.Bcd2Dec(item.Page);
        label = item.Name;
        level = item.Level;
      }

      isValid = true;
      // These XOR into the current hash, which only Clear resets, and each child's hash is folded
      // in below.
      hash ^= page.GetHashCode();
      hash ^= label.GetHashCode();
      hash ^= level.GetHashCode();

      TeletextMenu menu = anItem as TeletextMenu;
      // Marks every child invalid so that only children refreshed below survive the sweep at the
      // end.
      foreach (TeletextTop itop in subItemList)
      {
        itop.IsValid = false;
      }
      if (menu != null  &&  menu.Items != null)
      {
        foreach (TeletextMenuItem subitem in menu.Items)
        {
          //
          // Look for the item in the current list
          //
          TeletextTop itop = FindItem(subitem.Page);
          // A child whose Page equals the value looked up is reused and its SetContent sets it
          // valid again; otherwise a new child is appended.
          if (itop == null)
          {
            //
            // Item not found in the current list, so add it.
            //
            itop = new TeletextTop();
            subItemList.Add(itop);
          }

          itop.SetContent(subitem);
          hash ^= itop.Hash;
        }
      }

      //
      // Weed out invalid entries
      //
      bool cleanupNeeded = true;
      // Removing from an ArrayList during foreach invalidates the enumerator, so the loop breaks
      // after each removal and scans again until no invalid child is left.
      while (cleanupNeeded)
      {
        cleanupNeeded = false;
        foreach (TeletextTop top in subItemList)
        {
          if (top.IsValid == false)
          {
            cleanupNeeded = true;
            top.Clear();
            subItemList.Remove(top);
            break;
          }
        }
      }
    }

    public LORRETOR.Typedefs.ITeletextTop GetSubItem(int anIndex)
    {
      // Out-of-range indexes return null instead of throwing.
      if (anIndex < 0  ||  anIndex >= subItemList.Count)
      {
        return null;
      }
      return subItemList[anIndex] as TeletextTop;
    }

    public override string ToString()
    {
      return label;
    }

    #endregion

    public string Label
    {
      get { return label; }
    }

    public int Page
    {
      get { return page; }
    }

    public int Level
    {
      get { return level; }
    }

    public int ItemCount
    {
      get { return subItemList.Count; }
    }

    public int Hash
    {
      get { return hash; }
    }

    public bool IsValid
    {
      get { return isValid; }
      set { isValid = value; }
    }

    #region Private Methods

    private void Clear()
    {
      // Clears grandchildren recursively before dropping the children, then restores the defaults
      // of page 100 and label "-/-".
      foreach (TeletextTop top in subItemList)
      {
        top.Clear();
      }
      subItemList.Clear();
      page = 100;
      label = "-/-";
      level = 0;
      isValid = true;
      hash = 0;
    }

    private TeletextTop FindItem(int aPage)
    {
      foreach (TeletextTop top in subItemList)
      {
        if (top.Page == aPage)
        {
          return top;
        }
      }
      return null;
    }
    #endregion

    internal string Dump()
    {
      string s = string.Empty;
      // Valid entries start with "-" and invalid ones with "!", followed by the decimal page and
      // the label.
      s += String.Format("{0}{1}:{2}\r\n", isValid?"-":"!", page, label);
      foreach (TeletextTop ti in subItemList)
      {
        s += String.Format("\t{0}", ti.Dump());
      }
      return s;
    }

    /// <summary>
    /// Prints the source menu objects rather than this tree, recursing into each TeletextMenu's
    /// items.
    /// </summary>
    internal string DumpEx(object anItem)
    {
      string s = string.Empty;

      TeletextMenuItem item = anItem as TeletextMenuItem;
      if (item != null)
      {
        s += String.Format("{0}:{1}-{2}\r\n", TeletextHelper.Bcd2Dec(item.Page), item.Level, item.Name);
      }

      TeletextMenu menu = anItem as TeletextMenu;
      if (menu != null)
      {
        foreach (object mi in menu.Items)
        {
          s += String.Format("\t{0}", DumpEx(mi));
        }
      }

      return s;
    }
  }
}
