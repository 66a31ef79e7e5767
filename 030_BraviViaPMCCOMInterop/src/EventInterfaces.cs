using System;
using System.Runtime.InteropServices;

// The event source interfaces the COM classes name in ComSourceInterfaces; no class raises an event
// through them, so they declare no members.
namespace BraviVia.PMC.COMInterop
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IChannelEvents
	{
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IChannelListEvents
	{
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IChannelManagerEvents
	{
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITaskEvents
	{
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITaskManagerEvents
	{
	}
}
