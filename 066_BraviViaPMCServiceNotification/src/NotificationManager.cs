/*
 * Queues notification texts that arrive by IPC or by direct call, and shows at most one per second
 * from a Windows Forms timer. Options embedded in the text decide between a progress window and a
 * plain message window. Two IPC filters feed the class: one queues notification text, and the
 * other sets which process id acts as master. On each tick the head of the queue is taken. A
 * process that is not master drops it unless the master process has exited, in which case this
 * process takes over. Display then also needs the registry switch or a showAlways option.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;

using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Service.Notification
{
    public class NotificationManager
    {
        private IPCMessageFilter _ipcMessageFilter;
        private IPCMessageFilter _ipcMessageFilterSetHandler;
        /// <summary>
        /// FIFO of raw message strings, filled by ShowMessage and the IPC handler and drained one
        /// item per timer tick.
        /// </summary>
        private Queue _messages;
        private Timer _timer;
        /// <summary>
        /// Id of the process allowed to display notifications. It starts as this process, can be
        /// replaced through Command.SetNotificationHandler, and is reclaimed when that process no
        /// longer exists.
        /// </summary>
        private int _masterProcessId;

        /// <summary>
        /// Sends the text over IPC under Command.Notification, the same command name the
        /// constructor's filter handles, so a manager that connected its filter through
        /// ConnectToIPC can queue it; nothing is queued here directly.
        /// </summary>
        public static void Show(string message)
        {
            IPCMessageManager msgMgr = IPCMessageManager.CreateIPCMessageManager();
            msgMgr.SendMessage("Command.Notification", message);
        }

        public NotificationManager()
        {
            _messages = new Queue();
            _ipcMessageFilter = new IPCMessageFilter("Command.Notification", new IPCMessageEventHandler(OnCommandNotification));
            _ipcMessageFilterSetHandler = new IPCMessageFilter("Command.SetNotificationHandler", new IPCMessageEventHandler(OnCommandNotificationSetHandler));
            // The timer is created stopped, so nothing is shown until Enable is set true; a 1000
            // ms interval with one dequeue per tick limits display to one notification per second.
            _timer = new Timer();
            _timer.Interval = 1000;
            _timer.Tick += new EventHandler(_timer_Tick);
            _masterProcessId = Process.GetCurrentProcess().Id;
            // Reading StringTranslator.LanguageManager triggers its lazy load; if that yields
            // null, GetFormatedText leaves texts as given.
            NotificationWindow.LanguageManager = StringTranslator.LanguageManager;
        }

        public bool Enable
        {
            set { _timer.Enabled = value; }
            get { return _timer.Enabled; }
        }

        /// <summary>
        /// Both filters must be added for notifications and master changes to arrive;
        /// DisconnectFromIPC removes the same two instances.
        /// </summary>
        public void ConnectToIPC(IPCMessageManager msgMgr)
        {
            msgMgr.AddFilter(_ipcMessageFilter);
            msgMgr.AddFilter(_ipcMessageFilterSetHandler);
        }

        public void DisconnectFromIPC(IPCMessageManager msgMsg)
        {
            msgMsg.RemoveFilter(_ipcMessageFilter);
            msgMsg.RemoveFilter(_ipcMessageFilterSetHandler);
        }

        public void ShowMessage(string message)
        {
            AddMessageToQueue(message);
        }

        private void OnCommandNotification(object sender, IPCMessage message)
        {
            AddMessageToQueue(message.Data);
        }

        /// <summary>
        /// Data is expected to be a decimal process id; text that Int32.Parse rejects leaves the
        /// current master unchanged.
        /// </summary>
        private void OnCommandNotificationSetHandler(object sender, IPCMessage message)
        {
            try
            {
                _masterProcessId = Int32.Parse(message.Data);
            }
            catch
            {
            }
        }

        private string GetMessageFromQueue()
        {
            if (HasMessage() == true)
            {
                return _messages.Dequeue().ToString();
            }
            else
            {
                return null;
            }
        }

        private void AddMessageToQueue(string message)
        {
            _messages.Enqueue(message);
        }

        private bool HasMessage()
        {
            return _messages.Count > 0;
        }

        /// <summary>
        /// Runs on the UI thread once per interval and handles at most one queued message; a null
        /// from GetMessageFromQueue means the queue was empty.
        /// </summary>
        private void _timer_Tick(object sender, System.EventArgs e)
        {
            string message = GetMessageFromQueue();
            if (message != null)
            {
                // The message is already dequeued, so returning here discards it; this process
                // continues only if it is master, or if VerfifyMasterProcessId finds the master
                // gone and makes this process master.
                if (Process.GetCurrentProcess().Id != _masterProcessId && !VerfifyMasterProcessId())
                {
                    return;
                }
                Hashtable options = new Hashtable();
                // Strips the @[...] block and fills options, e.g.
                // "@[progress=50;showAlways=true]Copy;a.txt" gives progress=50, showAlways=true
                // and the text "@Copy;a.txt".
                message = GetOptionsFromMessage(options, message);
                bool showAlways = false;
                if (options.ContainsKey("showAlways"))
                {
                    try
                    {
                        // bool.Parse accepts only true or false, ignoring case; any other value
                        // leaves showAlways false.
                        showAlways = bool.Parse(options["showAlways"].ToString());
                    }
                    catch
                    {
                    }
                }
                // showAlways bypasses the user's registry setting; any exception from a window is
                // swallowed so the timer keeps ticking.
                if (this.EnableNotifications == true || showAlways == true)
                {
                    try
                    {
                        // The presence of a progress key alone picks the progress window, whatever
                        // its value.
                        if (options.ContainsKey("progress"))
                        {
                            NotificationProgressWindow.Show(message, options);
                        }
                        else
                        {
                            NotificationMessageWindow.Show(message, options);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Read from the registry on every tick, so a change applies without a restart; a missing
        /// key, a missing value or text other than true/false yields false.
        /// </summary>
        private bool EnableNotifications
        {
            get
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
                if (key != null)
                {
                    object data = key.GetValue("PMCS.Notifications.Enable");
                    key.Close();
                    if (data != null)
                    {
                        try
                        {
                            return Boolean.Parse(data.ToString());
                        }
                        catch
                        {
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only the first @[ and the first ] after it are used; if either is missing, the text
        /// comes back unchanged and options stay empty. The inner text is split on semicolons and
        /// each piece goes to AddOption.
        /// </summary>
        private string GetOptionsFromMessage(Hashtable options, string message)
        {
            int start = message.IndexOf("@[");
            if (start < 0)
            {
                return message;
            }
            int end = message.IndexOf("]", start);
            if (end < 0)
            {
                return message;
            }
            string optionString = message.Substring(start + 2, end - start - 2);
            int seperator;
            do
            {
                seperator = optionString.IndexOf(";");
                if (seperator >= 0)
                {
                    AddOption(options, optionString.Substring(0, seperator));
                    optionString = optionString.Substring(seperator + 1);
                }
                else
                {
                    AddOption(options, optionString);
                }
            } while (seperator >= 0);

            // Keeps the text up to and including the @ of @[ plus everything after ], so "Hi
            // @[a=1]there" becomes "Hi @there".
            return message.Substring(0, start + 1) + message.Substring(end + 1);
        }

        private void AddOption(Hashtable options, string str)
        {
            // Pieces without = or starting with = are ignored; the value is everything after the
            // first =, so "k=a=b" stores k as "a=b". Hashtable.Add throws ArgumentException if one
            // block repeats a key.
            int delimiter = str.IndexOf("=");
            if (delimiter <= 0)
            {
                return;
            }
            string key = str.Substring(0, delimiter);
            string val = str.Substring(delimiter + 1);
            options.Add(key, val);
        }

        /// <summary>
        /// Returns true when this process is master, or when GetProcessById throws because no
        /// process has the master id, in which case this process records itself as master; returns
        /// false while the master process exists.
        /// </summary>
        private bool VerfifyMasterProcessId()
        {
            if (_masterProcessId != Process.GetCurrentProcess().Id)
            {
                try
                {
                    Process master = Process.GetProcessById(_masterProcessId);
                    if (master != null)
                    {
                        return false;
                    }
                }
                catch
                {
                }
                _masterProcessId = Process.GetCurrentProcess().Id;
            }
            return true;
        }

        public static NotificationWindow GetWindowByID(string id)
        {
            return null;
        }
    }
}
