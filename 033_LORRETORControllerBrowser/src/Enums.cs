/*
 * Enumerations for the browse mode and for the kind of removable media detected.
 */
namespace LORRETOR.Controller.Browser
{
	public enum BrowseMode
	{
		BrowseForItem,
		BrowseForFolder
	}

	public enum RemovableItemType
	{
		itNone,
		itVCD,
		itSVCD,
		itDVD,
		itAudioCD,
		itFiles
	}
}
