/*
 * Shows the EPG controller's selected show in the picture-in-picture info area as a title line
 * with start and end times, a short description and a progress bar. Initialize obtains an EPG
 * controller and subscribes to its selection changes and to the common controls' timer. The change
 * handler only stores the new show and raises a flag, and the timer tick does the drawing. Text is
 * rewritten once per change, while the progress value is refreshed on every tick. Uninitialize
 * removes both subscriptions before releasing the controller.
 */
using System;
using System.Windows.Forms;
using BraviVia.QUASL;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using Elreno.Spezi.Controls;


/*------------------------------------------------------------------------------------------
* The class that defines the 10 Ft Pip form topology.
*------------------------------------------------------------------------------------------
*/
namespace LORRETOR.UI.Forms
{
	public class EpgPip10ftFormTopology : InfoPip10ftTopology
	{
    private GalrozaProgressBar ShowProgressProgressBar;
		private EpgController epgController;
    private TvShow currentShow;
    /// <summary>
    /// Set by the selection handler and cleared by the timer tick once the title and description
    /// are written, so the text is not rebuilt on every tick.
    /// </summary>
    private bool isCurrentShowChanged;


		public EpgPip10ftFormTopology(BaseForm aBaseForm, Type aPlayerPaletteType ) 
			: base(aBaseForm, aPlayerPaletteType)
    {
      ShowProgressProgressBar = new GalrozaProgressBar();
      ShowProgressProgressBar.ControlID = "88";
      ShowProgressProgressBar.Parent = aBaseForm.GetPanel();

      // The 0 to 100 range receives GetShowProgress unchanged on each tick.
      ShowProgressProgressBar.Min = 0;
      ShowProgressProgressBar.Max = 100;
      ShowProgressProgressBar.Value = 0;
      ShowProgressProgressBar.TabStop = false;
      ShowProgressProgressBar.Selectable = false;
    }

		public EpgPip10ftFormTopology(BaseForm aBaseForm)
      : this(aBaseForm, null)
		{
		}

		public override void Initialize()
		{
      base.Initialize();
      
      this.epgController = ControllerManager.GetInstance().CreateEPGController();
      this.currentShow = this.epgController.SelectedShow;
      // Starts true so the first tick writes the text for the show already selected, even if no
      // change event ever fires.
      this.isCurrentShowChanged = true;
      this.epgController.SelectedShowChanged += this.OnEpgControllerSelectedShowChanged;

      (this.TheCommonControls as Common10ftControls).TimerTick += this.OnTimerTick;
		}

		public override void Uninitialize()
		{
      (this.TheCommonControls as Common10ftControls).TimerTick -= this.OnTimerTick;
      // Unhooking before the reference is dropped keeps the handler from touching a null
      // controller field afterwards.
      this.epgController.SelectedShowChanged -= this.OnEpgControllerSelectedShowChanged;
			this.epgController = null;
			ControllerManager.GetInstance().ReleaseController( typeof (EpgController ));
      base.Uninitialize();
		}

    public override void SetUp()
    {
      base.SetUp();

      ShowProgressProgressBar.RescaleMode = true;
    }

    public bool IsProgressBarVisible 
    { 
      get { return this.ShowProgressProgressBar.Visible; }
      set { this.ShowProgressProgressBar.Visible = value; }
    }

    private void OnTimerTick(object sender, EventArgs e)
    {
      // With no show selected, the info area is blanked on every tick and the flag stays as it
      // was, so the text is written on the first tick after a show appears.
      if (this.currentShow == null)
      {
        SetInfoTitle("");
        SetInfoDescription("");
        ShowProgressProgressBar.Value = 0;
        return;
      }

      if (this.isCurrentShowChanged)
      {
        // The format puts four spaces before the title; a show from 20:00 to 21:00 reads as the
        // two formatted times joined by " - ", then the title.
        SetInfoTitle(String.Format("{0} - {1}    {2}", DateTimeFormatter.FormatTime(this.currentShow.StartTime),
          DateTimeFormatter.FormatTime(this.currentShow.EndTime), this.currentShow.Title));

        SetInfoDescription(this.currentShow.ShortDescription);

        this.isCurrentShowChanged = false;
      }
      
      // Runs on every tick, even when the text is unchanged, so the bar follows the show's
      // progress over time.
      ShowProgressProgressBar.Value = this.currentShow.GetShowProgress();
    }

		private void OnEpgControllerSelectedShowChanged(object sender, EventArgs e)
		{

			this.currentShow = this.epgController.SelectedShow;

      this.isCurrentShowChanged = true;
		}
  }
}
