/*
 * Carries the name of a show whose recording is stopping, together with a Cancel flag; the flag
 * stays writable after construction, while the name is read-only.
 */
namespace LORRETOR.Controller.ChannelPlayer
{
    public class RecordingStoppingEventArgs
    {
        private string showName;
        private bool cancel;

        public RecordingStoppingEventArgs(string aShowName, bool aCancelFlag)
        {
            showName = aShowName;
            cancel = aCancelFlag;
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        public string ShowName
        {
            get { return showName; }
        }
    }
}
