/*
 * Photo palette controller for the 10-foot UI that adds nothing to its base and only passes on the
 * player controller.
 */
using LORRETOR.Controller.Media;

namespace LORRETOR.UI.Forms
{
    public class PhotoPlayerPaletteController10ft : PhotoPlayerPaletteController
    {
        public PhotoPlayerPaletteController10ft(MediaPlayerController aController) : base(aController)
        {
        }

    }
}
