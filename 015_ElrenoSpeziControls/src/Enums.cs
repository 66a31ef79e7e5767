using System;

namespace Elreno.Spezi.Controls
{
    public enum BackgroundMode
    {
        OnePiece = 0,
        NinePieces = 1
    }

    public enum ColumnType
    {
        StringColumn = 0,
        ImageColumn = 1
    }

    /// <summary>
    /// Flags, so a state can be combined, such as Checked together with Over.
    /// </summary>
    [Flags]
    public enum ControlState
    {
        Normal = 1,
        Over = 2,
        Down = 4,
        Disabled = 8,
        Checked = 16
    }

    public enum NavigableSwitchMode
    {
        Automatic = 0,
        Never = 1,
        // the control never switches itself, but Navigable can still be set (094's Guide10ftUI)
        Disabled = 2
    }

    public enum GalrozaTextAntiAlias
    {
        None = 0,
        Video = 1,
        Screen = 2,
        WinForms = 3,
        // named by 094's 10-ft forms; TextManager draws them with the system default, as the others
        ClearType = 4,
        AntiAliasGridFit = 5,
        AntiAliasCleartype = 6
    }

    public enum GalrozaTextStretchModes
    {
        Normal = 0,
        StretchToFit = 1,
        ShrinkToFit = 2,
        FitHeightToRect = 3,
        // named by 094's 10-ft forms; TextManager draws them unscaled, as Normal
        FitAllButGrow = 4,
        FitAllButShrink = 5,
        AspectFill = 6,
        Scale = 7,
        FitControl = 8
    }
}
