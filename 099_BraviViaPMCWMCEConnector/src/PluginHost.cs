/*
 * Scripting root that a hosted page gets. The IDispatch interface lists what script may reach, and
 * PluginHost answers with process-wide singletons for channels, tasks, data and the media center.
 * Construction does the setup: it registers persistence managers, reads the version, points the
 * shared MediaCenter at this browser and adds a TV player to it. Most browser-facing members check
 * for a null browser and fall back to a default.
 */
namespace BraviVia.PMC.WMCEConnector
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using BraviVia.PMC.Base.Remote;
	using BraviVia.PMC.WMCEConnector.MCEScriptingObjects;
	using BraviVia.PMC.WMCEConnector.PMCScriptingObjects;
	using BraviVia.PMC.COMInterop;

	[Guid("7A4DEF03-0483-4A09-94A1-AD83C2ECBB58")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPluginHost
	{
		string Version
		{
			get;
		}

		IMediaCenter MediaCenter
		{
			get;
		}

		IMediaCenter MC_GetMCEObject();

		IDataManager DataManager
		{
			get;
		}

		IDataManager SettingsManager
		{
			get;
		}

		IChannelManager ChannelManager
		{
			get;
		}

		ITaskManager TaskManager
		{
			get;
		}

		bool IsIRCFunctionEnabled(IRCMessage message);

		void UpdateBrowserUI();

		bool EnableOnLoadWindow
		{
			get;
			set;
		}

		void ShowOnLoadWindow();

		void HideOnLoadWindow();

		bool EnableNavigation
		{
			get;
			set;
		}

		bool EnableBackspace
		{
			get;
			set;
		}
	}

	public class PluginHost : AbstractScriptingObject, IPluginHost
	{
		private BraviVia.PMC.WMCEConnector.PMCScriptingObjects.DataManager _dataManager;
		private BraviVia.PMC.COMInterop.ChannelManager _channelManager;
		private BraviVia.PMC.COMInterop.TaskManager _taskManager;
		private BraviVia.PMC.WMCEConnector.MCEScriptingObjects.MediaCenter _mediaCenter;
		private string _version = "1.0";
		private Browser _browser;

		/// <summary>
		/// MediaCenter is a single instance, so each new host points it at its own browser and
		/// appends another TVPlayer. PlayMedia takes the first player that accepts a type, so
		/// players added earlier win.
		/// </summary>
		public PluginHost(Browser browser) : base(browser)
		{	
			InitializePersistenceLayer();
			
			InitializeVersion();

			_browser = browser;
			_channelManager = BraviVia.PMC.COMInterop.ChannelManager.Instance;
			_taskManager	= BraviVia.PMC.COMInterop.TaskManager.Instance;
			_dataManager    = BraviVia.PMC.WMCEConnector.PMCScriptingObjects.DataManager.Instance;
			_mediaCenter    = BraviVia.PMC.WMCEConnector.MCEScriptingObjects.MediaCenter.Instance;
			_mediaCenter.Browser = browser;
			_mediaCenter.AddPlayer(new BraviVia.PMC.WMCEConnector.PMCScriptingObjects.TVPlayer());
		}

		/// <summary>
		/// Hides both view ports and clears the current player, whose setter also hides the old
		/// player. The media center must already have built its view ports, which it does when its
		/// browser changes; otherwise the first line throws.
		/// </summary>
		public void Reset()
		{
			_mediaCenter.CustomViewPort.Visible = false;
			_mediaCenter.SharedViewPort.Visible = false;
			_mediaCenter.CurrentPlayer = null;
		}

		private void InitializeVersion()
		{	
			System.Reflection.Assembly assm = this.GetType().Assembly;
			string fullName = assm.FullName;
			int	index = fullName.IndexOf("Version=");
			if(index > 0)
			{
				index += 8;	// Version=
				fullName = fullName.Substring(index);
				index = fullName.IndexOf(",");

				if(index > 0)
				{
					_version = fullName.Substring(0, index);
					return;
				}
			}

			// Reached only when either search fails. The last AssemblyFileVersionAttribute found
			// wins, and with none, _version keeps "1.0".
			object[] attrs = assm.GetCustomAttributes(true);
			foreach(object attr in attrs)
			{
				if(attr is System.Reflection.AssemblyFileVersionAttribute)
				{
					_version = (attr as System.Reflection.AssemblyFileVersionAttribute).Version;
				}
			}
		}

		/// <summary>
		/// Registers the channel types with the persistence framework before InitializeAll runs
		/// over the registered managers.
		/// </summary>
		private void InitializePersistenceLayer()
		{
			InitializePersistenceLayer(typeof(Base.MediaItems.ChannelPersistenceManager),			typeof(Base.MediaItems.Channel),			typeof(Base.MediaItems.ChannelObjectID));
			InitializePersistenceLayer(typeof(Base.MediaItems.ChannelPersistenceManager),			typeof(Base.MediaItems.Channel),			typeof(Base.MediaItems.ChannelObjectID));
			InitializePersistenceLayer(typeof(Base.MediaItems.ChannelPersistenceManager),			typeof(Base.MediaItems.Channel),			typeof(Base.MediaItems.ChannelObjectID));
			OOF.BasePersistenceManager.InitializeAll();
		}

		/// <summary>
		/// A manager is created, and the id type added to a new ObjectIDManager, only when no
		/// manager serves the object type yet. A type that already has a manager changes nothing.
		/// </summary>
		private void InitializePersistenceLayer(Type persistenceManagerType, Type objectType, Type objectIdType)
		{
			OOF.IPersistenceManager pm = OOF.BasePersistenceManager.GetPersistenceManagerForObject(objectType);
			if(pm == null)
			{
				pm = Activator.CreateInstance(persistenceManagerType) as OOF.IPersistenceManager;
				OOF.ObjectIDManager.CreateObjectIDManager().AddType(objectIdType);
			}
		}

		/// <summary>
		/// Script sees this fixed string as the host version.
		/// </summary>
		public string Version
		{
			get{return "PMC2.2";}
		}

		public IMediaCenter MediaCenter
		{
			get
			{
				BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaCenter.Get()");
				return _mediaCenter;
			}
		}


		/// <summary>
		/// Returns the same object as the MediaCenter property, for script that calls a method
		/// instead of reading a property.
		/// </summary>
		public IMediaCenter MC_GetMCEObject()
		{
			return MediaCenter;
		}

		public IDataManager DataManager
		{
			get
			{
				BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "DataManager.Get()");
				return _dataManager;
			}
		}

		/// <summary>
		/// Same instance as DataManager, so settings and data share one store.
		/// </summary>
		public IDataManager SettingsManager
		{
			get
			{
				BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "SettingsManager.Get()");
				return _dataManager;
			}
		}

		public IChannelManager ChannelManager
		{
			get
			{
				BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "ChannelManager.Get()");
				return _channelManager;
			}
		}

		public ITaskManager TaskManager
		{
			get
			{
				BraviVia.QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "TaskManager.Get()");
				return _taskManager;
			}
		}

		/// <summary>
		/// Asks MediaCenter, which says yes if the current player handles the message and otherwise
		/// asks the page's onIRCFunctionEnabled. For example, with no current player and a page
		/// answer of 1, the result is true. Without a media center, the result is false.
		/// </summary>
		public bool IsIRCFunctionEnabled(IRCMessage message)
		{
			if (_mediaCenter != null && _mediaCenter.IsIRCFunctionEnabled(message))
			{
				return true;
			}

			return false;
		}	

		public void UpdateBrowserUI()
		{
			if (_browser != null)
				_browser.RaiseUpdateBrowserUI();
		}

		/// <summary>
		/// Reads false when there is no browser. Turning it off also resets the window, which is
		/// the same call HideOnLoadWindow uses.
		/// </summary>
		public bool EnableOnLoadWindow
		{
			get{return (_browser != null && _browser.OnLoadWindow.Enabled);}
			set
			{
				if (_browser != null) {
					_browser.OnLoadWindow.Enabled = value;
					if (!value)
						_browser.OnLoadWindow.Reset();
				}
			}
		}

		public void ShowOnLoadWindow()
		{
			_browser.OnLoadWindow.ShowWindow();
		}

		public void HideOnLoadWindow()
		{
			_browser.OnLoadWindow.Reset();
		}

		/// <summary>
		/// Without a browser, these read true and writes are dropped.
		/// </summary>
		public bool EnableNavigation
		{
			get{return (_browser == null) ? true : _browser.EnableNavigation;}
			set{if (_browser != null) _browser.EnableNavigation = value;}
		}

		public bool EnableBackspace
		{
			get{return (_browser == null) ? true : _browser.EnableBackspace;}
			set{if (_browser != null) _browser.EnableBackspace = value;}
		}
	}
}
