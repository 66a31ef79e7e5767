/*
 * Classifies channels as radio and fits the shared channel-player behaviour to radio. An audio
 * channel with a URL descriptor counts as internet radio while the Music.InternetRadio setting is
 * on, which it is by default. Every other audio channel counts as FM, so IsRadioChannel holds for
 * any non-null audio channel. RadioChannelList and this class's overrides use these checks to
 * choose, stop and count radio channels.
 */
using BraviVia.OOF;
using BraviVia.Misc.IO;
using System.Threading;
//using BraviVia.PMC.Logging; // declared nowhere
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Schedule; // was BraviVia.PMC.Base.Scheduler, declared nowhere
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Record;

namespace LORRETOR.PVR.Facade
{
	public class RadioFacade : ChannelPlayerFacade
	{
		public		RadioFacade(VideoControl videoControl) : base(videoControl)
		{
		}

		public static bool HaveChannels()
		{
			// Same 100 ms polling wait as RadioChannelList.LoadAll, so the answer reflects a
			// finished channel search.
			while (ChannelFinderProcess.Instance.IsRunning())
			{
				Thread.Sleep(100);
			}

			IQuery query = new ChannelQuery_AllAudio();

			IQueryResult queryResult = query.Execute();

			if (queryResult == null)
			{
				return false;
			}

			// True on the first active audio channel; a null result or no active channel gives
			// false.
			foreach (Channel channel in queryResult)
			{
				if (channel.Active)
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsInternetRadioChannel(Channel aChannel)
		{
			if (aChannel == null)
			{
				return false;
			}

			// Internet Radio is Internet TV (how appropriate!)
			if (aChannel.MediaType != MediaItemType.Audio)
			{
				return false;
			}

			bool internetRadioChannel = false;
			foreach(IChannelDescriptor descriptor in aChannel.ChannelDescriptors)
			{
				if (descriptor is URLChannelDescriptor)
				{
					internetRadioChannel = true;
					break;
				}
			}

			// With the setting off, a URL channel is reported as not internet radio, and
			// IsFmRadioChannel then accepts it as FM.
			return internetRadioChannel && PmcSettingsManager.GetInstance().GetPropertyAsBool("Music.InternetRadio", true);
		}

		public static bool IsFmRadioChannel(Channel aChannel)
		{
			if (aChannel == null)
			{
				return false;
			}

			// Internet Radio is Internet TV (how appropriate!)
			if (aChannel.MediaType != MediaItemType.Audio)
			{
				return false;
			}

			// Example: an audio channel with a URL descriptor while Music.InternetRadio is false
			// returns true here.
			return !IsInternetRadioChannel(aChannel);
		}

		public static bool IsRadioChannel(Channel aChannel)
		{
			return  IsInternetRadioChannel(aChannel) || IsFmRadioChannel(aChannel);
		}

		public static bool IsRecording(bool instant)
		{
			// The instant flag goes unchanged to GetRunningRecordings; null entries in its result
			// are skipped below.
			PMCRecordingTaskItem[] recordings = GetRunningRecordings(instant);
			if (recordings == null || recordings.Length == 0)
			{
				return false;
			}

			foreach(PMCRecordingTaskItem recording in recordings)
			{
				if (recording != null && IsRadioChannel(recording.Channel))
				{
					return true;
				}
			}

			return false;
		}

		public override void ShutdownCurrentPlayer()
		{
			// The player is closed only when the channel now playing is radio; any other channel's
			// player is left alone.
			if (IsRadioChannel(PlaybackFacade.CurrentChannel))
			{
				VideoControl.ClosePlayer(PlayerProcess.Instance.Player);
			}
		}

		protected override PmcChannelList CreateChannelList()
		{
			return new RadioChannelList();
		}

		protected override string StoredChannelSettingsID
		{
			get
			{
				// Settings key under which the base class stores the last used radio channel.
				return "RadioChannel.LastUsed";
			}
		}

		protected override Channel GetFirstPlayableChannel()
		{
			Channel	aChannel = ChannelList.GetFirstChannel();

			// Steps forward from the first channel to the first radio one and returns null if the
			// list runs out.
			while (aChannel != null && !IsRadioChannel(aChannel))
			{
				aChannel = ChannelList.GetNextChannel(aChannel);
			}

			return aChannel;
		}
	}
}
