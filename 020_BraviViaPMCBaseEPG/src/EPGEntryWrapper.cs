/*
 * Answers EPG entry queries by turning a query that names a channel, optionally ANDed with a start
 * time, into calls on every plugin-registered IEPGServer and merging their item lists.
 * SelectWithQuery parses the expression, loads the channel through the Channel persistence
 * manager, then asks each cached server in turn. SelectAll, SelectWithObjectID and GetNewObjectID
 * all return null.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
  public class EPGEntryWrapper : BaseWrapper
  {
    /// <summary>
    /// Filled on the first GetEPGServers call and reused after that; a null lookup result leaves it
    /// null, so the lookup is retried next time.
    /// </summary>
    ArrayList _epgServers = null;

    public EPGEntryWrapper ()
      : base (typeof (EPGEntry))
    {
      ObjectIDType = typeof (EPGEntryObjectID);
    }

    override public IPersistentAttribute[] GetAttributes ()
    {
      return (base.GetAttributes (typeof (IPersistentAttribute)));
    }

    override public IObjectID GetNewObjectID ()
    {
      return (null);
    }

    override public ArrayList SelectAll ()
    {
      return (null);
    }

    override public ArrayList SelectWithQuery (IQuery query)
    {
      Query realQuery = query as Query;

      if (realQuery == null)
        return null;

      if (realQuery.Expression == null)
        return null;

      Channel     channel = null;
      DateTime    startDate;

      startDate = DateTime.Now.ToUniversalTime();
      // Rebuilding from ticks keeps the UTC clock value but gives the DateTime an unspecified
      // Kind.
      startDate = new DateTime (startDate.Ticks);

      // Only an AND with the channel test on the left and the start-time test on the right is
      // understood; if they are swapped, the channel resolves to null and the query returns null.
      if (realQuery.Expression is QueryExpressionAnd)
      {
        channel = GetChannel ((realQuery.Expression as QueryExpressionAnd).Expression1);
        startDate = GetStartDate ((realQuery.Expression as QueryExpressionAnd).Expression2);
      }
      else
        channel = GetChannel (realQuery.Expression);

      if (channel == null)
        return null;

      ArrayList servers = GetEPGServers ();

      if ((servers == null) || (servers.Count == 0))
        return null;

      ArrayList   result = new ArrayList ();
      ArrayList   partialResult;

      foreach (IEPGServer server in servers)
      {
        partialResult = server.GetItems (channel, startDate);

        // A server that returns null is skipped; entries from different servers are appended
        // without removing duplicates.
        if (partialResult != null)
          foreach (Object obj in partialResult)
            result.Add (obj);
      }

      return result;
    }

    private Channel GetChannel (IQueryExpression expression)
    {
      QueryExpressionEqual    comparer = expression as QueryExpressionEqual;

      if (comparer == null)
        return (null);

      // The property name must match "ChannelID" exactly, including case.
      if (comparer.Property != "ChannelID")
        return (null);

      IPersistenceManager   pm = BasePersistenceManager.GetPersistenceManagerForObject (typeof (Channel));
      ChannelObjectID       channelID = new ChannelObjectID ();

      channelID.IDFromString (comparer.CompareString);

      return pm.SelectWithObjectID (channelID) as Channel;
    }

    private DateTime GetStartDate (IQueryExpression expression)
    {
      QueryExpressionGreaterEqual   comparer = expression as QueryExpressionGreaterEqual;

      // Any expression that is not a StartTime greater-or-equal test falls back to the current UTC
      // time.
      if (comparer == null)
        return (new DateTime (DateTime.Now.ToUniversalTime().Ticks));

      if (comparer.Property != "StartTime")
        return (new DateTime (DateTime.Now.ToUniversalTime().Ticks));


      return comparer.CompareDate;
    }

    override public IPersistentObject SelectWithObjectID (IObjectID id)
    {
      EPGEntryObjectID  entryID = id as EPGEntryObjectID;

      if (entryID == null)
        return (null);

      return (null);
    }

    private ArrayList GetEPGServers ()
    {
      if (_epgServers == null)
        _epgServers = PluginManager.Instance.FindComponents (typeof (IEPGServer));

      return _epgServers;
    }
  }
}
