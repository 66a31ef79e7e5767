/*
 * Lists the visual states in which renderers draw a themed control.
 */
namespace BraviVia.Spezi.Themes
{
	public enum ControlState
	{
		Normal = 0,
		Disabled,
		Hover,
		Pushed,
		Checked,
		CheckedHover,
		CheckedDisabled,
		CheckedPushed,
		ReadOnly
	}
}
