using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
  /// <summary>
  /// Decribes a one static method to get the cell specific cursor for the user.
  /// </summary>
  public interface ICellCursor
  {
    ///<summary>Implement this method to deliver the cell specific cursor.</summary>
    ///<param name="Pos">The position in the dataview for which the cell specific cursor is requested.</param>
    ///<returns>The implemetation should return the cursor to use for the cell.</returns>
    Cursor GetCursor (Position Pos);
  }
}
