/*
 * Sets up a photo player form for two-foot mode. Its overrides supply a photo-music player
 * controller, a photo settings controller and a photo palette controller built from a given pair
 * of those, report the TwoFt mode, and lay out the form's panel.
 */
using System.Windows.Forms;
using XmlForms;
using LORRETOR.UI.Controls;
using System.Drawing;
using LORRETOR.UI.Docking;
using BraviVia.Translation;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Tv;
// using LORRETOR.Controller.Base.Plugin; (no such namespace)
using LORRETOR.UI.FX;
using LORRETOR.UI.ImageCaching;
using LORRETOR.UI.Palettes; 
// using TvTypedefs = LORRETOR.Controller.Tv.Typedefs; (no such namespace)
using LORRETOR.Controller;
using BraviVia.PMC.Licensing;

namespace LORRETOR.UI.Forms
{
  public class PhotoPlayer2ftUI : MediaPlayer2ftUI
  {
    public PhotoPlayer2ftUI() : base()
    {
      // This runs after the base constructor and uses the inherited panel, so that panel must
      // already exist by then.
      InitializeComponent();
    }

    protected override MediaPlayerController CreateMediaPlayerController()
    {
      return ControllerManager.GetInstance().CreatePhotoMusicController();	
    }

    protected override MediaSettingsController CreateMediaSettingsController()
    {
      return ControllerManager.GetInstance().CreatePhotoSettingsController();
    }

    protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController)
    {
	    // Both controllers are passed unchanged to the photo palette controller, which hands them
	    // to its base.
	    return new PhotoPlayerPaletteController(
        aMediaPlayerController,
        aMediaSettingsController);
    }

    protected override FormMode GetMode()
    {
      return FormMode.TwoFt;
    }

    /// <summary>
    /// Layout is suspended on the panel and the form while position and sizes are set, then resumed
    /// with false so no immediate layout pass is forced.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel.SuspendLayout();
      this.SuspendLayout();
      this.panel.Name = "panel";
      this.panel.BackColor = System.Drawing.Color.Transparent;
      this.panel.Location = new System.Drawing.Point(49, 37);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(519, 419);
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(608, 481);
      this.Name = "PhotoPlayer2ftUI";

      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
