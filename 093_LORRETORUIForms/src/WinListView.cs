using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Custom ListView class for visual designer.
  /// </summary>
  public class WinListView : System.Windows.Forms.ListView
  {
    /// <summary>
    /// Control ID of list view.
    /// </summary>
    string controlID;

    /// <summary>
    /// Enable last column to use the rest of the list view width.
    /// </summary>
    bool lastColumnFitsWidth;

    /// <summary>
    /// Constructor.
    /// </summary>
    public WinListView() : base()
    {
      lastColumnFitsWidth = false;
    }

    /// <summary>
    /// Control ID of list view.
    /// </summary>
    public string ControlID
    {
      get
      {
        return controlID;
      }
      set
      {
        controlID = value;
      }
    }

    /// <summary>
    /// Sets the list of images to use for the list view icons.
    /// </summary>
    public Image[] SkinImages
    {
      set
      {
        if (value == null)
        {
          return;
        }
        if (SmallImageList == null)
        {
          SmallImageList = new ImageList();
        }
        SmallImageList.Images.Clear();
        // An empty array leaves the list cleared rather than removing it.
        if (value.Length <= 0)
        {
          return;
        }
        // All images take the size of the first, because an ImageList has one size for every
        // image.
        SmallImageList.ImageSize = value[0].Size;
        for (int i = 0; i < value.Length; ++i)
        {
          SmallImageList.Images.Add(value[i]);
        }
      }
    }

    /// <summary>
    /// Enable last column to use the rest of the list view width.
    /// </summary>
    public bool LastColumnFitsWidth
    {
      get
      {
        return lastColumnFitsWidth;
      }
      set
      {
        lastColumnFitsWidth = value;
      }
    }

    /// <summary>
    /// Selects specified index.
    /// </summary>
    /// <param name="anIndex">Index to select.</param>
    public void SelectIndex(int anIndex)
    {
      if (0 <= anIndex && anIndex < Items.Count)
      {
        // Selection adds to any existing selection unless MultiSelect is off.
        Items[anIndex].Selected = true;
      }
    }

    /// <summary>
    /// Gets selected index.
    /// </summary>
    /// <returns>Selected index or -1 if nothing selected.</returns>
    public int GetSelectedIndex()
    {
      if (SelectedIndices.Count > 0)
      {
        // With several rows selected, only the first selected index is returned.
        return SelectedIndices[0];
      }
      return -1;
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      if (LastColumnFitsWidth && Columns.Count >= 1)
      {
        // Determine width of columns excluding the last column.
        int totalUsed = 2; // Start with some reasonable margin.  Note: This might be wrong for non-XP themes.
        // Sums every column except the last.
        for (int col = 0; col < Columns.Count - 1; ++col)
        {
          totalUsed += Columns[col].Width;
        }

        // Update the last column to fit the rest of the space.
        int availableWidth = ClientSize.Width - totalUsed;
        if (availableWidth < 0)
        {
          // Width -1 makes Windows size the column to its content instead of a negative width.
          availableWidth = -1; // Let windows do the auto-sizing when not enough space is available.
        }
        // BeginUpdate and EndUpdate avoid repainting while the column width changes.
        BeginUpdate();
        Columns[Columns.Count - 1].Width = availableWidth;
        EndUpdate();
      }
    }
  }
}
