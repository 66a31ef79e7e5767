namespace LORRETOR.UI.Palettes;

/// <summary>
/// Enumeration of the taskbar titlebar type.
/// </summary>
public enum TitlebarType
{
    /// <summary>
    /// The taskbar has no titlebar.
    /// </summary>
    NoTitlebar,

    /// <summary>
    /// The taskbar has a normal titlebar.
    /// </summary>
    NormalTitlebar,

    /// <summary>
    /// The taskbar has a pushpin styled titlebar.
    /// </summary>
    PushpinTitlebar,

    /// <summary>
    /// The taskbar has a pop-out styled titlebar.
    /// </summary>
    PipTitlebar,
}
