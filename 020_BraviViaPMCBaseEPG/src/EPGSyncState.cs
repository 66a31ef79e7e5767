/*
 * Wraps a worker process as an IState whose Progress is read from that process each time it is
 * requested.
 */
using System;

using BraviVia.OOF;

using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Base.EPG
{
  public class EPGSyncState : IState
  {
    PMCWorkerProcess _process;

    public EPGSyncState(PMCWorkerProcess process)
    {
      _process = process;
    }

    public PMCWorkerProcess Process
    {
      get { return( _process ); }
    }

    public IProgress Progress
    {
      get
      {
        return( Process.Progress );
      }
    }

    public event EventHandler StateChanged;
  }
}
