using System;
using Elreno.Spezi;
using Elreno.Spezi.Controls;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// The Radio 10ft Topology, channel info panel.
	/// </summary>
	public class RadioInfo10ftTopology : RadioPlayerFormTopology
	{
		/// <summary>
		/// Displays the title of the channel.
		/// </summary>
		protected GalrozaTextControl InfoTitleTextControl;
		/// <summary>
		/// Displays the info of the channel.
		/// </summary>
		protected GalrozaTextControl InfoDescriptionTextControl;



		/// <summary>
		/// Initializes a new instance of the PMC.UI.Forms.TenFt.RadioInfo10ftTopology class.
		/// </summary>
		/// <param name="aBaseForm">
		/// BaseForm control that this topology acts on.
		/// </param>
		/// <param name="aPlayerPaletteType">
		/// Type of form that is to be used as the player.
		/// </param>
		public RadioInfo10ftTopology(BaseForm aBaseForm, Type aPlayerPaletteType)
			: base(aBaseForm, aPlayerPaletteType)
		{
			ControlFactory controlFactory;

			// Info title
			controlFactory = new ControlFactory("InfoTitle", "86");
			// The "as" cast yields null if the factory builds some other text control type, and
			// the next line would then throw NullReferenceException.
			InfoTitleTextControl = controlFactory.CreateTextControl() as GalrozaTextControl;
			InfoTitleTextControl.StretchMode = GalrozaTextStretchModes.StretchToFit;
			InfoTitleTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			InfoTitleTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			InfoTitleTextControl.Parent = aBaseForm.GetPanel();
			// Starts out empty until SetInfoTitle supplies the channel title.
			InfoTitleTextControl.Text = "";

			// Info description
			controlFactory = new ControlFactory("InfoDescription", "87");
			InfoDescriptionTextControl = controlFactory.CreateTextControl() as GalrozaTextControl;
			InfoDescriptionTextControl.StretchMode = GalrozaTextStretchModes.StretchToFit;
			InfoDescriptionTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			InfoDescriptionTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			// Top alignment keeps the first lines of a long description in view, with any overflow
			// trimmed with an ellipsis.
			InfoDescriptionTextControl.VerticalAlign = System.Drawing.StringAlignment.Near;
			InfoDescriptionTextControl.Parent = aBaseForm.GetPanel();
			// Starts out empty until SetInfoDescription supplies the channel text.
			InfoDescriptionTextControl.Text = "";
		}

		/// <summary>
		/// Initializes a new instance of the PMC.UI.Forms.TenFt.RadioInfo10ftTopology class.
		/// </summary>
		/// <param name="aBaseForm">
		/// BaseForm control that this topology acts on.
		/// </param>
		public RadioInfo10ftTopology(BaseForm aBaseForm)
			: this(aBaseForm, null)
		{
		}

		/// <summary>
		/// Sets up the topology.
		/// </summary>
		public override void SetUp()
		{
			// Runs first so the base setup has finished before the title's scale and both heights
			// are read below.
			base.SetUp();

			// The description takes the title's caption scale, so both texts render at one size
			// and a line of description is as tall as the title.
			InfoDescriptionTextControl.CaptionScale = InfoTitleTextControl.CaptionScale;
			// Integer division rounds down, so only whole title-height lines count: a 100-pixel
			// description under a 30-pixel title gives 3 lines. A zero title height throws
			// DivideByZeroException here.
			InfoDescriptionTextControl.MaxVisibleLines = InfoDescriptionTextControl.Height / InfoTitleTextControl.Height;
		}

		/// <summary>
		/// Sets the title of the channel to be displayed under the player.
		/// </summary>
		/// <param name="aTitle">
		/// Title of the channel
		/// </param>
		public void SetInfoTitle(string aTitle)
		{
			InfoTitleTextControl.Text = aTitle;	
		}

		/// <summary>
		/// Sets the info description of the channel to be displayed under the player.
		/// </summary>
		/// <param name="aDescription">
		/// Info about the channel.
		/// </param>
		public void SetInfoDescription(string aDescription)
		{
			InfoDescriptionTextControl.Text = aDescription;	}
	}

	/// <summary>
	/// The Teletext 10ft Topology. Allows Teletext to run in full screen 
	/// standalone manner.
	/// </summary>
	public class Teletext10ftFormTopology : PlayerFormTopology
	{
		/// <summary>
		/// Teletext container to host teletext itself.
		/// </summary>
		private TeletextContainer teletextContainer;

		/// <summary>
		/// Initializes a new instance of the PMC.UI.Forms.TenFt.Teletext10ftFormTopology class.
		/// </summary>
		/// <param name="aBaseForm">
		/// BaseForm control that this topology acts on.
		/// </param>
		public Teletext10ftFormTopology(BaseForm aBaseForm)
			: base(aBaseForm, null)
		{
		}

		/// <summary>
		/// Sets Teletext Container that acts as a host for Teletext.
		/// </summary>
		/// <param name="aTeletextContainer">
		/// Teletext Container. Must host TeletextControl.
		/// </param>
		public void SetTeletextContainer(TeletextContainer aTeletextContainer)
		{
			// Stores the container as given with no null check. GetPlayerControl hands this same
			// object back as the player control.
			teletextContainer = aTeletextContainer;
		}

		/// <summary>
		/// Completes initialization. Making sure that the player control is always on.
		/// </summary>
		public override void CompleteInitialization()
		{
			// The visibility check below comes after the base call, so it overrides whatever
			// visibility the base initialization left on the player control.
			base.CompleteInitialization();

			// Make sure teletext is always on
			if (!(this.PlayerControl.Visible))
			{
				// Only ever switches visibility on. This topology never hides the teletext
				// container.
				this.PlayerControl.Visible = true;
			}
		}

		/// <summary>
		/// Gets the player control, ie. the teletext container.
		/// </summary>
		/// <returns>
		/// The teletext container.
		/// </returns>
		protected override System.Windows.Forms.Control GetPlayerControl()
		{
			// Returns null until SetTeletextContainer has been called, so the container has to be
			// set before initialization that uses the player control.
			return teletextContainer;
		}
	}
}
