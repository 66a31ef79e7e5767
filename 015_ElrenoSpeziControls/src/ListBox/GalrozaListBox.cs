using System.Windows.Forms;
using Elreno.Spezi.Controls.ListBox.MiniScroll;

namespace Elreno.Spezi.Controls.ListBox
{
}
