/*
 * Shared base for the 10-foot forms. It supplies a CommonFormTopology and lets subclasses open a
 * folder: a media browser controller is created through the ControllerManager singleton and then
 * OnAction is raised. The form holds that controller until Uninitialize, or until a failed browse
 * hands it back to the manager.
 */
using LORRETOR.Typedefs;
using System;
using LORRETOR.UI.Palettes;
using LORRETOR.Controller;
// using LORRETOR.Controller.AudioCD; (no such namespace)
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Settings;
using BraviVia.QUASL;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// This is a common base for the 10' UIs.
  /// </summary>
  public class Media10ftUI : BaseForm
  {
    private BrowserController browserController = null;

    public override void SetStoredAction(string aStoredAction)
    {
      // Whatever action is passed in is dropped, and the base always receives null.
      base.SetStoredAction(null);
    }

    public override void Uninitialize()
    {
      // The browser controller goes back to the manager before the base class tears down.
      ReleaseBrowserController();

      base.Uninitialize();
    }

    protected override BaseFormTopology CreateTopology()
    {
      return new CommonFormTopology(this);
    }

    protected void BrowseFolder(object sender, IFolder aFolder)
    {
      try
      {
        // The field is set before OnAction fires, and any failure here, including the cast, lands
        // in the catch.
        browserController = (BrowserController)ControllerManager.GetInstance().CreateMediaBrowserController();
        browserController.CurrentFolder = aFolder;
        OnAction(sender, EventArgs.Empty);

      }
      catch (Exception e)
      {
        PTrace.DERR("Failed to browse: " + e);
        ReleaseBrowserController();
      }
    }

    private void ReleaseBrowserController()
    {
      if (browserController != null)
      {
        ControllerManager.GetInstance().ReleaseController(browserController.GetType());
        browserController = null;
      }
    }
  }
}
