/*
 * Declares how a control looks in each of four states (normal, pressed, mouse-over and disabled):
 * an image, a text colour and a Point offset for each state, with ForeColor and Offset serving the
 * normal state. Only the contract is declared here; each implementer decides which state is drawn.
 */
using System.Drawing;

namespace Elreno.Spezi.Controls
{
    public interface I4StateControl
    {
        Image ImageNormal
        {
            get;
            set;
        }

        Image ImageDown
        {
            get;
            set;
        }

        Image ImageMouseOver
        {
            get;
            set;
        }

        Image ImageDisabled
        {
            get;
            set;
        }

        Color ForeColor
        {
            get;
            set;
        }

        Color ForeColorDisabled
        {
            get;
            set;
        }

        Color ForeColorDown
        {
            get;
            set;
        }

        Color ForeColorMouseOver
        {
            get;
            set;
        }

        Point Offset
        {
            get;
            set;
        }

        Point OffsetDown
        {
            get;
            set;
        }

        Point OffsetDisabled
        {
            get;
            set;
        }

        Point OffsetOver
        {
            get;
            set;
        }
    }
}
