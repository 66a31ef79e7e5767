/*
 * Adds jump-forward and jump-back commands, each posted to the client handle as WM_ACTION with its
 * control id and lparam 0.
 */
namespace LORRETOR.Taskbar.Palette
{
	public class MediaTaskbarController : TaskbarController
	{
		public MediaTaskbarController() : base()
		{
		}

		public void JumpForward()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.JUMP_FORWARD,
						0);
		}

		public void JumpBack()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.JUMP_BACK,
						0);
		}
	}
}
