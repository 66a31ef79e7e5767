/*
 * Bundles what a control state is drawn with: an image, a text colour, an offset and a
 * ControlState. The three-argument constructor sets the state to Normal. Every field can be
 * changed later through its property, so a StateContext object shared between callers passes those
 * changes on to all of them.
 */
using System.Drawing;

namespace Elreno.Spezi.Controls
{
    public class StateContext
    {
        private Image img;
        private Color textColor;
        private Point offset;
        private ControlState state;

        public StateContext(Image img, Color textColor, Point offset)
        {
            this.img = img;
            this.textColor = textColor;
            this.offset = offset;
            this.state = ControlState.Normal;
        }

        public StateContext(Image img, Color textColor, Point offset, ControlState state)
        {
            this.img = img;
            this.textColor = textColor;
            this.offset = offset;
            this.state = state;
        }

        public Image Image { get { return this.img; } set { this.img = value; } }
        public Color TextColor { get { return this.textColor; } set { this.textColor = value; } }
        public Point Offset { get { return this.offset; } set { this.offset = value; } }
        public ControlState State { get { return this.state; } set { this.state = value; } }

    }
}
