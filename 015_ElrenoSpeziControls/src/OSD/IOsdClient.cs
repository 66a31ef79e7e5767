/*
 * COM interface based on IUnknown with a fixed GUID, used to attach, update, commit and detach a
 * client; tagFRect holds float edges.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Elreno.Spezi.Controls.OSD {
	[GuidAttribute("1AAA42DB-3ED0-4C56-BD86-7C3C0877CC44")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IOsdClient {
		void Attach(int managerId, long bitmapPointer, tagFRect rect);
		void Detach();
		/// <summary>
		/// PreserveSig makes Update return its int status directly, so a failing HRESULT is not
		/// turned into an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Update(long bitmapPointer, tagRECT rect, tagPOINT origin);
		void Commit();
	}
	public struct tagFRect {
		public float left;
		public float top;
		public float right;
		public float bottom;
	}
}
