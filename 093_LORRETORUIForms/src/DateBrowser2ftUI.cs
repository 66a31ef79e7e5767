/*
 * Shows a floating two-foot form with a month calendar for the browser controller's day folder,
 * limited to that folder's MinDate and MaxDate. Initialize gets a browser controller from the
 * ControllerManager singleton, takes its current folder as a DayFolder and builds the calendar
 * from it. Uninitialize releases that controller. Picking a date selects the matching day item, or
 * clears the selection if there is none, and then closes the form.
 */
namespace LORRETOR.UI.Forms
{
  #region Using Directives

  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using LORRETOR.Controller;
  using LORRETOR.Controller.Browser;
  using LORRETOR.Controller.Settings;
  using LORRETOR.Controller.Tv;
  using LORRETOR.Logging;
  using LORRETOR.Typedefs;

  #endregion
  public class DateBrowser2ftUI : BaseForm
  {
    #region Initialization

    public DateBrowser2ftUI()
    {
      InitializeComponent();
    }

    public override void Initialize()
    {
      base.Initialize();

      browserController = ControllerManager.
        GetInstance().CreateBrowserController();

      // The current folder must be a DayFolder; otherwise the cast yields null and SetUpCalendar
      // fails when it enumerates it.
      dayFolder = browserController.CurrentFolder as DayFolder;

      SetUpCalendar();
    }

    public override void Uninitialize()
    {
      // The controller is released by its runtime type, so this must run before the field is set
      // to null below.
      ControllerManager.GetInstance().
        ReleaseController(browserController.GetType());
      browserController = null;
      base.Uninitialize();
    }

    #endregion

    #region Topology/Skin

    protected override BaseFormTopology CreateTopology()
    {
      return new FloatingFormTopology(this);
    }

    protected override void Skin()
    {
      base.Skin();

      Calendar.Size = Calendar.SingleMonthSize;
      // Centers the calendar by splitting the panel's leftover width and height equally on both
      // sides.
      Calendar.Location = new Point(
        (CalendarPanel.Width - Calendar.SingleMonthSize.Width) / 2,
        (CalendarPanel.Height - Calendar.SingleMonthSize.Height) / 2);

      CalendarPanel.RescaleMode = true;
      panel.RescaleMode = true;
    }

    protected override FormMode GetMode()
    {
      return FormMode.TwoFt;
    }
    #endregion

    #region Calendar Setup

    /// <summary>
    /// Set up the calendar to show bolded dates for dates
    /// that have TV recordings.
    /// </summary>
    private void SetUpCalendar()
    {
      foreach (DayItem item in dayFolder)
      {
        Calendar.AddBoldedDate(item.Day);
      }

      Calendar.MinDate = dayFolder.MinDate;
      Calendar.MaxDate = dayFolder.MaxDate;

      // Must be done after bolded dates are set up:
      if (browserController.SelectedItem != null)
      {
        // The selected item is assumed to be a DayItem; any other type makes the cast null and
        // throws here.
        Calendar.SelectionStart =
          (browserController.SelectedItem as DayItem).Day;
      }

      // The handler is attached last so that setting SelectionStart above does not trigger the
      // select-and-close logic.
      Calendar.DateChanged += new DateRangeEventHandler(Calendar_DateChanged);
    }

    private void Calendar_DateChanged(object sender, DateRangeEventArgs e)
    {
      // Dropping the time part lets the lookup match a whole day.
      DateTime targetDate = Calendar.SelectionStart.Date;
      DayItem targetDayItem = dayFolder.GetItem(targetDate);
      if (targetDayItem == null)
      {
        // User picked a date that doesn't have any recorded TV. 
        // Un-select whatever's currently selected.
        browserController.ResetSelection();
      }
      else
      {
        browserController.SelectedItem = targetDayItem;
      }

      // The form closes after every pick, whether or not a day item matched.
      OnClosedForm(this, null);
    }
    #endregion

    #region Windows Forms Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.Calendar = new System.Windows.Forms.MonthCalendar();
      this.CalendarPanel = new Elreno.Spezi.Controls.GalrozaPanel();
      this.panel.SuspendLayout();
      this.CalendarPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.Controls.Add(this.CalendarPanel);
      this.panel.Location = new System.Drawing.Point(0, 0);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(320, 264);
      // 
      // Calendar
      // 
      this.Calendar.Anchor = AnchorStyles.None;
      this.Calendar.Location = new System.Drawing.Point(15, 7);
      this.Calendar.MaxSelectionCount = 1;
      this.Calendar.Name = "Calendar";
      this.Calendar.ShowTodayCircle = false;
      this.Calendar.TabIndex = 0;
      // 
      // CalendarPanel
      // 
      this.CalendarPanel.Anchor = AnchorStyles.None;
      this.CalendarPanel.ControlID = "101";
      this.CalendarPanel.Controls.Add(this.Calendar);
      this.CalendarPanel.GroupBoxCaption = "";
      this.CalendarPanel.Location = new System.Drawing.Point(80, 32);
      this.CalendarPanel.Name = "CalendarPanel";
      this.CalendarPanel.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
      this.CalendarPanel.OutlineWidth = 1F;
      this.CalendarPanel.RescaleMode = false;
      this.CalendarPanel.Size = new System.Drawing.Size(184, 176);
      this.CalendarPanel.TabIndex = 9;
      this.CalendarPanel.Transparency = ((double)(1));
      // 
      // DateBrowser2ftUI
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(330, 279);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DateBrowser2ftUI";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "";
      this.panel.ResumeLayout(false);
      this.CalendarPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Fields

    private MonthCalendar Calendar;
    private BrowserController browserController;
    private Elreno.Spezi.Controls.GalrozaPanel CalendarPanel;
    private DayFolder dayFolder;

    #endregion
  }

} // End namespace
