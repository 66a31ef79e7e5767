/*
 * Holds the OLE automation boolean values plus a few window-style flags and VMR class GUIDs, read
 * once by reflection from public static fields of NativeMethods and Clsid when the class is first
 * used.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRETOR.DSPC.Facade.Adapter
{
	internal class DSConst
	{
		public const int OATRUE		=	-1;
		public const int OAFALSE	=	0;

		public static readonly int WS_CHILD					= GetDsConst(typeof(NativeMethods), "WS_CHILD");
		public static readonly int WS_CLIPCHILDREN			= GetDsConst(typeof(NativeMethods), "WS_CLIPCHILDREN");
		public static readonly int WS_CLIPSIBLINGS			= GetDsConst(typeof(NativeMethods), "WS_CLIPSIBLINGS");
		public static readonly Guid VideoMixingRenderer9	= GetDsGuid(typeof(Clsid), "VideoMixingRenderer9");
		public static readonly Guid VideoMixingRenderer7	= GetDsGuid(typeof(Clsid), "VideoMixingRenderer7");
		
		/// <summary>
		/// A missing field makes GetField return null, so the cast fails inside the type
		/// initializer and DSConst becomes unusable.
		/// </summary>
		private static int GetDsConst(Type t, string name)
		{
			return (int) t.GetField(name).GetValue(null);
		}
		private static Guid GetDsGuid(Type t, string name)
		{
			return (Guid) t.GetField(name).GetValue(null);
		}
	}
}
