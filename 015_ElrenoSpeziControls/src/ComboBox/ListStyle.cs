/*
 * Shows the combobox as a single list button at the owner's origin, with the owner kept exactly
 * the button's size.
 */
using System;

namespace Elreno.Spezi.Controls.ComboBox
{
    /// <summary>
    /// combobox style for list-only behaviour
    /// </summary>
    public sealed class ListStyle : BaseStyle, IComboStyle
    {
        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public ListStyle(GalrozaComboBox owner) : base(owner)
        {
            button = new GalrozaComboListButton();
            button.Click += new EventHandler(OnClick);

            this.owner.Controls.Add(button);
            this.owner.Size = button.Size;
        }

        #endregion constructor

        #region overriden methods

        public override void Apply()
        {
            base.Apply();

            button.Location = new System.Drawing.Point(0, 0);
            
            // Restores the owner to the button's size if it was resized since construction.
            if (owner.Size != button.Size)
            {
                owner.Size = button.Size;
            }
        }

        #endregion overriden methods
    }
}
