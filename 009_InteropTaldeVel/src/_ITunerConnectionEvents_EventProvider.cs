/*
 * Links .NET delegates for six tuner events to a COM connection point, sharing one point and one
 * list of sink helpers across all six. The constructor keeps the event source. The first
 * subscription runs Init to find the point, and every add_ advises a fresh
 * _ITunerConnectionEvents_SinkHelper carrying one handler and its cookie. Every remove_ returns at
 * once if no list exists; otherwise it unadvises the first helper whose delegate for that event
 * equals the handler. Dropping the final helper releases the point and clears the list, so the
 * next add_ starts over.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Interop.TaldeVel
{
  internal sealed partial class _ITunerConnectionEvents_EventProvider : _ITunerConnectionEvents_Event, System.IDisposable
  {
    /// <summary>
    /// Stored by the constructor and used only by Init to look up the connection point.
    /// </summary>
    UCOMIConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// Holds every connected sink helper for all six events; null both before the first
    /// subscription and after the last one is removed.
    /// </summary>
    ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// A null value is the not-connected state that add_ methods check before calling Init.
    /// </summary>
    UCOMIConnectionPoint m_ConnectionPoint;

    //
    // Methods
    //
    private void Init()
    {
      UCOMIConnectionPoint connectionPoint = null;
      // The 16 bytes build the interface ID for the lookup; each sink passed to Advise implements
      // _ITunerConnectionEvents.
      System.Guid interfaceId = new System.Guid(new byte[] { 130, (byte)227, (byte)163, (byte)193, 113, (byte)209, (byte)133, 73, (byte)139, 66, (byte)226, 7, 102, 56, (byte)168, (byte)234 });
      // A failed lookup throws, leaving both fields as they were, so a later add_ retries Init.
      m_ConnectionPointContainer.FindConnectionPoint(ref interfaceId, out connectionPoint);

      m_ConnectionPoint = connectionPoint;

      // The list is only made once the connection point is held, so each field is null exactly
      // when the other is.
      m_aEventSinkHelpers = new ArrayList();
    }

    //
    // OnScanInfoUpdate
    //
    public void add_OnScanInfoUpdate(_ITunerConnectionEvents_OnScanInfoUpdateEventHandler handler)
    {
      // The lock on this instance keeps Init, Advise and the list change together across threads.
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        // A new helper for every call, so adding one handler twice creates two connections and two
        // cookies.
        _ITunerConnectionEvents_SinkHelper eventSink = new _ITunerConnectionEvents_SinkHelper();
        int cookie = 0;
        // Advise connects the helper and hands back the cookie that identifies this connection.
        m_ConnectionPoint.Advise(eventSink, out cookie);
        // Stored on the helper so that the matching remove_ can hand it back to Unadvise.
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnScanInfoUpdateDelegate = handler;
        // Reached only if Advise succeeded; on an exception the helper is not kept and finally
        // releases the lock.
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnScanInfoUpdate(_ITunerConnectionEvents_OnScanInfoUpdateEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        // Returns early when nothing was added or the last helper was already removed; finally
        // still exits the lock.
        if (m_aEventSinkHelpers == null)
          return;
        int size = m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents_SinkHelper eventSink = (_ITunerConnectionEvents_SinkHelper)m_aEventSinkHelpers[index];
          // Equality of delegates compares target and method. Helpers created for other events
          // keep this field null and never match.
          if (eventSink.m_OnScanInfoUpdateDelegate != null &&
              eventSink.m_OnScanInfoUpdateDelegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            // Count was taken before RemoveAt, so size <= 1 means the list has just become empty.
            // Example: handlers for OnScanInfoUpdate and OnChannelFound give size 2, and removing
            // one keeps the connection; removing the other sees size 1 and releases it.
            if (size <= 1)
            {
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            // Stops after the first match, so duplicate subscriptions are removed one per call,
            // and the loop never reads past the shortened list.
            break;
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    //
    // OnChannelFound
    //
    public void add_OnChannelFound(_ITunerConnectionEvents_OnChannelFoundEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        // The first add_ for any of the six events sets up the shared connection; later ones reuse
        // it.
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents_SinkHelper eventSink = new _ITunerConnectionEvents_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        // This helper answers only OnChannelFound calls; its other delegate fields stay null from
        // its constructor.
        eventSink.m_OnChannelFoundDelegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelFound(_ITunerConnectionEvents_OnChannelFoundEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_aEventSinkHelpers == null)
          return;
        int size = m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents_SinkHelper eventSink = (_ITunerConnectionEvents_SinkHelper)m_aEventSinkHelpers[index];
          // Only a helper with m_OnChannelFoundDelegate set and equal to the handler is taken; a
          // handler never added leaves the list unchanged.
          if (eventSink.m_OnChannelFoundDelegate != null &&
              eventSink.m_OnChannelFoundDelegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            if (size <= 1)
            {
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    //
    // OnChannelScanEnd
    //
    public void add_OnChannelScanEnd(_ITunerConnectionEvents_OnChannelScanEndEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        // Subscribing here after every handler was removed runs Init again and builds a new list.
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents_SinkHelper eventSink = new _ITunerConnectionEvents_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelScanEndDelegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelScanEnd(_ITunerConnectionEvents_OnChannelScanEndEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_aEventSinkHelpers == null)
          return;
        int size = m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents_SinkHelper eventSink = (_ITunerConnectionEvents_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelScanEndDelegate != null &&
              eventSink.m_OnChannelScanEndDelegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            // The count covers helpers of all events, so the point stays connected while any event
            // still has a handler.
            if (size <= 1)
            {
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    //
    // OnChannelScanBegin
    //
    public void add_OnChannelScanBegin(_ITunerConnectionEvents_OnChannelScanBeginEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents_SinkHelper eventSink = new _ITunerConnectionEvents_SinkHelper();
        int cookie = 0;
        // Each subscription is a separate Advise on the same point, and the source keeps one
        // connection per cookie.
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelScanBeginDelegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelScanBegin(_ITunerConnectionEvents_OnChannelScanBeginEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_aEventSinkHelpers == null)
          return;
        int size = m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents_SinkHelper eventSink = (_ITunerConnectionEvents_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelScanBeginDelegate != null &&
              eventSink.m_OnChannelScanBeginDelegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            // The point is released only after the last Unadvise has run on it.
            if (size <= 1)
            {
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    //
    // OnChannelChangeEnd
    //
    public void add_OnChannelChangeEnd(_ITunerConnectionEvents_OnChannelChangeEndEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents_SinkHelper eventSink = new _ITunerConnectionEvents_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        // The delegate is stored on the helper after Advise returns the cookie.
        eventSink.m_OnChannelChangeEndDelegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelChangeEnd(_ITunerConnectionEvents_OnChannelChangeEndEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_aEventSinkHelpers == null)
          return;
        int size = m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents_SinkHelper eventSink = (_ITunerConnectionEvents_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelChangeEndDelegate != null &&
              eventSink.m_OnChannelChangeEndDelegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            // By now the helper is out of the list, so if Unadvise throws, the connection point is
            // kept but no longer tracked by that helper.
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            if (size <= 1)
            {
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    //
    // OnChannelChangeBegin
    //
    public void add_OnChannelChangeBegin(_ITunerConnectionEvents_OnChannelChangeBeginEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents_SinkHelper eventSink = new _ITunerConnectionEvents_SinkHelper();
        int cookie = 0;
        // Init has already run when m_ConnectionPoint was null, so Advise always has a point here.
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelChangeBeginDelegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelChangeBegin(_ITunerConnectionEvents_OnChannelChangeBeginEventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_aEventSinkHelpers == null)
          return;
        int size = m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents_SinkHelper eventSink = (_ITunerConnectionEvents_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelChangeBeginDelegate != null &&
              eventSink.m_OnChannelChangeBeginDelegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            if (size <= 1)
            {
              // Releasing the wrapper and clearing both fields puts the provider back in its
              // starting state; the container is kept.
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            break;
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    //
    // Constructor
    //
    public _ITunerConnectionEvents_EventProvider(object handler)
    {
      // Throws InvalidCastException when handler is not a connection point container. Nothing is
      // connected until an add_ call.
      m_ConnectionPointContainer = (UCOMIConnectionPointContainer)handler;
    }

    //
    // IDisposable
    //
    public void Dispose()
    {
      // Runs Finalize on this instance now, then tells the garbage collector not to finalize it
      // again.
      this.Finalize();
      System.GC.SuppressFinalize(this);
    }
  }
}
