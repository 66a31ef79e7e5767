using System;
using Interop.TaldeVel;
using BraviVia.PMC.Plugins.PVR.Properties;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
	/// <summary>
	/// Scan settings of an analog input: the country and whether the tuner is fed by cable or by
	/// an antenna, stored as "Scan.InputType".
	/// </summary>
	public class ScanSettingsAnalog : DefaultScanSettings
	{
		private tagAnalogTvInputType _inputType = tagAnalogTvInputType.itCable;

		public ScanSettingsAnalog(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
		}

		public tagAnalogTvInputType InputType
		{
			get { return _inputType; }
			set { _inputType = value; }
		}

		public override void Apply()
		{
			SettingsHelper.SetValue("Scan.InputType", _inputType.ToString(), _deviceName, AntennaIndex.ToString());
			base.Apply();
		}

		public override void Reset()
		{
			_inputType = tagAnalogTvInputType.itCable;
			base.Reset();
		}

		/// <summary>
		/// A missing or unknown stored value keeps the current input type.
		/// </summary>
		public override void Restore()
		{
			try
			{
				_inputType = (tagAnalogTvInputType)Enum.Parse(typeof(tagAnalogTvInputType), SettingsHelper.GetValue("Scan.InputType", _deviceName, AntennaIndex.ToString()).ToString());
			}
			catch
			{
			}
			base.Restore();
		}
	}

	/// <summary>
	/// Scan settings of an analog TV tuner input, which also keep the video standard of the
	/// input; the auxiliary inputs of the device follow it.
	/// </summary>
	public class ScanSettingsAnalogTV : ScanSettingsAnalog
	{
		private AnalogVideoStandardProperty _videoStandardProperty;

		public ScanSettingsAnalogTV(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
			_videoStandardProperty = new AnalogVideoStandardProperty(_deviceName, antennaIndex);
			Add(_videoStandardProperty);
		}

		public AnalogVideoStandardProperty AnalogVideoStandardProperty
		{
			get { return _videoStandardProperty; }
		}
	}
}
