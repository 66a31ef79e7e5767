using System.Drawing;

namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// exposes a Draw() method to enable a Control to 
    /// render itself at a geometry that's independent
    /// of its on screen location (useful for serializing
    /// controls to a bitmap for fast redraw later)
    /// </summary> 
    public interface IOfflineDrawControl
    {
        /// <summary>
        /// The implementer renders into the Graphics it is given rather than its own screen
        /// surface.
        /// </summary>
        void Draw(Graphics destination);
    }
}
