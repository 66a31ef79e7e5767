/*
 * Provides the shared pipeline and settings logic for digital devices. Each Configure method fills
 * the IPvr chain in place by choosing named parts from its Available collections: a compressor, a
 * buffer and a decompressor, followed by renderers and destinations. Every path here uses
 * NullCompressor and DVBDecompressor, and the paths differ in the buffer and destination they
 * pick. Settings objects are created lazily and loaded through a sequence of Connect, an optional
 * Reset, Restore and Disconnect. The class also answers capability and EPG questions and builds
 * the EPG channel key from service ids.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using Interop.PcleDvdRtDestinationLib;
using BraviVia.QUASL;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Plugins.PVR.RecordingFormats;
using BraviVia.PMC.Plugins.PVR.RecordingDestinations;

namespace BraviVia.PMC.Plugins.PVR.Configuration
{
    /// <summary>
    /// Base implementation for digital devices
    /// </summary>
    public abstract class DefaultDigital : ConfigurationBase
    {
        /// <summary>
        /// Created on the first InitializeSettings call and null until then.
        /// </summary>
        protected DefaultDeviceSettings _deviceSettings;

        // Candidate for a strategy
        private void ConfigureTuner(IPvr pvr, int tuner)
        {
            IDeviceSource deviceSource = pvr.Source as IDeviceSource;
            IInput input = deviceSource.Inputs[tuner] as IInput;

            // Switches input only when none is set or the current input has a different name, so
            // repeated calls for the same tuner index do not call SetInput again.
            if (deviceSource.CurrentInput == null || deviceSource.CurrentInput.Name != input.Name)
            {
                deviceSource.SetInput(input);
            }
        }

        public virtual void ConfigureTuner(PvrHook pvrHook, int tuner)
        {
            // Public entry point; subclasses can override it to change how a tuner index is
            // selected.
            ConfigureTuner(pvrHook.Pvr, tuner);
        }

        /// <summary>
        /// Configure a IPvr object for use in preview mode. No Null* Destination object is 
        /// needed. The caller must reuse the CompressedData method on the IPvr object instance
        /// to make it work correct
        /// </summary>
        public virtual void ConfigurePreview(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor, bool scanRenderer)
        {
            // Preview uses no buffer and no compressor; the decoded stream goes only to a
            // renderer, and scanRenderer chooses the scan renderer instead of the normal AV
            // renderer.
            pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
            pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];
            pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["DVBDecompressor"];

            if (scanRenderer)
            {
                AddScanRenderer(pvrHook);
            }
            else
            {
                AddAVRenderer(pvrHook);
            }

        }

        public virtual void ConfigureTimeshift(PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor)
        {
            // The video standard derived from the channel is passed to
            // QualitySettingsMPEGBuffer.Apply for the timeshift buffer.
            tagAnalogVideoStandard videoStandard = BraviVia.PMC.Plugins.PVR.RecordingFormats.FormatHelper.GetVideoStandard(channelDescriptor);

            pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
            // Timeshift differs from preview only in using MPEGBuffer, which is set up for the
            // channel's video standard before the decompressor is chosen.
            pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["MPEGBuffer"];
            QualitySettingsMPEGBuffer.Apply(pvrHook.Pvr, videoStandard);
            pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["DVBDecompressor"];

            AddAVRenderer(pvrHook);

            // Buffer
            PTrace.D2(PTraceConfig.DefaultTraceModule, "TimeshiftPath:" + pvrHook.Pvr.Buffer.Parameters["Directory"].Value);
            PTrace.D2(PTraceConfig.DefaultTraceModule, "TimeshiftSize:" + pvrHook.Pvr.Buffer.Parameters["Size"].Value);
        }

        public virtual bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord)
        {
            // Digital devices accept transcoded file and DVD destinations; any other destination
            // is refused.
            if (destination is TranscodedFileRecordingDestination)
            {
                return true;
            }

            if (destination is DVDRecordingDeviceDestination)
            {
                return true;
            }

            return false;
        }

        public virtual void ConfigureRecording(PvrHook pvrHook, IRecordingDeviceDestination destination, IPvrRecordingFormat format, IPvrChannelDescriptor channelDescriptor)
        {
            if (destination is FileRecordingDeviceDestination)
            {
                // File recording uses no buffer; the file destination is looked up by the name the
                // format gives for this component, and is pointed at the target file before being
                // added.
                pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
                pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["NullBuffer"];

                pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["DVBDecompressor"];

                AddAVRenderer(pvrHook);

                FileRecordingDeviceDestination fileRecDest = destination as FileRecordingDeviceDestination;
                IFileDestination fileDest = pvrHook.Pvr.AvailableDestinations[format.GetDestinationName(pvrHook.PvrComponent)] as IFileDestination;
                fileDest.SetFile(fileRecDest.Filename);

                pvrHook.Pvr.Destinations.Add(fileDest);
            }
            else if (destination is DVDRecordingDeviceDestination)
            {
                // DVD recording buffers through MPEGBuffer as timeshift does, and
                // PrepareDestination runs after the destination has been added to the chain. Any
                // other destination type leaves the chain unchanged.
                tagAnalogVideoStandard videoStandard = BraviVia.PMC.Plugins.PVR.RecordingFormats.FormatHelper.GetVideoStandard(channelDescriptor);
                pvrHook.Pvr.Compressor = pvrHook.Pvr.AvailableCompressors["NullCompressor"];
                pvrHook.Pvr.Buffer = pvrHook.Pvr.AvailableBuffers["MPEGBuffer"];
                QualitySettingsMPEGBuffer.Apply(pvrHook.Pvr, videoStandard);

                pvrHook.Pvr.Decompressor = pvrHook.Pvr.AvailableDecompressors["DVBDecompressor"];

                AddAVRenderer(pvrHook);

                IDvdRtDestination dest = pvrHook.Pvr.AvailableDestinations[format.GetDestinationName(pvrHook.PvrComponent)] as IDvdRtDestination;
                pvrHook.Pvr.Destinations.Add(dest as IDestination);
                (destination as DVDRecordingDeviceDestination).PrepareDestination(pvrHook);
            }
        }

        /// <summary>
        /// Does nothing for digital devices; subclasses may override it.
        /// </summary>
        public virtual void ConfigureAudio(PvrHook pvrHook)
        {

        }

        public virtual void ConfigureQuality(PvrHook pvrHook, IRecordingDeviceDestination destination, IPvrRecordingFormat format, RecordingQuality quality, IPvrChannelDescriptor channelDescriptor, PvrAudioFormat audioFormat)
        {
            // A null format falls back to the raw file format.
            if (format == null)
            {
                format = FileRAW.Instance;
            }

            tagAnalogVideoStandard videoStandard = BraviVia.PMC.Plugins.PVR.RecordingFormats.FormatHelper.GetVideoStandard(channelDescriptor);

            // The source and compressor stages are best effort: any failure is swallowed and the
            // next stage still runs.
            try
            {
                IParameters parameters = pvrHook.Pvr.Source.Parameters;
                if (parameters != null)
                {
                    PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to Source");
                    format.SetSourceParameters(parameters, quality, videoStandard, audioFormat);
                }
            }
            catch { }

            try
            {
                IParameters parameters = pvrHook.Pvr.Compressor.Parameters;
                if (parameters != null)
                {
                    PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to Compressor");
                    format.SetCompressorParameters(parameters, quality, videoStandard, audioFormat);
                }
            }
            catch { }


            try
            {
                // The destination stage receives both parameter sets, and then its own properties
                // even when it exposes no parameters; unlike the first two stages, its errors
                // reach the caller.
                IDestination destinationPCLE = GetDestination(pvrHook.Pvr);
                if (destinationPCLE != null)
                {
                    IParameters parameters = destinationPCLE.Parameters;
                    if (parameters != null)
                    {
                        PTrace.D1(PTraceConfig.RecorderTraceModule, "set quality to available file destination");
                        format.SetSourceParameters(parameters, quality, videoStandard, audioFormat);
                        format.SetCompressorParameters(parameters, quality, videoStandard, audioFormat);
                    }
                    format.SetDestinationProperties(destinationPCLE, quality, videoStandard, audioFormat);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public object DeviceSettings
        {
            get { return _deviceSettings; }
        }

        public virtual void InitializeSettings(PvrHook pvrHook)
        {
            // Built and loaded only once; later calls keep the existing object.
            if (_deviceSettings == null)
            {
                _deviceSettings = new DefaultDeviceSettings(pvrHook.PvrComponent);
                InitializeSettings(_deviceSettings, pvrHook);
            }
        }

        protected virtual void InitializeSettings(PvrPropertyList settings, PvrHook pvrHook)
        {
            InitializeSettings(settings, pvrHook, false);
        }

        /// <summary>
        /// The settings are connected to the hook only while they load: an optional Reset to
        /// defaults, then Restore from storage, then Disconnect. Reset comes before Restore so that
        /// stored values overwrite the defaults.
        /// </summary>
        protected virtual void InitializeSettings(PvrPropertyList settings, PvrHook pvrHook, bool reset)
        {
            settings.Connect(pvrHook);

            if (reset)
            {
                settings.Reset();
            }

            settings.Restore();
            settings.Disconnect();
        }

        public bool CanAcceptEPGMode(EPGDecoderMode mode)
        {
            return true;
        }

        public virtual tagEpgContent GetEPGContent(EPGDecoderMode mode)
        {
            // Normal mode uses epgcontentEEPG; every other mode uses epgcontentSIEIT.
            if (mode == EPGDecoderMode.Normal)
            {
                return tagEpgContent.epgcontentEEPG;
            }

            return tagEpgContent.epgcontentSIEIT;
        }

        public virtual bool IsDisplayObject(object obj)
        {
            // Channel finders are hidden; every other object is shown.
            if (obj is IChannelFinder)
            {
                return false;
            }

            return true;
        }

        #region Method wrapper

        public virtual bool CanSupportTeletext
        {
            get { return true; }
        }

        public virtual bool CanSupportEPG
        {
            get { return true; }
        }

        public virtual IChannelDescriptorEditor CreateChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex)
        {
            return null;
        }

        public virtual IChannelFinder CreateChannelFinder(PvrComponent pvrComponent, int antennaIndex)
        {
            // Creates one finder per antenna index.
            return new ChannelFinder(pvrComponent, antennaIndex);
        }


        public override string GetEPGChannelHashKey(int cnid, int sid, int tsid, int onid)
        {
            // The key ignores cnid, so channels with the same sid, tsid and onid share a key. For
            // example, sid 5, tsid 7 and onid 1 give "5:7:1".
            return sid + ":" + tsid + ":" + onid;
        }
        #endregion
    }
}
