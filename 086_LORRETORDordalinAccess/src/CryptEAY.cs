/*
 * Declares one native cdecl export that encodes a serial string with a key and a length.
 */
using System.Runtime.InteropServices;

namespace LORRETOR.Dordalin.Access {
	public class CryptEAY
	{
		[DllImport("CryptEAY.dll", EntryPoint = "encodeSerialNumber", CallingConvention = CallingConvention.Cdecl)]
		public static extern string EncodeSerialNumber(string key, string serial, int length);
	}
}
