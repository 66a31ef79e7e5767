/*
 * Adds a title line and a description area to the TV picture-in-picture layout, both made by a
 * control factory and placed on the form's panel. SetUp sizes the description from the title: it
 * copies the title's caption scale and allows as many lines as the title's height fits into the
 * description's height. Once initialization completes, the TV controller is switched to a null
 * channel item. Subclasses fill the text through SetInfoTitle and SetInfoDescription.
 */
using LORRETOR.PVR.Facade;
using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.QUASL;
using BraviVia.PMC.Base.IPC;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Tv;
using Elreno.Spezi.Controls;


/*------------------------------------------------------------------------------------------
* The class that defines the 10 Ft Pip form topology.
*------------------------------------------------------------------------------------------
*/
namespace LORRETOR.UI.Forms
{
	public class InfoPip10ftTopology : TvPipFormTopology
	{
    protected GalrozaTextControl InfoTitleTextControl;
		protected GalrozaTextControl InfoDescriptionTextControl;

    public InfoPip10ftTopology(BaseForm aBaseForm, Type aPlayerPaletteType) 
        : base(aBaseForm, aPlayerPaletteType)
    {
      ControlFactory aControlFactory = new ControlFactory("InfoTitle", "86");
      InfoTitleTextControl = aControlFactory.CreateTextControl() as GalrozaTextControl;
      // Both controls trim overlong text with an ellipsis and start empty until a subclass sets
      // their text.
      InfoTitleTextControl.StretchMode = GalrozaTextStretchModes.GrowAndShrink;
      InfoTitleTextControl.Trimming = StringTrimming.EllipsisCharacter;
      InfoTitleTextControl.HorizontalAlign = StringAlignment.Near;
      InfoTitleTextControl.Parent = aBaseForm.GetPanel();
      InfoTitleTextControl.Text = "";

      aControlFactory = new ControlFactory("InfoDescription", "87");
      InfoDescriptionTextControl = aControlFactory.CreateTextControl() as GalrozaTextControl;
      InfoDescriptionTextControl.StretchMode = GalrozaTextStretchModes.GrowAndShrink;
      InfoDescriptionTextControl.Trimming = StringTrimming.EllipsisCharacter;
      InfoDescriptionTextControl.HorizontalAlign = StringAlignment.Near;
      // Only the description is pinned to the top, since it may span several lines.
      InfoDescriptionTextControl.VerticalAlign = StringAlignment.Near;
      InfoDescriptionTextControl.Parent = aBaseForm.GetPanel();
      InfoDescriptionTextControl.Text = "";
    }
    public InfoPip10ftTopology(BaseForm aBaseForm)
        : this(aBaseForm, null)
		{
		}   

    public override void SetUp()
    {
      base.SetUp();
      InfoDescriptionTextControl.CaptionScale = InfoTitleTextControl.CaptionScale;
      // Integer division: a 100-pixel description under a 24-pixel title allows 4 lines.
      InfoDescriptionTextControl.MaxVisibleLines = InfoDescriptionTextControl.Height / InfoTitleTextControl.Height;
    }

		public override void CompleteInitialization()
		{

			base.CompleteInitialization();

			(this.channelPlayerController as TvController).SwitchToChannel((ChannelItem)null);
		}

    /// <summary>
    /// Writes straight to the control; no trimming or formatting is done here.
    /// </summary>
    public void SetInfoTitle(string aTitle)
    {
      InfoTitleTextControl.Text = aTitle;  
    }

    public void SetInfoDescription(string aDescription)
    {
      InfoDescriptionTextControl.Text = aDescription;
    }
  }
}
