/*
 * Owner contract with write-only tooltip text and a reference to its Control.
 */
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ToolTip {
	public interface IToolTipOwner {
		string ToolTip { set; }
		Control ControlReference { get; }
	}
}
