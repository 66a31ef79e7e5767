namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using BraviVia.PMC.Base.Remote;
	using BraviVia.QUASL;

	public delegate void PlayerStateChangeEventHandler(object sender, PlayerStateChangeEventArgs args);
	public delegate void NavigationEnableEventHandler(object sender, NavigationEnableEventArgs args);
	/// <summary>
	/// Produces the value of a named media property on demand.
	/// </summary>
	public delegate string ExPropertyValue(string name);

	/// <summary>
	/// The MediaCenter object pages get as window.external.MediaCenter: one for the process, working on the
	/// newest browser, with the players added to it; the current player plays in the custom view port.
	/// </summary>
	public class MediaCenter : AbstractScriptingObject, IMediaCenter
	{
		private static MediaCenter _instance;

		private ArrayList _players = new ArrayList();
		private IMCEPlayer _currentPlayer;
		private int _playState = 0;
		private ViewPort _customViewPort;
		private ViewPort _sharedViewPort;
		private AudioMixer _audioMixer = new AudioMixer();
		private Capabilities _capabilities = new Capabilities();
		private Experience _experience;
		private string _bgColor;
		private bool _directXExclusive = false;
		private ArrayList _songQueue = new ArrayList();

		public static MediaCenter Instance
		{
			get
			{
				if (_instance == null)
					_instance = new MediaCenter();
				return _instance;
			}
		}

		private MediaCenter()
		{
			_experience = new Experience(this);
			this.BrowserChanged += new EventHandler(MediaCenter_BrowserChanged);
		}

		private void MediaCenter_BrowserChanged(object sender, EventArgs e)
		{
			_customViewPort = new ViewPort(Browser.CustomViewPort);
			_sharedViewPort = new ViewPort(Browser.SharedViewPort);
		}

		public void AddPlayer(IMCEPlayer player)
		{
			_players.Add(player);
			player.PlayerStateChange += new PlayerStateChangeEventHandler(player_PlayerStateChange);
		}

		/// <summary>
		/// The player the experience and the audio mixer work on; a player set aside is hidden.
		/// </summary>
		public IMCEPlayer CurrentPlayer
		{
			get
			{
				return _currentPlayer;
			}
			set
			{
				if (_currentPlayer != null && _currentPlayer != value)
					_currentPlayer.Hide();
				_currentPlayer = value;
				_audioMixer.AudioController = value;
			}
		}

		public int PlayState
		{
			get
			{
				return _playState;
			}
		}

		private void player_PlayerStateChange(object sender, PlayerStateChangeEventArgs args)
		{
			if (sender != _currentPlayer)
				return;
			_playState = args.State;
			onPlayStateChange();
		}

		public bool IsIRCFunctionEnabled(IRCMessage message)
		{
			if (_currentPlayer != null && _currentPlayer.IsIRCFunctionEnabled(message))
				return true;
			return onIRCFunctionEnabled(message.ToString()) != 0;
		}

		/// <summary>
		/// Calls the page's script function of that name; its answer as an int, 0 if there is none.
		/// </summary>
		private int CallPage(string name, params object[] parameters)
		{
			object result = null;
			if (Browser == null || !Browser.CallScriptMethod(name, parameters, ref result) || result == null)
				return 0;
			return Convert.ToInt32(result);
		}

		#region IMediaCenter Members

		public IExperience Experience
		{
			get
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaCenter.Experience.Get");
				return _experience;
			}
		}

		public IViewPort CustomViewPort
		{
			get
			{
				return _customViewPort;
			}
		}

		public IViewPort SharedViewPort
		{
			get
			{
				return _sharedViewPort;
			}
		}

		public IAudioMixer AudioMixer
		{
			get
			{
				return _audioMixer;
			}
		}

		public ICapabilities Capabilities
		{
			get
			{
				return _capabilities;
			}
		}

		public void CloseApplication()
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "MediaCenter.CloseApplication()");
			if (Browser != null)
				Browser.Close();
		}

		/// <summary>
		/// The version of this connector.
		/// </summary>
		public int MajorVersion
		{
			get
			{
				return GetType().Assembly.GetName().Version.Major;
			}
		}

		public int MinorVersion
		{
			get
			{
				return GetType().Assembly.GetName().Version.Minor;
			}
		}

		public string BGColor
		{
			get
			{
				return _bgColor;
			}
			set
			{
				_bgColor = value;
			}
		}

		/// <summary>
		/// Channels whose name is the call sign or whose display name holds the description.
		/// </summary>
		public ArrayList FindService(string callsign, string description)
		{
			ArrayList services = new ArrayList();
			foreach (BraviVia.PMC.COMInterop.IChannelList list in BraviVia.PMC.COMInterop.ChannelManager.Instance.GetChannelLists())
				foreach (BraviVia.PMC.COMInterop.IChannel channel in list.GetChannels())
					if ((callsign != null && callsign.Length > 0 && string.Compare(channel.Name, callsign, true) == 0)
						|| (description != null && description.Length > 0 && channel.DisplayName != null && channel.DisplayName.IndexOf(description) >= 0))
						services.Add(channel);
			return services;
		}

		/// <summary>
		/// EPG entries whose title, or unless titleOnly their short description, holds the keyword.
		/// </summary>
		public ArrayList FindProgram(string keyword, bool titleOnly)
		{
			ArrayList programs = new ArrayList();
			BraviVia.OOF.IQueryResult result = new BraviVia.OOF.Query(typeof(BraviVia.PMC.Base.EPG.EPGEntry)).Execute();
			if (result == null)
				return programs;
			foreach (BraviVia.PMC.Base.EPG.EPGEntry entry in result.Items)
				if ((entry.Title != null && entry.Title.IndexOf(keyword) >= 0)
					|| (!titleOnly && entry.ShortDescription != null && entry.ShortDescription.IndexOf(keyword) >= 0))
					programs.Add(entry);
			return programs;
		}

		public bool Navigate(string url)
		{
			if (Browser == null)
				return false;
			Browser.Navigate(url);
			return true;
		}

		public int Dialog(string text, string caption, int nType, int timeout, bool modal)
		{
			if (Browser == null)
				return 0;
			return (int)Browser.ShowMessageBox(Browser, text, caption, (MessageBoxButtons)nType, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, TimeSpan.FromSeconds(timeout));
		}

		public bool DirectXExclusive
		{
			get
			{
				return _directXExclusive;
			}
			set
			{
				_directXExclusive = value;
			}
		}

		/// <summary>
		/// DirectX is not allowed here (see Capabilities), so there is no exclusive mode to enter again.
		/// </summary>
		public void ReEnterDirectXExclusiveMode()
		{
		}

		/// <summary>
		/// Writes name.mcl into the folder the plug-in list is read from (Windows' ehome folder).
		/// </summary>
		public void CreateMCL(string name, string url, string startimageurl, string thumbnail, int category, int type, int capabilities, string description, string companyName)
		{
			string path = System.Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\ehome";
			path = path.ToLower().Replace("\\system32", "");
			System.IO.Directory.CreateDirectory(path);
			System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(System.IO.Path.Combine(path, name + ".mcl"), System.Text.Encoding.UTF8);
			writer.WriteStartElement("application");
			writer.WriteAttributeString("Name", name);
			writer.WriteAttributeString("URL", url);
			writer.WriteAttributeString("StartImage", startimageurl);
			writer.WriteAttributeString("ThumbnailImage", thumbnail);
			writer.WriteAttributeString("Category", category.ToString());
			writer.WriteAttributeString("Type", type.ToString());
			writer.WriteAttributeString("Capabilities", capabilities.ToString());
			writer.WriteAttributeString("Description", description);
			writer.WriteAttributeString("CompanyName", companyName);
			writer.WriteEndElement();
			writer.Close();
		}

		public void AddSongToQueue(string sUrl)
		{
			_songQueue.Add(sUrl);
		}

		/// <summary>
		/// This host serves the MCE objects, so MCE is enabled for its pages.
		/// </summary>
		public bool IsMCEEnabled()
		{
			return true;
		}

		public void GoToFullScreen()
		{
			_experience.GoToFullScreen();
		}

		public void onScaleEvent(float amount)
		{
			CallPage("onScaleEvent", amount);
		}

		public int onPlayStateChange()
		{
			return CallPage("onPlayStateChange");
		}

		public int onIRCFunction(string message)
		{
			return CallPage("onIRCFunction", message);
		}

		public int onIRCFunctionEnabled(string message)
		{
			return CallPage("onIRCFunctionEnabled", message);
		}

		public bool onRemoteEvent(int keyCode)
		{
			return CallPage("onRemoteEvent", keyCode) != 0;
		}

		/// <summary>
		/// The first player that takes the media type becomes the current player and plays the media in
		/// the custom view port.
		/// </summary>
		public bool PlayMedia(int mediaType, string mediaLocation)
		{
			foreach (IMCEPlayer player in _players)
			{
				if (player.AcceptType(mediaType))
				{
					CurrentPlayer = player;
					player.Show(_customViewPort);
					player.Play(mediaLocation);
					return true;
				}
			}
			return false;
		}

		public bool HideCustomViewPort()
		{
			_customViewPort.Visible = false;
			return true;
		}

		#endregion
	}
}
