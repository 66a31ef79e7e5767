/*
 * Tracks whether the Windows taskbar lies along a horizontal or a vertical screen edge by
 * comparing the work-area width with the primary screen width. A WinForms timer re-reads this once
 * a second and raises PositionChanged only when the result differs from the stored
 * currentPosition, while the Position property always queries afresh.
 */
namespace LORRETOR.Taskbar.Palette {
  using System;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  [StructLayout(LayoutKind.Sequential)]
  public struct RECT {
      public int left;
      public int top;
      public int right;
      public int bottom;
  }


  /// <summary>
  /// Monitor for taskbar position (Horizontal, Vertical).
  /// 
  /// The taskbar is vertical when the width of the work area is smaller
  /// than the system metric screen width.
  /// 
  /// </summary>
  public class MonitorTaskbarPosition {
    #region Constants

    public const int SPI_GETWORKAREA = 48;

    public const int SM_CXSCREEN     = 0;

    public const int SM_CYSCREEN     = 1;

    #endregion


    // calculation location of the taskbar
    //
    [DllImport("user32.dll")]
    public static extern bool SystemParametersInfo(int uiAction, int uiParam, ref RECT pvParam, int fWinIni);

    [DllImport("user32.dll")]
    public static extern int GetSystemMetrics(int nIndex);


    #region Public methods / properties

    public MonitorTaskbarPosition() {
      timer = new Timer();
      // WinForms timer ticks run on the creating thread's message loop, so OnTimer fires only
      // while that thread pumps messages.
      timer.Interval = 1000;
      timer.Tick += new EventHandler(OnTimer);
      timer.Enabled = true;

      // read and notify default value
      currentPosition = QueryTaskbarPosition();
      if (PositionChanged != null) {
        PositionChanged(currentPosition);
      }
    }


    public TaskbarPositionEnum Position {
      get {
        return QueryTaskbarPosition();
      }
    }


    public event PositionChangedEventHandler PositionChanged;

    #endregion


    #region Private area

    TaskbarPositionEnum QueryTaskbarPosition() {
      RECT area;
      area = new RECT();

      SystemParametersInfo(SPI_GETWORKAREA, 0, ref area, 0);

      int areaWidth      = area.right - area.left;
      int screenMetricsX = GetSystemMetrics(SM_CXSCREEN);

      // The two flags together reduce to areaWidth being below the screen width, whatever
      // area.left is. Example: on a 1920-wide screen a work area from 60 to 1920 is 1860 wide, so
      // Vertical; a work area from 0 to 1920 gives Horizontal.
      bool leftTaskbar   = (areaWidth < screenMetricsX && area.left == 0);
      bool topTaskbar    = (areaWidth < screenMetricsX && area.left != 0);
      bool vertical      = (topTaskbar || leftTaskbar);

      if (vertical) {
        return TaskbarPositionEnum.Vertical;
      }
      else {
        return TaskbarPositionEnum.Horizontal;
      }
    }


    void OnTimer(object sender, EventArgs e) {
      TaskbarPositionEnum newPosition = QueryTaskbarPosition();
      // Comparing with the stored value keeps a steady taskbar from raising the event every
      // second.
      if (currentPosition != newPosition) {
        currentPosition = newPosition;
        if (PositionChanged != null) {
          PositionChanged(currentPosition);
        }
      }
    }

    #endregion
    

    #region Variables

    private Timer timer;

    private TaskbarPositionEnum currentPosition;

    #endregion
  }
}
