/*
 * Describes one scheduled recording: a scheduler task that carries its channel and EPG entry, text
 * metadata, start and end padding, quality, flags, an output format and a device destination.
 * Every setter that changes a value calls FirePropertyChange with the old and new value, so
 * observers see each edit. Channel and EPG entry are held in complex-attribute objects. Each one
 * is created and registered on the first non-null assignment and reused after that. The inherited
 * StartTime, EndTime and Duration cover the padded span, and the Recording* time properties
 * convert to and from the unpadded window inside it. Format and destination are rebuilt through
 * PluginManager when their class-name properties are set.
 */
using System;
using System.Collections;
using BraviVia.OOF;

using QUASL = BraviVia.QUASL;
using PTrace = BraviVia.QUASL.PTrace;

using MediaItems		= BraviVia.PMC.Base.MediaItems;
using EPG				= BraviVia.PMC.Base.EPG;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerRecordTask : AbstractSchedulerTask
	{
		#region "Class variables"
        /// <summary>
        /// Created by the ChannelID or Channel setter on the first non-null value and registered
        /// once with AddComplexAttribute; it stays null until then, and the getters return null.
        /// </summary>
        private MediaItems.ChannelCAT				_channelCAT								= null;
        /// <summary>
        /// Created the same way by the EPGEntryID or EPGEntry setter on the first non-null value,
        /// then reused for every later change.
        /// </summary>
        private EPG.EPGEntryCAT						_epgEntryCAT							= null;
		private IRecordingDeviceDestination			_recordingDeviceDestination;
		private IRecordingFormat					_recordingFormat;
		private string								_tvtvtaskid								= null;
		private string								_title									= null;
		private string								_shortDescription						= null;
		private string								_longDescription						= null;
		private string								_recordingFileName						= null;
		private string								_recordingFileNameLastUsed				= null;
		private string								_channelDescriptorID					= null;
		private string								_language								= null;
		private string								_currentRecorderName					= null;
		private System.TimeSpan						_recordingStartPadding					= TimeSpan.Zero;
		private System.TimeSpan						_recordingEndPadding					= TimeSpan.Zero;
		private RecordingQuality					_quality								= RecordingQuality.Normal;
		private SchedulerRecordTaskFlags			_recordFlags							= SchedulerRecordTaskFlags.Default;
		/// <summary>
		/// Normally a SmartArrayList whose Changed event is forwarded as a RecordingInformation
		/// property change; a plain ArrayList assigned through the setter is stored but not
		/// observed.
		/// </summary>
		private ArrayList							_recordingInformation;
		#endregion

		#region "Constructor(s) and destructor"
		public SchedulerRecordTask() : base()
		{
			// Subscribing here means that adding or removing entries in place, which never passes
			// through the RecordingInformation setter, still raises a property change.
			_recordingInformation							= new SmartArrayList();
            (_recordingInformation as SmartArrayList).Changed += new EventHandler(SchedulerRecordTask_Changed);
            PreloadTime = new TimeSpan(0, 0, 0, 10, 0); // 10 
		}
		#endregion

		#region "Public Properties"
        [PersistentAttributeWinReg, PersistentAttributeADO, PersistentAttributeFile]
        [System.ComponentModel.CategoryAttribute("Complex Attributes")]
        public IObjectID ChannelID
        {
            get
            {
                if (_channelCAT == null)
                    return null;

                return _channelCAT.ChildObjectID;
            }
            // Assigning null before any channel exists does nothing and creates no attribute; once
            // the attribute exists, null is written through as the child ID. The != test compares
            // interface references, so a distinct ID object with the same value still counts as a
            // change.
            set
            {
                if (_channelCAT == null)
                {
                    if (value == null)
                        return;

                    _channelCAT = new MediaItems.ChannelCAT();
                    base.AddComplexAttribute(_channelCAT);
                    _channelCAT.ChildObjectID = value;
                    // The change is reported under the name Channel, the same name the Channel
                    // object setter uses.
                    FirePropertyChange("Channel", null, value);
                }
                else
                {
                    IObjectID objID = _channelCAT.ChildObjectID;
                    if (value != objID)
                    {
                        _channelCAT.ChildObjectID = value;
                        FirePropertyChange("Channel", objID, value);
                    }
                }
            }
        }

        [System.ComponentModel.CategoryAttribute("Complex Attributes")]
        public virtual MediaItems.Channel Channel
        {
            get
            {
                if (_channelCAT == null)
                    return null;

                return _channelCAT.GetChannel();
            }
            // Once the attribute exists there is no equality check: the object is always assigned
            // and the change always fires, reporting the old and new child IDs rather than the
            // objects.
            set
            {
                if (_channelCAT == null)
                {
                    if (value == null)
                        return;

                    _channelCAT = new MediaItems.ChannelCAT();
                    base.AddComplexAttribute(_channelCAT);
                    _channelCAT.ChildObject = value;
                    FirePropertyChange("Channel", null, value);
                }
                else
                {
                    IObjectID objID = _channelCAT.ChildObjectID;
                    _channelCAT.ChildObject = value;
                    FirePropertyChange("Channel", objID, _channelCAT.ChildObjectID);
                }
            }
        }

        [PersistentAttributeWinReg, PersistentAttributeADO]
		public string ChannelDescriptorID
		{
			get
			{
				return _channelDescriptorID;
			}
			set
			{
				if (value != _channelDescriptorID)
				{
                    string old = _channelDescriptorID;
					_channelDescriptorID = value;
					FirePropertyChange("ChannelDescriptorID", old, value);
				}
			}
		}
        
        [PersistentAttributeWinReg, PersistentAttributeADO, PersistentAttributeFile]
        [System.ComponentModel.CategoryAttribute("Complex Attributes")]
        public IObjectID EPGEntryID
        {
            get
            {
                if (_epgEntryCAT == null)
                    return null;

                return _epgEntryCAT.ChildObjectID;
            }
            set
            {
                if (_epgEntryCAT == null)
                {
                    if (value == null)
                        return;

                    _epgEntryCAT = new EPG.EPGEntryCAT();
                    base.AddComplexAttribute(_epgEntryCAT);
                    _epgEntryCAT.ChildObjectID = value;
                    FirePropertyChange("EPGEntry", null, value);
                }
                else
                {
                    IObjectID objID = _epgEntryCAT.ChildObjectID;
                    // Once this task has an ObjectID and its State is past StateNone and
                    // StateCreated, pointing it at a different EPG entry throws. A task that is
                    // new or unmanaged may still change it.
                    if (value != objID)
                    {
                        if ( (this.ObjectID != null) && (this.State != ObjectState.StateNone) && (this.State != ObjectState.StateCreated))
                        {
                            throw new Exception("Cannot change object id of managed object");
                        }

                        _epgEntryCAT.ChildObjectID = value;
                        FirePropertyChange("EPGEntry", objID, value);
                    }
                }
            }
        }

        [System.ComponentModel.CategoryAttribute("Complex Attributes")]
        public virtual EPG.EPGEntry EPGEntry
        {
            get
            {
                if (_epgEntryCAT == null)
                    return null;

                return _epgEntryCAT.GetEPGEntry();
            }
            set
            {
                // Same lazy creation as the Channel setter; afterwards the object is assigned
                // unconditionally and the old and new child IDs are reported.
                if (_epgEntryCAT == null)
                {
                    if (value == null)
                        return;

                    _epgEntryCAT = new EPG.EPGEntryCAT();
                    base.AddComplexAttribute(_epgEntryCAT);
                    _epgEntryCAT.ChildObject = value;
                    FirePropertyChange("EPGEntry", null, value);
                }
                else
                {
                    IObjectID objID = _epgEntryCAT.ChildObjectID;
                    _epgEntryCAT.ChildObject = value;
                    FirePropertyChange("EPGEntry", objID, _epgEntryCAT.ChildObjectID);
                }
            }
        }

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string CurrentRecorderName
		{
			get
			{
				return _currentRecorderName;
			}
			set
			{
				if (value != _currentRecorderName)
				{
					string old = _currentRecorderName;
					_currentRecorderName = value;
					FirePropertyChange("CurrentRecorderName", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				if (value != _title)
				{
					string old = _title;
					_title = value;
					FirePropertyChange("Title", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string ShortDescription
		{
			get
			{
				return _shortDescription;
			}
			set
			{
				if (value != _shortDescription)
				{
					string old = _shortDescription;
					_shortDescription = value;
					FirePropertyChange("ShortDescription", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string LongDescription
		{
			get
			{
				return _longDescription;
			}
			set
			{
				if (value != _longDescription)
				{
					string old = _longDescription;
					_longDescription = value;
					FirePropertyChange("LongDescription", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string DordaLinTaskID
		{
			get
			{
				return _tvtvtaskid;
			}
			set
			{
				if (value != _tvtvtaskid)
				{
					string old = _tvtvtaskid;
					_tvtvtaskid = value;
					FirePropertyChange("DordaLinTaskID", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string Language
		{
			get
			{
				return _language;
			}
			set
			{
				if (value != _language)
				{
					string old = _language;
					_language = value;
					FirePropertyChange("Language", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public string RecordingFileName
		{
			get
			{
				return _recordingFileName;
			}
			set
			{
				if (value != _recordingFileName)
				{
					string old = _recordingFileName;
					_recordingFileName = value;
					FirePropertyChange("RecordingFileName", old, value);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public string RecordingFileNameLastUsed 
		{
			get
			{
				return _recordingFileNameLastUsed;
			}
			set
			{
				if (value != _recordingFileNameLastUsed)
				{
					string old = _recordingFileNameLastUsed;
					_recordingFileNameLastUsed = value;
					FirePropertyChange("RecordingFileNameLastUsed", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public SchedulerRecordTaskFlags RecordFlags
		{
			get
			{
				return _recordFlags;
			}
			set
			{
				if (value != _recordFlags)
				{
					SchedulerRecordTaskFlags old = _recordFlags;
					_recordFlags = value;
					FirePropertyChange("RecordFlags", old, value);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
        public ArrayList RecordingInformation
		{
			get
			{
				return _recordingInformation;
			}
			// Moves the Changed subscription from the old list to the new one, so only the current
			// list's in-place edits raise events. Null or a plain ArrayList gets no subscription.
			set
			{
				if (value != _recordingInformation)
				{
					if (_recordingInformation is SmartArrayList)
					{
						(_recordingInformation as SmartArrayList).Changed
                            -= new EventHandler(SchedulerRecordTask_Changed);
					}

                    ArrayList old = _recordingInformation;
					_recordingInformation = value;
					if (_recordingInformation is SmartArrayList)
					{
                        (_recordingInformation as SmartArrayList).Changed +=
                            new EventHandler(SchedulerRecordTask_Changed);
					}

					FirePropertyChange("RecordingInformation", old, value);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public System.TimeSpan RecordingStartPadding
		{
			get
			{
				// MinValue and MaxValue are written back as zero, so the recording time properties
				// below never add or subtract such an extreme tick count.
				if ((_recordingStartPadding == TimeSpan.MinValue) || (_recordingStartPadding == TimeSpan.MaxValue))
					_recordingStartPadding = TimeSpan.Zero;

				return _recordingStartPadding;
			}
			set
			{
				if (value != _recordingStartPadding)
				{
					TimeSpan old = _recordingStartPadding;
					_recordingStartPadding = value;
					FirePropertyChange("RecordingStartPadding", old, value);
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public System.TimeSpan RecordingEndPadding
		{
			get
			{
				// Same normalisation as the start padding, also stored back into the field.
				if ((_recordingEndPadding == TimeSpan.MinValue) || (_recordingEndPadding == TimeSpan.MaxValue))
					_recordingEndPadding = TimeSpan.Zero;

				return _recordingEndPadding;
			}
			set
			{
				if (value != _recordingEndPadding)
				{
					TimeSpan old = _recordingEndPadding;
					_recordingEndPadding = value;
					FirePropertyChange("RecordingEndPadding", old, value);
				}
			}
		}

		public System.DateTime RecordingStartTime
		{
			get
			{
				// The padded task starts earlier than the recording itself: StartTime 20:00 with 5
				// minutes of start padding gives a RecordingStartTime of 20:05.
				return new System.DateTime(StartTime.Ticks + RecordingStartPadding.Ticks);
			}
			set
			{
				// This is the inverse of the getter, using the padding current at the time of the
				// call. Setting 20:05 with 5 minutes of padding stores StartTime 20:00. A later
				// padding change moves the recording time and leaves StartTime as it is.
				StartTime = new System.DateTime(value.Ticks - RecordingStartPadding.Ticks);
			}
		}

		public System.DateTime RecordingEndTime 
		{
			get
			{
				// End padding is subtracted: EndTime 21:10 with 10 minutes of end padding gives a
				// RecordingEndTime of 21:00.
				return new System.DateTime(EndTime.Ticks - RecordingEndPadding.Ticks);
			}
			set
			{
				// Inverse of the getter: a recording end of 21:00 with 10 minutes of padding
				// stores EndTime 21:10.
				EndTime = new System.DateTime(value.Ticks + RecordingEndPadding.Ticks);
			}
		}

		public System.TimeSpan RecordingDuration
		{
			get
			{
				// Both paddings come off the inherited Duration: a Duration of 75 minutes with 5
				// and 10 minutes of padding gives 60 minutes of recording.
				return new System.TimeSpan(Duration.Ticks - RecordingStartPadding.Ticks - RecordingEndPadding.Ticks);
			}
			set
			{
				// Inverse: asking for 60 minutes of recording with 5 and 10 minutes of padding
				// stores a Duration of 75 minutes.
				Duration = new System.TimeSpan(value.Ticks + RecordingStartPadding.Ticks + RecordingEndPadding.Ticks);
			}
		}
		#endregion

        #region "Event handler"
        private void SchedulerRecordTask_Changed(object sender, EventArgs e)
		{
			// Old value is null because the list is the same object before and after an in-place
			// change.
			FirePropertyChange("RecordingInformation", null, _recordingInformation);
		}
        #endregion

        #region "Properties with convenient property names and types"
 		public bool SyncFromEPG
		{
			get
			{
				// True when the SyncFromEPG bit is set in RecordFlags, whatever the other bits
				// are.
				return (RecordFlags & SchedulerRecordTaskFlags.SyncFromEPG)
					== 0 ? false : true;
			}
			set
			{
				bool old = SyncFromEPG;
				SchedulerRecordTaskFlags flag = SchedulerRecordTaskFlags.SyncFromEPG;
				if (value != old)
				{
					if (value == true)
					{
						// Going through the RecordFlags property fires a RecordFlags change as
						// well, so one assignment here raises two notifications.
						RecordFlags |= flag;
					}
					else
					{
						RecordFlags &= ~flag;
					}
					// The old value can be written as !value because this branch only runs when
					// the flag actually flipped.
					FirePropertyChange("SyncFromEPG", !value, value);
				}
			}
		}

		public bool SyncTimeFromEPG
		{
			get
			{
				// Same bit test as SyncFromEPG, on the SyncTimeFromEPG bit.
				return (RecordFlags & SchedulerRecordTaskFlags.SyncTimeFromEPG)
					== 0 ? false : true;
			}
			set
			{
				bool old = SyncTimeFromEPG;
				SchedulerRecordTaskFlags flag = SchedulerRecordTaskFlags.SyncTimeFromEPG;
				if (value != old)
				{
					if (value == true)
					{
						RecordFlags |= flag;
					}
					else
					{
						// Clears only this bit and leaves all other flags as they are.
						RecordFlags &= ~flag;
					}
					FirePropertyChange("SyncTimeFromEPG", !value, value);
				}
			}
		}

		public bool WaitUntilRecorderIsReady
		{
			get
			{
				// Alias for the inherited WaitUntilReady; any change notification comes from that
				// property, not from here.
				return WaitUntilReady;
			}
			set
			{
				WaitUntilReady = value;
			}
		}

		public IRecordingDeviceDestination RecordingDeviceDestination
		{
			get
			{
				return _recordingDeviceDestination;
			}
			set
			{
				if (value != _recordingDeviceDestination)
				{
					IRecordingDeviceDestination old = _recordingDeviceDestination;
					_recordingDeviceDestination = value;
					FirePropertyChange("RecordingDeviceDestination", old, value);
				}
			}
		}

		public IRecordingFormat Format
		{
			get
			{
				return _recordingFormat;
			}
			set
			{
				// No equality check, so assigning the same format again still fires a change.
				IRecordingFormat old = _recordingFormat;
				_recordingFormat = value;
				FirePropertyChange("Format", old, value);
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public string FormatClassName
		{
			get
			{
				// The full type name of the current format, or null when there is none; this
				// string is the persisted form of Format.
				return _recordingFormat == null ? null : _recordingFormat.GetType().FullName;	
			}
			set
			{
				if (value != FormatClassName)
				{
					try
					{
						// Finds components registered under the class name and builds a new
						// instance of the first match's runtime type, so the plugin's own instance
						// is not shared. Activator.CreateInstance needs a public parameterless
						// constructor for this. With no match, Format keeps its old value; an
						// instance that is not an IRecordingFormat becomes null through the as
						// cast.
						ArrayList formats = PluginManager.Instance.FindComponents(value);
						if ((formats != null) && (formats.Count > 0))
						{
							object formatObj = Activator.CreateInstance(formats[0].GetType());
							Format = formatObj as IRecordingFormat;
						}
					}
					catch (Exception ex)
					{
						// A failure in lookup or construction is traced with its stack trace and
						// clears Format instead of propagating to the caller.
						PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
						PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
						Format = null;
					}
				}
			}
		}

		[PersistentAttributeWinReg, PersistentAttributeADO]
		public RecordingQuality Quality
		{
			get
			{
				return _quality;
			}
			set
			{
				if (value != _quality)
				{
					RecordingQuality old = _quality;
					_quality = value;
					FirePropertyChange("Quality", old, value);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public string RecordingDeviceDestinationClassName
		{
			get
			{
				// The full type name of the current destination, or null; the persisted form of
				// RecordingDeviceDestination.
				return _recordingDeviceDestination == null ? null 
					: _recordingDeviceDestination.GetType().FullName;	
			}
			set
			{
				if (value != RecordingDeviceDestinationClassName)
				{
					try
					{
						// Same lookup-and-instantiate path as FormatClassName: first match only,
						// unchanged on no match, null on exception.
						ArrayList rdds = PluginManager.Instance.FindComponents(value);
						if ((rdds != null) && (rdds.Count > 0))
						{
							object rddObj = Activator.CreateInstance(rdds[0].GetType());
							RecordingDeviceDestination = rddObj as IRecordingDeviceDestination;
						}
					}
					catch (Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
						PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
						RecordingDeviceDestination = null;
					}
				}
			}
		}
		#endregion
	}
}
