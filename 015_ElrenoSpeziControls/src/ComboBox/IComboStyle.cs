using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ComboBox
{
    /// <summary>
    /// A unification of the I4StateControl, with a couple of things to handle.
    /// The Apply, Remove and Focus functions are handled by the style to allow customisation.
    /// These were initially implemented on the ddl, but now need the style. They will
    /// be therefore defined by the respective styles.
    /// </summary>
    public interface IComboStyle : I4StateControl, IGalrozaControl
    {
        /// <summary>
        /// The equivalent of the onpaint event. - now puts into the style design the season of
        /// being around to worry about where in the screen it wants to put the selected text, and
        /// with what font.
        /// </summary> 
        void Remove();

        /// <summary>
        /// The equivalent of onpaint.
        /// </summary> 
        void Apply();

        ///// <summary>
        ///// Show as selected.
        ///// </summary> 
        void Focus();

        /// <summary>
        /// Set/Get
        /// </summary>
        string SelectedText
        {
            set;
            get;
        }

        /// <summary>
        /// Set/Get
        /// </summary>
        Font Font
        {
            get;
            set;
        }
    }
}
