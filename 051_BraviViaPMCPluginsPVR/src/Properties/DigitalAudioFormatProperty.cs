/*
 * Lets the user pick which audio stream format the decoder plays for the current tuner channel.
 * The list always starts with "default" and is filled with the channel's MPEG-2 and AC-3 audio
 * streams, named after their stream-type enum value. It is rebuilt on Connect, on UpdatePvr and on
 * each tuner channel change. Setting Value finds a channel stream of that format and puts it into
 * the decompressor's stream collection in place of the audio streams there. It then reads the
 * tuner's first audio stream back to decide whether to raise ValueChanged. Connect unsubscribes
 * from the old hook's tuner before subscribing to the new one.
 */
using System;
using System.Collections;

using Interop.TaldeVel;

using BraviVia.PMC.Base;
using BraviVia.QUASL;



namespace BraviVia.PMC.Plugins.PVR.Properties
{
	public class DigitalAudioFormatProperty : IPvrProperty
	{
		private string[] _possibleValues;
		private string _currentValue;
		private string _default;
		private PvrHook _pvrHook;

		public DigitalAudioFormatProperty()
		{
			_possibleValues = new string[] {"default"};
			_default = _possibleValues[0];
			_currentValue = _possibleValues[0];
		}

		#region IPvrProperty Members

		public void Connect(PvrHook pvrHook)
		{
			// Connecting the same hook again does nothing, so the ChannelChanged handler is not
			// attached twice for one hook.
			if (pvrHook == _pvrHook)
				return;

			Disconnect();
			_pvrHook = pvrHook;
			
			if (_pvrHook != null)
			{
				_pvrHook.Tuner.ChannelChanged +=new EventHandler(Tuner_ChannelChanged);
			}
			
			UpdatePossibleValues(_pvrHook);
		}

		public void Disconnect()
		{
			if (_pvrHook != null)
			{
				// Removing a new delegate instance works because delegates for the same method and
				// target compare equal.
				_pvrHook.Tuner.ChannelChanged -=new EventHandler(Tuner_ChannelChanged);
			}
			
			_pvrHook = null;
		}

		public void ChannelChanged()
		{
		}

		public void UpdatePvr(PvrHook pvrHook)
		{
			UpdatePossibleValues(pvrHook);
			// Applies the remembered selection again after the list is rebuilt, for example after
			// a channel change.
			SetCurrentValue(pvrHook, _currentValue);
		}

		#endregion

		#region IProperty Members

		public bool AllowProxyProperty{get{return true;}}
		public string Name{get{return "Player.audioformat";}}
		public string Category{get{return "Player.audioformat.Category";}}
		public string Description{get{return "Player.audioformat.Description";}}
		public bool ReadOnly{get{return false;}}
		public bool Available{get{return true;}}
		public bool Enabled{get{return true;}}

		public object Value
		{
			get{return _currentValue;}
			set
			{
				if (_currentValue != value.ToString())
				{
					_currentValue = value.ToString();
					SetCurrentValue(_pvrHook, this._currentValue);
					string valueFromPvr = GetCurrentValue(_pvrHook);
					// The event is raised when the device confirms the format or cannot be queried
					// (null); if the tuner reports another format, the value is kept but listeners
					// are not told.
					if (valueFromPvr == null || valueFromPvr == this._currentValue)
						RaiseValueChangedEvent();
				}
			}
		}

		public object[] PossibleValues{get{return _possibleValues;}}
		public object Default{get{return _default;}}
		public Type ValueType{get{return typeof(string);}}
		public object ValueStepping{get{return null;}}

		public event EventHandler ValueChanged;

		#endregion

		private void RaiseValueChangedEvent()
		{
			if (ValueChanged != null)
			{
				try{ValueChanged(this, EventArgs.Empty);}
				catch{}
			}
		}

		private void UpdatePossibleValues(PvrHook pvrHook)
		{
			ArrayList streamNames = new ArrayList();
			streamNames.Add("default");
			
			if (pvrHook != null)
			{
				try
				{
					// The list comes from the tuner's current channel, read through
					// ITuner3.GetChannel3; any failure leaves only "default".
					object channel = ((pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource).CurrentInput as Interop.TaldeVel.ITuner3).GetChannel3();
					
					IMediaStreams3 mediaStreams = this.GetMediasStreamsCollection(channel, (int)_ChannelProperty.propChannelMediaStreams);

					if (mediaStreams != null)
					{
						int count = mediaStreams.Count;
						// Media stream collections are indexed from 1.
						for (int ix = 1; ix <= count; ix ++)
						{
							object obj = mediaStreams[ix];
							IGetSetParamDisp paramDisp = obj as IGetSetParamDisp;
							if (paramDisp != null && this.IsAudioStream(paramDisp))
							{
								string audioFormat = this.GetAudioFormat(paramDisp);
								// Names come from _MediaStreamType.ToString(), such as
								// "mediaAc3Audio", so two streams of the same type give duplicate
								// entries.
								streamNames.Add(audioFormat);
							}
						}
					}
				}
				catch{}

			}
			
			_possibleValues = (string[])streamNames.ToArray(typeof(string));
		}

		private Interop.TaldeVel.IMediaStreams3 GetMediasStreamsCollection(object obj, int id )
		{
			IGetSetParamDisp disp = obj as IGetSetParamDisp;
			if (disp == null)
				return null;
			object collection = null;
			// The id selects which object parameter to fetch; the result is null when obj lacks
			// IGetSetParamDisp or the parameter is not a stream collection.
			disp.GetObjectParam(id, ref collection);
			return (collection as IMediaStreams3);
		}

		private bool IsAudioStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int)_MediaStreamProperty.propMediaStreamType, ref streamType);
			_MediaStreamType mType = (_MediaStreamType)streamType;

			// Only MPEG-2 and AC-3 stream types count as audio.
			return mType == _MediaStreamType.mediaMpeg2Audio || mType == _MediaStreamType.mediaAc3Audio;
		}

		private string GetAudioFormat(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int)_MediaStreamProperty.propMediaStreamType, ref streamType);
			_MediaStreamType mType = (_MediaStreamType)streamType;
			return mType.ToString();
		}
		private string GetCurrentValue(PvrHook pvrHook)
		{
			if (pvrHook == null)
				return null;

			try
			{
				object input = (pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource).CurrentInput;
				
				// Reads the tuner's own media streams, not the channel's, and returns the format
				// of the first audio stream found.
				Interop.TaldeVel.IMediaStreams3 mediaStreams = this.GetMediasStreamsCollection(input, (int)_TunerProperty.propTunerMediaStreams);
				if (mediaStreams != null)
				{
					int count = mediaStreams.Count;
					for (int ix = 1; ix <= count; ix ++)
					{
						object obj = mediaStreams[ix];
						IGetSetParamDisp paramDisp = obj as IGetSetParamDisp;
						if (paramDisp != null && this.IsAudioStream(paramDisp))
						{
							return this.GetAudioFormat(paramDisp);
						}
					}
				}
			}
			catch{}
			return null;
		}

		private void SetCurrentValue(PvrHook pvrHook, string value)
		{
			string currentValueName = GetStreamName(value);
			if (currentValueName == null)
				return;
			// "default" never changes the device. Names containing a dot are split into a format and
			// a trailing number; other names are used whole as the format.
			if (pvrHook == null || currentValueName == "default")
				return;
			// Example: "mediaAc3Audio.2" gives format "mediaAc3Audio" and audioType 2, while
			// "mediaAc3Audio" keeps audioType 0.
			int index = currentValueName.IndexOf(".");
			string format = currentValueName;
			int audioType = 0;
			if (index >= 0)
			{
				format = currentValueName.Substring(0, index);
				audioType = int.Parse(currentValueName.Substring(index+1));
			}
			SetCurrentValue(pvrHook, format, audioType);
		}

		private void SetCurrentValue(PvrHook pvrHook, string audioformat, int audioType)
		{
			object input = (pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource).CurrentInput;
            
			object channel = ((pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource).CurrentInput as Interop.TaldeVel.ITuner3).GetChannel3();
			
			// GetMediaStream matches on the format name alone and returns the first channel stream
			// of that format.
			object mediaStream = this.GetMediaStream(channel, audioformat, audioType); 
			if (mediaStream == null)
				return;

			// get the active decompressor
			Interop.TaldeVel.IMediaStreams3 mediaStreams = this.GetMediasStreamsCollection(pvrHook.Pvr.Decompressor, 0);
			if (mediaStreams != null)
			{
				int count = mediaStreams.Count;
				for (int ix = 1; ix <= count; ix ++)
				{
					object obj = mediaStreams[ix];
					// Reaching the wanted stream in the decompressor ends the method without
					// adding it again.
					if (obj == mediaStream)
						return;
					IGetSetParamDisp paramDisp = obj as IGetSetParamDisp;
					if (paramDisp != null && this.IsAudioStream(paramDisp))
					{
						// After Remove the next item moves into slot ix, so ix and count are
						// decreased to look at that slot again; non-audio streams stay.
						mediaStreams.Remove(ix);
						ix --;
						count --;
					}
				}
			   mediaStreams.Add(mediaStream);
			}
		}

		private string GetStreamName(string value)
		{
			string currentValueName = value;
			if (currentValueName == null && _possibleValues != null)
				currentValueName = _possibleValues[1];
			return currentValueName;
		}

		private object GetMediaStream(object channel, string audioformat, int audioType)
		{
			Interop.TaldeVel.IMediaStreams3 mediaStreams = this.GetMediasStreamsCollection(channel, (int)_ChannelProperty.propChannelMediaStreams);
			if (mediaStreams != null)
			{
				int count = mediaStreams.Count;
				for (int ix = 1; ix <= count; ix ++)
				{
					object obj = mediaStreams[ix];
					IGetSetParamDisp paramDisp = obj as IGetSetParamDisp;
					if (paramDisp != null && this.IsAudioStream(paramDisp))
					{
						string formatName = this.GetAudioFormat(paramDisp);
						if (formatName == audioformat)
							return obj;
					}
				}
			}
			return null;
		}

		private void Tuner_ChannelChanged(object sender, EventArgs e)
		{
			// Rebuilds the list for the new channel and applies the chosen format again.
			UpdatePvr(_pvrHook);
		}
	}
}
