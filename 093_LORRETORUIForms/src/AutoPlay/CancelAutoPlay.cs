/*
 * Answers the registered QueryCancelAutoPlay window message with a result of 1, which tells the
 * Windows shell to suppress its AutoPlay prompt.
 */
using System;
using System.Windows.Forms;
using BraviVia.QUASL;

namespace LORRETOR.UI.Forms.AutoPlay
{
  public class CancelAutoPlay : IMessageFilter
  {
    [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public static extern uint RegisterWindowMessage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string lpString);
    /// <summary>
    /// The message id is registered once, when the class is first used.
    /// </summary>
    private static uint autoPlayId = RegisterWindowMessage("QueryCancelAutoPlay");

    public bool PreFilterMessage(ref Message msg)
    {
      if (autoPlayId == msg.Msg)
      {
        msg.Result = (IntPtr)1;
        PTrace.WriteLine("Cancelled auto play dialogue", System.Diagnostics.TraceLevel.Info);
        // Returning true stops the message from being dispatched any further.
        return true;
      }
      return false;
    }
  }
}
