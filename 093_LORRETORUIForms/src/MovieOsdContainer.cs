using System.Windows.Forms;
using BraviVia.PMC.TypeDefinitions;
using Elreno.Spezi.Controls;
using Elreno.Spezi.UserInterface;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Movie playback uses the base media overlay unchanged.
    /// </summary>
    public class MovieOsdContainer : MediaOsdContainer
    {
        public MovieOsdContainer()
        {
        }
    }
}
