namespace Interop.TaldeVel
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Capturer that IPvrDeviceEnumerator.CreateCapturer makes for a source. No caller uses its
    /// members, so none are declared.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("A1C7E5B3-0D92-4F68-8B4A-6E3F2C19D705")]
    public interface ICapturer3
    {
    }

    /// <summary>
    /// Item of _IControllerInputs. No caller uses its members, so none are declared.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("5D2B8F41-C6E7-4A03-9F15-B83E0A7C6D29")]
    public interface _IControllerInput
    {
    }

    /// <summary>
    /// Item of _IControllerOutputs. No caller uses its members, so none are declared.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E8F04A6C-3B15-4D72-A09E-D6C52B817F43")]
    public interface _IControllerOutput
    {
    }
}
