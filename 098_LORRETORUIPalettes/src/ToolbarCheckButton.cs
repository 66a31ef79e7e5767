namespace LORRETOR.UI.Palettes;

/// <summary>Checked change handler.</summary>
public delegate void CheckedChangedHandler(bool newValue);
