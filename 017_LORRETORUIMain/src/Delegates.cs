namespace LORRETOR.UI.Main
{
	/// <summary>
	/// Event handler for DisplayContextMenu.
	/// </summary>
	internal delegate void DisplayContextMenuHandler();

}
