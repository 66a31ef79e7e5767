/*
 * Represents one tuner input of a PVR source and acts as the container and lazy factory for the
 * components that serve that input. GetAllPvrComponents builds a process-wide cache by asking
 * PvrHelper for source names and their inputs, creating one instance per input; each constructor
 * places its instance in a PvrComponentGroup. The configuration is resolved lazily from the plugin
 * manager and decides which children (player, recorder, channel finders, decoders, editors, file
 * IO) can exist, several of them one per antenna. Register checks the device through a temporary
 * PvrHook, then creates the children through their property getters and hands them to the plugin
 * manager; UnRegister removes them again. Broadcast messages received by the component are
 * forwarded to its children.
 */
#define PVRn
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using QUASL=BraviVia.QUASL;
using PMCEPG=BraviVia.PMC.Base.EPG;
using PMCMediaItems = BraviVia.PMC.Base.MediaItems;
using PMCPlayer     = BraviVia.PMC.Base.Player;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.ComponentMessages;
using OOF=BraviVia.OOF;
//using BraviVia.PMC.Plugins.PVR.Status; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// PvrComponent
	/// </summary>
	public class PvrComponent : 
		Component,
		IContainer,
		PMC.Base.IComponentMessageReceiver,
        PMC.Base.IComponentControl
	{
        /// <summary>
        /// Process-wide cache of every component found. It is created on the first
        /// GetAllPvrComponents call and afterwards only extended, so callers holding the returned
        /// list also see components added later.
        /// </summary>
        private static ArrayList _pvrComponents=null;
        /// <summary>
        /// Set while GetAllPvrComponents is building the cache; other callers poll it and wait
        /// until it drops back to false.
        /// </summary>
        private static bool _getAllRunning=false;

		/// <summary>
		/// Filled once in the constructor from AntennaConnectorHelper.
		/// </summary>
		private ArrayList _antennaConnectors;
		private ArrayList _channelDescriptors;
		private ArrayList _lnbs;
		/// <summary>
		/// Lazily created children. Player, recorder and the two decoders hold a single object;
		/// file IO, channel finder, calibration and descriptor editor hold an object[] with entries
		/// per antenna, which AddComponent and RemoveComponent flatten.
		/// </summary>
		private object _player;
		private object _recorder;
		private object _teletextDecoder;
		private object _epgDecoder;
		private object _fileIOComponent;
		private object _channelFinder;
		private object _channelFinderCalibration;
		private object _channelDescriptorEditor;
		private Guid _runtimeComponentId;
		private string _deviceName;
		private string _sourceName;
		private string _tunerName;
		private int _tunerIndex;
		private IPvrConfiguration _configuration;
		private PvrComponentGroup _group;
		private PvrComponentState _state=null;
		private PvrComponentWatchDog _watchDog;
		/// <summary>
		/// Set by CreateHook and UpdateState; false until a hook has been created successfully.
		/// </summary>
		private bool _active=false;
		private bool _registered=false;
		/// <summary>
		/// Children exposed through the IContainer Components collection; Add keeps it free of
		/// duplicates and Dispose disposes every entry.
		/// </summary>
		private ArrayList _components=new ArrayList();

		#region GetAllPvrComponents

		/// <summary>
		/// GetAllPvrComponents
		/// </summary>
		/// <returns></returns>
		public static ArrayList GetAllPvrComponents()
		{
			return GetAllPvrComponents(false);
		}

		/// <summary>
		/// GetAllPvrComponents
		/// </summary>
		/// <param name="forceUpdate">forceUpdate</param>
		/// <returns></returns>
		public static ArrayList GetAllPvrComponents(bool forceUpdate)
		{
            // If another caller is building the cache, poll every 100 ms until it finishes, so
            // this caller returns the completed list instead of starting a second scan.
            while (_getAllRunning)
            {
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Wait while PVRComponents are already fetched");
                System.Threading.Thread.Sleep(100);
            }
			// The scan runs only on the first call or when forced. A forced scan does not clear
			// the list: it keeps every existing component and only appends inputs of sources not
			// yet present.
			if(_pvrComponents==null || forceUpdate)
			{
                _getAllRunning = true;
				QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,"forced="+forceUpdate);
				try
				{
					// The list object is created once and reused, so references returned earlier
					// stay valid.
					if(_pvrComponents==null)
					{
						_pvrComponents=new ArrayList();
					}
					// A null or empty source list leaves the cache unchanged.
					ICollection allSources=PvrHelper.GetAllSourceNames();
					if(allSources!=null && allSources.Count>0)
					{
						foreach(string source in allSources)
						{
							//check if already found
							bool alreadyExists=false;
							// A source is skipped if any cached component already carries its
							// name. This also filters a name repeated within the same scan,
							// provided the first occurrence produced at least one component before
							// the repeat is checked.
							foreach(PvrComponent component in _pvrComponents)
							{
								if(component.SourceName==source)
								{
									QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,source+" already found -> duplicate sources in pvr");
									alreadyExists=true;
									break;
								}
							}
							if(!alreadyExists)
							{
								QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,source+" checking for inputs");
								ICollection allInputs=PvrHelper.GetAllInputNames(source);
								if(allInputs!=null)
								{
									string allInputsString="";
									foreach(string input in allInputs)
									{
										allInputsString+=input+", ";
									}
									QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,"Check Inputs: "+allInputsString);
									// Tuner indices are 1-based positions in the source's input
									// list. i advances even when construction fails, so inputs A,
									// B, C get 1, 2, 3, and C keeps 3 if B throws.
									int i=1;
									foreach(string input in allInputs)
									{
                                        try
                                        {
                                            // A constructor exception is logged and that input is
                                            // left out; the remaining inputs are still tried.
                                            PvrComponent pvrComponent=new PvrComponent(source,input,i);
                                            _pvrComponents.Add(pvrComponent);
                                            QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, input + " found -> " + pvrComponent.FullName);
                                        }
                                        catch(Exception e)
                                        {
                                            QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, input + " found but failed to create PvrComponent\n" + e.Message);
                                        }
										i++;
									}
								}
								else
								{
									QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule,"no inputs");
								}
							}
						}
					}
				}
				catch(Exception e)
				{
					QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule,e);
				}
                // Reached after both success and a caught exception, so waiting callers are always
                // released.
                _getAllRunning = false;
			}
			// Returns the shared cache itself, not a copy.
			return _pvrComponents;
		}

		/// <summary>
		/// GetPvrComponent
		/// </summary>
		/// <param name="channel">channel</param>
		/// <returns></returns>
		public static ArrayList GetPvrComponents(PMCMediaItems.Channel channel)
		{
			ArrayList allComponents=GetAllPvrComponents();
			ArrayList components   =new ArrayList();
			foreach(PvrComponent component in allComponents)
			{
                // Keeps the components that share at least one channel descriptor with the channel
                // (see CanAccept). An empty result means no tuner can receive the channel.
                if (component.CanAccept(channel))
				{
					components.Add(component);
				}
			}
			return components;
		}

        /// <summary>
        /// GetPvrComponent
        /// </summary>
        /// <param name="name">name</param>
        /// <returns></returns>
        public static PvrComponent GetPvrComponent(string name)
        {
            ArrayList allComponents = GetAllPvrComponents();
            foreach (PvrComponent component in allComponents)
            {
                // Matches on FullName, the "source:tuner" string; returns null if nothing matches.
                if (component.FullName == name)
                {
                    return component;
                }
            }
            return null;
        }

		#endregion


		/// <summary>
		/// PvrComponent
		/// </summary>
		/// <param name="sourceName">sourceName</param>
		/// <param name="tunerName">tunerName</param>
		/// <param name="tunerIndex">tunerIndex</param>
		public PvrComponent(string sourceName,string tunerName,int tunerIndex)
		{
            // New on every construction, so the id is only meaningful within the running process.
            this._runtimeComponentId = System.Guid.NewGuid();

            this._channelDescriptors = new ArrayList();
			
			this._sourceName =sourceName;
			this._tunerName  =tunerName;
			this._tunerIndex =tunerIndex;

            // Source names that contain "300i" and also "Analog" or "Digital" are grouped under
            // the name with those words removed, so "X Analog 300i" and "X Digital 300i" share the
            // group "X 300i". Each match must start after the first character, so a name beginning
            // with "Analog" falls through to the configuration's group name, as do all other
            // sources.
            if (sourceName.IndexOf("300i") > 0)
            {
                if (sourceName.IndexOf("Analog") > 0 || sourceName.IndexOf("Digital") > 0)
                {
                    this._group = PvrComponentGroup.GetComponentGroup(sourceName.Replace("Analog ", "").Replace("Digital ", ""));
                    this._group.Add(this);
                    QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Group: " + sourceName + " has " + this._group.Count + " components");
                }
                else
                {
                    // Reading Configuration here depends on SourceName and TunerName being set
                    // above. If no configuration accepts this input, Configuration is null, this
                    // call throws, and construction fails.
                    string deviceName = this.Configuration.GetComponentGroupName(this);
                    this._group = PvrComponentGroup.GetComponentGroup(deviceName);
                    this._group.Add(this);
                    QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Group: " + deviceName + " has " + this._group.Count + " components");
                }
            }
            else
            {
                string deviceName = this.Configuration.GetComponentGroupName(this);
                this._group = PvrComponentGroup.GetComponentGroup(deviceName);
                this._group.Add(this);
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Group: " + deviceName + " has " + this._group.Count + " components");
            }

            this._state = new PvrComponentState(this);
			this._antennaConnectors=new ArrayList(AntennaConnectorHelper.GetAntennaConnectors(this));
			
		}
	

		#region Hook

		/// <summary>
		/// CreateHook
		/// </summary>
		/// <returns></returns>
		public PvrHook CreateHook()
		{
            // A hook that constructs without throwing marks the component active. A throwing hook
            // marks it inactive and yields null, which Register and UpdateState treat as unusable.
            try
            {
                PvrHook hook = new PvrHook(this);
                this.Active = true; // just an other way to say : it has not been tested neither deactivated - independing of the source
                return hook;
            }
            catch (Exception e)
            {
				QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule,e);
                this.Active = false; // we know this device doesn't work -> deactivate it ...
                return null;
            }
		}

        public void UpdateState(PvrComponentUpdateStateType type)
        {
            QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,"");
            bool disabled = false;
            // Disable always disables. Verify opens a hook and disables when none could be created
            // or it reports unavailable. Any other type leaves disabled false, so the component
            // ends up active.
            switch (type)
            {
                case PvrComponentUpdateStateType.Disable:
                    disabled = true;
                    break;
                case PvrComponentUpdateStateType.Verify:
                    PvrHook hook=this.CreateHook();
                    disabled = (hook == null || !hook.IsAvailable);
                    // The verification hook is only a probe and is disconnected right away.
                    if (hook != null)
                    {
                        hook.Disconnect();
                    }
                    break;
            }
            // Activate(null) clears the group's active component and still sends an activation
            // notification, whether or not this component was the active one.
            if (disabled && this.Group!=null)
            {
                Group.Activate(null);
            }
            // Overrides the value CreateHook set, so the outcome of this method decides Active.
            this.Active = !disabled;
        }

		#endregion


		#region Properties


        /// <summary>
        /// The id of the component in this RUNTIME !
        /// Used for mapping MediaPlayer -> Component
        /// does not stay the same over two starts of the processes
        /// </summary>
        public Guid RuntimeComponentId
        {
            get
            {
                return this._runtimeComponentId;
            }
        }

		/// <summary>
		/// Gibt den SourceIndex zurück
		/// (-1 für ungültig)
		/// </summary>
		public int SourceIndex
		{
			get
			{
                // Takes the text after the last dot: "Src.3" gives 3. Without a dot, or with the
                // dot at position 0, the result is -1; non-numeric text after the dot makes
                // int.Parse throw.
                int i = SourceName.LastIndexOf(".");
                if (i > 0)
                {
                    return int.Parse(SourceName.Substring(i + 1));
                }
                else
                {
                    return -1;
                }
			}
		}

		/// <summary>
		/// get DeviceName
		/// </summary>
		public string DeviceName
		{
            get
			{
                // Cached after the first read. Without a configuration the source name is used,
                // and that fallback is cached too, so a configuration found later does not change
                // it.
                if (this._deviceName == null)
                {
                    if (this.Configuration != null)
                    {
                        this._deviceName = this.Configuration.GetDeviceName(this);
                    }
                    else
                    {
                        this._deviceName=SourceName;
                    }
                }
				return this._deviceName;
			}
		}


		/// <summary>
		/// get SourceName
		/// </summary>
		public string SourceName
		{
			get
			{
				return this._sourceName;
			}
		}


		/// <summary>
		/// get TunerName
		/// </summary>
		public string TunerName
		{
			get
			{
				return this._tunerName;
			}
		}


		/// <summary>
		/// get Name
		/// </summary>
		public string Name
		{
            get
            {
                return this.FullName;
            }
		}

        public string FullName
        {
            get
            {
                // For source "S" and tuner "T" this yields "S:T"; GetPvrComponent looks components
                // up by this string.
                return this.SourceName + ":" + this.TunerName;
            }
        }

		/// <summary>
		/// get TunerIndex
		/// </summary>
		public int TunerIndex
		{
			get
			{
				return this._tunerIndex;
			}
		}


		/// <summary>
		/// get ComponentID
		/// </summary>
		public string ComponentID
		{
			get
			{
				// Equals the source name, so every tuner of one source reports the same ID.
				return SourceName;
			}
		}

        /// <summary>
        /// get WatchDog
        /// </summary>
        public PvrComponentWatchDog WatchDog
        {
            get
            {
                // Created on first access and kept for the component's lifetime.
                if (this._watchDog == null)
                {
                    this._watchDog = new PvrComponentWatchDog(this);
                }
                return this._watchDog;
            }
        }

		/// <summary>
		/// get State
		/// </summary>
		public PvrComponentState State
		{
			get
			{
				return this._state;
			}
		}

        /// <summary>
        /// get Configuration
        /// </summary>
        public IPvrConfiguration Configuration
        {
            get
            {
                // Only a non-null result is cached, so the plugin manager is searched again on
                // each access until some configuration accepts this input.
                if (this._configuration == null)
                {
                    ArrayList allconfigs = PMC.Base.PluginManager.Instance.FindComponents(typeof(IPvrConfiguration));
                    if (allconfigs!=null && allconfigs.Count > 0)
                    {
                        foreach (IPvrConfiguration configuration in allconfigs)
                        {
                            PvrConfigurationAcceptType accept = configuration.CanAccept(this.SourceName, this.TunerName);
                            // Full support ends the search at once. The first generic match is
                            // kept only as a fallback, and the loop continues in case a full one
                            // follows: for [G1 generic, F full] F wins, for [G1, G2] G1 wins.
                            // Either way a new instance of the matching type is created through
                            // Activator, which needs a public parameterless constructor, instead
                            // of reusing the found object.
                            if (accept == PvrConfigurationAcceptType.FullSupport)
                            {
                                this._configuration = Activator.CreateInstance(configuration.GetType()) as IPvrConfiguration;
                                return  this._configuration;
                            }
                            else if (this._configuration == null && accept == PvrConfigurationAcceptType.GenericSupport)
                            {
                                this._configuration = Activator.CreateInstance(configuration.GetType()) as IPvrConfiguration;
                            }
                        }
                    }
                }
                return this._configuration;
            }
        }

        /// <summary>
        /// gets the overall group of components - NOT USED FOR RECORDING !
        /// </summary>
        public PvrComponentGroup Group
        {
            get
            {
                return this._group;
            }
        }

		/// <summary>
		/// get IsAuxilary
		/// </summary>
		public bool IsAuxilary
		{
			get
			{
				// Case-insensitive substring test, so "Composite 1" or "SVideo In" count as
				// auxiliary. Auxiliary inputs get no teletext, EPG or file IO children.
				string tuner=TunerName.ToLower();
				if(tuner.IndexOf("composite")>=0 || tuner.IndexOf("svideo")>=0)
				{
					return true;
				}
				return false;
			}
		}

        /// <summary>
        /// gets/sets wether this component is deactivated
        /// </summary>
        public bool Active
        {
            get
            {
                return this._active;
            }
            set
            {
                this._active = value;
            }
        }

		[Browsable(false)]
		[Category("Device")]
		/// <summary>
		/// Settings
		/// </summary>
		public object Settings
		{
			get
			{
				// Requires a configuration; without one this getter throws.
				return this.Configuration.DeviceSettings;	
			}
		}


		#endregion
		#region Control

		/// <summary>
		/// attaches this to the given control
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="pvr"></param>
        public void AttachControl(Interop.TaldeVel.IPvrControl ctrl, Interop.TaldeVel.IPvr pvr)
		{
            // Exceptions from SetPvr and from ControlAttached handlers are swallowed, so the
            // caller gets no failure signal.
            try
            {
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "AttachControl(" + this.FullName + "," + ctrl.GetType().FullName + "," + System.Diagnostics.Process.GetCurrentProcess().Id + ")");
                // The interface is cast to the concrete Pvr class, so any other implementation
                // arrives as null; the current process id is passed with it.
                ctrl.SetPvr(pvr as Interop.TaldeVel.Pvr, System.Diagnostics.Process.GetCurrentProcess().Id);
                if (this.ControlAttached != null)
                {
                    try
                    {
                        this.ControlAttached(this, EventArgs.Empty);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
		}

        /// <summary>
        /// detaches this to the given control and frees the hook
        /// </summary>
        /// <param name="ctrl"></param>
        public void ReleaseControl(Interop.TaldeVel.IPvrControl ctrl)
        {
            try
            {
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "ReleaseControl(" + this.FullName + "," + ctrl.GetType().FullName + "," + System.Diagnostics.Process.GetCurrentProcess().Id + ")");
                // Passing null and process id 0 detaches the control; as in AttachControl, every
                // exception is swallowed.
                ctrl.SetPvr(null, 0);
                if (this.ControlReleased != null)
                {
                    try
                    {
                        this.ControlReleased(this, EventArgs.Empty);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
		#endregion

        #region Events

        /// <summary>
        /// ControlAttached
        /// </summary>
        public event EventHandler ControlAttached;
        /// <summary>
        /// ControlReleased
        /// </summary>
        public event EventHandler ControlReleased;

		#endregion


		#region Descriptors (ArrayLists)


		/// <summary>
		/// get ChannelDescriptors
		/// </summary>
		public ArrayList ChannelDescriptors
		{
			get
			{
				// Created empty in the constructor; CanAccept and GetChannelDescriptor compare
				// channels against this list.
				return this._channelDescriptors;
			}
		}


		/// <summary>
		/// get LNBs
		/// </summary>
		public ArrayList LNBs
		{
			get
			{
				// Created empty on first access.
				if(this._lnbs==null)
				{
					this._lnbs=new ArrayList();
				}
				return this._lnbs;
			}
		}


		#endregion


		#region Components (Devicemanager)


        /// <summary>
        /// gets the player component
        /// </summary>
		public object Player
		{
			get
			{
				// Only a non-null player is cached. When no factory produces one, or creation
				// throws, the factories are asked again on the next access.
				if(this._player==null)
				{
					try
					{
						this._player=this.CreatePlayer();
						if(this._player!=null)
						{
							Add(this._player as IComponent, null);
						}
					}
					catch
					{
					}
				}
				return this._player;
			}
		}

		private object CreatePlayer()
		{
			ArrayList playerFactories=PMC.Base.PluginManager.Instance.FindComponents(typeof(IPvrPlayerFactory));
			if(playerFactories!=null)
			{
				// Factories are asked in plugin-manager order, and the first non-null player wins.
				foreach(IPvrPlayerFactory playerFactory in playerFactories)
				{
					PMCPlayer.IPlayer player=playerFactory.CreatePlayer(this);
					if(player!=null)
					{
						return player;
					}
				}
			}
            return null;
		}


        /// <summary>
        /// gets the recorder component
        /// </summary>
		public object Recorder
		{
			get
			{
				if(this._recorder==null)
				{
					try
					{
						// A constructor exception is swallowed and leaves the field null, so the
						// next access retries.
						this._recorder=new BraviVia.PMC.Plugins.PVR.Recorder(this);
						Add(this._recorder as IComponent, null);
					}
					catch
					{
					}
				}
				return this._recorder;
			}
		}


        /// <summary>
        /// gets the teletext decoder component
        /// </summary>
        public object TeletextDecoder
		{
			get
			{
				// Configuration is read outside the try, so a missing configuration throws to the
				// caller. The decoder is created only for non-auxiliary inputs whose configuration
				// is not DefaultFMRadio; otherwise the field stays null and these checks repeat on
				// each access.
				if (this._teletextDecoder == null && this.Configuration.CanSupportTeletext)
				{
					try
					{
						if (!this.IsAuxilary && !(this.Configuration is DefaultFMRadio))
						{
							this._teletextDecoder = new TeletextDecoder(this);
							Add(this._teletextDecoder as IComponent, null);
						}
					}
					catch
					{
					}
				}
				return this._teletextDecoder;
			}
		}


        /// <summary>
        /// gets the epg decoder component
        /// </summary>
        public object EPGDecoder
		{
			get
			{
				// Same pattern as the teletext decoder, except that only auxiliary inputs are
				// excluded.
				if (this._epgDecoder == null && this.Configuration.CanSupportEPG)
				{
					try
					{
						if (!this.IsAuxilary)
						{
							this._epgDecoder = new EPGDecoder(this);
							Add(this._epgDecoder as IComponent, null);
						}
					}
					catch
					{
					}
				}
				return this._epgDecoder;
			}
		}


        /// <summary>
        /// gets the recorderserializer component, which allows loading and storing of videos
        /// </summary>
		public object FileIOComponent
		{
			get
			{
				if (this._fileIOComponent == null)
				{
					try
					{
						if (!this.IsAuxilary)
						{
							// One file IO component per antenna, with the array index equal to the
							// antenna index. With AntennaCount 0 an empty array is cached.
							object[] processors = new object[this.Configuration.AntennaCount];
							for (int i = 0; i < processors.Length; i++)
							{
								processors[i] = new FileIOComponent(this, i);
								Add(processors[i] as IComponent, null);
							}
							this._fileIOComponent = processors;
						}
					}
					catch
					{
					}
				}
				return this._fileIOComponent;
			}
		}

		/// <summary>
		/// ChannelFinder
		/// </summary>
		public object ChannelFinder
		{
			get
			{

				if(this._channelFinder==null && this.Configuration!=null)
				{
					try
					{
						ArrayList channelFinders=new ArrayList();
						// Null finders are skipped, so positions in the array count only existing
						// finders: with three antennas where antenna 1 returns null, the array is
						// [finder0, finder2].
						for (int i = 0; i < this.Configuration.AntennaCount; i++)
						{
							object channelFinder=this.Configuration.CreateChannelFinder(this, i);
							if (channelFinder != null)
							{
								channelFinders.Add(channelFinder);
								Add(channelFinder as IComponent, null);
							}
						}
						// The array is stored only if at least one finder exists; otherwise the
						// configuration is asked again on the next access.
						if (channelFinders.Count > 0)
						{
							this._channelFinder = channelFinders.ToArray();
						}
					}
					catch
					{
					}
				}
				return this._channelFinder;
			}
		}

		/// <summary>
		/// GetChannelFinder
		/// </summary>
		/// <param name="antennaIndex"></param>
		/// <returns></returns>
		public PMCMediaItems.IChannelFinder GetChannelFinder(int antennaIndex)
		{
            // Indexes the finder array by antennaIndex, and an index past its end makes GetValue
            // throw. When no finders exist the property is null and so is the result.
            object temp = this.ChannelFinder;
            if (temp is Array)
            {
                return (temp as Array).GetValue(antennaIndex) as PMCMediaItems.IChannelFinder;
            }
            else
            {
                return temp as PMCMediaItems.IChannelFinder;
            }
		}

        private bool IsProxy
        {
            get
            {
                // True when there are no finders or every finder implements IComponentProxy; a
                // single non-proxy finder makes it false. Calibration and descriptor editors are
                // created only when it is false.
                Array proxies = this.ChannelFinder as Array;
                if (proxies == null)
                {
                    return true;
                }
                foreach (Object proxy in proxies)
                {
                    if (!(proxy is PMC.Base.IComponentProxy))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

		/// <summary>
		/// ChannelFinderCalibration
		/// </summary>
		public object ChannelFinderCalibration
		{
			get
			{
				// No try here: exceptions from the configuration or the constructors reach the
				// caller, which inside Register turns them into a false result.
				if(this._channelFinderCalibration==null && this.Configuration.CanSupportChannelFinderCalibration && !this.IsProxy)
				{
					object[] processors=new object[this.Configuration.AntennaCount];
					for(int i=0;i<processors.Length;i++)
					{
						processors[i]=new ChannelFinderCalibration(this,i);
						Add(processors[i] as IComponent, null);
					}
					this._channelFinderCalibration=processors;
				}
				return this._channelFinderCalibration;
			}
		}

		/// <summary>
		/// ChannelDescriptorEditor
		/// </summary>
		public object ChannelDescriptorEditor
		{
			get
			{
                if (this._channelDescriptorEditor == null && !this.IsProxy)
                {
                    int cnt = 0;
                    // Unlike the channel finders, null slots stay in the array, so index i is
                    // antenna i. The array is kept only if at least one editor was created.
                    object[] processors = new object[this.Configuration.AntennaCount];
                    for (int i = 0; i < processors.Length; i++)
                    {
                        processors[i] = this.Configuration.CreateChannelDescriptorEditor(this, i);
                        if (processors[i] != null)
                        {
                            cnt++;
                            Add(processors[i] as IComponent, null);
                        }
                    }
                    if (cnt > 0)
                    {
                        this._channelDescriptorEditor = processors;
                    }
                }
				return this._channelDescriptorEditor;
			}
		}



        /// <summary>
        /// true if registered
        /// </summary>
        public bool Registered
        {
            get
            {
                return this._registered;
            }
        }
		#endregion


        #region De-/Register
        /// <summary>
        /// Register
        /// </summary>
        /// <returns></returns>
        public bool Register()
        {
			// Registering
            if (this._registered)
            {
                // Repeated calls succeed without checking the device again.
                return true;
            }
            try
            {
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "register PVR component " + this.FullName);

                // Hook
                if (this.Configuration == null)
                {
                    QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, this.FullName + " - no configuration (device not supported)");
                    return false;
                }
                // The hook serves only to configure and check the device, and it is disconnected
                // once the check is done.
                PvrHook hook=this.CreateHook();
                if (hook == null)
                {
                    QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, this.FullName + " - Hook is null");
                    return false;
                }
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "CreateHook()");
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Decompressor: " + (hook.Pvr.Decompressor != null ? hook.Pvr.Decompressor.Name : "null"));
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Compressor  : " + (hook.Pvr.Compressor != null ? hook.Pvr.Compressor.Name : "null"));
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Buffer      : " + (hook.Pvr.Buffer != null ? hook.Pvr.Buffer.Name : "null"));
                try
                {
                    // Tuner configuration and settings run under the hook lock. If either throws,
                    // the lock is released, the hook is disconnected and registration fails.
                    hook.Lock();
                    try
                    {
                        this.Configuration.ConfigureTuner(hook, this.TunerIndex);
                        this.Configuration.InitializeSettings(hook);
                        hook.Unlock();
                    }
                    catch(Exception e)
                    {
                        hook.Unlock();
                        hook.Disconnect();
                        QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
                        return false;
                    }

                }
                catch (PvrLockingFailureException)
                {
                    // If the lock cannot be taken, configuration is skipped, but registration
                    // still continues to the availability check.
                    QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, this.FullName + " - locking failed. Component is registered without validation");
                }

                if (!hook.IsAvailable)
                {
                    hook.Disconnect();
                    QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, this.FullName + " - Hook is not available");
                    return false;
                }
                // Disconnected after a successful check as well, so no hook stays open while the
                // children are registered.
                hook.Disconnect();
				// add processors to manager
				AddComponent(this);
				// Each child is created here by its property getter, in this order, and handed to
				// the plugin manager, with arrays registered element by element. A throwing getter
				// sends control to the outer catch, so the result is false and _registered stays
				// false.
				AddComponent(this.Player);
				AddComponent(this.Recorder);
				AddComponent(this.ChannelFinder);
                AddComponent(this.TeletextDecoder);
                AddComponent(this.EPGDecoder);
                AddComponent(this.ChannelDescriptorEditor);
				AddComponent(this.ChannelFinderCalibration);
				AddComponent(this.FileIOComponent);
                QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, this.FullName + " registered");
                this._registered = true;
                return true;

            }
            catch (Exception e)
            {
                QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, this.FullName + " registering failed\n" + e.Message);
                return false;
            }
		}

		private void AddComponent(object obj)
		{
			if(obj==null)return;
			// Arrays hold per-antenna children and are registered one element at a time; null is
			// ignored.
			if(obj is Array)
			{
				Array array=obj as Array;
				foreach(object child in array)
				{
					PMC.Base.PluginManager.Instance.AddComponent(child);
				}
			}
			else
			{
				PMC.Base.PluginManager.Instance.AddComponent(obj);
			}
		}

		/// <summary>
		/// UnRegister
		/// </summary>
		/// <returns></returns>
		public bool UnRegister()
		{
            // Reads the fields directly, so children that were never created are not created here;
            // FileIOComponent is read through its property instead. Always returns true, also when
            // nothing was registered.
            if (this._registered)
            {
                RemoveComponent(this._player);
                RemoveComponent(this._recorder);
                RemoveComponent(this._channelFinder);
                RemoveComponent(this._teletextDecoder);
                RemoveComponent(this._epgDecoder);
                RemoveComponent(this._channelDescriptorEditor);
                RemoveComponent(this._channelFinderCalibration);
                RemoveComponent(this.FileIOComponent);
                this._registered = false;
            }
            return true;
		}

		private void RemoveComponent(object obj)
		{
			if(obj==null)return;
			if(obj is Array)
			{
				Array array=obj as Array;
				foreach(object child in array)
				{
					PMC.Base.PluginManager.Instance.RemoveComponent(child);
				}
			}
			else
			{
				PMC.Base.PluginManager.Instance.RemoveComponent(obj);
			}
		}
        #endregion



        #region activation functions


        /// <summary>
		/// activates this component in its group
		/// </summary>
		public void ActivateInGroup()
		{
            if (this.Group != null)
            {
                // Without a group nothing happens; otherwise the group broadcasts the activation.
                this.Group.Activate(this);
            }
		}

		#endregion


		#region ChannelDescriptor



		/// <summary>
		/// CanAcceptChannelDescriptor
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public bool CanAccept(PMCMediaItems.Channel channel)
		{
            // A null channel is rejected here because GetChannelDescriptor would dereference it.
            if (channel == null)
            {
                return false;
            }
			return (this.GetChannelDescriptor(channel)!=null);
		}

		/// <summary>
		/// GetChannelDescriptor
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public IPvrChannelDescriptor GetChannelDescriptor(PMCMediaItems.Channel channel)
		{
			// Returns the first of the channel's descriptors that this component also holds,
			// compared through ArrayList.Contains and therefore Equals; null if none is shared.
			foreach(object channelDescriptor in channel.ChannelDescriptors)
			{
				if(ChannelDescriptors.Contains(channelDescriptor))
				{
					return channelDescriptor as IPvrChannelDescriptor;
				}
			}
			return null;
		}

		/// <summary>
		/// GetChannel
		/// </summary>
		/// <param name="channelDescriptor"></param>
		/// <returns></returns>
		public PMCMediaItems.Channel GetChannel(IPvrChannelDescriptor channelDescriptor)
		{
			// Narrows candidates to channels whose MediaType string equals the descriptor's, then
			// returns the first whose own descriptor list contains the descriptor; null if no
			// channel matches.
			OOF.Query query=new OOF.Query(typeof(PMCMediaItems.Channel));
			query.And(new OOF.QueryExpressionEqual("MediaType",channelDescriptor.MediaType.ToString()));
			OOF.IQueryResult results=query.Execute();
			if(results==null || results.Count==0)
			{
				return null;
			}
			foreach(PMCMediaItems.Channel channel in results)
			{
				if( channel.ChannelDescriptors!=null && channel.ChannelDescriptors.Contains(channelDescriptor) )
				{
					return channel;
				}
			}
			return null;
		}

		#endregion


		#region IContainer & IComponent


		#region IContainer

        /// <summary>
        /// Access the components contained by the **component**. 
        /// </summary>
        /// <returns></returns>
        public ComponentCollection Components
        {
            get
            {
                // Builds a fresh collection from a snapshot of the children; every element must be
                // an IComponent or the array conversion throws.
                return new ComponentCollection((IComponent[])this._components.ToArray(typeof(IComponent)));
            }
        }

		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="component"></param>
		public void Remove(IComponent component)
		{
			this._components.Remove(component);
		}

		#endregion


		#region IContainer & IComponent

        /// <summary>
        /// Add a component to the **container**
        /// </summary>
        /// <param name="component"></param>
        /// <param name="name"></param>
        public void Add(IComponent component, string name)
        {
            // The name is ignored, and a component already present is not added twice.
            if (!this._components.Contains(component))
            {
                this._components.Add(component);
            }
        }


        void IContainer.Add(IComponent component)
        {
        }

		#endregion



		#region common

		private void AddList(ArrayList list)
		{
			foreach(IComponent component in list)
			{
				Add(component,null);
			}
		}


		#endregion


		#endregion


		#region IDisposable

        /// <summary>
        /// dispose
        /// </summary>
		public new void Dispose()
		{
			// Every child is disposed before the base component.
			foreach(IDisposable disposable in this._components)
			{
				disposable.Dispose();
			}
			base.Dispose();
		}


		#endregion


		#region PMC.IComponentMessageReceiver

        /// <summary>
        /// receive a (broadcasted) message and passes it to attached children
        /// </summary>
        /// <param name="message"></param>
		public void Receive(PMC.Base.IComponentMessage message)
		{
            // Iterates a snapshot, so children added or removed during delivery do not affect this
            // loop; children that do not receive messages are skipped.
            foreach (Object child in this.Components)
            {
                if (!(child is PMC.Base.IComponentMessageReceiver))
                {
                    continue;
                }
                ((PMC.Base.IComponentMessageReceiver)child).Receive(message);
            }
		}

		#endregion

		#region IComponentControl
		/// <summary>
		/// activate
		/// </summary>
        public void Activate()
		{

		}
		/// <summary>
		/// deactivate
		/// </summary>
        public void Deactivate()
		{
            // Deactivation only writes the instance logger summary to the trace.
            QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,InstanceLogger.Summary());
		}
		#endregion

	}
}
