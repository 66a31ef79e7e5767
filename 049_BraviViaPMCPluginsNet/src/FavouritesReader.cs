using System;
using System.IO;

using BraviVia;
using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.PMC.PMCSettingsManager;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Processes;
// BraviVia.PMC.Base names an Environment and a PTraceConfig too: the system's and PMC base's are meant
using Environment = System.Environment;
using PTraceConfig = BraviVia.PMC.Base.PTraceConfig;

namespace BraviVia.PMC.Plugins.Net
{
  /// <summary>
	/// Arguments passed when ChannelFound event raised.
	/// </summary>
	public class ChannelFoundEventArgs : EventArgs
	{
		private URLChannelDescriptor	_channel;

		/// <summary>
		/// Creates a ChannelFoundEventArgs object.
		/// </summary>
		/// <param name="channel"></param>
		public ChannelFoundEventArgs(URLChannelDescriptor channel)
		{
			_channel = channel;
		}

		/// <summary>
		/// Returns the found channel.
		/// </summary>
		public URLChannelDescriptor ChannelDescriptor
		{
			get
			{
				return _channel;
			}
		}
	}//class ChannelFoundEventArgs

	/// <summary>
	/// Delegate called when a channel has been found.
	/// </summary>
	public delegate void ChannelFoundEventHandler(object sender, ChannelFoundEventArgs e);

	/// <summary>
	/// Internal use.
	/// </summary>
  public class FavourtiesReader
  {
    // public methods
		public event ChannelFoundEventHandler ChannelFound = null;
		private TransactionContext _transaction;
		private IProgress _progress;
		private bool _stopping;
		public IProgress Progress
    {
      get { return _progress; }
      set { _progress = value; }
    }
    public FavourtiesReader()
    {
    }

		private int _countFound = 0;
		private int _countChecked = 0;
    public void Start(bool verifyChannel)
    {
      _countFound = 0;
      _countChecked = 0;

      long tick = DateTime.Now.Ticks;

			// A fresh transaction per run collects every new descriptor and is committed once
			// after the whole tree is walked.
			_transaction = new TransactionContext();

      string favouritesPath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);;
      // Where the system names no Favorites folder (Mono), the shell's registry entry for it is read.
      if (favouritesPath == "")
        favouritesPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Favorites", "");
			_stopping			= false;
			ParseFolder(favouritesPath, verifyChannel);

      // Shown while the single commit runs, which may take a while after many additions.
      if (Progress is DefaultProgress)
        ((DefaultProgress)Progress).LargeDescription = "ChannelFinder.merging";
    
			// Hack: commit the database
			_transaction.Commit();
      tick = DateTime.Now.Ticks - tick;
      // Ticks are 100 ns, so 10000 ticks make one millisecond. For example, 25,000,000 ticks is
      // 2500 ms.
      PTrace.D2(PTraceConfig.DefaultTraceModule,"Time consumed: " + (tick / 10000.0f).ToString() + "ms");

      if (_countChecked > 0)
        PTrace.D2(PTraceConfig.DefaultTraceModule, "Time consumed per check: " + (tick / (10000.0f * _countChecked)).ToString()+"ms ("+_countChecked+" files)");
      if (_countFound > 0)
        PTrace.D2(PTraceConfig.DefaultTraceModule,"Time consumed per found channel: " + (tick / (10000.0f*_countFound)).ToString()+"ms ("+_countFound+" files)");
    }

		/// <summary>
		/// Stops the channelfinding process. Note: this method really waits until the find file routine
		/// has finished the current file.
		/// </summary>
		public void Stop()
		{
			_stopping = true;
		}

		private void ParseFolder(string path, bool verifyChannel)
    {
			string[] files = Directory.GetFiles(path, "*.url");
			foreach (string file in files)
      {
        ParseFile(file, verifyChannel);
      }
      string[] subPaths = Directory.GetDirectories(path);
      foreach (string subPath in subPaths)
      {
        // The stop flag is checked only between subfolders, so all files in the current folder are
        // still parsed after Stop.
        if (_stopping == true)
          break;
        ParseFolder(subPath, verifyChannel);
      }
    }

    private void ParseFile(string filename, bool verifyChannel)
    { 
			_countChecked++;
      // Unreadable files throw here and are not caught, which aborts the whole walk.
      StreamReader reader = new StreamReader(filename);
      if (reader == null)
        return;
      string text = reader.ReadToEnd();
      reader.Close();
      
      int start = text.IndexOf("[InternetShortcut]");
      if (start == -1)
        return;

      // Takes the first "URL=" after the section header, even one from a later section.
      start = text.IndexOf("URL=", start);
      if (start == -1)
        return;

      // Skips the four characters of "URL=" and keeps the rest of that line only.
      System.IO.StringReader sr = new StringReader(text.Substring(start+4));
      string url	= sr.ReadLine();
			string name	= Path.GetFileNameWithoutExtension(filename);
			// The match is case sensitive, so ".PLS" is not picked up.
			if (url.EndsWith(".pls") == true)
				AddChannelDescriptor(name, url, filename, verifyChannel);
    }

		private void AddChannelDescriptor(string name, string url, string filename, bool verifyChannel)
    {
      // Counted before the duplicate check, so URLs that are already stored also count as found.
      _countFound++;

      // Nothing is stored when no one listens for ChannelFound.
      if (ChannelFound != null)
      {
        // Check to see if there's already a channelDescriptor with the same URL
        IQuery query = new Query(typeof(URLChannelDescriptor));
        query.And(new QueryExpressionEqual("URL", url));
        IQueryResult result = query.Execute();

        // An existing descriptor with the same URL is skipped, so rescans do not add duplicates.
        if (result == null || result.Count == 0)
        {
          try
          {
            URLChannelDescriptor chanDesc	= new URLChannelDescriptor(name, url, filename);
						if (verifyChannel == true)
						{
							if (Progress is DefaultProgress)
								((DefaultProgress)Progress).LargeDescription = "ChannelFinder.connecting@" + name;

							chanDesc.Update(); // find connectors
							// A verified channel without connectors is dropped before Create, so
							// it never reaches the transaction.
							if (chanDesc.Connectors.Count == 0)
							{
								return;
							}
						}

            chanDesc.Create();
							_transaction.Add(chanDesc);

              // Signal new channel found
              try
              {
                ChannelFound(this, new ChannelFoundEventArgs(chanDesc));
              }
              catch {}
          }
          catch {}
        }
      }
    }
  }//class FavourtiesReader
}//namespace
