/*
 * Carries the remote-control message that IRCManager raises through IRCKeyPressed; the message is
 * fixed at construction.
 */
namespace BraviVia.PMC.Base.Remote
{
    public class IRCEventArgs
    {
        private IRCMessage _message;

        public IRCEventArgs(IRCMessage message)
        {
            _message=message;
        }

        public IRCMessage Message
        {
            get
            {
                return _message;
            }
        }
    }
}
