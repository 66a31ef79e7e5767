/*
 * Exposes the unmanaged library's cdecl "decrypt" export as a static managed method.
 */
using System.Runtime.InteropServices;

namespace LORRETOR.UI.Crypt.IO
{
    class Crypt
    {
        [DllImport("LORRETOR.UI.Crypt.dll", EntryPoint = "decrypt", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Decrypt(byte[] anInput, byte[] anOutput, long aLength);
    }
}
