namespace LORRETOR.Taskbar.Palette {
  using System;

  /// <summary>
  /// Delegate for made known the taskbar palette visibility (sent to Server).
  /// </summary>
  /// <param name="paletteType">Palette type.</param>
  public delegate void VisibleChangedHandler(int paletteType);


  // events / delegates for inter-process control / property changed notification
  //
  public delegate void ControlEnabledChangedHandler(int controlId, bool isEnabled);
  /// <summary>
  /// newValue is a 32-bit integer, and the meaning of the value depends on the control ID.
  /// </summary>
  public delegate void ControlPropertyChangedHandler(int controlId, Int32 newValue);
  public delegate void SetToolTipHandler(int controlId, string toolTip);

  /// <summary>
  /// Carries the new orientation, and only Horizontal or Vertical is ever passed by
  /// MonitorTaskbarPosition.
  /// </summary>
  public delegate void PositionChangedEventHandler(TaskbarPositionEnum position);
}
