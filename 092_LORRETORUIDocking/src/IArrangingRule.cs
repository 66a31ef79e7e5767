using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// An arranging rule places a child window relative to its owner, given the bounds of the
	/// owner's other children (a list of Rectangle, or null when there are none).
	/// </summary>
	public interface IArrangingRule 
	{
		Rectangle GetBounds(Rectangle aCurrentOwnerBounds, Rectangle aCurrentChildBounds, ArrayList aCurrentChildBoundsList, FormWindowState aCurrentOwnerState);
	}
}
