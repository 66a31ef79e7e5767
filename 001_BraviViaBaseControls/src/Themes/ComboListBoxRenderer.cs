/*
 * Renders a combo box's drop-down list with all ListBoxRenderer behaviour unchanged.
 */
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{		
    public class ComboListBoxRenderer : ListBoxRenderer, IComboListBoxRenderer
	{
	}
}
