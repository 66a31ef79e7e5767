using System.Collections.Generic;
using System.Windows.Forms;
using BraviVia.BaseControls;

namespace BraviVia.BaseControls
{
  /// <summary>
  /// A list typed to MenuItem, so GalrozaMenuItem instances fit as well.
  /// </summary>
  public class GalrozaMenuItemList : System.Collections.CollectionBase
  {
    public GalrozaMenuItemList()
    {
    }
    
    public int Add(MenuItem item)
    {
      return List.Add(item);
    }
    public new void Remove(MenuItem item)
    {
      List.Remove(item);
    }
    /// <summary>
    /// The setter stores whatever MenuItem it gets, and the getter casts back.
    /// </summary>
    public new MenuItem this[int index]
    {
      get { return (MenuItem)List[index]; }
      set { List[index] = value; }
    }
  }
}
