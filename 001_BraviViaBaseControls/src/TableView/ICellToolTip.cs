namespace BraviVia.BaseControls.TableView
{
  /// <summary>
  /// Decribes a one static method to get the cell specific tooltip texts.
  /// </summary>
  public interface ICellToolTip
  {
    ///<summary>Implement this method to deliver the cell specific tooltip text.</summary>
    ///<param name="p_Position">The position in the dataview for which the cell specific tooltip text is requested.</param>
    ///<returns>The implemetation should return the tooltip to use for the cell.</returns>
    string GetToolTipText (Position p_Position);
  }
}
