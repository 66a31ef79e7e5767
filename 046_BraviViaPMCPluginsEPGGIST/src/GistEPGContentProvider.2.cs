using System;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Scheduler;
using BraviVia.PMC.Scheduler;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;
using BraviVia.OOF;




namespace BraviVia.PMC.Plugins.EPG.GIST
{
  public delegate void ReceivedNewReis(string reis);
  
	/// <summary>
	/// Base content provider, downloads descriptions every startup and every 24 hours
	/// </summary>
  public class GistEPGContentProvider : BaseEPGDownloadContentProvider
  {
    internal static GistEPGContentProvider Instance;
    internal string NewReisId;

		/// <summary>
		/// Initialize features
		/// </summary>
    public override  void InitializeFeatures()
    {
      base.InitializeFeatures();
      // Later entries reach their provider through this static field, so it must be set before any
      // GistEPGEntry asks for ContentProvider, and the last provider initialised wins.
      Instance = this as BraviVia.PMC.Plugins.EPG.GIST.GistEPGContentProvider;
    }

		/// <summary>
		/// Initialize with an object id is not supported for this type of content provider, all settings can be changed through the ConfigureProvider function
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="objectId"></param>
    public override void InitializeWithObjectID(IEPGContentProviderGroup parent,IObjectID objectId)
    {
      Trace.LogDBG(PTraceConfig.EPGTraceModule, "Initializing gist EPG content provider");
      base.InitializeWithObjectID(parent, objectId);
      // Starts the periodic download at startup and then every 24 hours, matching the class
      // summary; the arguments are read as minutes.
      StartDownload(1,24*60);
    }

    internal void ReceivedNewReisId(string reisId)
    {
      NewReisId = reisId;
    }

		/// <summary>
		/// Should not be used with this content provider, all operations should be done with the ConfigureProvider funtion
		/// </summary>
		/// <param name="endTime"></param>
		/// <returns></returns>
    public override EPGEntry[] GetEPGEntries(DateTime endTime)
    {
      // Returns null rather than an empty array, so callers must check for null before using the
      // result.
      return null;
    }

    
		/// <summary>
		/// 
		/// Configure the EPG content provider, this will do the complete EPG download
		///
		/// hostname: url under which the gist satellite guide server is available
		/// port:     port at the above host to which you can connect
		/// reisId:   the reisId you have received from GIST together with your username and password
		/// userName: the username you have received from GIST
		/// password: the password you have received from GIST 
		/// 
		/// </summary>
		/// <param name="hostname"></param>
		/// <param name="port"></param>
		/// <param name="reisId"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
    public void  ConfigureProvider(String hostname,int port,String reisId,String userName,String password)
    {
      Trace.LogDBG(PTraceConfig.EPGTraceModule, "Configureer de GIST provider");

      // Abort is checked before deleting, so an aborted configure never wipes the stored guide
      // data.
      if (Abort)
      {
        Trace.LogERR(PTraceConfig.EPGTraceModule, "config failed because of abort");
        return;
      }

      // All existing provider data is removed before the download starts, so a download that fails
      // midway leaves only the days fetched so far.
      DeleteProviderData();
      Trace.LogDBG(PTraceConfig.EPGTraceModule, "geinstantieerde E  PG gedelete");

      if (Abort)
      {
        Trace.LogERR(PTraceConfig.EPGTraceModule, "config failed because of abort");
        return;
      }

      GistDownloadTool tool = new GistDownloadTool();

      tool.Hostname = hostname;
      tool.Port = port;
      tool.ReisId = reisId;
      tool.Username = userName;
      tool.Password = password;

      EPGEntry[] list;

      // Day 0 is the first day requested; the loop asks for at most seven days, 0 to 6.
      int day = 0;

      do
      {
        list = tool.DownloadEPGEntriesOfDay(day);
        ++day;
        if (list!=null)
        {
          Trace.LogDBG(PTraceConfig.EPGTraceModule,"Batch received "+list.Length+" entries");
          PutEPGEntries(list);
          Trace.LogDBG(PTraceConfig.EPGTraceModule,"Batch stored in db");
        }
      }
      while (Abort==false && list != null && day < 7);

      Trace.LogDBG(PTraceConfig.EPGTraceModule, "Ended GIST configuration");

      // Runs only after the download loop has finished, including when it ended through Abort.
      DeleteOldChannels();
    }
  }
}
