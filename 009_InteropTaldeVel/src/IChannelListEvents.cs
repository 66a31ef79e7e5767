/*
 * Declares a COM-imported interface with one parameterless method, OnChanged, which COM callers
 * identify by dispatch ID 1 rather than by name.
 */
namespace Interop.TaldeVel
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("29FE4085-73CB-40BF-8677-92599D546A37")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IChannelListEvents
    {
        
        /// <summary>
        /// InternalCall marks the method as implemented outside managed code, so the interface
        /// supplies no managed body for it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnChanged();
    }
}
