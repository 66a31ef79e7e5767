/*
 * Holds the shared part of a combobox look: a GalrozaButton assigned by each subclass constructor,
 * whose text, font, images, colors, offsets and transparency are exposed through forwarding
 * properties. Apply copies the owner's transparency settings onto the style, and the click handler
 * opens or closes the owner's list box in a popup below the combobox. Members that touch button
 * need the subclass constructor to have created it first.
 */
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.Popup;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ComboBox
{
    /// <summary>
    /// abstract definition of a combobox style
    /// </summary>
    public abstract class BaseStyle
    {
        #region properties
        
        public virtual string SelectedText
        {
            get
            {
                return button.Text;
            }
            set
            {
                button.Text = value;
            }
        }

        #endregion properties

        #region constructor

        /// <summary>
        /// Only stores the owner; creating button and adding it to the owner's controls is left to
        /// the subclass constructor.
        /// </summary>
        public BaseStyle(GalrozaComboBox owner)
        {
            this.owner = owner;
        }

        #endregion constructor

        #region virtual method

        public virtual void Remove()
        {
            // Takes only the button out of the owner; subclasses with extra controls remove those
            // after calling this.
            owner.Controls.Remove(button);
        }

        /// <summary>
        /// apply choosen style to combobox
        /// </summary>
        public virtual void Apply()
        {
            // Values are copied from the owner only when they differ, so an unchanged setting does
            // not run through the virtual setters again.
            if (Transparency != owner.Transparency)
            {
                Transparency = owner.Transparency;
            }

            if (ForegroundTransparency != owner.ForegroundTransparency)
            {
                ForegroundTransparency = owner.ForegroundTransparency;
            }
        }

        /// <summary>
        /// set focus on combobox
        /// </summary>
        public virtual void Focus()
        {
            button.Focus();
        }

        #endregion virtual method
		
        #region properties inherited from button

        public virtual Font Font
        {
            get
            {
                return button.Font;
            }
            set
            {
                button.Font = value;
            }
        }

        public Image ImageNormal
        {
            get
            {
                return button.ImageNormal;
            }
            set
            {
                button.ImageNormal = value;
            }
        }

        public Image ImageDown
        {
            get
            {
                return button.ImageDown;
            }
            set
            {
                button.ImageDown = value;
            }
        }

        public Image ImageMouseOver
        {
            get
            {
                return button.ImageMouseOver;
            }
            set
            {
                button.ImageMouseOver = value;
            }
        }

        public Image ImageDisabled
        {
            get
            {
                return button.ImageDisabled;
            }
            set
            {
                button.ImageDisabled = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return button.ForeColor;
            }
            set
            {
                button.ForeColor = value;
            }
        }

        public Color ForeColorDisabled
        {
            get
            {
                return button.ForeColorDisabled;
            }
            set
            {
                button.ForeColorDisabled = value;
            }
        }

        public Color ForeColorDown
        {
            get
            {
                return button.ForeColorDown;
            }
            set
            {
                button.ForeColorDown = value;
            }
        }

        public Color ForeColorMouseOver
        {
            get
            {
                return button.ForeColorMouseOver;
            }
            set
            {
                button.ForeColorMouseOver = value;
            }
        }

        public System.Drawing.Point Offset
        {
            get
            {
                return button.Offset;
            }
            set
            {
                button.Offset = value;
            }
        }

        public System.Drawing.Point OffsetDown
        {
            get
            {
                return button.OffsetDown;
            }
            set
            {
                button.OffsetDown = value;
            }
        }

        public System.Drawing.Point OffsetDisabled
        {
            get
            {
                return button.OffsetDisabled;
            }
            set
            {
                button.OffsetDisabled = value;
            }
        }

        public System.Drawing.Point OffsetOver
        {
            get
            {
                return button.OffsetOver;
            }
            set
            {
                button.OffsetOver = value;
            }
        }

        public virtual float ForegroundTransparency
        {
            get
            {
                // Maps to the button's ButtonTransparency, not its Transparency.
                return button.ButtonTransparency;
            }
            set
            {
                button.ButtonTransparency = value;
            }
        }

        public virtual double Transparency
        {
            get
            {
                return button.Transparency;
            }
            set
            {
                button.Transparency = value;
            }
        }

        #endregion properties inherited from button

        #region event handlers

        protected virtual void OnClick(object sender, EventArgs e)
        {
            // Toggles the popup: a click while it is open closes it, and a click while it is
            // closed opens it unless it closed less than MIN_REOPEN ago, in which case the click
            // is ignored.
            if (!owner.popupHelper.PopupVisible)
            {
                //check to see if popup has just been closed (reopen block)
                if (DateTime.Now.Subtract(owner.lastTimeClosed) < GalrozaComboBox.MIN_REOPEN)
                {
                    return;
                }

                // Two positions are computed: owner.Location moved down by owner.Height, the spot
                // just below the combobox in parent coordinates, goes to PopupForm; the screen
                // point of the owner's bottom-left corner goes to ShowPopup. An owner at (20,30)
                // with height 24 gives aLocation (20,54).
                Point aLocation = owner.Location;
                aLocation.Offset(0, owner.Height);
                // The list box size is captured before showing and reapplied to the form
                // afterwards, so the popup keeps the list box's size.
                Size aSize = owner.listBox.Size;
                PopupForm aForm = new PopupForm(owner.listBox, owner.FindForm(), aLocation);
                Point aCurrentLocation = owner.PointToScreen(new System.Drawing.Point(0, owner.Height));
                owner.popupHelper.ShowPopup(owner.FindForm(), aForm, aCurrentLocation);
                aForm.Size = aSize;
                // Focus moves to the list box so keyboard input reaches the list while the popup
                // is open.
                owner.listBox.Focus();
            }
            else
            {
                owner.popupHelper.ClosePopup();
            }
        }
        #endregion event handlers

        #region protected

        /// <summary>
        /// Assigned by subclass constructors, which also wire its Click to OnClick.
        /// </summary>
        protected GalrozaButton button;
        protected GalrozaComboBox owner;

        #endregion protected
    }
}
