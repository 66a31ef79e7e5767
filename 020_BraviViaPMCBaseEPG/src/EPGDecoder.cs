/*
 * Defines the enums for guide entries: a single start-time comparison option, a rating scale from
 * None up to VeryGood, and combinable description flags.
 */
using System;

using BraviVia.QUASL;
using BraviVia.OOF;

using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Base.EPG
{
  public enum EPGEntryCompareMethod
  {
    StartTime,
  }

  public enum EPGEntryRating
  {
    None,
    VeryBad,
    Bad,
    Average,
    Good,
    VeryGood,
  }

  /// <summary>
  /// Each flag is its own bit, so flags combine with bitwise OR; for example, Subtitles with
  /// LiveEvent gives 0x24.
  /// </summary>
  [FlagsAttribute]
    public enum EPGEntryDescriptionFlags
  {
    None = 0x0,
    PrimeTime = 0x1,
    BlackWhite = 0x2,
    Subtitles = 0x4,
    AudioDescription = 0x8,
    MultiLanguage = 0x10,
    LiveEvent = 0x20,
    FeaturedEvent = 0x40,
  }
}
