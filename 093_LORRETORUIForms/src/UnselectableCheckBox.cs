/*
 * A checkbox that cannot take focus through selection. It toggles on mouse-up or key-up instead.
 */
using System.Windows.Forms;

using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public class UnselectableCheckBox : GalrozaCheckable
    {
        public UnselectableCheckBox()
            : base()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Checked is always set. The checked-changed handling runs only when fireEvent is true.
        /// </summary>
        public void SetCheckedState(bool isChecked, bool fireEvent)
        {
            Checked = isChecked;

            if (fireEvent)
            {
                OnCheckedChanged(isChecked);
            }
        }

        protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Toggles only when the pointer is released over the hit region, and does so before
            // the base handling runs.
            Checked = (IsMouseOverHitRegion()) ? !Checked : Checked;
            base.OnMouseUp(sender, e);
        }

        protected override void OnKeyUp(object sender, KeyEventArgs e) 
        {
            // Space toggles unless IgnoreSpaceKey is set. Enter toggles only when SelectViaEnter
            // is set.
            if (((e.KeyData == Keys.Space) && (!IgnoreSpaceKey)) ||
                ((e.KeyData == Keys.Enter) && (SelectViaEnter))) 
            {
                Checked = !Checked;
            }

            base.OnKeyUp(sender, e);
        }    
    }
}
