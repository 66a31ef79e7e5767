/*
 * Keeps a recording's day, start time, duration and stop time consistent, raising a change event
 * for each field it updates. Setting the start hour, start minute or duration recomputes the stop
 * time. Setting the stop hour or minute recomputes the duration, which in turn recomputes the stop
 * time. A stop time at or before the start falls on the following day.
 */
using System;

using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Tv
{
  public class ScheduleAdapter
  {
    DateTime day;
    int startHour;
    int startMinute;
    int durationInMinutes;
    int stopHour;
    int stopMinute;


    public SimpleEventHandler DayChanged;
    public SimpleEventHandler StartHourChanged;
    public SimpleEventHandler StartMinuteChanged;
    public SimpleEventHandler DurationChanged;
    public SimpleEventHandler StopHourChanged;
    public SimpleEventHandler StopMinuteChanged;

    #region Accessors

    public DateTime Day
    {
      get { return day; }
      set 
      { 
        day = value;
        if (DayChanged != null)
          DayChanged();
      }
    }

    public int StartHour
    {
      get { return startHour; }
      set
      {
        // Values wrap rather than fail, so 25 becomes 1; negative values pass unchanged.
        if (value >= 24)
          value %= 24;

        startHour = value;

        if (StartHourChanged != null)
          StartHourChanged();

        UpdateStopTime();
      }
    }

    public int StartMinute
    {
      get { return startMinute; }
      set
      {
        if (value >= 60)
          value %= 60;

        startMinute = value;

        if (StartMinuteChanged != null)
          StartMinuteChanged();

        UpdateStopTime();
      }
    }

    public DateTime Start
    {
      get { return new DateTime(Day.Year, Day.Month, Day.Day, StartHour, StartMinute, 0); }
    }

    public int DurationInMinutes
    {
      get { return durationInMinutes; }
      set
      {
        // A day or more is reset to zero rather than wrapped, which keeps the computed stop within
        // one day after the start.
        if (value >= 1440)
        {
          value = 0;
        }

        durationInMinutes = value;

        if (DurationChanged != null)
          DurationChanged();

        UpdateStopTime();
      }
    }

    public TimeSpan Duration
    {
      get { return new TimeSpan(0, DurationInMinutes, 0); }
      set { DurationInMinutes = (int)value.TotalMinutes; }
    }

    public int StopHour
    {
      get { return stopHour; }
      set
      {
        if (value >= 24)
          value %= 24;

        stopHour = value;

        if (StopHourChanged != null)
          StopHourChanged();

        UpdateDuration();
      }
    }

    public int StopMinute
    {
      get { return stopMinute; }
      set
      {
        if (value >= 60)
          value %= 60;

        stopMinute = value;

        if (StopMinuteChanged != null)
          StopMinuteChanged();

        UpdateDuration();
      }
    }

    public DateTime Stop
    {
      get 
      {
        DateTime stop = new DateTime(Day.Year, Day.Month, Day.Day, StopHour, StopMinute, 0);
        // Example: start 23:30 and stop 00:15 put the stop on the next day, 45 minutes later;
        // equal times give a full day.
        if (Start >= stop)
          stop = stop.AddDays(1);

        return stop;
      }
    }
    #endregion

    /// <summary>
    /// Writes the stop fields directly instead of through their setters, so no duration update is
    /// triggered. Example: 22:30 plus 120 minutes is 1470 minutes, so the stop hour 24 wraps to 0
    /// and the stop minute is 30.
    /// </summary>
    private void UpdateStopTime()
    {
      int stopInMinutes = StartHour * 60 + StartMinute + DurationInMinutes;

      stopHour = stopInMinutes / 60;
      stopMinute = stopInMinutes - stopHour * 60;

      if (stopHour >= 24)
        stopHour -= 24;

      if (StopHourChanged != null)
        StopHourChanged();

      if (StopMinuteChanged != null)
        StopMinuteChanged();
    }

    /// <summary>
    /// Setting the property fires DurationChanged and recomputes the stop time before this method
    /// raises the event again.
    /// </summary>
    private void UpdateDuration()
    {
      DurationInMinutes = (int)(Stop - Start).TotalMinutes;

      if (DurationChanged != null)
        DurationChanged();
    }
  }
}
