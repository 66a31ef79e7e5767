using System;
using System.Collections;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{

	public class MediaStreamHelper
	{
		/// <summary>
		/// Counts AC3, MPEG audio and generic audio stream types as audio.
		/// </summary>
		public static bool IsAudioStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int) _PropertyID.PID_MEDIA_STREAM_TYPE, ref streamType);
			_MediaStreamType type = (_MediaStreamType) streamType;
			return type == _MediaStreamType.ePMC_STREAM_TYPE_AC3 || type == _MediaStreamType.ePMC_STREAM_TYPE_MPEG_AUDIO || type == _MediaStreamType.ePMC_STREAM_TYPE_AUDIO;
		}

		/// <summary>
		/// MPEG-2 SD and HD, plus MPEG-4 SD and HD, count as video.
		/// </summary>
		public static bool IsVideoStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int) _PropertyID.PID_MEDIA_STREAM_TYPE, ref streamType);
			switch ((_MediaStreamType) streamType)
			{
				case _MediaStreamType.ePMC_STREAM_TYPE_MPEG2_VIDEO_SD:
				case _MediaStreamType.ePMC_STREAM_TYPE_MPEG2_VIDEO_HD:
				case _MediaStreamType.ePMC_STREAM_TYPE_MPEG4_VIDEO_SD:
					return true;
			}
			return ((_MediaStreamType) streamType == _MediaStreamType.ePMC_STREAM_TYPE_MPEG4_VIDEO_HD);
		}

		/// <summary>
		/// DVB subtitles are grouped with teletext.
		/// </summary>
		public static bool IsTeletextStream(IGetSetParamDisp paramDisp)
		{
			int streamType = 0;
			paramDisp.GetLongParam((int) _PropertyID.PID_MEDIA_STREAM_TYPE, ref streamType);
			_MediaStreamType type = (_MediaStreamType) streamType;
			return type == _MediaStreamType.ePMC_STREAM_TYPE_TELETEXT || type == _MediaStreamType.ePMC_STREAM_TYPE_DVB_SUBTITLE;
		}

		public static int GetAudioType(IGetSetParamDisp paramDisp)
		{
			int audioType = 0;
			paramDisp.GetLongParam((int) _PropertyID.PID_AUDIO_STREAM_TYPE, ref audioType);
			return audioType;
		}
	}

	public class MediaStreamCollection : ICollection
	{
		private IMediaStreams3 _mediaStreams;

		/// <summary>
		/// Throws when the parameter with this id does not hold an IMediaStreams3.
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

			/// <summary>
			/// Count is read once, so streams added later are not enumerated.
			/// </summary>
			public MediaStreamEnumerator(IMediaStreams3 mediaStreams)
			{
				_mediaStreams = mediaStreams;
				_count = _mediaStreams.Count;
				_index = 0;
			}

			public void Reset()
			{
				_index = 0;
			}

			/// <summary>
			/// Indexing is 1-based: Current is valid only after MoveNext, for indexes 1 to Count;
			/// otherwise it returns null.
			/// </summary>
			public object Current
			{
				get
				{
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

		public void CopyTo(Array array, int index)
		{
			foreach (IMediaStreams3 stream in this)
			{
				array.SetValue(stream, index);
				index++;
			}
		}
	}
}
