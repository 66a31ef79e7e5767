/*
 * Selects the audio track for the PVR's current channel. UpdatePossibleValues lists the channel's
 * audio streams as "language.audioType.streamType" strings. SetCurrentValue parses such a string,
 * picks the best-matching audio stream and swaps it into two stream collections: the active one
 * (the "DVBDecompressor" or the current input) and the "FileWriter" destination's. Connect and
 * ChannelChanged rebuild the list and reapply the stored choice. The Value setter raises
 * ValueChanged only when the stream read back agrees with the new value or cannot be read. The
 * choice is stored per component under "TVChannel.AudioLanguage".
 */
using System;
using System.Collections;
using Interop.TaldeVel;
using BraviVia.PMC;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public partial class LanguageProperty : IPvrProperty
	{
		private string _currentValue = null;
		/// <summary>
		/// Stays null until UpdatePvr first runs; Default and Reset read its Length, so they need a
		/// connected or updated instance.
		/// </summary>
		private string[] _possibleValues;
		private string _default = null;
		private PvrHook _pvrHook;
		private PvrComponent _pvrComponent;

		public LanguageProperty(PvrComponent pvrComponent)
		{
			_pvrComponent = pvrComponent;
		}

		public void Connect(PvrHook pvrHook)
		{
			// Reconnecting the same hook returns at once, so the list is not rebuilt.
			if (pvrHook == _pvrHook)
				return;

			Disconnect();
			_pvrHook = pvrHook;
			UpdatePvr(_pvrHook);
		}

		public void Disconnect()
		{
			_pvrHook = null;
		}

		public void ChannelChanged()
		{
			try
			{
				UpdatePvr(_pvrHook);
			}
			catch{}
		}

		public void UpdatePvr(PvrHook pvrHook)
		{
			// The list is rebuilt before the stored value is reapplied; while _currentValue is
			// null, such as on first connect, SetCurrentValue returns at once.
			UpdatePossibleValues(pvrHook);
			SetCurrentValue(pvrHook, _currentValue);
		}
		#region IProperty Members

		public bool AllowProxyProperty
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return "Player.Language";
			}
		}

		public string Category
		{
			get
			{
				return "Player.Language.Category";
			}
		}

		public string Description
		{
			get
			{
				return "Player.Language.Description";
			}
		}

		public bool ReadOnly
		{
			get
			{
				return false;
			}
		}
		
		public bool Available
		{
			get
			{
				return true;
			}
		}

		public bool Enabled
		{
			get
			{
				return true;
			}
		}

		public object Value
		{
			get
			{
				return _currentValue;
			}

			set
			{
				// A null value throws on ToString; Restore's catch absorbs that case.
				if (_currentValue != value.ToString())
				{
					_currentValue = value.ToString();
					try
					{
						SetCurrentValue(_pvrHook, _currentValue);
					}
					catch{}

					// Reads back the stream actually in use. Without a hook this gives null and
					// the event still fires; if another stream won, no event is raised, yet
					// _currentValue keeps the new string.
					string current = GetCurrentValue(_pvrHook);
					if ((current == null) || (current == _currentValue))
						this.RaiseValueChangedEvent();
				}
			}
		}

		public object[] PossibleValues
		{
			get
			{
				return _possibleValues;
			}
		}

		public object Default
		{
			get
			{
				// The first listed stream is cached once as the default and is not refreshed when
				// the list is rebuilt for a new channel.
				if ((_default == null) && (_possibleValues.Length > 0))
					_default = _possibleValues[0];
				return _default;
			}
		}

		public Type ValueType
		{
			get
			{
				return typeof(string);
			}
		}

		public object ValueStepping
		{
			get
			{
				return null;
			}
		}

		public event EventHandler ValueChanged;

		public void Restore()
		{
			try
			{
				// Keyed by the component's FullName; if the read or ToString throws, the value is
				// left unchanged.
				string audioLanguage = SettingsHelper.GetValue("TVChannel.AudioLanguage", _pvrComponent.FullName).ToString();
				if ((audioLanguage == null) && (_default == null) && (_possibleValues.Length > 0))
					_default = _possibleValues[0];
				this.Value = audioLanguage;
			}
			catch{}
		}

		public void Reset()
		{
			// Does nothing when the current channel offered no audio streams.
			if (_possibleValues.Length > 0)
				this.Value = _possibleValues[0];
		}

		public void Apply()
		{
			// May store null if no value was ever set or restored.
			SettingsHelper.SetValue("TVChannel.AudioLanguage", _currentValue, _pvrComponent.FullName);
		}

		#endregion
		#region private methods

		private void RaiseValueChangedEvent()
		{
			if (this.ValueChanged != null)
			{
				try
				{
					this.ValueChanged(this, EventArgs.Empty);
				}
				catch{}
			}
		}

		private void UpdatePossibleValues(PvrHook pvrHook)
		{
			// _possibleValues is assigned even when the hook is null or the lookup throws, so
			// after this call it is an array, empty in those cases.
			ArrayList audio = new ArrayList();
			if (pvrHook != null)
			{
				try
				{
					// If the input is not an ITuner3, channel is null, the next call throws, and
					// the outer catch leaves the list empty.
					object channel = (pvrHook.Pvr.Source as IDeviceSource).CurrentInput as ITuner3 ;
					{
						channel = (channel as ITuner3).GetChannel3();
					}
					IMediaStreams3 streams = GetMediasStreamsCollection(channel, 8196);
					if (streams != null)
					{
						int count = streams.Count;
						// The stream collection is indexed from 1 to Count inclusive.
						for (int i = 1; i <= count; i++)
						{
							object stream = streams[i];
							IGetSetParamDisp paramDisp = stream as IGetSetParamDisp;
							if ((paramDisp != null) && (IsAudioStream(paramDisp)))
							{
								string language = GetAudioLanguage(paramDisp);
								int type = GetAudioType(paramDisp);
								int streamType = GetAudioStream(paramDisp);
								// For example, language "eng", audio type 2 and stream type 3 give
								// the entry "eng.2.3", the same format that GetCurrentValue
								// returns and SetCurrentValue parses.
								audio.Add(language + "." + type + "." + streamType);
							}
						}
					}
				}
				catch{}
			}
			_possibleValues = (string[])audio.ToArray(typeof(string));
		}

		/// <summary>
		/// Returns null when the object lacks IGetSetParamDisp or the parameter is not an
		/// IMediaStreams3 collection.
		/// </summary>
		private IMediaStreams3 GetMediasStreamsCollection(object obj, int id)
		{
			IGetSetParamDisp disp = obj as IGetSetParamDisp;
			if (disp == null)
				return null;

			object collection = null;
			disp.GetObjectParam(id, ref collection);
			return collection as IMediaStreams3;
		}

		private bool IsAudioStream(IGetSetParamDisp paramDisp)
		{
			int type = 0;
			paramDisp.GetLongParam((int)_MediaStreamProperty.propMediaStreamType, ref type);
			_MediaStreamType mediaStreamType = (_MediaStreamType)type;
			return ((mediaStreamType == _MediaStreamType.mediaAc3Audio) || (mediaStreamType == _MediaStreamType.mediaMpeg2Audio) || (mediaStreamType == _MediaStreamType.mediaAnalogAudio));
		}

		private bool IsVideoStream(IGetSetParamDisp paramDisp)
		{
			int type = 0;
			paramDisp.GetLongParam((int)_MediaStreamProperty.propMediaStreamType, ref type);
			_MediaStreamType mediaStreamType = (_MediaStreamType)type;
			return ((((mediaStreamType == _MediaStreamType.mediaMpeg2Video) || (mediaStreamType == _MediaStreamType.mediaMpeg4AvcVideo)) || (mediaStreamType == _MediaStreamType.mediaMpeg4Video)) || (mediaStreamType == _MediaStreamType.mediaAnalogVideo));
		}

		private int GetAudioType(IGetSetParamDisp paramDisp)
		{
			int audioType = 0;
			paramDisp.GetLongParam((int)_MediaStreamProperty.propMediaStreamAudioType, ref audioType);
			return audioType;
		}

		/// <summary>
		/// Reads the same propMediaStreamType that IsAudioStream tests, so the third part of a
		/// value is the stream's media type.
		/// </summary>
		private int GetAudioStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int)_MediaStreamProperty.propMediaStreamType, ref streamType);
			return streamType;
		}
        #endregion

        #region GetCurrentValue

		public string GetCurrentValue()
		{
			return GetCurrentValue(_pvrHook);
		}

		/// <summary>
		/// Uses the decompressor with id 0 when it is named "DVBDecompressor", otherwise the
		/// current input with 0x4001. It returns the first audio stream found there, or null.
		/// </summary>
		private string GetCurrentValue(PvrHook pvrHook)
		{
			if (pvrHook == null)
				return null;
			
			int flags = 0;
			object obj = null;
			if (pvrHook.Pvr.Decompressor.Name =="DVBDecompressor")
			{   
			    obj = pvrHook.Pvr.Decompressor;
				flags = 0;
			}
			if (obj == null)
			{
				obj = (pvrHook.Pvr.Source as IDeviceSource).CurrentInput;
				flags = 0x4001;
			}

			IMediaStreams3 streams = GetMediasStreamsCollection(obj, flags);
			if (streams != null)
			{
				int count = streams.Count;
				for (int i = 1; i <= count; i++)
				{
					object stream = streams[i];
					IGetSetParamDisp paramDisp = stream as IGetSetParamDisp;
					if ((paramDisp != null) && (IsAudioStream(paramDisp)))
					{
						string language = GetAudioLanguage(paramDisp);
						int type = GetAudioType(paramDisp);
						int streamType = GetAudioStream(paramDisp);
						return (language + "." + type + "." + streamType);
					}
				}
			}
			return null;
		}
		#endregion

		#region SetCurrentValue

		/// <summary>
		/// Parsing "eng.2.3": the first dot is at 3 and the second at 5, so language is "eng", type
		/// is the single character at 4 ("2") and streamType is everything after 5 ("3"). Given
		/// "eng" with no dot, the type parse throws, and type and streamType both stay 1.
		/// </summary>
		private void SetCurrentValue(PvrHook pvrHook, string value)
		{
			if (value == null)
				return;
			string streamName = GetStreamName(value);
			if (streamName == null)
				return;
			
			int typeSeperator = 0;
			int streamTypeSeperator = streamName.IndexOf(".");
			if (streamTypeSeperator < 0)
			{
				streamTypeSeperator = streamName.Length;
				typeSeperator = 0;
			}
			else
			{
				typeSeperator = streamName.IndexOf(".", streamTypeSeperator + 1);
			}
			string language = streamName.Substring(0, streamTypeSeperator);
			int type = 1;
			try
			{
				type = Int32.Parse(streamName.Substring(streamTypeSeperator + 1, 1));
			}
			catch{}
			int streamType = 1;
			if (typeSeperator > 0)
			{
				try
				{
					streamType = Int32.Parse(streamName.Substring(typeSeperator + 1));
				}
				catch{}
			}

			this.SetCurrentValue(pvrHook, language, type, streamType);
			// The same choice goes first to playback, then to the recording destination.
			this.SetCurrentRecordValue(pvrHook, language, type, streamType);    
		}

		/// <summary>
		/// Works on the "FileWriter" destination's collection: it removes every audio stream, adds
		/// the channel's first video stream if none was present, then appends the chosen audio
		/// stream. All errors are swallowed.
		/// </summary>
		private void SetCurrentRecordValue(PvrHook pvrHook, string language, int audioType, int audioStreamType)
        {    
			try
            {
				int flags = 0;
                object obj = pvrHook.Pvr.Destinations["FileWriter"];
                flags = 0;
            
				object channel = (pvrHook.Pvr.Source as IDeviceSource).CurrentInput as ITuner3 ;
				{
					channel = (channel as ITuner3).GetChannel3();
				}
				object videoStream = GetVideoStream((channel));
				
				object mediaStream = GetMediaStream(channel, language, audioType, audioStreamType);
				// Stops without touching the recording collection when the channel has no audio
				// stream to choose.
				if (mediaStream == null)
					return;
              
				IMediaStreams3 streams = this.GetMediasStreamsCollection(obj, flags);
                if (streams != null)
				{  
					int count = streams.Count;
					bool videoFlag = false;
                    for (int i = 1; i <= count; i++)
                    {
                        object stream = streams[i];
                        // If the chosen stream object is already in the collection, nothing is
                        // added.
                        if (stream == mediaStream)
                            return;
                        IGetSetParamDisp paramDisp = stream as IGetSetParamDisp;
                        if (paramDisp != null)
                        {
                            if (this.IsAudioStream(paramDisp))
                            {
								streams.Remove(i);
                                // Removal moves later items down, so stepping i and count back
                                // means the item that moves into slot i is examined next.
                                i--;
                                count--;
							}
							if (this.IsVideoStream(paramDisp))
							{
								videoFlag = true;
							}

						}
						
					}
					// The video stream is added before the audio stream, and only when no video
					// stream remained in the collection.
					if ( (videoStream != null) && (!videoFlag) )
						streams.Add(videoStream);
					streams.Add(mediaStream);
				}
            }
			catch{}

		}

		/// <summary>
		/// Picks the active collection the same way as GetCurrentValue, removes its audio streams
		/// and appends the best match from the tuner channel.
		/// </summary>
		private void SetCurrentValue(PvrHook pvrHook, string language, int audioType, int audioStreamType)
		{
			try
            {
                int flags = 0;
                object obj = null;
                if (pvrHook.Pvr.Decompressor.Name =="DVBDecompressor")
                {
                    obj = pvrHook.Pvr.Decompressor;
                    flags = 0;
                }
                if (obj == null)
                {
                    obj = (pvrHook.Pvr.Source as IDeviceSource).CurrentInput;
                    flags = 0x4001;
                }
				
				object channel = (pvrHook.Pvr.Source as IDeviceSource).CurrentInput as ITuner3 ;
				{
					channel = (channel as ITuner3).GetChannel3();
				}
				object mediaStream = GetMediaStream(channel, language, audioType, audioStreamType);
				if (mediaStream == null)
					return;
              
				IMediaStreams3 streams = this.GetMediasStreamsCollection(obj, flags);
                if (streams != null)
                {
                    int count = streams.Count;
                    for (int i = 1; i <= count; i++)
                    {
                        object stream = streams[i];
                        if (stream == mediaStream)
                            return;
                        IGetSetParamDisp paramDisp = stream as IGetSetParamDisp;
                        if ((paramDisp != null) && (this.IsAudioStream(paramDisp)))
                        {
                            streams.Remove(i);
                            i--;
                            count--;
                        }
                    }
                    streams.Add(mediaStream);
                }
            }
			catch
			{
			}
		}
		#endregion
		
		#region stream helpers

		/// <summary>
		/// Only a null value is replaced, by the first possible value, or by null if the list is
		/// empty.
		/// </summary>
		private string GetStreamName(string value)
		{
			if ((value == null) && (_possibleValues != null))
			{
				foreach (string name in _possibleValues)
				{
					return name;				
				}
			}
			return value;
		}

		/// <summary>
		/// Scores each audio stream: 4 for language, 2 for stream type and 1 for audio type. With
		/// "eng", 2, 3, an "eng" stream of audio type 1 scores 4 and beats a "fra" stream matching
		/// both numbers (3). Ties keep the earlier stream, and a stream scoring 0 is never chosen.
		/// </summary>
		private object GetMediaStream(object channel, string language, int audioType, int audioStreamType)
		{
			IMediaStreams3 streams = GetMediasStreamsCollection(channel, 0x2004); 
			if (streams == null)
				return null;

			object newStream = null;
			int matchCount = 0;
			int count = streams.Count;
			for (int i = 1; i <= count; i++)
			{
				object stream = streams[i];
				IGetSetParamDisp paramDisp = stream as IGetSetParamDisp;
				if ((paramDisp != null) && (IsAudioStream(paramDisp)))
				{
					int match = 0;
					if (language == GetAudioLanguage(paramDisp))
						match |= 4;
					if (audioStreamType == GetAudioStream(paramDisp))
						match |= 2;
					if (audioType == GetAudioType(paramDisp))
						match |= 1;
					if (match > matchCount)
					{
						matchCount = match;
						newStream = stream;
					}
				}
			}
			return newStream;
		}

		/// <summary>
		/// Returns the first video stream in the channel's collection, or null if there is none.
		/// </summary>
		private object GetVideoStream(object channel)
		{
			IMediaStreams3 streams = GetMediasStreamsCollection(channel, 0x2004); 
			if (streams != null)
			{
				int count = streams.Count;
				for (int i = 1; i <= count; i++)
				{
					object stream = streams[i];
					IGetSetParamDisp paramDisp = stream as IGetSetParamDisp;
					if ((paramDisp != null) && (IsVideoStream(paramDisp)))
					{
						return stream;
					}
				}
			}
			return null;
		}

		private void Tuner_ChannelChanged(object sender, EventArgs e)
		{
			this.ChannelChanged();
		}
		#endregion
	}
}
