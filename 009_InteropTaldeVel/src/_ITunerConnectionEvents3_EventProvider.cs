/*
 * Connects .NET handlers for six tuner events to a COM connection point. The constructor keeps the
 * source as a connection point container. The first add_ call runs Init, which finds the
 * connection point and creates the helper list. Each add_ advises a new sink helper that holds one
 * delegate and the cookie it was given, and each remove_ unadvises the first helper whose field
 * for that event equals the handler. All six events share one connection point and one list, and
 * removing the last helper releases the point so that a later add_ runs Init again.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Interop.TaldeVel
{
  internal sealed partial class _ITunerConnectionEvents3_EventProvider : _ITunerConnectionEvents3_Event, System.IDisposable
  {
    /// <summary>
    /// Set once by the constructor and read only by Init.
    /// </summary>
    UCOMIConnectionPointContainer m_ConnectionPointContainer;
    /// <summary>
    /// One sink helper for each successful add_ call, across all six events; null before the first
    /// add_ and again after the last helper is removed.
    /// </summary>
    ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Null means not connected: each add_ calls Init when it sees null, and a remove_ sets it back
    /// to null on the last removal.
    /// </summary>
    UCOMIConnectionPoint m_ConnectionPoint;

    //
    // Methods
    //
    private void Init()
    {
      UCOMIConnectionPoint connectionPoint = null;
      // The interface ID the connection point is looked up by; the sinks later passed to Advise
      // must answer to this interface.
      System.Guid interfaceId = new System.Guid(new byte[] { 30, (byte)147, 94, (byte)203, 41, (byte)208, 16, 69, (byte)170, (byte)228, (byte)187, (byte)196, 65, (byte)198, 109, (byte)151 });
      // If the container has no such connection point the call throws, both fields stay unchanged,
      // and the next add_ tries Init again.
      m_ConnectionPointContainer.FindConnectionPoint(ref interfaceId, out connectionPoint);

      m_ConnectionPoint = connectionPoint;

      // The list is created only after the point is stored, so both fields change from null to
      // non-null within one call.
      m_aEventSinkHelpers = new ArrayList();
    }

    //
    // OnScanInfoUpdate3
    //
    public void add_OnScanInfoUpdate3(_ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler handler)
    {
      // Locking on this makes Init, Advise and the list update a single step, so two threads can't
      // both run Init or race on the list.
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        // Each subscription gets its own sink and cookie, even when the same handler is added
        // twice.
        _ITunerConnectionEvents3_SinkHelper eventSink = new _ITunerConnectionEvents3_SinkHelper();
        int cookie = 0;
        // If Advise throws, the sink never reaches the list, and finally still releases the lock.
        m_ConnectionPoint.Advise(eventSink, out cookie);
        // The cookie is kept on the sink because remove_ must pass it to Unadvise to cut this
        // exact connection.
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnScanInfoUpdate3Delegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnScanInfoUpdate3(_ITunerConnectionEvents3_OnScanInfoUpdate3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        // With no list yet the count is 0, so the loop never runs and the call does nothing.
        int size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents3_SinkHelper eventSink = (_ITunerConnectionEvents3_SinkHelper)m_aEventSinkHelpers[index];
          // Delegate.Equals matches on target and method, so a separately built delegate for the
          // same method on the same object also matches. Helpers made for other events have null
          // here and are passed over.
          if (eventSink.m_OnScanInfoUpdate3Delegate != null &&
              eventSink.m_OnScanInfoUpdate3Delegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            // size was read before RemoveAt, so size <= 1 means the list is now empty. With two
            // helpers, removing one sees size 2 and keeps the connection; removing the last one
            // sees size 1 and releases it.
            if (size <= 1)
            {
              Marshal.ReleaseComObject(m_ConnectionPoint);
              m_ConnectionPoint = null;
              m_aEventSinkHelpers = null;
            }
            // Only the first match is removed, so a handler added twice needs two remove calls.
            // The break also stops the loop from indexing with the old size.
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
    // OnChannelFound3
    //
    public void add_OnChannelFound3(_ITunerConnectionEvents3_OnChannelFound3EventHandler handler)
    {
      // Works like add_OnScanInfoUpdate3 but fills m_OnChannelFound3Delegate, the one field that
      // remove_OnChannelFound3 compares.
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents3_SinkHelper eventSink = new _ITunerConnectionEvents3_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelFound3Delegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelFound3(_ITunerConnectionEvents3_OnChannelFound3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        int size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents3_SinkHelper eventSink = (_ITunerConnectionEvents3_SinkHelper)m_aEventSinkHelpers[index];
          // Helpers for the other five events share this list with this field null, so the scan
          // steps over them.
          if (eventSink.m_OnChannelFound3Delegate != null &&
              eventSink.m_OnChannelFound3Delegate.Equals(handler))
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
    // OnChannelScanEnd3
    //
    public void add_OnChannelScanEnd3(_ITunerConnectionEvents3_OnChannelScanEnd3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        // Whichever event is subscribed first runs Init, and later adds for any event reuse the
        // same connection point.
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents3_SinkHelper eventSink = new _ITunerConnectionEvents3_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelScanEnd3Delegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelScanEnd3(_ITunerConnectionEvents3_OnChannelScanEnd3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        int size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents3_SinkHelper eventSink = (_ITunerConnectionEvents3_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelScanEnd3Delegate != null &&
              eventSink.m_OnChannelScanEnd3Delegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            // The release test counts helpers of every event, so the connection stays up while a
            // handler of any event is still attached.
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
    // OnChannelScanBegin3
    //
    public void add_OnChannelScanBegin3(_ITunerConnectionEvents3_OnChannelScanBegin3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents3_SinkHelper eventSink = new _ITunerConnectionEvents3_SinkHelper();
        int cookie = 0;
        // Each Advise opens its own connection on the shared point, so the source holds one
        // connection per subscription.
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelScanBegin3Delegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelScanBegin3(_ITunerConnectionEvents3_OnChannelScanBegin3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        int size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents3_SinkHelper eventSink = (_ITunerConnectionEvents3_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelScanBegin3Delegate != null &&
              eventSink.m_OnChannelScanBegin3Delegate.Equals(handler))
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
    // OnChannelChangeEnd3
    //
    public void add_OnChannelChangeEnd3(_ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents3_SinkHelper eventSink = new _ITunerConnectionEvents3_SinkHelper();
        int cookie = 0;
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        // The delegate is set after Advise has returned the cookie, on the sink that is already
        // connected.
        eventSink.m_OnChannelChangeEnd3Delegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelChangeEnd3(_ITunerConnectionEvents3_OnChannelChangeEnd3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        int size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents3_SinkHelper eventSink = (_ITunerConnectionEvents3_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelChangeEnd3Delegate != null &&
              eventSink.m_OnChannelChangeEnd3Delegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            // The helper has already left the list here, so if Unadvise throws, the helper is gone
            // but the connection point is not released.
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
    // OnChannelChangeBegin3
    //
    public void add_OnChannelChangeBegin3(_ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        if (m_ConnectionPoint == null)
          Init();

        _ITunerConnectionEvents3_SinkHelper eventSink = new _ITunerConnectionEvents3_SinkHelper();
        int cookie = 0;
        // When m_ConnectionPoint was null, Init has just set it, so Advise always has a point to
        // call.
        m_ConnectionPoint.Advise(eventSink, out cookie);
        eventSink.m_dwCookie = cookie;
        eventSink.m_OnChannelChangeBegin3Delegate = handler;
        m_aEventSinkHelpers.Add(eventSink);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }

    public void remove_OnChannelChangeBegin3(_ITunerConnectionEvents3_OnChannelChangeBegin3EventHandler handler)
    {
      System.Threading.Monitor.Enter(this);
      try
      {
        int size = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
        for (int index = 0; index < size; index++)
        {
          _ITunerConnectionEvents3_SinkHelper eventSink = (_ITunerConnectionEvents3_SinkHelper)m_aEventSinkHelpers[index];
          if (eventSink.m_OnChannelChangeBegin3Delegate != null &&
              eventSink.m_OnChannelChangeBegin3Delegate.Equals(handler))
          {
            m_aEventSinkHelpers.RemoveAt(index);
            m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
            if (size <= 1)
            {
              // ReleaseComObject drops this wrapper's reference to the connection point; the
              // container is kept for the next Init.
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
    public _ITunerConnectionEvents3_EventProvider(object handler)
    {
      // The cast throws InvalidCastException if handler is not a connection point container. No
      // connection is made until the first add_.
      m_ConnectionPointContainer = (UCOMIConnectionPointContainer)handler;
    }

    //
    // IDisposable
    //
    public void Dispose()
    {
      // Calls this instance's Finalize method directly, then suppresses the finalizer so the
      // garbage collector does not run it again.
      this.Finalize();
      System.GC.SuppressFinalize(this);
    }
  }
}
