/*
 * Receives the six tuner event calls from the COM source and passes each one to its delegate field
 * when that field is set. The event provider creates one helper per subscription, gives it one
 * delegate plus the cookie from Advise, and later passes that cookie to Unadvise.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

namespace Interop.TaldeVel
{
  /// <summary>
  /// With no generated class interface, COM reaches the helper only through
  /// _ITunerConnectionEvents, the interface it implements.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class _ITunerConnectionEvents_SinkHelper : _ITunerConnectionEvents
  {
    //
    // Delegate definitions
    //
    public _ITunerConnectionEvents_OnScanInfoUpdateEventHandler m_OnScanInfoUpdateDelegate;
    /// <summary>
    /// Only one of these fields is set on any helper the provider creates; the rest stay null.
    /// </summary>
    public _ITunerConnectionEvents_OnChannelFoundEventHandler m_OnChannelFoundDelegate;
    public _ITunerConnectionEvents_OnChannelScanEndEventHandler m_OnChannelScanEndDelegate;
    public _ITunerConnectionEvents_OnChannelScanBeginEventHandler m_OnChannelScanBeginDelegate;
    public _ITunerConnectionEvents_OnChannelChangeEndEventHandler m_OnChannelChangeEndDelegate;
    public _ITunerConnectionEvents_OnChannelChangeBeginEventHandler m_OnChannelChangeBeginDelegate;

    //
    // Cookie
    //
    public int m_dwCookie;

    //
    // Methods
    //
    public void OnScanInfoUpdate(IScanInfo pScanInfo)
    {
      // A null delegate makes the call a no-op, so event calls this helper was not set up for
      // return without effect.
      if (m_OnScanInfoUpdateDelegate != null)
        m_OnScanInfoUpdateDelegate(pScanInfo);
      else
        return;
    }

    public void OnChannelFound(IChannel pNewChannel)
    {
      if (m_OnChannelFoundDelegate != null)
        m_OnChannelFoundDelegate(pNewChannel);
      else
        return;
    }

    public void OnChannelScanEnd()
    {
      if (m_OnChannelScanEndDelegate != null)
        m_OnChannelScanEndDelegate();
      else
        return;
    }

    public void OnChannelScanBegin()
    {
      if (m_OnChannelScanBeginDelegate != null)
        m_OnChannelScanBeginDelegate();
      else
        return;
    }

    public void OnChannelChangeEnd(IChannel pChannel)
    {
      if (m_OnChannelChangeEndDelegate != null)
        m_OnChannelChangeEndDelegate(pChannel);
      else
        return;
    }

    public void OnChannelChangeBegin(IChannel pChannel)
    {
      if (m_OnChannelChangeBeginDelegate != null)
        m_OnChannelChangeBeginDelegate(pChannel);
      else
        return;
    }

    //
    // Constructor
    //
    internal _ITunerConnectionEvents_SinkHelper()
    {
      // Every field starts cleared; the provider then sets the cookie and exactly one delegate.
      m_dwCookie = 0;
      m_OnScanInfoUpdateDelegate = null;
      m_OnChannelFoundDelegate = null;
      m_OnChannelScanEndDelegate = null;
      m_OnChannelScanBeginDelegate = null;
      m_OnChannelChangeEndDelegate = null;
      m_OnChannelChangeBeginDelegate = null;
    }
  }
}
