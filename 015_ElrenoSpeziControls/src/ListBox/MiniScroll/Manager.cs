using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox.MiniScroll
{
    /// <summary>
    /// Encapsulates behavior for mini scroll lists.
    /// </summary>
    public class Manager
    {
        private IMiniScrollable control;
        /// <summary>
        /// This only stores the flag; nothing in this class reads it when buttons are placed.
        /// </summary>
        private bool buttonsToBottom = false; // whether the buttons are located at the left or right location of the list (useful for inverted horizontal lists)

        public Manager(IMiniScrollable control)
        {
            this.control = control;
        }

        public void SetButtonAtTop(GalrozaButton button, bool buttonAtTop)
        {
            // The button always stays anchored to the right edge, and only the vertical anchor
            // follows the flag.
            button.Anchor = System.Windows.Forms.AnchorStyles.Right | (buttonAtTop ? System.Windows.Forms.AnchorStyles.Top : System.Windows.Forms.AnchorStyles.Bottom);
        }

        public bool ButtonsToBottom
        {
            get { return buttonsToBottom; }
            set { buttonsToBottom = value; }
        }


        public void SetButtonImage(GalrozaButton button, Image anImage)
        {
            // A null image leaves the button unchanged. Otherwise the button is resized to the
            // image so the whole picture is shown.
            if (anImage != null)
            {
                button.ImageNormal = anImage;
                button.Size = button.ImageNormal.Size;
            }
        }
    }
}
