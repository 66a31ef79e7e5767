/*
 * Declares two parameterless void delegate types for mouse activity and idle notifications.
 */
namespace LORRETOR.UI.Main
{
	internal delegate void MouseActivityHandler();
	internal delegate void MouseIdleHandler();
}
