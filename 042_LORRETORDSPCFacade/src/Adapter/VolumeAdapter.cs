/*
 * Converts between a 0–100 volume percentage and a device attenuation from -10000 to 0 on a
 * logarithmic scale, clamping input that is out of range.
 */
using System;

namespace LORRETOR.DSPC.Facade.Adapter
{
	internal class VolumeAdapter
	{
		const double MIN_DEVICE_VOLUME = -10000;
		const double MAX_DEVICE_VOLUME = 0;

		const double MIN_CONTROL_VOLUME = 0;
		const double MAX_CONTROL_VOLUME = 100;
		
		public static int GetDeviceVolume( int aPercentageVolume )
		{
			// Zero or below maps to full attenuation, which also avoids taking log10 of zero.
			if ( MIN_CONTROL_VOLUME >= aPercentageVolume )
			{
				return (int) MIN_DEVICE_VOLUME;
			}
			if ( MAX_CONTROL_VOLUME < aPercentageVolume )
			{
				aPercentageVolume = (int) MAX_CONTROL_VOLUME;
			}

			// For example, 10 gives 10000 × (1/2 − 1) = −5000, and 100 gives 0.
			return (int) ( - MIN_DEVICE_VOLUME * ( Math.Log10( aPercentageVolume ) / Math.Log10( MAX_CONTROL_VOLUME ) - 1 ) );
		}
		
		public static int GetPercentageVolume( int aDeviceVolume )
		{
			if ( MAX_DEVICE_VOLUME < aDeviceVolume )
			{
				aDeviceVolume = (int) MAX_DEVICE_VOLUME;
			}
			if ( MIN_DEVICE_VOLUME > aDeviceVolume )
			{
				aDeviceVolume = (int) MIN_DEVICE_VOLUME;
			}

			// The inverse mapping: −5000 gives 10^(2 × 0.5) = 10.
			return (int) Math.Pow( 10, Math.Log10( MAX_CONTROL_VOLUME ) * ( 1 + aDeviceVolume / ( - MIN_DEVICE_VOLUME ) ) );
		}
	}
}
