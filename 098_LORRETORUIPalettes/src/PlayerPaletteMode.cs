namespace LORRETOR.UI.Palettes;

/// <summary>Player palette options.</summary>
public enum PlayerPaletteMode
{
    /// <summary>Player native window is open.</summary>
    Open,

    /// <summary>Player native window is minimized.</summary>
    Closed,

    /// <summary>Taskbar is open player is closed.</summary>
    TaskbarHorizontal,

    /// <summary>Taskbar is open player is horizontal.</summary>
    TaskbarVertical,
} //PlayerPaletteMode
