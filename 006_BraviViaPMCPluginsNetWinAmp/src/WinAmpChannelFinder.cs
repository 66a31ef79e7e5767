/*
 * Builds URL channel descriptors from a Winamp bookmark file, which is found through the registry
 * or under Program Files. A Full scan clears the list, reads the file as alternating URL and title
 * lines, filters each entry, and persists the accepted ones. Other scan modes leave the list
 * alone. Every Start ends by raising ChannelFindingDone. Each accepted entry is queried by URL to
 * avoid duplicates, then created and committed, added to the list, and announced through
 * ChannelFound.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using Microsoft.Win32;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.Net.WinAmp
{

/// <summary>
/// Summary description for WinAmpChannelFinder.
///
/// Imports Winamp.bm bookmarks, and adds them as channel descriptors
/// </summary>
public class WinAmpChannelFinder : System.ComponentModel.Component, IChannelFinder
{
    private const String BookmarkFileName = "Winamp.bm";
    private const String BookmarkRegPath = "Software\\Winamp\\Bookmark Manager";

    private FavourtiesReader _reader;

    /// <summary>
    /// Holds the descriptors found so far and is returned directly by ChannelDescriptors; both Full
    /// scans and Cleanup empty it.
    /// </summary>
    private ArrayList _channelDescriptors;
    private bool _enabled = true;

    public WinAmpChannelFinder()
    {
        _channelDescriptors = new ArrayList();
    }

    [CategoryAttribute("Channel Scan"),
     BrowsableAttribute(false)]
    public object Settings
    {
        get { return(null); }
    }
    public bool AllowUserConfiguration
    {
        get { return(true); }
    }

    public event ChannelFinderEventHandler ChannelFound;
    public event EventHandler ChannelFindingDone;
    public event EventHandler ChannelFindingInterrupted;
    public event ChannelFindingTickEventHandler ChannelFindingTick;

    public string Name
    {
        get { return(GetType().Name); }
    }

    public bool Enabled
    {
        get { return(_enabled); }
        set { _enabled = value; }
    }

    public void Start(ChannelFinderScanMode scanMode)
    {
        // Only a Full scan rebuilds the list; any other mode keeps the previous results but still
        // reports completion.
        if (scanMode == ChannelFinderScanMode.Full)
        {
            _channelDescriptors.Clear();
            ReadWinAmpBookmarks();
        }

        if (ChannelFindingDone != null)
        {
            try
            {
                // Exceptions from a done handler are swallowed so a failing subscriber cannot make
                // Start throw.
                ChannelFindingDone(this, EventArgs.Empty);
            }
            catch { } // just in case
        }
    }

    public void Stop()
    {
        if (_reader != null)
        {
            _reader.Stop();
        }
    }

    public void Cleanup()
    {
        _channelDescriptors.Clear();
    }

    public void UpdateChannel(Channel c)
    {
    }

    public ArrayList ChannelDescriptors
    {
        get
        {
            return(_channelDescriptors);
        }
    }

    /// <summary>
    /// The descriptor is listed before ChannelFound is raised, so handlers already see it in
    /// ChannelDescriptors.
    /// </summary>
    private void AddChannelDescriptor(IChannelDescriptor channelDescriptor)
    {
        _channelDescriptors.Add(channelDescriptor);

        if (ChannelFound != null)
        {
            try
            {
                ChannelFinderEventArgs e = new ChannelFinderEventArgs(channelDescriptor);
                ChannelFound(this, e);
            }
            catch { } // just in case
        }
    }

    /// <summary>
    /// Nothing is created unless a ChannelFound subscriber exists. The URL query is repeated so a
    /// descriptor with an existing URL is not created twice.
    /// </summary>
    private void AddChannelDescriptor(String name, String url, MediaItemType mediaType)
    {
        if (ChannelFound != null)
        {
            // check if channel already exists
            IQuery checkChannelDescQuery = new Query(typeof(URLChannelDescriptor));
            checkChannelDescQuery.And(new QueryExpressionEqual("URL", url));
            IQueryResult result = checkChannelDescQuery.Execute();
            if (result == null ||
                result.Count == 0)
            {
                URLChannelDescriptor newUrlChannelDesc = new URLChannelDescriptor(name, url, null);
                newUrlChannelDesc.Create();
                newUrlChannelDesc.Commit();
                AddChannelDescriptor(newUrlChannelDesc);
            }
        }
    }

    private void ReadWinAmpBookmarks()
    {
        string winAmpBookmarkFile = GetBookmarkFilename();
        if (winAmpBookmarkFile == null)
        {
            return;
        }

        try
        {
            StreamReader sr = new StreamReader(winAmpBookmarkFile);
            if (sr != null)
            {
                string title = null;
                string url = null;

                do
                {
                    url = sr.ReadLine();
                    title = sr.ReadLine();
                    if (title == "")
                    {
                        title = null;
                    }
                    if (url == "")
                    {
                        url = null;
                    }
                    if (title != null &&
                        url != null)
                    {
                        // check if the channel already exists
                        IQuery checkChannelDescQuery = new Query(typeof(URLChannelDescriptor));
                        checkChannelDescQuery.And(new QueryExpressionEqual("URL", url));
                        IQueryResult result = checkChannelDescQuery.Execute();
                        if (result == null ||
                            result.Count == 0)
                        {
                            title = title.Trim();
                            url = url.Trim();
                            if (url.EndsWith(".pls") ||
                                url.EndsWith(".asx") ||
                                url.StartsWith("mms://"))
                            {
                                AddChannelDescriptor(title, url, MediaItemType.Playlist);
                            }
                            else
                            {
                                if (title.ToLower().IndexOf("radio") >= 0)
                                {
                                    AddChannelDescriptor(title, url, MediaItemType.Audio);
                                }
                            }
                        }
                    }
                }
                while (title != null &&
                       url != null);

                sr.Close();
            }
        }
        catch { } // just in case
    }

    /// <summary>
    /// Tries the default value of the HKLM bookmark key as a directory holding Winamp.bm, then
    /// falls back to WinAmp\Winamp.bm under Program Files. A path is returned only if the file
    /// exists, otherwise null, and that null makes ReadWinAmpBookmarks do nothing.
    /// </summary>
    private string GetBookmarkFilename()
    {
        string bookmarkFilename;

        RegistryKey regkey = Registry.LocalMachine.OpenSubKey(BookmarkRegPath);
        
        if (regkey != null)
        {
            // A null name reads the key's unnamed default value. The key is closed right after,
            // before the value is used.
            object value = regkey.GetValue(null);
            
            regkey.Close();
                
            if (value != null)
            {
                bookmarkFilename = value.ToString() + "\\" + BookmarkFileName;
                if (File.Exists(bookmarkFilename))
                {
                    return bookmarkFilename;
                }
            }
        }

        // Try program files
        bookmarkFilename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\WinAmp\\Winamp.bm";
        if (File.Exists(bookmarkFilename))
        {
            return bookmarkFilename;
        }

        return null;
    }
}

}
