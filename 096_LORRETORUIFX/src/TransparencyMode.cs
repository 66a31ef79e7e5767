namespace LORRETOR.UI.FX;

/// <summary>
/// Represents a type of window transparency mode.
/// </summary>
public enum TransparencyMode
{
    /// <summary>
    /// Simulates transparency using color keying by hiding a certain color.
    /// This will allow for non-rectangular windows but does not support per-pixel alpha.
    /// </summary>
    ColorKeyTransparent = 0,

    /// <summary>
    /// Simulates per-pixel alpha blending using color key transparency and black.
    /// </summary>
    ColorKeyOpaque = 1
}
