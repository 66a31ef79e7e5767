/*
 * Declares the normal and mouse-over images of an animated control.
 */
using System.Drawing;

namespace Elreno.Spezi.Controls
{
    public interface IAnimatedControl
    {
        Image ImageMouseOver
        {
            get;
            set;
        }

        Image ImageNormal
        {
            get;
            set;
        }
    }
}
