/*
 * Contract for plugin EPG sources: list a channel's entries from a start date, and return its
 * current entry.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
  public interface IEPGServer
  {
    ArrayList   GetItems (Channel channel, DateTime startDate);
    EPGEntry    GetCurrentItem (Channel channel);
  }
}
