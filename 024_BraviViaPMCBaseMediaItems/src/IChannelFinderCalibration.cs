using System;

namespace BraviVia.PMC.Base.MediaItems
{
  public interface IChannelFinderCalibration
  {
    // Get ChannelFinder name
    string Name { get; }

    // The channel that will be scanned for the calibration parameter
    IChannelDescriptor CalibrationChannel { get; }

    // The CalibrationProperty for the CalibrationChannel
    IProperty SignalStrength { get; }
    /// <summary>
    /// Both signal values are exposed as IProperty so the UI can observe them during the
    /// asynchronous scan.
    /// </summary>
    IProperty SignalQuality { get; }

    // Property that describes if the antenna cable has power on it
    // Required for the Hauppauge USB2 receiver.
    IProperty SelfPoweredAntenna { get; }

    // Start scanning the calibration channel. Must be asynchronous.
    void StartCalibrationScan();

    // Stop the scanning. May or may not be asynchronous.
    void StopCalibrationScan();

    // Event that must be fired, when the scan has finished. Must be issued no
    // matter if the scanning was stopped by a call to StopCalibrationScan
    event EventHandler CalibrationScanFinished;
  }
}
