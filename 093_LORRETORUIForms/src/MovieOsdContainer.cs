/*
 * A distinct display type for movie playback that behaves exactly like the media container it
 * extends.
 */
using System.Windows.Forms;
using LORRETOR.Typedefs;
using Elreno.Spezi.Controls;
// using Elreno.Spezi.UserInterface; (no such namespace)

namespace LORRETOR.UI.Forms
{
    public class MovieOsdContainer : MediaOsdContainer
    {
        public MovieOsdContainer()
        {
        }
    }
}
