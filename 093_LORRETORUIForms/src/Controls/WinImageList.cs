/*
 * Invisible control that holds a control ID and an array of images; it draws nothing of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms.Controls
{
  /// <summary>
  /// Placeholder control for an image list.
  /// </summary>
  public class WinImageList : System.Windows.Forms.Control
  {
    private string controlID;
    private System.Drawing.Image[] images;

    public WinImageList() : base()
    {
      // Starting with an empty array means Images never returns null.
      images = new System.Drawing.Image[0];
      Visible = false;
    }

    public string ControlID
    {
      get
      {
        return controlID;
      }
      set
      {
        controlID = value;
      }
    }

    public System.Drawing.Image[] Images
    {
      get
      {
        return images;
      }
      set
      {
        // A null assignment is ignored, and the previous array is kept.
        if (value == null)
        {
          return;
        }
        images = value;
      }
    }
  }
}
