using System.Windows.Forms.Design;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Designer of the themed controls.
	/// </summary>
	public class GalrozaDesigner : ControlDesigner
	{
	}

	/// <summary>
	/// Designer of the scroll containers: child controls can be dropped into them.
	/// </summary>
	public class ScrollContainerDesigner : ParentControlDesigner
	{
	}
}
