/*
 * Wraps a PVR hook's timeshift buffer and its renderer's timeshift control to start playback,
 * return to live, pause and seek, and to report position and buffer limits as TimeCode values. The
 * buffer and the control are fetched lazily from the hook and cached. Start, Stop and seeking need
 * both of them, while Pause needs only the control. Commands that act on the control run between
 * the hook's Lock and Unlock. Buffer positions are integers that are divided by 1000 to make
 * TimeCode values and multiplied by 1000 on the way back. Errors from the buffer or the control
 * are swallowed, so the call does nothing or returns an empty TimeCode.
 */
using System;

using BraviVia.PMC.Base;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
  public class PvrTimeshiftController : IDisposable
  {
    private PvrHook _pvrHook;
    private Interop.TaldeVel.IBuffer _buffer;
    private Interop.TaldeVel.ITimeshiftControl _timeshiftControl;

    public PvrTimeshiftController(PvrHook pvrHook)
    {
      _pvrHook = pvrHook;
    }

    public void Dispose()
    {
      _buffer = null;
      _timeshiftControl = null;
      _pvrHook = null;
    }

    /// <summary>
    /// Cached after the first non-null read; it stays null once Dispose has cleared the hook.
    /// </summary>
    private Interop.TaldeVel.IBuffer Buffer
    {
      get
      {
        if(_buffer == null)
        {
          if(_pvrHook != null)
            _buffer = _pvrHook.Pvr.Buffer;
        }
        return _buffer;
      }
    }

    /// <summary>
    /// The renderer is cached only if it implements ITimeshiftControl; otherwise null is returned
    /// and the lookup is repeated on the next access.
    /// </summary>
    private Interop.TaldeVel.ITimeshiftControl TimeshiftControl
    {
      get
      {
        if(_timeshiftControl == null)
        {
          if(_pvrHook != null)
          {
            Interop.TaldeVel.IDestination renderer;
            renderer = _pvrHook.GetRenderer();
            if(renderer != null)
	            _timeshiftControl = renderer as Interop.TaldeVel.ITimeshiftControl;
          }
        }
        return _timeshiftControl;
      }
    }

    /// <summary>
    /// Records whether the hook was running when a channel switch began.
    /// </summary>
    private bool bRunningOnChannelSwitch;
    public void PrepareChannelSwitch()
    {
      bRunningOnChannelSwitch = _pvrHook.IsRunning;
    }

    public void EndChannelSwitch()
    {
    }

    public void Start()
    {
      if(this.Buffer == null || this.TimeshiftControl == null)
       return;

      // Errors from Run are caught so that Unlock below is reached whether Run returns or throws.
      _pvrHook.Lock();
      try
      {
        this.TimeshiftControl.Run();
      } catch {}
      _pvrHook.Unlock();
    }

    public void Stop()
    {
      if(this.Buffer == null || this.TimeshiftControl == null)
        return;

      _pvrHook.Lock();
      try
      {
        // Returns to live: pause, seek to the buffer's current live position, then resume.
        this.TimeshiftControl.Pause();
        this.TimeshiftControl.Seek(this.Buffer.LivePos);
        this.TimeshiftControl.Run();
      } catch {}
      _pvrHook.Unlock();
    }

    public void Pause()
    {
      if(this.TimeshiftControl == null)
      {
        PTrace.D2(PTraceConfig.DefaultTraceModule, "no timeshift controller");
        return;
      }
      if(this.TimeshiftControl == null)
      {
        PTrace.D2(PTraceConfig.DefaultTraceModule, "no buffer");
        return;
      }

      _pvrHook.Lock();
      try
      {
        PTrace.D2(PTraceConfig.DefaultTraceModule, "Call pause");

        this.TimeshiftControl.Pause();
      } 
      catch (Exception ex) 
      {
        PTrace.D2(PTraceConfig.DefaultTraceModule, "failed: " + ex.Message); 
      }
      _pvrHook.Unlock();
    }

    public TimeCode Position
    {
      get
      {
        if(this.Buffer == null || this.TimeshiftControl == null)
          return new TimeCode();
        // Clamps the control's position into the range MinPos to LivePos before converting, so the
        // reported position stays within the recorded span.
        try
        {
          int i = this.TimeshiftControl.CurrentPos;
          if (i < this.Buffer.MinPos)
          {
            i = this.Buffer.MinPos;
          }
          if (this.TimeshiftControl.CurrentPos > this.Buffer.LivePos)
          {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "ERROR: TimeshiftControl.CurrentPos = "+i+" is greater than Buffer.LivePos = "+this.Buffer.LivePos);
							// somehow it hapenss that the CurrentPos is way to big... if this happens we just set it to the LivePos
            i = this.Buffer.LivePos;
          }
          return new TimeCode(i * 0.001);
        }
        catch
        {
          return new TimeCode();
        }
      }
      set
      { 
        if(this.Buffer == null || this.TimeshiftControl == null)
          return;

        _pvrHook.Lock();
        try
        {
          // Keeps the seek target at least one gap inside the buffer. With MinPos 0 and LivePos
          // 10000, a request of 0.2 becomes 1000, and 9.5 becomes 7000, three gaps back from live.
          // If LivePos is under 3000, the target drops to 0.
          Int32 pos = (int)(value.ToDouble() * 1000);
          Int32 saftyGap = 1000;

          Int32 minPos = this.Buffer.MinPos;
          if (pos < minPos + saftyGap)
            pos = minPos + saftyGap;

          Int32 livePos = this.Buffer.LivePos;
          if (pos > livePos - saftyGap)
            pos = (livePos - 3 * saftyGap > 0) ? livePos - 3 * saftyGap : 0;
          this.TimeshiftControl.Seek(pos);

        } 
        catch 
        {
        }
        _pvrHook.Unlock();
      }
    }

    /// <summary>
    /// Reports the buffer's live end as the current length.
    /// </summary>
    public TimeCode Duration
    {
      get 
      {
        try
        {
          if (this.Buffer == null)
            return new TimeCode();

          return new TimeCode(this.Buffer.LivePos * 0.001); 
        }
        catch
        {
          return new TimeCode();
        }
      }
    }

    public TimeCode DurationMaximum
    {
      get
      {
        try
        {
          if (this.Buffer != null)
          {
            // MaxDuration is offset by MinPos, giving the furthest position the buffer can reach;
            // a lookup or conversion that throws ends in an empty TimeCode.
            Int32 duration = System.Convert.ToInt32(this.Buffer.Parameters["MaxDuration"].Value) + this.Buffer.MinPos;
            return new TimeCode(duration * 0.001);
          }
          return new TimeCode();
        }
        catch
        {
          return new TimeCode();
        }
      }
    }

    public TimeCode DurationMinimum
    {
      get
      {
        try
        {
          if (this.Buffer == null)
            return new TimeCode();

          return new TimeCode(this.Buffer.MinPos * 0.001);
        }
        catch
        {
          return new TimeCode();
        }
      }
    }

  }
}
