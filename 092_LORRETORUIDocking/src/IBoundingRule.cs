using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// A bounding rule gives the child's new bounds after its owner moved or was resized, from the
	/// bounds both had before and the owner's current bounds and window state.
	/// </summary>
	public interface IBoundingRule 
	{
		Rectangle GetBounds(Rectangle anInitialOwnerBounds, Rectangle anInitialChildBounds, Rectangle aCurrentOwnerBounds, FormWindowState aCurrentOwnerState);
	}
}
