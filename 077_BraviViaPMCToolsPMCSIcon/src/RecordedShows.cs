/*
 * Builds the "RecordedShows" tray menu. It queries video items in "Recorded Shows" tagged
 * "OneWeekOld" with SourceType "TV" and adds one RecordedShowMenuItem per result. On failure it
 * sends a connection-error notification over IPC and returns null.
 */
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Summary description for RecordedShows.
	/// </summary>
	public class RecordedShows: IPMCSIconPlugin
	{
		private bool _notConnectedWarning = true;

		public RecordedShows()
		{

		}

		public MenuItem CreateMenu()
		{
			try
			{
                IQuery query = new BaseMediaItemQuery("Recorded Shows", MediaItemType.Video);
				query.And(new QueryExpressionTag("OneWeekOld"));
				query.And(new QueryExpressionEqual("SourceType", "TV"));

				IQueryResult queryResult = query.Execute();
				// A successful query re-arms the warning, so the next failure after a success
				// notifies again.
				_notConnectedWarning = true;

				if (queryResult == null || queryResult.Count == 0)
					return null;

				MenuItem recordedShows = new MenuItem();
				recordedShows.Text = StringTranslator.GetText("RecordedShows");

				foreach (BaseMediaItem item in queryResult)
				{
					RecordedShowMenuItem recordedShowMenuItem = new RecordedShowMenuItem(item);
					recordedShows.MenuItems.Add(recordedShowMenuItem);
				}

				return recordedShows;
			}
			catch 
			{
				// Only the first failure in a row sends the notification; later failures stay
				// silent until a query succeeds.
				if (_notConnectedWarning == true)
					IPCMessageManager.Instance.SendMessage("Command.Notification", "Error:@pmsconnecterror");
				_notConnectedWarning = false;
			}

			return null;
		}
	}
}
