/*
 * Exposes read-only details about one tuned channel for display, drawn from three sources: the
 * channel descriptor passed in, the active language of the player facade, and a name-keyed table
 * of integer readings that the descriptor's player component may publish. The table reference is
 * taken once in the constructor. Each integer property reads it through GetIntegerProperty, which
 * wraps the reading in a ChannelInfoValue with an availability flag instead of throwing. Details
 * specific to one descriptor kind (country, TV standard, satellite) come from downcasting the
 * descriptor and fall back to empty or sentinel values for other kinds.
 */
using System;
using System.Collections;
using System.Drawing;

using BraviVia.Translation;
using BraviVia.PMC.Plugins.PVR;					// PVR
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Plugins.PVR.Configuration.Generic;

using BraviVia.PMC.Base;							// Base
using BraviVia.PMC.Base.MediaItems;

using LORRETOR.Typedefs;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// This struct holds the value and the availability of a channel parameter.
	/// </summary>
	public struct ChannelInfoValue : IChannelInfoValue
	{
		// This var. keeps the channel info entry.
		private int paramValue;
		// This var. defines whether the channel info enry is available.
		private bool isAvailable;

		/// <summary>
		/// Holds the raw integer even when IsAvailable is false; a default-constructed value reads
		/// 0 and unavailable.
		/// </summary>
		public int Value
		{
			get { return paramValue; }
			set { paramValue = value; }
		}
		
		public bool IsAvailable
		{
			get { return isAvailable; }
			set { isAvailable = value; }
		}


		/// <summary>
		/// Gives the number as text when available, otherwise the localized text for the key
		/// "NotAvailable", so callers can show either result directly.
		/// </summary>
		public override string ToString()
		{
			if (IsAvailable)
			{
				return Value.ToString();
			}
			else
			{
				return LanguageManager.GetInstance().GetString("NotAvailable");
			}
		}
	}
	
	public class ChannelInfo : IChannelInfo
	{
		private PvrChannelDescriptor channelDescriptor;
		private ChannelPlayerFacade  channelPlayerFacade;
		/// <summary>
		/// Component information table keyed by dotted names such as "Tuner.Signal.Strength". It
		/// stays null when the descriptor, its PVR component or an information-providing player is
		/// missing, and then every integer property reports unavailable.
		/// </summary>
		private Hashtable playerInfo = null;
		
		/// <summary>
		/// The player facade may be null, which Language checks for. The information table is
		/// looked up only when both the descriptor and its PVR component are present.
		/// </summary>
		public ChannelInfo(PvrChannelDescriptor aChannelDescriptor, ChannelPlayerFacade aChannelPlayerFacade)
		{
			channelDescriptor   = aChannelDescriptor;
			channelPlayerFacade = aChannelPlayerFacade;
			
			if ((aChannelDescriptor != null)&&
				(aChannelDescriptor.PvrComponent != null))
			{
				IComponentInformationProvider iCIP = aChannelDescriptor.PvrComponent.Player as IComponentInformationProvider;
				if (iCIP!=null)
				    playerInfo=iCIP.ComponentInformation;
			}
		}

		public string ChannelName
		{
			get
			{
				return channelDescriptor.Channel.Name;
			}
		
		}
		
		public int Frequency
		{
			get
			{
				return channelDescriptor.Frequency;
			}
		}
		
		public string CountryName
		{
			get
			{
				// Only analog TV descriptors carry a country; other kinds give an empty string.
				BraviVia.PMC.Plugins.PVR.AnalogTVPvrChannelDescriptor aChannel =
					channelDescriptor as BraviVia.PMC.Plugins.PVR.AnalogTVPvrChannelDescriptor;

				if (aChannel == null)
				{
					return string.Empty;
				}
			
				return aChannel.CountryCodeName;
			}
		}

		/// <summary>
		/// Returns -1 for a descriptor that is not analog TV, and 0 for an analog one without a
		/// country code object, so both cases can be told apart from a real code.
		/// </summary>
		public int CountryCode
		{
			
			get
			{
				BraviVia.PMC.Plugins.PVR.AnalogTVPvrChannelDescriptor aChannel =
					channelDescriptor as BraviVia.PMC.Plugins.PVR.AnalogTVPvrChannelDescriptor;
				if (aChannel == null)
				{
					return -1;
				}
				
				if (aChannel.CountryCode!=null)
				    return aChannel.CountryCode.Code;
				
				return 0;
			}
		}

		
		public string AudioMode
		{
			get
			{
				return channelPlayerFacade.GetActiveLanguage().GetAudioModeString();
			}
		}

		
		/// <summary>
		/// Tests the configuration type in a fixed order and returns the first match; any other
		/// configuration, or no PVR component, gives the Unknwown member.
		/// </summary>
		public LORRETOR.Typedefs.SignalType SignalType
		{
			get
			{
				if (channelDescriptor.PvrComponent!=null)
				{
					BraviVia.PMC.Plugins.PVR.Configuration.IPvrConfiguration configuration = channelDescriptor.PvrComponent.Configuration;
					if (configuration is BraviVia.PMC.Plugins.PVR.Configuration.DefaultDVBS)
					{
						return LORRETOR.Typedefs.SignalType.DVBS;
					}
					else if (configuration is BraviVia.PMC.Plugins.PVR.Configuration.DefaultDVBT)
					{
						return LORRETOR.Typedefs.SignalType.DVBT;
					}
					else if( (configuration is BraviVia.PMC.Plugins.PVR.Configuration.DefaultAnalog) ||
						// ConfigurationAnalog310e (052, which this project does not reference) is a DefaultAnalog, caught above
						(configuration is BraviVia.PMC.Plugins.PVR.Configuration.DefaultAnalogAux)) 
					{
						return LORRETOR.Typedefs.SignalType.AnalogTv;
					}
					else if (configuration is BraviVia.PMC.Plugins.PVR.Configuration.DefaultFMRadio)
					{
						return LORRETOR.Typedefs.SignalType.FmRadio;
					}
				}

				return LORRETOR.Typedefs.SignalType.Unknwown;
			}
		}
		
		
		public string DeviceName
		{
			get
			{
				// Asks the descriptor for the short form of its device name; when that comes back
				// as the literal "unknown device", the full name is returned instead.
				string str = channelDescriptor.TranslateFull2Small(channelDescriptor.DeviceName);
				return (str != "unknown device")? str : channelDescriptor.DeviceName;
			}
		}
		
		public string BandName
		{
			get
			{
				// Only analog TV shows a band; every other signal type, including unknown, returns
				// null rather than an empty string.
				if (SignalType == LORRETOR.Typedefs.SignalType.AnalogTv)
				{
					return channelDescriptor.BandName;
				}
				else
				{
					return null;
				}
			}
		}
		
		public string TvStandard
		{
			get
			{
				BraviVia.PMC.Plugins.PVR.AnalogTVPvrChannelDescriptor aChannel =
					channelDescriptor as BraviVia.PMC.Plugins.PVR.AnalogTVPvrChannelDescriptor;

				if (aChannel == null)
				{
					return string.Empty;
				}
			
				// The video standard's enum name serves as the translation key, so each standard
				// needs an entry in the language table.
				return LanguageManager.GetInstance().GetString(aChannel.VideoStandard.ToString());
			}
		}
		
		public bool Scrambled
		{
			get
			{
				return channelDescriptor.Scrambled;
			}
		}
		
		public string SatelliteName
		{
			get
			{
				BraviVia.PMC.Plugins.PVR.DVBSPvrChannelDescriptor aChannel =
					channelDescriptor as  BraviVia.PMC.Plugins.PVR.DVBSPvrChannelDescriptor;

				if (aChannel == null)
				{
					return string.Empty;
				}
			
				return aChannel.SatelliteName;
			}
		}
		
		public IChannelInfoValue ServiceId
		{
			get
			{
				return this.GetIntegerProperty("ChannelDescriptor.DVB.ServiceId");
			}
		}
		
		public IChannelInfoValue OriginalNetworkId
		{
			get
			{
				return this.GetIntegerProperty("ChannelDescriptor.DVB.OriginalNetworkId");
			}
		}
		
		public IChannelInfoValue TransportStreamId
		{
			get
			{
				return this.GetIntegerProperty("ChannelDescriptor.DVB.TransportStreamId");
			}
		}
		
		public IChannelInfoValue SignalStrength
		{
			get
			{
				return this.GetIntegerProperty("Tuner.Signal.Strength");
			}
		}

		public IChannelInfoValue SignalQuality
		{
			get
			{
				return this.GetIntegerProperty("Tuner.Signal.Quality");
			}
		}
		
		public IChannelInfoValue AntennaIndex
		{
			get
			{
                return this.GetIntegerProperty("ChannelDescriptor.Antenna.Index");

			}
		}

		public System.Drawing.Image ChannelLogo
		{
			get
			{
				BraviVia.PMC.Base.MediaItems.Channel aChannel =
					channelDescriptor.Channel;
				
				if (aChannel == null)
				{
					return null;
				}
				
				return aChannel.Thumbnail as System.Drawing.Image;
			}
		}

		public IChannelInfoValue Polarisation
		{
			get
			{
				return this.GetIntegerProperty("ChannelDescriptor.Satellite.Polarisation");
			}
		}

		public IChannelInfoValue VideoPid
		{
			get
			{
				return this.GetIntegerProperty("Tuner.Video.PID");
			}
		}

		public IChannelInfoValue AudioPid
		{
			get
			{
				return this.GetIntegerProperty("Tuner.Audio.PID");
			}
		}
		
		public IChannelInfoValue TeletextPid
		{
			get
			{
				return this.GetIntegerProperty("Tuner.Teletext.PID");
			}
		}

		public IChannelInfoValue SymbolRate
		{
			get
			{
				return this.GetIntegerProperty("ChannelDescriptor.SymbolRate");
			}
		}
		
		public string Language
		{
			get
			{
				// Any exception from the facade becomes an empty string, the same result as having
				// no facade or no active language.
				try
				{
					if (channelPlayerFacade==null)
					    return string.Empty;
					
					PvrLanguageItem pvrLanguageItem = 
						channelPlayerFacade.GetActiveLanguage();

					if (pvrLanguageItem == null)
					{
						return string.Empty;
					}

					return pvrLanguageItem.GetLanguageString();
				}
				catch
				{
					return string.Empty;
				}
			}
		}
		
		public IChannelInfoValue CNID
		{
			get
			{
				return this.GetIntegerProperty("ChannelDescriptor.AnalogTV.CNID");
			}
		}
		
		public string CompletePipName
		{
			get
			{
				// Builds "device - signal type - TUNER n" with translated parts, where n is the
				// antenna index plus one: index 0 shows as 1. An unavailable index has Value 0, so
				// it also shows 1.
				System.Text.StringBuilder strBuilder= new System.Text.StringBuilder(this.DeviceName, 256);
				strBuilder.Append(" - ");
				strBuilder.Append(BraviVia.Translation.LanguageManager.GetInstance().GetString(this.SignalType.ToString()));
				strBuilder.Append(" - ");
				strBuilder.Append(BraviVia.Translation.LanguageManager.GetInstance().GetString("TUNER"));
				strBuilder.Append(" ");
				strBuilder.Append((this.AntennaIndex.Value+1).ToString());
				return strBuilder.ToString();
			}
		}
		
		/// <summary>
		/// Never throws: a null table, a missing key or a value that cannot be unboxed as int each
		/// give IsAvailable false. For example, an entry "Tuner.Signal.Quality" holding a boxed 73
		/// gives Value 73 with IsAvailable true.
		/// </summary>
		private ChannelInfoValue GetIntegerProperty(string name)
		{
			ChannelInfoValue retValue=new ChannelInfoValue();
			retValue.IsAvailable = false;
			
			try
			{
				if (playerInfo == null)
				{
					return retValue;
				}
				
				if (!playerInfo.ContainsKey(name))
				{
				    return retValue;
				}
				
				// Unboxing needs the stored object to be exactly an int; a boxed long or a string
				// throws here and is caught below.
				retValue.Value = (int)playerInfo[name];
				retValue.IsAvailable = true;
				
				return retValue;
			}
			catch
			{
				return retValue;
			}
		}
	}
}
