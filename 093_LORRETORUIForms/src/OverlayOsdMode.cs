using LORRETOR.UI.Palettes;


namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Overlay mode.
	/// </summary>
	public enum OverlayOsdMode
	{
		/// <summary>
		/// The teletext modes differ only in whether the background is opaque or transparent.
		/// </summary>
		Osd,
		TeletextOpac,
		TeletextTransparent,
		Clear,
	}
}
