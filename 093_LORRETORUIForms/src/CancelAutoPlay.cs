/*
 * Suppresses the shell's AutoPlay prompt: as a message filter, it answers the registered
 * QueryCancelAutoPlay message with 1 to cancel AutoPlay and logs it, letting every other message
 * pass.
 */
namespace LORRETOR.UI.Forms
{
    using LORRETOR.Logging;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    public class CancelAutoPlay : IMessageFilter
    {
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message msg)
        {
            if (msg.Msg == autoPlayId)
            {
                // don't give auto play a chance
                msg.Result = (System.IntPtr) 1;
                Logger.GetLogger().Info("Cancelled auto play dialogue");
                // Returning true consumes the message, so no window handler sees it.
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Registering the same string always returns the same id system-wide, so this matches what
        /// the shell sends.
        /// </summary>
        static uint autoPlayId = RegisterWindowMessage("QueryCancelAutoPlay");
    }
}
