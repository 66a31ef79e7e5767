/*
 * Implements ICursorVisibilitySemaphor so that it never allows hiding the mouse cursor.
 */
namespace LORRETOR.UI.Forms
{
	public class DefaultCursorVisibilitySemaphor : ICursorVisibilitySemaphor
	{
		public bool CanHideMouseCursor()
		{
			return false;
		}
	}
}
