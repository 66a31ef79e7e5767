/*
 * Movie menu form that registers six mapped actions, each paired with a label key and a digit
 * string from "1" to "6", and passes any chosen action on to the transition helper's movie switch.
 * Both the constructor's registrations and the override hooks depend on the base form.
 */
using LORRETOR.Controller;
using LORRETOR.UI.Forms;
using LORRETOR.UI.Docking;
using BraviVia.Translation;
using LORRETOR.Logging;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Base;
using LORRETOR.UI.Palettes;
using LORRETOR.Controller.Photo;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms.TenFt
{
  public class Movie10ftUI : BaseForm
  {
    public Movie10ftUI()
      : base()
    {      
      InitializeComponent();
      AddAction(MappedAction.ACTION_NEW_MOVIES, "NEW_MOVIES", "1");
      AddAction(MappedAction.ACTION_GENRE, "GENRE", "2");
      AddAction(MappedAction.ACTION_PLAYLIST, "PLAYLISTS", "3");
      AddAction(MappedAction.ACTION_ALL_MOVIES, "ALL_MOVIES", "4");
      AddAction(MappedAction.ACTION_BROWSE, "BROWSE", "5");
      AddAction(MappedAction.ACTION_CDDVD, "CD_DVD", "6");
    }

    /// <summary>
    /// Discards the given value and always passes null to the base, whatever string the caller
    /// supplies.
    /// </summary>
    public override void SetStoredAction(string aStoredAction)
    {
      base.SetStoredAction(null);
    }

    protected override void OnAction(string anAction)
    {
      // Every action name, whichever of the six it is, goes to the same movie transition call.
      base.TransitionHelper.OnSwitchToMovie(anAction);
    }

    private void InitializeComponent()
    {
    }
  }
}
