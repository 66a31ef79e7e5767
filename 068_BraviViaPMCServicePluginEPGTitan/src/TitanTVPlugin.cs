/*
 * Turns XML program files dropped into a folder into one-time recording tasks. Start resolves the
 * folder and processes any matching files already there, then turns on the watcher so that new
 * files are read as they appear. Each "program" element in a file becomes a scheduler task on a
 * channel found by RF band name or, failing that, by a unique station name. Parse, lookup and
 * scheduling failures are reported as notifications rather than thrown. Stop disables the watcher
 * and deletes every matching file left in the folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Xml;
using BraviVia.PMC.Service;
using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.IPC;
using BraviVia.OOF;

namespace BraviVia.PMC.Service.Plugin.EPG.TitanTV
{
    /// <summary>
    /// TitanTV is MediaCenter plugin to PMCS
    /// </summary>
    public partial class TitanTVPlugin : Component, IServicePlugin
    {
        #region members
        /// <summary>
        /// Serves as both the watcher filter and the Directory.GetFiles search pattern, so watched,
        /// startup and cleanup files share one pattern.
        /// </summary>
        private const string TitanTVFileExtension = "*.tvpi";

        #endregion

        #region properties

        #region Watcher

        private FileSystemWatcher _watcher;
        /// <summary>
        /// Built lazily and only while the field is null, so the Created handler is attached once.
        /// Raising events stays off until Start enables it.
        /// </summary>
        private FileSystemWatcher Watcher
        {
            get
            {
                if (_watcher == null)
                {
                    _watcher = new FileSystemWatcher();
                    _watcher.Path = Path;
                    _watcher.Filter = TitanTVFileExtension;
                    _watcher.Created += new FileSystemEventHandler(_watcher_Created);
                }
                return _watcher;
            }
        }
        #endregion

        #region Path

        /// <summary>
        /// Null means not yet resolved; after the first read it holds either the registry directory
        /// or the temp fallback.
        /// </summary>
        private string _path = null;
        /// <summary>
        /// Resolved once and cached. A registry value is used only if it names an existing
        /// directory, else it falls back to the temp folder plus "PMC". That fallback is created
        /// here if it does not exist yet.
        /// </summary>
        private string Path
        {
            get
            {
                if (_path == null)
                {
                    // A missing key leaves _path null, which falls through to the temp-folder
                    // fallback below.
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Elreno Systems\\MediaCenter");

                    if (key != null)
                    {
                        object value = key.GetValue("PMCS.TVPIPath");
                        key.Close();

                        if (value != null)
                        {
                            _path = value.ToString();

                            // A configured path that doesn't exist is discarded so the fallback
                            // applies instead of watching a missing folder.
                            if (!Directory.Exists(_path))
                                _path = null;
                        }
                    }

                    if (_path == null)
                    {
                        // GetTempPath ends with a separator, so appending "PMC" yields a subfolder
                        // of temp. CreateDirectory does nothing if the folder already exists.
                        _path = System.IO.Path.GetTempPath() + "PMC";
                        Directory.CreateDirectory(_path);
                    }
                }
                return _path;
            }
        }
        #endregion
        #endregion

        #region TitanTVProgram class
        private partial class TitanTVProgram
        {
            #region members
            private string _title;
            private string _description;
            private DateTime _startTime;
            private TimeSpan _duration;
            private Channel _channel;
            #endregion

            #region methods
            /// <summary>
            /// Tries an RF band match first, then a unique station-name match. If neither hits,
            /// _channel stays null, which makes CreateTask skip this program.
            /// </summary>
            private void InitializeChannel(string station, string rfchannel, string tvmode)
            {
                Log.WriteLine("C:\\PMCS_TitanTV.txt", "Locate Channel for station=" + station + ",rfchannel=" + rfchannel + ",tvmode=" + tvmode);

                // Capitalises only the first letter, e.g. "aBC" becomes "Abc"; an empty tvmode
                // makes Substring throw. The result is used only in the error notification.
                tvmode = tvmode.ToUpper().Substring(0, 1) + tvmode.ToLower().Substring(1);

                //
                //  TVChannels are grouped by rf channel (the rf station pid receives),
                //  firstly check for this rf channel in database

                IQuery query = new Query(typeof(Channel));
                // Any number of band matches is accepted and the first returned item is taken.
                query.And(new QueryExpressionEqual("BandName", rfchannel));

                IQueryResult result = query.Execute();

                if (result != null && result.Count >= 1)
                {
                    Log.WriteLine("C:\\PMCS_TitanTV.txt", "Found by RFChannel");
                    _channel = result.Items[0] as Channel;
                    return;
                }

                //
                //  no luck with rf channelnumber, just search for a (unique) channelname

                query = new Query(typeof(Channel));
                query.And(new QueryExpressionEqual("Name", station));

                result = query.Execute();

                // Unlike the band lookup, a name match counts only when exactly one channel has
                // that name; zero or several falls through to the error.
                if (result != null && result.Count == 1)
                {
                    Log.WriteLine("C:\\PMCS_TitanTV.txt", "Found by Station");
                    _channel = result.Items[0] as Channel;
                    return;
                }

                Log.WriteLine("C:\\PMCS_TitanTV.txt", "no channel found");
                // The notification text carries a resource-style key followed by the RF channel
                // and normalised mode, separated by semicolons.
                EventManager.Instance.SendMessage("Command.Notification", "Error:@titantv.missingchannelerror;" + rfchannel + ";" + tvmode);
            }
            #endregion

            #region properties
            public string Title
            {
                get { return _title; }
            }

            public string Description
            {
                get { return _description; }
            }

            public DateTime StartTime
            {
                get { return _startTime; }
            }

            public TimeSpan Duration
            {
                get { return _duration; }
            }

            public Channel Channel
            {
                get { return _channel; }
            }
            #endregion
        }
        #endregion

        #region methods
        #region IServicePlugin methods
        /// <summary>
        /// Inits the service plugin
        /// </summary>
        /// <param name="args">The Args.</param>
        public void Init(string[] args)
        {
        }

        /// <summary>
        /// Starts the service plugin
        /// </summary>
        public void Start()
        {
            Log.WriteLine("C:\\PMCS_TitanTV.txt", "TitanTV plugin started, listening on " + Path);
            // Existing files are read before events are enabled; these files stay in the folder
            // until Stop cleans up.
            ReadExistingFiles();
            Watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Stops the service plugin
        /// </summary>
        public void Stop()
        {
            Watcher.EnableRaisingEvents = false;
            // Deletes every matching file, including any that were never read.
            CleanupFiles();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Runs on the watcher's thread. It waits one second so the writer can finish, then deletes
        /// the file whatever the outcome, since ReadFile reports its own errors.
        /// </summary>
        private void _watcher_Created(object sender, FileSystemEventArgs e)
        {
            //
            //  TitanTV instance takes some time (~ 1-2 secs) to finish file

            Thread.Sleep(1000);
            ReadFile(e.FullPath);
            DeleteFile(e.FullPath);
        }

        private void CreateTask(XmlElement programNode)
        {
            // The program's fields and channel come from the element; a null channel means no task
            // is created.
            TitanTVProgram program = new TitanTVProgram(programNode);
            CreateTask(program.Channel,
                        program.StartTime,
                        program.Duration, program.Title, program.Description);
        }
        private void CreateTask(Channel channel, DateTime startTime, TimeSpan duration, string title, string description)
        {
            Log.WriteLine("C:\\PMCS_TitanTV.txt", "PreChannelCreate");
            // Programs with no resolved channel are dropped without a further message, because the
            // lookup has already sent one.
            if (channel == null)
                return;

            Log.WriteLine("C:\\PMCS_TitanTV.txt", "ChannelCreate");
            SchedulerRecordTask schedulerRecordTask = new SchedulerRecordTask();
            schedulerRecordTask.Channel = channel;
            schedulerRecordTask.StartTime = startTime;
            schedulerRecordTask.Duration = duration;
            schedulerRecordTask.Type = SchedulerTaskType.RunOnce;
            schedulerRecordTask.Quality = RecordingQuality.High;
            schedulerRecordTask.Title = title;
            schedulerRecordTask.ShortDescription = description;
            // The recording begins preloading 10 seconds before startTime.
            schedulerRecordTask.PreloadTime = new TimeSpan(0, 0, 0, 10, 0); //10 sec before

            try
            {
                // Create is followed by Commit; an exception from either is turned into an error
                // notification carrying the exception message.
                schedulerRecordTask.Create();
                schedulerRecordTask.Commit();

                EventManager.Instance.SendMessage("Command.Notification", "Information:@titantv.taskadded;" + channel.Name + ";" + startTime.ToString());
                Log.WriteLine("C:\\PMCS_TitanTV.txt", "Adding task for channel " + channel.Name + " at " + startTime.ToString());
            }
            catch (Exception ex)
            {
                EventManager.Instance.SendMessage("Command.Notification", "Error: " + ex.Message);
            }
        }
        private void ReadFile(string filename)
        {
            Log.WriteLine("C:\\PMCS_TitanTV.txt", "Reading file " + filename);
            try
            {
                // Set when any "program" element is seen, even if its channel lookup later fails,
                // so the no-entry error means only that the file had no program elements.
                bool bEntryFound = false;
                using (StreamReader reader = new StreamReader(filename))
                {
                    if (reader == null)
                        return;

                    Log.WriteLine("C:\\PMCS_TitanTV.txt", "load XML");
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external resources referenced by the document are not
                    // fetched during Load.
                    doc.XmlResolver = null;
                    doc.Load(reader);

                    Log.WriteLine("C:\\PMCS_TitanTV.txt", "get root node for program");
                    // Uses the document element as the root, skipping any leading XML
                    // declaration or comment.
                    XmlElement root = doc.DocumentElement;
                    foreach (XmlElement node in root.ChildNodes)
                    {
                        // Only children named "program" produce tasks; any other element is
                        // ignored.
                        if (node.Name == "program")
                        {
                            Log.WriteLine("C:\\PMCS_TitanTV.txt", "parse program information");
                            CreateTask(node);
                            bEntryFound = true;
                        }
                    }
                }

                if (bEntryFound == false)
                {
                    // Sent when the document has no "program" child at all.
                    EventManager.Instance.SendMessage("Command.Notification", "Error:@titantv.noepgentryerror");
                }
            }
            catch (Exception ex)
            {
                EventManager.Instance.SendMessage("Command.Notification", "Error: " + ex.Message);
            }
        }
        private void DeleteFile(string filename)
        {
            try
            {
                // Failures such as a locked or missing file are ignored; the file simply remains
                // for the next cleanup.
                File.Delete(filename);
            }
            catch
            {
            }
        }

        private void CleanupFiles()
        {
            // Uses the same folder and pattern as the watcher, so files read at startup are
            // removed here too.
            string[] files = Directory.GetFiles(Path, TitanTVFileExtension);
            foreach (string file in files)
            {
                DeleteFile(file);
            }
        }
        private void ReadExistingFiles()
        {
            string[] files = Directory.GetFiles(Path, TitanTVFileExtension);
            foreach (string file in files)
            {
                // Files are read in the order Directory.GetFiles returns them, and none are
                // deleted here.
                ReadFile(file);
            }
        }
        #endregion
        #endregion
    }
}
