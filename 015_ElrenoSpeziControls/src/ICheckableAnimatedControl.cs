/*
 * Extends the animated control with a read-only Checked state, a CheckedChanged event and checked
 * versions of its two images.
 */
using System.Drawing;

namespace Elreno.Spezi.Controls
{
    public interface ICheckableAnimatedControl : IAnimatedControl
    {
        bool Checked
        {
            get;
        }

        event GalrozaCheckable.CheckedChangedHandler CheckedChanged;

        Image ImageCheckedMouseOver
        {
            get;
            set;
        }

        Image ImageChecked
        {
            get;
            set;
        }
    }
}
