using System;
using System.Drawing;
using System.Drawing.Printing;

namespace BraviVia.BaseControls.Themes
{
	#region ResizeOptions
	/// <summary>
	/// Specifies which resize actions are offered by a form.
	/// </summary>
	[Flags]
	public enum ResizeOptions
	{
		/// <summary>
		/// Flags; None is zero, so test bits with a mask rather than HasFlag(None).
		/// </summary>
		None			= 0x0000,
		Horizontal		= 0x0001,
		Vertical		= 0x0002,
		/// <summary>
		/// Full equals 0x0003, so a check for Full needs both bits set, not just one.
		/// </summary>
		Full			= Horizontal | Vertical
	}
	#endregion

	/// <summary>
	/// The base interface of all renderer.
	/// </summary>
	public interface IRenderer
	{
		/// <summary>
		/// The name of the object in the theme table.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// An array of available images
		/// </summary>
		ControlState[] SupportedStates { get; }

		/// <summary>
		/// The original size (as stored in the constructor)
		/// </summary>
		Size OriginalSize { get; }

		/// <summary>
		/// Which resize actions are offered by a form 
		/// </summary>
		ResizeOptions ResizeOptions { get; }

		/// <summary>
		/// Gets the region interior to the border margins.
		/// </summary>
		Region Region { get; }

		/// <summary>
		/// Gets/sets the label margin.
		/// </summary>
		Margins Margins { get; set; }
	}
} // namespace BraviVia.BaseControls.Themes
