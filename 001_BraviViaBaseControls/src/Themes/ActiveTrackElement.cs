using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	#region ActiveTrackElement
	/// <summary>
	/// Variants for the active track element of a scrollbar
	/// </summary>
	public enum ActiveTrackElement
	{
		/// <summary>
		/// None means no part is active; each other member names one part of the track.
		/// </summary>
		None,
		MinArrow,
		MaxArrow,
		MinBar,
		MaxBar,
		Thumb
	}
	#endregion
} // namespace BraviVia.BaseControls.Themes
