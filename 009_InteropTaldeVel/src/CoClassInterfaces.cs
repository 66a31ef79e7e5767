namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.InteropServices;

    // The coclass interfaces of the library: each carries its class's default interface (same
    // Guid) and source events. The classes (PvrClass, PvrControlClass, ...) are not COM here: their
    // stand-ins of the same full names are in stubs/TaldeVel, so an instance is made with
    // "new PvrClass()" (a CoClass attribute here would have to name a type of that project).

    [ComImport, Guid("D7E3347B-F933-4F94-976E-B015B08AAD9C")]
    public interface Pvr : IPvr, _IPvrEvents_Event
    {
    }

    [ComImport, Guid("27D00040-FCC7-49B2-AF94-6643BD8B1AE7")]
    public interface Pvr3 : IPvr3
    {
    }

    [ComImport, Guid("2D14B959-5FE6-404A-B202-D3247AAEFC45")]
    public interface PvrControl : IPvrControl
    {
    }

    [ComImport, Guid("ED783AA2-ACC6-4F9E-A935-B960414C4D87")]
    public interface PvrControl3 : IPvrControl3
    {
    }

    [ComImport, Guid("5F9FB837-287B-44F7-84A3-ED12417ADC58")]
    public interface TunerConnection : ITunerConnection, _ITunerConnectionEvents_Event
    {
    }

    [ComImport, Guid("5F9FB837-287B-44F7-84A3-ED12417ADC58")]
    public interface TunerConnection3 : ITunerConnection, _ITunerConnectionEvents3_Event
    {
    }

    [ComImport, Guid("49487902-54B7-4BD1-83A8-A5C5E5B5FAD2")]
    public interface ChannelManager : IChannelManager3
    {
    }
}
