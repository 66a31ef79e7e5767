/*
 * Supplies the list of radio channels. It admits only channels that RadioFacade classifies as
 * radio. After the base load and the end of any channel search, it adds each active audio channel.
 * The name of the last selected list is kept in the settings store under a radio-specific key.
 */
using System.Collections;

using BraviVia.OOF;
using BraviVia.Misc.IO;
using BraviVia.Translation;
//using BraviVia.PMC.Logging; // declared nowhere
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Schedule; // was BraviVia.PMC.Base.Scheduler, declared nowhere
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Record;

namespace LORRETOR.PVR.Facade
{
	public class RadioChannelList : PmcChannelList
	{
		public override bool AcceptChannel(Channel aChannel)
		{
			return RadioFacade.IsRadioChannel(aChannel);
		}

		public override void LoadAll(ArrayList aList)
		{
			base.LoadAll(aList);

      // Polls every 100 ms until the channel finder stops, so the query below does not read a
      // channel set still being built; the calling thread stays blocked for as long as the search
      // runs.
      while (ChannelFinderProcess.Instance.IsRunning())
      {
        System.Threading.Thread.Sleep(100);
      }

			IQuery query = new ChannelQuery_AllAudio();

			IQueryResult queryResult = query.Execute();

			// On a null result aList keeps only what base.LoadAll put in it.
			if (queryResult == null)
			{
				return;
			}

			foreach (Channel channel in queryResult)
			{
				// Inactive channels are left out, so the list holds the same channels that make
				// RadioFacade.HaveChannels return true.
				if (channel.Active)
				{
					aList.Add(channel);
				}
			}
		}

		protected override void SetLastUsedList(string aListName)
		{
			PmcSettingsManager.GetInstance().SetProperty("RadioChannel.ChannelList", aListName);
		}

		protected override string GetLastUsedList()
		{
			return PmcSettingsManager.GetInstance().GetProperty("RadioChannel.ChannelList");
		}

		protected override string GetAllChannelsListName()
		{
			// This name is handed to the base class to identify the list that holds every audio
			// channel.
			return "AllAudio";
		}

		protected override string GetFlatListName()
		{
			return LanguageManager.GetInstance().GetString("RADIO_CHANNELS");
		}
	}
}
