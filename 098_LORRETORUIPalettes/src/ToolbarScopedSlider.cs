namespace LORRETOR.UI.Palettes;

/// <summary>Value changed handler.</summary>
public delegate void ValueChangedSliderHandler(
   int oldValue, int newValue);
