namespace LORRETOR.Taskbar.Palette {
  /// <summary>
  /// Position of Taskbar on the main screen in Windows.
  /// 
  /// The values can be used for simple bitwise operations
  /// to verify axis of orientation for the Taskbar.
  /// 
  /// </summary>
  public enum TaskbarPositionEnum {
    /// <summary>
    /// The low nibble gives the axis, so Top and Bottom both AND with 0x01 to match Horizontal.
    /// </summary>
    Horizontal = 0x01,
    Vertical = 0x02,
    Top = 0x11,
    Bottom = 0x21
  }
}
