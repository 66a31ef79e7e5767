/*
 * Keeps a channel list of TV channels only, filtered by TvFacade.IsTvChannel, and remembers its
 * last selected list under its own settings key. LoadAll waits for the channel finder to stop and
 * then appends the active TV channels from the AllVideo query.
 */
using System.Collections;

namespace LORRETOR.PVR.Facade
{
  /// <summary>
  /// TvChannelList has been created to encapsulate the logic
  /// to select and maitain a list of Tv Channels separately from
  /// the AllChannels list.
  /// </summary>
  public class TvChannelList : PmcChannelList
  {
    public override bool AcceptChannel(BraviVia.PMC.Base.MediaItems.Channel aChannel)
    {
      return TvFacade.IsTvChannel(aChannel);
    }

    public override void LoadAll(ArrayList aList)
    { 
      // Blocks the calling thread, polling every 100 ms, until the channel finder process stops;
      // the loop has no other exit.
      base.LoadAll(aList);

      // AllVideo Channel List
      while (BraviVia.PMC.Base.Player.ChannelFinderProcess.Instance.IsRunning())
      {
        System.Threading.Thread.Sleep(100);
      }
      BraviVia.OOF.IQuery query = new BraviVia.PMC.Base.MediaItems.Queries.ChannelQuery_AllVideo();
      BraviVia.OOF.IQueryResult qResult = query.Execute();
      // A null query result leaves only what base.LoadAll added.
      if (qResult == null)
      {
        return;
      }
      foreach (BraviVia.PMC.Base.MediaItems.Channel chn in qResult)
      {
        // Inactive channels and channels that are not TV channels are skipped.
        if (TvFacade.IsTvChannel(chn)  &&  chn.Active == true)
        {
          aList.Add(chn);
        }
      }
    }

    protected override void SetLastUsedList(string aListName)
    {
      // The last used list name is stored under the "TVChannel.ChannelList" setting and read back
      // by GetLastUsedList.
      BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty("TVChannel.ChannelList", aListName);
    }

    protected override string GetLastUsedList()
    {
      return BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("TVChannel.ChannelList");
    }
    protected override string GetAllChannelsListName()
    {
      return "AllVideo";
    }
    protected override string GetFlatListName()
    {
      // The flat list name is the translated "TV_CHANNELS" string, so it follows the current
      // language.
      return  BraviVia.Translation.LanguageManager.GetInstance().GetString("TV_CHANNELS");
    }
  }
}
