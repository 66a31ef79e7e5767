// Stands in for MsHtmHstInterop, the interfaces by which a host customises the IE document (window.external,
// keys, context menu, message boxes): only the types the host code names, with the members the document calls.
using System;

namespace MsHtmHstInterop
{
	public interface ICustomDoc
	{
		void SetUIHandler(IDocHostUIHandler pUIHandler);
	}

	public interface IDocHostUIHandler
	{
		void GetExternal(out object ppDispatch);
	}

	public interface IDocHostUIHandler2 : IDocHostUIHandler
	{
	}

	public interface IDocHostShowUI
	{
	}

	public interface IDropTarget { }
	public interface IDataObject { }
	public interface IOleInPlaceActiveObject { }
	public interface IOleCommandTarget { }
	public interface IOleInPlaceFrame { }
	public interface IOleInPlaceUIWindow { }

	public struct _RemotableHandle
	{
		public int fContext;
		public int u;
	}

	public struct _DOCHOSTUIINFO
	{
		public uint cbSize;
		public uint dwFlags;
		public uint dwDoubleClick;
	}

	public struct tagPOINT
	{
		public int x;
		public int y;
	}

	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	public struct tagMSG
	{
		public IntPtr hwnd;
		public uint message;
		public uint wParam;
		public int lParam;
		public uint time;
		public tagPOINT pt;
	}
}
