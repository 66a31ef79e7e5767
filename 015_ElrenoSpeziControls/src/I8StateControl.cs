using System.Drawing;
using System.Drawing.Design;

namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// Combines an I4Statecontrol with eight graphic and font attributes to allow buttons
    /// to be either flat push buttons or latched toggle switches to be displayed
    /// /// </summary>
    public interface I8StateControl : I4StateControl
    {
        /// <summary>
        /// Checked counterparts of the I4StateControl images, colours and offsets, used while a
        /// toggle is latched.
        /// </summary>
        Image ImageChecked
        {
            get;
            set;
        }

        Image ImageCheckedDisabled
        {
            get;
            set;
        }

        Image ImageCheckedMouseOver
        {
            get;
            set;
        }

        Image ImageCheckedDown
        {
            get;
            set;
        }

        /// <summary>
        /// Text colours for the checked states, matching the unchecked ones in I4StateControl.
        /// </summary>
        Color ForeColorChecked
        {
            get;
            set;
        }

        Color ForeColorDisabledChecked
        {
            get;
            set;
        }

        Color ForeColorDownChecked
        {
            get;
            set;
        }

        Color ForeColorMouseOverChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Caption offsets for each checked state.
        /// </summary>
        Point OffsetChecked
        {
            get;
            set;
        }

        Point OffsetDownChecked
        {
            get;
            set;
        }

        Point OffsetDisabledChecked
        {
            get;
            set;
        }

        Point OffsetOverChecked
        {
            get;
            set;
        }
    }
}
