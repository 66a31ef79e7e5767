/*
 * A radio button drawn from eight loaded bitmaps that becomes checked on a click inside its hit
 * region, on Space or Enter, or when it gains focus. When it gains focus it first unchecks another
 * checked GalrozaRadioButton under the same parent, which gives the one-selection behaviour. A
 * mnemonic only gives focus, and checking then follows from the focus handler. The Checked setter
 * raises OnCheckedChanged only on a real change and makes a checked button a tab stop.
 */
using System;
using System.Windows.Forms;


namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// Контрол GalrozaRadioButton, работает, только если он находится в
    /// GalrozaRadioButtonGroup. То есть можно вообще-то и самостоятельно
    /// поставить на форму, но тогда может быть проблем.
    /// 
    /// То есть не уверен, что он будет работать так, как надо.
    /// 
    /// Гораздо проще все через GalrozaRadioButtonGroup настраивать.
    /// </summary>
    public class GalrozaRadioButton : GalrozaCheckable
    {
        /// <summary>
			/// Конструктор.
			/// </summary>
        public GalrozaRadioButton()
        {
            this.ImageCheckedDown = ControlsHelper.LoadBitmap("radioButtonCheckedDown.png");
            this.ImageChecked = ControlsHelper.LoadBitmap("radioButtonChecked.png");
            this.ImageCheckedDisabled = ControlsHelper.LoadBitmap("radioButtonCheckedDisabled.png");
            this.ImageCheckedMouseOver = ControlsHelper.LoadBitmap("radioButtonCheckedMouseOver.png");
            this.ImageNormal = ControlsHelper.LoadBitmap("radioButtonNormal.png");
            this.ImageDown = ControlsHelper.LoadBitmap("radioButtonDown.png");
            this.ImageDisabled = ControlsHelper.LoadBitmap("radioButtonDisabled.png");
            this.ImageMouseOver = ControlsHelper.LoadBitmap("radioButtonMouseOver.png");
            this.SetDefaultImagesFlags();
            if (this.Checked)
            {
                this.TabStop = true;
            }
            // Clicks go through OnMouseClick, which also tests the hit region.
            this.Click += new EventHandler(OnMouseClick);
        }

        #region Properties

        /// <summary>
        /// Сделано, чтобы обеспечить необходимую установку полей
        /// TabStop, Selectable.
        /// </summary>
        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                // Measured before assigning, so OnCheckedChanged fires only on a transition, while
                // assigning the same value still invalidates.
                bool changed = base.Checked != value;
                base.Checked = value;
                if (this.Checked)
                {
                    this.TabStop = true;
                }
                if (changed)
                {
                    this.OnCheckedChanged(value);
                }
                this.Invalidate();
            }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in the constructor.
                this.Click -= new EventHandler(OnMouseClick);
            }
            
            base.Dispose(disposing);
        }

        protected override void OnButtonGotFocus(object sender, EventArgs e)
        {
            base.OnButtonGotFocus(sender, e);
            // Siblings are cleared before this button is checked, so getting focus, for example by
            // tabbing, also selects it.
            this.UncheckPreviouslyCheckedButton();
            this.Checked = true;
            this.Invalidate();
        }

        protected override void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Space counts unless IgnoreSpaceKey is set; Enter counts only when SelectViaEnter is
            // set.
            if ((e.KeyData == Keys.Space && !this.IgnoreSpaceKey) ||
                (e.KeyData == Keys.Enter && this.SelectViaEnter))
            {
                this.Checked = true;
            }
            base.OnKeyUp(sender, e);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (!this.Enabled)
            {
                return false;
            }
            if (Control.IsMnemonic(charCode, this.Text))
            {
                // Checking happens afterwards in OnButtonGotFocus, not here.
                this.Focus();
                return true;
            }
            return false;
        }

        private void OnMouseClick(object sender, EventArgs e)
        {
            // Clicking an already checked button does nothing.
            if (!this.Checked)
            {
                bool isMouseOver = this.IsMouseOverHitRegion();
                if (isMouseOver)
                {
                    this.Checked = true;
                    this.Focus();
                    this.Invalidate();
                }
            }
        }

        private void UncheckPreviouslyCheckedButton()
        {
            // Uses Parent without a null check, and stops at the first other checked button, so
            // each call clears at most one sibling along with its TabStop.
            foreach (Control c in this.Parent.Controls)
            {
                GalrozaRadioButton rb = c as GalrozaRadioButton;
                if (rb != null && rb != this && rb.Checked)
                {
                    rb.Checked = false;
                    rb.TabStop = false;
                    return;
                }
            }
        }
        #endregion
    }
}
