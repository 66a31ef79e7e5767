/*
 * Provides the two-foot-mode teletext player window, which opens a companion navigator in a
 * modeless floating container when initialized and places the two side by side. Closing the
 * navigator on uninitialize happens only in standalone display mode. SetInitialLocation finds the
 * navigator through the container manager, so it only positions anything after Initialize has
 * shown it.
 */
using LORRETOR.Controller.Tv;
using LORRETOR.UI.Docking;
using System.Drawing;

namespace LORRETOR.UI.Forms
{
	public class TeletextPlayer2ftUI : TeletextPlayerUI
  {
    public TeletextPlayer2ftUI()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    public override void Initialize()
    {
      base.Initialize();
      // The navigator opens after the base setup has run.
      PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(new TeletextNavigator2ftUI(), false, null);
    }

    public override void Uninitialize()
    {
      // In any other display mode, the navigator is left open.
      if(TvControllerInstance.Teletext.TeletextDisplayMode == TeletextDisplayMode.Standalone)
      {
        PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(TeletextNavigator2ftUI));
      }
      base.Uninitialize();
    }

    public override void SetInitialLocation()
    {
      // Saved bounds take precedence over the default side-by-side placement.
      if(DockingManager.GetInstance().HasBoundsSaved(GetType().Name))
      {
        return;
      }
      IFloatingContainer navigatorContainer = PmcForm.MainForm.FloatingContainerManager.GetContainer(typeof(TeletextNavigator2ftUI));
      if(navigatorContainer==null)
      {
        return;
      }
      // The first point is for this player and the second is for the navigator.
      Point [] locations = BoundsInitializer.GetCenteredSideBySideLocation(GetPanel().Size, navigatorContainer.Size);
      this.Location = locations[0];
      navigatorContainer.Location = locations[1];
    }

    /// <summary>
    /// Gets the aspect ratio for the teletext window.
    /// </summary>

    public override double GetAspectRatio()
    {
      double width = 600;
      double height = 468;

      // Double division gives 600 / 468 ≈ 1.282.
      return width / height;
    }

    /// <summary>
    /// Create the topology object that is used for the 2FT form.
    /// </summary>

    protected override BaseFormTopology CreateTopology()
    {
      return new FloatingFormTopology(this);
    }

    protected override FormMode GetMode()
    {
      return FormMode.TwoFt;
    }

    #region Windows Form Designer generated code


    private void InitializeComponent()
    {
      this.panel.SuspendLayout();
      this.SuspendLayout();
      this.teletextContainer.ControlID = "125";
      this.teletextContainer.Name = "teletextContainer";
      this.teletextContainer.Size = new System.Drawing.Size(528, 344);
      this.panel.Name = "panel";
      this.panel.Controls.SetChildIndex(this.teletextContainer, 0);
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(568, 397);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.Name = "TeletextPlayer2ftUI";
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
	}
}
