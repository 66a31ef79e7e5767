/*
 * Represents one calendar day as a non-playable item with no parent, named by its short date
 * string, with an alternative image that defaults to an empty string.
 */
using System;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Tv
{
  public class DayItem : IItem
  {
    DateTime day;
    string alternativeImage;
    public DayItem(DateTime aDay)
        : this(aDay, string.Empty)
    {
    }
    public DayItem(DateTime aDay, string aAltImage)
    {
      Day = aDay;
      alternativeImage = aAltImage;
    }

    #region IItem Members

    public bool IsPlayable
    {
      get { return false; }
    }

    public string DisplayName
    {
      get { return Day.ToShortDateString();}
    }

    public string FullPath
    {
      get { return DisplayName; }
    }

    public int SerialNumber
    {
      get { return 0; }
    }

    public IFolder Parent
    {
      get { return null; }
    }

    /// <summary>
    /// Items count as equal when their short date strings match, so two items on the same day at
    /// different times are equal; null is never equal.
    /// </summary>
    public bool IsEqual(IItem anItem)
    {
      if (anItem == null)
        return false;

      return DisplayName == anItem.DisplayName;
    }

    #endregion

    #region IItem_PMC
    public string AltImage
    {
      get { return alternativeImage; }
    }

    public DateTime Day
    {
      get { return day; }
      set { day = value; }
    }
    #endregion
  }
}
