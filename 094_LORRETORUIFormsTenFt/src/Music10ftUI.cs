/*
 * Music menu form that registers eight mapped actions, each paired with a label key and a digit
 * string from "1" to "8", and forwards any chosen action to the transition helper's music switch.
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
  public class Music10ftUI : BaseForm
  {
    public Music10ftUI()
      : base()
    {      
      InitializeComponent();
      AddAction(MappedAction.ACTION_NEW_MUSIC, "NEW_MUSIC", "1");
      AddAction(MappedAction.ACTION_GENRE, "GENRE", "2");
      AddAction(MappedAction.ACTION_ARTIST, "ARTIST", "3");
      AddAction(MappedAction.ACTION_ALBUM, "ALBUM", "4");
      AddAction(MappedAction.ACTION_SONG, "SONG", "5");
      AddAction(MappedAction.ACTION_PLAYLIST, "PLAYLISTS", "6");
      AddAction(MappedAction.ACTION_BROWSE, "BROWSE", "7");
      AddAction(MappedAction.ACTION_CDDVD, "CD_DVD", "8");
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
      // All eight actions go through this single music transition call, with the action name
      // passed unchanged.
      base.TransitionHelper.OnSwitchToMusic(anAction);
    }  

    private void InitializeComponent()
    {
    }
  }
}
