namespace LORRETOR.UI.Palettes;

/// <summary>Enumeration specifying toolbar size.</summary>
public enum PaletteSize
{
    /// <summary>Small palette size.</summary>
    Small = 0, // leave this value.

    /// <summary>Normal palette size.</summary>
    Normal = 1, // leave this value.

    /// <summary>Large palette size.</summary>
    Large = 2 // leave this value.
} //PaletteSize

/// <summary>
/// Enumeration determine the display type
/// </summary>
public enum PaletteDisplayTypeEnum
{
    /// <summary>
    /// Auto hide palette.
    /// </summary>
    AutoHide,

    /// <summary>
    /// Keep palette always ON.
    /// </summary>
    AlwaysON,

    /// <summary>
    /// Keep palette always OFF.
    /// </summary>
    AlwaysOFF,
}
