using System;
using System.Windows.Forms;

namespace LORRETOR.UI.Palettes;

/// <summary>
/// Interface that Palettes must implement.
/// </summary>
public interface IPaletteContainer
{
    /// <summary>
    /// Gets the native window containing the palette. Type is Form or Panel.
    /// </summary>
    /// <returns>Form or Panel</returns>
    System.Windows.Forms.Control GetContainer();

    /// <summary>
    /// Tells the container to close and remove references.
    /// </summary>
    void RemovePalette();

    /// <summary>
    /// Whether the palette is shown; implementations decide how setting it affects the container
    /// returned by GetContainer and any auto-hide state driven by PurgeOn, so callers should not
    /// assume Control.Visible changes directly.
    /// </summary>
    bool IsVisible { get; set; }

    /// <summary>
    /// Palette.
    /// </summary>
    nint Handle { get; }

    /// <summary>
    /// If autoHide is enabled, this should start a hide timer.
    /// </summary>
    bool PurgeOn { get; set; }

    /// <summary>
    /// Gets or sets an override fading enabled flag. If true, the main form will attempt
    /// to fade the window regardless of Core.Options FadeEnabled property.
    /// </summary>
    bool FadingEnabled { get; set; }

    /// <summary>
    /// Event that occurs when the minimum taskbar width has changed.
    /// </summary>
    event EventHandler MinWidthChanged;

    /// <summary>
    /// Gets or sets the minimum taskbar width.
    /// </summary>
    int MinWidth { get; set; }
}
