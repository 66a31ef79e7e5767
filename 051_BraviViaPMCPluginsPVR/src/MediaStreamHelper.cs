/*
 * Reads media stream properties through the TaldeVel parameter interface. MediaStreamHelper
 * classifies one stream by its type code as audio, video or teletext. MediaStreamCollection wraps
 * a stream collection object so it can be enumerated with foreach or copied into an array.
 */
using System;
using System.Collections;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{

	public class MediaStreamHelper
	{
		public static bool IsAudioStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int) _MediaStreamProperty.propMediaStreamType, ref streamType);
			_MediaStreamType type = (_MediaStreamType) streamType;
			// AC3, MPEG-2 and analog audio count as audio. Any other code, including one outside
			// the enum, returns false.
			return type == _MediaStreamType.mediaAc3Audio || type == _MediaStreamType.mediaMpeg2Audio || type == _MediaStreamType.mediaAnalogAudio;
		}

		public static bool IsVideoStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int) _MediaStreamProperty.propMediaStreamType, ref streamType);
			switch ((_MediaStreamType) streamType)
			{
				case _MediaStreamType.mediaMpeg2Video:
				case _MediaStreamType.mediaAnalogVideo:
				case _MediaStreamType.mediaMpeg4Video:
					return true;
			}
			// The MPEG-4 AVC check after the switch has the same effect as a fourth case.
			return ((_MediaStreamType) streamType == _MediaStreamType.mediaMpeg4AvcVideo);
		}

		public static bool IsTeletextStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int) _MediaStreamProperty.propMediaStreamType, ref streamType);
			_MediaStreamType type = (_MediaStreamType) streamType;
			return type == _MediaStreamType.mediaDvbTeletext || type == _MediaStreamType.mediaAnalogTeletext;
		}

		public static int GetAudioType(IGetSetParamDisp paramDisp)
		{
			int audioType = 0;
			paramDisp.GetLongParam((int) _MediaStreamProperty.propMediaStreamAudioType, ref audioType);
			return audioType;
		}
	}

	public class MediaStreamCollection : ICollection
	{
		private IMediaStreams3 _mediaStreams;

		/// <summary>
		/// Fetches the object parameter with the given id. It throws if the object is absent or
		/// does not implement IMediaStreams3.
		/// </summary>
		public MediaStreamCollection(IGetSetParamDisp paramDisp, int id)
		{
			object obj = null;
			paramDisp.GetObjectParam(id, ref obj);
			_mediaStreams = obj as IMediaStreams3;
			if (_mediaStreams == null)
			{
				throw new Exception("no media streams available");
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new MediaStreamEnumerator(_mediaStreams);
		}

		private class MediaStreamEnumerator : IEnumerator
		{
			private IMediaStreams3 _mediaStreams;
			private int _count;
			private int _index;

			public MediaStreamEnumerator(IMediaStreams3 mediaStreams)
			{
				_mediaStreams = mediaStreams;
				// The count is taken once, so streams added or removed later are not seen by this
				// enumerator.
				_count = _mediaStreams.Count;
				_index = 0;
			}

			public void Reset()
			{
				_index = 0;
			}

			public object Current
			{
				get
				{
					// Indexes run from 1 to the count. MoveNext increments before checking, so
					// with three streams it returns true for 1, 2 and 3 and false at 4. Current is
					// null before the first MoveNext and past the end.
					if (_index > 0 && _index <= _count)
					{
						return _mediaStreams[_index];
					}
					return null;
				}
			}

			public bool MoveNext()
			{
				_index++;
				return _index <= _count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return null;
			}
		}

		public int Count
		{
			get
			{
				return _mediaStreams.Count;
			}
		}

		/// <summary>
		/// Copies in enumeration order starting at index, so the array needs room for Count items
		/// from that position.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			foreach (object stream in this)
			{
				array.SetValue(stream, index);
				index++;
			}
		}
	}
}
