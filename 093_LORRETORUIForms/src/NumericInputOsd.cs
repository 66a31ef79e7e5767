/*
 * A single-line, centred text control that always shows exactly the last three characters of
 * whatever is assigned, padded on the left with dashes.
 */
using LORRETOR.Typedefs;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public class NumericInputOsd : GalrozaTextControl
    {
        private readonly string textFormat = "---";

        public NumericInputOsd()
        {
            // Not selectable, so the control never takes input focus.
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
            AntiAlias = GalrozaTextAntiAlias.Video;
            BackColor = System.Drawing.Color.Transparent;
            CaptionScale = new System.Drawing.Size(1000, 1000);
            DoubleBuffer = true;
            HorizontalAlign = StringAlignment.Center;
            Location = new System.Drawing.Point(17, 17);
            MaxVisibleLines = 1;
            Name = "channelNameTextControl";
            Offset = new System.Drawing.Point(0, 0);
            StretchMode = GalrozaTextStretchModes.FitHeightToRect;
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = FormatText(value);
            }
        }

        /// <summary>
        /// Prefixing three dashes guarantees at least three characters, so the Substring start is
        /// never negative. For example, "7" becomes "--7", "1234" becomes "234", and null becomes
        /// "---".
        /// </summary>
        private string FormatText(string aText)
        {
            aText = textFormat + aText;
            aText = aText.Substring(aText.Length - 3);
            return aText;
        }
    }
}
