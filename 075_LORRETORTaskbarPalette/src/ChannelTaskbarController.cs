/*
 * Adds next-item and previous-item commands, each posted to the client handle as WM_ACTION with
 * its control id and lparam 0.
 */
namespace LORRETOR.Taskbar.Palette
{
	public class ChannelTaskbarController : TaskbarController
	{
		public ChannelTaskbarController() : base()
		{
		}

		public void NextItem()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.NEXT_ITEM,
						0);
		}

		public void PreviousItem()
		{
			PostMessage((int)WindowMessages.WM_ACTION,
						(int)ControlIdsEnum.PREV_ITEM,
						0);
		}
	}
}
