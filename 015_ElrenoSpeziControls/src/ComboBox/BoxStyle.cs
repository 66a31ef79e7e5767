/*
 * Builds a traditional combobox from a borderless text box and a drop button placed side by side
 * on a background bitmap, with the owner sized to that bitmap. Apply lays out both controls. The
 * overridden click handler runs after the base opens the popup and completes the typed text with
 * the first list item that starts with it.
 */
using Elreno.Spezi.Controls.ListBox;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ComboBox
{
    /// <summary>
    /// combobox style: like a traditional combobox
    /// </summary>
    public sealed class BoxStyle : BaseStyle, IComboStyle
    {
        #region constructor

        public BoxStyle(GalrozaComboBox owner) : base(owner)
        {
            button = new GalrozaComboBoxButton();
            button.Click += new EventHandler(OnClick);

            textBox = new GalrozaTextBox();
            textBox.Text = "ComboBox";
            textBox.Transparency = 0;

            owner.Controls.Add(textBox);
            owner.Controls.Add(button);
            owner.BackgroundImage = ControlsHelper.LoadBitmap("comboBackground.png");
            // The owner takes the bitmap's size, which the layout in Apply then works within.
            owner.Size = owner.BackgroundImage.Size;
        }

        #endregion constructor

        #region overriden methods

        public override void Remove()
        {
            base.Remove();
            owner.Controls.Remove(textBox);
        }

        public override void Apply()
        {
            base.Apply();

            textBox.Width = 110;
            textBox.Height = 16;

            // The text box is fixed at 110 by 16 and centered vertically 10 pixels from the left;
            // with an owner 24 high, center is (24 - 16) / 2 = 4. The button sits flush with the
            // right edge at the top.
            int center = (owner.Height - textBox.Height) / 2;
            textBox.Location = new System.Drawing.Point(10, center);

            button.Location = new Point(owner.Width - button.Width, 0);

            textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        #endregion
        
        #region properties

        public override string SelectedText
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                textBox.Text = value;
            }
        }

        #endregion properties

        #region methods

        public override void Focus()
        {
            textBox.Focus();
        }

        #endregion methods

        #region properties inherited from textbox

        public override Font Font
        {
            get
            {
                return textBox.Font;
            }
            set
            {
                // The font goes to both the text box and the button so their text matches.
                textBox.Font = value;
                button.Font = value;
            }
        }
        #endregion properties inherited from textbox

        #region transparency

        public override float ForegroundTransparency 
        {
            get 
            {
                return base.ForegroundTransparency;
            }
            set
            {
                base.ForegroundTransparency = value;
                // Foreground transparency reaches both the button and the text box, whereas
                // Transparency below only reaches the button.
                textBox.ForegroundTransparency = value;
            }
        }

        public override double Transparency
        {
            get
            {
                return base.Transparency;
            }
            set
            {
                base.Transparency = value;
            }
        }

        #endregion transparency

        #region event handlers

        protected override void OnClick(object sender, EventArgs e)
        {
            base.OnClick(sender, e);

            // Runs only when the popup is now open and text has been typed. The first model item
            // whose text starts with it, ignoring case, replaces the text and becomes the
            // selection; "ap" over Banana, Apple, Apricot picks Apple at index 1. No match changes
            // nothing.
            if (SelectedText != string.Empty && owner.popupHelper.PopupVisible)
            {
                IListModel aModel = owner.listBox.Model;
                for (int i = 0; i < aModel.Count; i++)
                {
                    string aChild = aModel[i].ToString();
                    if (aChild.ToLower().StartsWith(SelectedText.ToLower()))
                    {
                        SelectedText = aChild.ToString();
                        owner.listBox.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        #endregion event handlers

        #region private

        private GalrozaTextBox textBox;

        #endregion private
    }
}
