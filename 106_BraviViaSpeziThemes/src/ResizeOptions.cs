/*
 * Directions a rendered element may stretch: none, one axis, or both.
 */
namespace BraviVia.Spezi.Themes
{
	public enum ResizeOptions
	{
		None,
		Horizontal,
		Vertical,
		Full
	}
}
