/*
 * Contract for caption button sets: the mouse methods take client points and return a bool, and
 * MouseUp can change the window state or request a close through its ref arguments.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Frame
{
    /// <summary>
    /// Interface to implement minimize/maximize/close button configurations.
    /// </summary> 
    public interface ICaptionBoxes
    {
        void AdjustRectangles(int w);
        bool MouseUp(Point clientPoint, ref FormWindowState windowState, ref bool closeMe);
        bool MouseDown(Point clientPoint);
        bool MouseMove(Point clientPoint);
        void Paint(Graphics gfx, FormWindowState windowState);
    }
}
