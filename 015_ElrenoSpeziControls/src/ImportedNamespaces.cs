// Namespaces that GalrozaGraphBar, GalrozaMiniScrollListBox, GalrozaScrollableListBox and
// ThumbnailList import but of which none of the code uses a type; declared empty so that those
// imports resolve.
namespace Elreno.Spezi.Controls.Helpers
{
}

namespace Elreno.Spezi.Controls.Core
{
}

namespace Elreno.Spezi.Controls.ListBox.Renderer
{
}
