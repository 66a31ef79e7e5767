using System.Windows.Forms;
using LORRETOR.UI.Palettes;


namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Display dialog mode.
	/// </summary>
	public enum DisplayType
	{
		/// <summary>
		/// Modal blocks until closed; Modeless returns immediately.
		/// </summary>
		Modal,
		Modeless
	}
}
