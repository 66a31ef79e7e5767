/*
 * Builds a non-playable folder with one day entry for each calendar date from a minimum to a
 * maximum date, inclusive. The constructor cuts both bounds to their date part, FillSubitems
 * creates the entries, and GetItem looks one up by date.
 */
using System;


using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.Tv
{
  public class DayFolder :  FolderList
  {
    DateTime minDate;
    DateTime maxDate;

    public DayFolder(DateTime aMinDate, DateTime aMaxDate)
        : base(null, "Days", "")
    {
      minDate = aMinDate.Date;
      maxDate = aMaxDate.Date;
      Filter = null;
    }

    public DateTime MinDate
    {
      get { return minDate; }
    }

    public DateTime MaxDate
    {
      get { return maxDate; }
    }

    /// <summary>
    /// Compares date parts only, so any time of day matches; returns null when no entry has that
    /// date.
    /// </summary>
    public DayItem GetItem(DateTime aDate)
    {
      foreach (DayItem itm in Subitems)
      {
        if (itm.Day.Date == aDate.Date)
          return itm;
      }
      return null;
    }
    public override bool IsPlayable
    {
     get { return false; }
    }

    protected override void FillSubitems()
    {
      for (DateTime day = minDate; day <= maxDate; day = day.AddDays(1))
      {
        IItem dayItem = new DayItem(day);

       Add(dayItem);
      }
    }

    public override bool IsValid()
    {
      return true;
    }
  }
}
