namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// A visibility sephamor can be used for setting the current visibility of the mouse cursor and
	/// is used in our auto-hide feature.
	/// </summary>
	public interface ICursorVisibilitySemaphor
	{
		/// <summary>
		/// Implementors should return true to allow for the cursor to hide.
		/// </summary>
		bool CanHideMouseCursor();
	}
}
