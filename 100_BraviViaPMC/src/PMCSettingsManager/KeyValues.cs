/*
 * Holds shared name strings for the tuner inputs and capture devices, as public static fields that
 * any code may reassign at run time.
 */
namespace BraviVia.PMC.PMCSettingsManager {
using System.Resources;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

public sealed class KeyValues {
    public static string ANALOG_INPUT_NAME = "AnalogTvTuner";
    public static string DVBT_INPUT_NAME = "DVBTTuner";
    /// <summary>
    /// One card model appears as separate analog and digital device names, plus the combined name
    /// kept in PCTV_300_I.
    /// </summary>
    public static string ANALOG_300I_DEVICE_NAME = "Elreno PCTV 300i Stereo DVB-T Analog (PCI)";
    public static string DVBT_300I_DEVICE_NAME = "Elreno PCTV 300i Stereo DVB-T Digital (PCI)";
    public static string PCTV_300_I = "Elreno PCTV 300i Stereo DVB-T (PCI)";
    public static string PCTV_100_I = "Elreno PCTV 100i Stereo (PCI)";
    public static string PCTV_100_E = "Elreno PCTV 100e (USB2)";
    }
}
