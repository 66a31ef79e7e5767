/*
 * Small immutable event-data classes, each holding one readonly field set by its constructor, so
 * handlers can read but never change what the raiser passed.
 */
using System;
using System.Drawing;
using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms
{
	// The event data of the context-menu events declared in Interfaces.cs (raised by BaseContextMenu,
	// ContextMenu2ft/10ft and AutoPlayHandler, handled by CommonFormTopology).

	public class AspectRatioEventArgs : EventArgs
	{
		public readonly double AspectRatio;
		public AspectRatioEventArgs(double anAspectRatio) { AspectRatio = anAspectRatio; }
	}

	public class FramelessEventArgs : EventArgs
	{
		public readonly bool Frameless;
		public FramelessEventArgs(bool aFrameless) { Frameless = aFrameless; }
	}

	public class MappedActionEventArgs : EventArgs
	{
		public readonly string MappedAction;
		public MappedActionEventArgs(string aMappedAction) { MappedAction = aMappedAction; }
	}

	public class SizeEventArgs : EventArgs
	{
		public readonly Size ChangedSize;
		public SizeEventArgs(Size aSize) { ChangedSize = aSize; }
	}

	public class PaletteSizeEventArgs : EventArgs
	{
		public readonly PaletteSize PaletteSize;
		public PaletteSizeEventArgs(PaletteSize aSize) { PaletteSize = aSize; }
	}

	public class PaletteDisplayTypeEventArgs : EventArgs
	{
		/// <summary>
		/// Keeps the display type exactly as passed, with no check of its range.
		/// </summary>
		public readonly PaletteDisplayTypeEnum DisplayType;
		public PaletteDisplayTypeEventArgs(PaletteDisplayTypeEnum aDisplayType) { DisplayType = aDisplayType; }
	}
}
