/*
 * Describes the MPEG format used for direct-to-disc recording. The constructor requires the D2D
 * licence and records the last instance it builds in the static Instance. CanSupport accepts only
 * Video media going to a DVDRecordingDeviceDestination. For a given quality, the three Set methods
 * fill in the source capture size, the encoder settings and the DVD mode of the "DvdRtDestination"
 * destination. High and Normal share one source setup, while every other quality gets the
 * 352-pixel setup and the lower bit rate.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Interop.TaldeVel;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base;
using BraviVia.PMC.Licensing;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	/// <summary>MPEG format for direct to disc recording</summary>
	public class D2DMPEG : Component, IPvrRecordingFormat
	{
		/// <summary>
		/// Set by each constructor call to the newest instance; null until one has been built.
		/// </summary>
		static D2DMPEG _instance;
		public static D2DMPEG Instance {get { return _instance; }}

		private RecordingQuality[] _supportedQuality;

		public D2DMPEG()
		{
			if ( ! FeatureChecker.HasFeature( FeatureChecker.FeatureType.D2D ) )
			{
				throw new Exception( "DivX format not supported" );
			}
			ArrayList list = new ArrayList();
			list.Add( RecordingQuality.High );
			list.Add( RecordingQuality.Normal );
			list.Add( RecordingQuality.Low );
			// Offers High, Normal and Low in that order; LongPlay is not offered by this format.
			_supportedQuality = (RecordingQuality[]) list.ToArray( typeof(RecordingQuality) );

			_instance = this;
		}

		#region IRecordingFormat Members
		public string Name
		{
			get
			{
				return "MPEG";
			}
		}

		public RecordingQuality[] SupportedQualities
		{
			get
			{
				return _supportedQuality;
			}
		}

		public string FileExtension
		{
			get
			{
				return ".mpg";
			}
		}

		/// <summary>
		/// Returns the same destination key that DVDRecordingDeviceDestination looks up in the PVR
		/// destinations.
		/// </summary>
		public string GetDestinationName( PvrComponent pvrComponent )
		{
			return "DvdRtDestination";
		}

		/// <summary>
		/// Accepts the request only when the media type is Video and the destination is a
		/// DVDRecordingDeviceDestination. The component argument is not read.
		/// </summary>
		public bool CanSupport(IRecordingDeviceDestination destination, PvrComponent pvrComponent, MediaItemType mediaType)
		{
			// can only record tv and cam signals
			if ( !(mediaType == MediaItemType.Video || mediaType == MediaItemType.Video))
			{
				return false;
			}

			if ( !(destination is Plugins.PVR.RecordingDestinations.DVDRecordingDeviceDestination))
			{
				return false;
			}
			
			return true;

		}

		/// <summary>
		/// High and Normal both capture 720 pixels wide, and any other quality, including Low and
		/// LongPlay, captures 352. Height and frame rate follow the video standard. An exception is
		/// logged and swallowed, so any parameters set before it stay in place.
		/// </summary>
		public void SetSourceParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				switch ( quality )
				{
					case RecordingQuality.High:
						FormatHelper.SetParameter( parameters, "Video.Width",       720 );
						FormatHelper.SetParameter( parameters, "Video.Height",      FormatHelper.GetFrameHeight( videoStandard ) );
						FormatHelper.SetParameter( parameters, "Video.FrameRate",   FormatHelper.GetFrameRate( videoStandard ) );
						FormatHelper.SetParameter( parameters, "Audio.SampleRate",  48000 );
						FormatHelper.SetParameter( parameters, "Audio.BitPerSample",  16);
						break;
					case RecordingQuality.Normal:
						FormatHelper.SetParameter( parameters, "Video.Width",       720 );
						FormatHelper.SetParameter( parameters, "Video.Height",      FormatHelper.GetFrameHeight( videoStandard ) );
						FormatHelper.SetParameter( parameters, "Video.FrameRate",   FormatHelper.GetFrameRate( videoStandard ) );
						FormatHelper.SetParameter( parameters, "Audio.SampleRate",  48000 );
						FormatHelper.SetParameter( parameters, "Audio.BitPerSample",  16);
						break;
					default:
						FormatHelper.SetParameter( parameters, "Video.Width",       352 );
						FormatHelper.SetParameter( parameters, "Video.Height",      FormatHelper.GetFrameHeight( videoStandard ) );
						FormatHelper.SetParameter( parameters, "Video.FrameRate",   FormatHelper.GetFrameRate( videoStandard ) );
						FormatHelper.SetParameter( parameters, "Audio.SampleRate",  48000 );
						FormatHelper.SetParameter( parameters, "Audio.BitPerSample",  16);
						break;
				}
			}
			catch(Exception e)
			{
				PTrace.DERR(e);
			}
		}

		public void SetCompressorParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			try
			{
				int averageBitRate = 0;
				int maxBitRate     = 0;

				// Headroom allowed above the average rate. The integer arithmetic gives a maximum
				// of 6,300,000 for High, 5,250,000 for Normal and 4,200,000 for the rest.
				int percent    = 5;

				switch (quality)
				{
					case RecordingQuality.High:
						averageBitRate = maxBitRate = 6000000;
						maxBitRate     = maxBitRate * (100 + percent) / 100;

						FormatHelper.SetParameter( parameters, "Video.Type", 			2 );

						FormatHelper.SetParameter( parameters, "Video.GopSize",     	FormatHelper.GetGopSize(videoStandard) );
						FormatHelper.SetParameter( parameters, "Video.TopField",    	1 );
						FormatHelper.SetParameter( parameters, "Video.FrameRate",   	FormatHelper.GetFrameRate(videoStandard) );
						FormatHelper.SetParameter( parameters, "Video.MinQuant",    	2 );
						FormatHelper.SetParameter( parameters, "Video.Quality",     	1 );

						FormatHelper.SetParameter( parameters, "Video.VBR",         	true );
						FormatHelper.SetParameter( parameters, "Video.GopClosed",   	false );
						FormatHelper.SetParameter( parameters, "Video.Interlaced",  	true );

						FormatHelper.SetParameter( parameters, "Video.AverageBitRate",	averageBitRate );
						FormatHelper.SetParameter( parameters, "Video.MaximumBitRate",	maxBitRate );
						FormatHelper.SetParameter( parameters, "Video.LimiterBits",		3729300 );
						FormatHelper.SetParameter( parameters, "Video.LimiterLength",		401 );

						FormatHelper.SetParameter( parameters, "Video.IPDistance", 		3 );

						FormatHelper.SetParameter( parameters, "Audio.BitRate",   		224000 );
						FormatHelper.SetParameter( parameters, "Audio.CRC",       		1 );
						FormatHelper.SetParameter( parameters, "Audio.Quality",   		0 );
						FormatHelper.SetParameter( parameters, "Audio.Mode",      		2 );
						break;

					case RecordingQuality.Normal:
						// Identical to High apart from the bit rate and the limiter bits.
						averageBitRate = maxBitRate = 5000000;
						maxBitRate     = maxBitRate * (100 + percent) / 100;

						FormatHelper.SetParameter( parameters, "Video.Type", 			2 );

						FormatHelper.SetParameter( parameters, "Video.GopSize",     	FormatHelper.GetGopSize(videoStandard) );
						FormatHelper.SetParameter( parameters, "Video.TopField",    	1 );
						FormatHelper.SetParameter( parameters, "Video.FrameRate",   	FormatHelper.GetFrameRate(videoStandard) );
						FormatHelper.SetParameter( parameters, "Video.MinQuant",    	2 );
						FormatHelper.SetParameter( parameters, "Video.Quality",     	1 );

						FormatHelper.SetParameter( parameters, "Video.VBR",         	true );
						FormatHelper.SetParameter( parameters, "Video.GopClosed",   	false );
						FormatHelper.SetParameter( parameters, "Video.Interlaced",  	true );

						FormatHelper.SetParameter( parameters, "Video.AverageBitRate",	averageBitRate );
						FormatHelper.SetParameter( parameters, "Video.MaximumBitRate",	maxBitRate );
						FormatHelper.SetParameter( parameters, "Video.LimiterBits",		3929800 );
						FormatHelper.SetParameter( parameters, "Video.LimiterLength",	401 );

						FormatHelper.SetParameter( parameters, "Video.IPDistance", 		3 );

						FormatHelper.SetParameter( parameters, "Audio.BitRate",   		224000 );
						FormatHelper.SetParameter( parameters, "Audio.CRC",       		1 );
						FormatHelper.SetParameter( parameters, "Audio.Quality",   		0 );
						FormatHelper.SetParameter( parameters, "Audio.Mode",      		2 );
						break;

					default:
						// Used for Low, LongPlay and any other value.
						averageBitRate = maxBitRate = 4000000;
						maxBitRate     = maxBitRate * (100 + percent) / 100;

						FormatHelper.SetParameter( parameters, "Video.Type", 			2 );

						FormatHelper.SetParameter( parameters, "Video.GopSize",     	FormatHelper.GetGopSize(videoStandard) );
						FormatHelper.SetParameter( parameters, "Video.TopField",    	1 );
						FormatHelper.SetParameter( parameters, "Video.FrameRate",   	FormatHelper.GetFrameRate(videoStandard) );
						FormatHelper.SetParameter( parameters, "Video.MinQuant",    	2 );
						FormatHelper.SetParameter( parameters, "Video.Quality",     	1 );

						FormatHelper.SetParameter( parameters, "Video.VBR",         	true );
						FormatHelper.SetParameter( parameters, "Video.GopClosed",   	false );
						FormatHelper.SetParameter( parameters, "Video.Interlaced",  	true );

						FormatHelper.SetParameter( parameters, "Video.AverageBitRate",	averageBitRate );
						FormatHelper.SetParameter( parameters, "Video.MaximumBitRate",	maxBitRate );
						FormatHelper.SetParameter( parameters, "Video.LimiterBits",		3929800 );
						FormatHelper.SetParameter( parameters, "Video.LimiterLength",		401 );

						FormatHelper.SetParameter( parameters, "Video.IPDistance", 		3 );

						FormatHelper.SetParameter( parameters, "Audio.BitRate",   		224000 );
						FormatHelper.SetParameter( parameters, "Audio.CRC",       		1 );
						FormatHelper.SetParameter( parameters, "Audio.Quality",   		0 );
						FormatHelper.SetParameter( parameters, "Audio.Mode",      		2 );
						break;
				}
			}
			catch(Exception e)
			{
				PTrace.DERR(e);
			}
		}

		/// <summary>
		/// Does nothing unless the destination is an IDvdRtDestination. High and Normal both
		/// request the high-quality DVD mode, and every other quality requests standard play.
		/// </summary>
		public void SetDestinationProperties(IDestination destination, RecordingQuality quality, Interop.TaldeVel.tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat)
		{
			Interop.PcleDvdRtDestinationLib.IDvdRtDestination dvdDest = destination as Interop.PcleDvdRtDestinationLib.IDvdRtDestination;
			if (dvdDest == null) 
				return;

			switch ( quality )
			{
				case RecordingQuality.High:
				case RecordingQuality.Normal:
					dvdDest.SetMode( (int) FormatHelper.GetDVDMode( videoStandard, true ) );		//true = high quality
					break;
				default:
					dvdDest.SetMode( (int) FormatHelper.GetDVDMode( videoStandard, false) );		//false = standard play
					break;
			}
		}
		#endregion IRecordingFormat Members
	}
}
