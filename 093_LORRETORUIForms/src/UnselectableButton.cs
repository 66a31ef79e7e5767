/*
 * A button that both constructors mark as not selectable by clearing ControlStyles.Selectable, so
 * it cannot take focus through selection.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public class UnselectableButton : GalrozaButtonBase
    {
        public UnselectableButton() 
            : base()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public UnselectableButton(IContainer container)
            : base(container)
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
