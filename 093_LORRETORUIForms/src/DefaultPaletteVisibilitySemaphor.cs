/*
 * Implements IPaletteVisibilitySemaphor so that it never allows hiding the palettes.
 */
namespace LORRETOR.UI.Forms
{
	public class DefaultPaletteVisibilitySemaphor : IPaletteVisibilitySemaphor
	{
		public bool CanHidePalettes()
		{
			return false;
		}
	}
}
