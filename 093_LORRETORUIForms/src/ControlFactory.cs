/*
 * Builds new skinned controls with fixed colors, fonts, sizes and alignment, and stamps each with
 * the name and control ID given to the constructor. Button-like controls get their Name through
 * the public static prefix helpers, so other code can rebuild that Name from the bare name. The
 * text control and the panel use the name unchanged. Each call returns a new control that has no
 * parent and that the factory keeps no reference to, so one factory can be called many times for
 * the same name and ID.
 */
using System;
using System.Drawing;
using Elreno.Spezi.Controls;
using Elreno.Elrivia.Controls;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// <para>This control factory creates Elreno controls based on default attribute values.
	/// A client object that calls this factory may later change the properties of the control
	/// to other values if this is required.</para>
	/// <para>The client object will have to add the created control to the form that will contain it.</para>
	/// </summary>
	public class ControlFactory
	{
		/// <summary>
		/// Used by both the unselectable button and the radio button, so the two get the same Name
		/// from one factory; for example, the name "Play" becomes "buttonPlay".
		/// </summary>
		private static readonly string BUTTON_CONTROL_NAME_PREFIX	= "button";
		/// <summary>
		/// Prefix for navigator names; for example, the name "Play" becomes "navigatorPlay".
		/// </summary>
		private static readonly string NAVIGATOR_CONTROL_NAME_PREFIX	= "navigator";

		/// <summary>
		/// Bare name: it is given a prefix for buttons and navigators, and is used as is for the
		/// text control's Name and Text and for the panel's Name.
		/// </summary>
		private string name;
		/// <summary>
		/// Copied unchanged onto the ControlID of every control this factory builds.
		/// </summary>
		private string controlID;

		/// <summary>Initializes the control factory with a name and the xml ControlID.</summary>
		/// <param name="aName">Onscreen display name of this control.</param>
		/// <param name="aControlID">Control ID as written in the xml file, i.e. MainMenuFriendlyNameButton.</param>
		public ControlFactory(string aName, string aControlID)
		{
			// No checks are made. A null name still produces prefixed names, because string
			// concatenation treats null as empty, so "button" + null gives "button".
			this.name = aName;
			this.controlID = aControlID;
		}

		/// <summary>Creates an unselectable GalrozaButton control.</summary>
		/// <returns>Unselectable button control.</returns>
		public  System.Windows.Forms.Control CreateUnselectableButton()
		{
			// Disabled, down and mouse-over images start null, so until a caller assigns them,
			// only colors distinguish those states.
			UnselectableButton newButton					= new UnselectableButton();
			newButton.BackColor								= System.Drawing.Color.Transparent;
			newButton.CaptionAntiAlias						= Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			newButton.CaptionHorizontalAlign				= System.Drawing.StringAlignment.Near;
			// The same Offset and CaptionScale are set in CreateRadioButtonControl. Changing one
			// without the other gives the two control kinds different caption placement.
			newButton.Offset								= new System.Drawing.Point(
																	50,
																	140);
			newButton.CaptionScale							= new System.Drawing.Size(
																	950,
																	800);
			newButton.CaptionStretchMode					= Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			// The size is in GraphicsUnit.Pixel, so the 36 px caption does not follow screen DPI.
			// The navigator and the text control use point sizes instead.
			newButton.Font									= new System.Drawing.Font(
																	"Arial",
																	36F,
																	System.Drawing.FontStyle.Bold,
																	System.Drawing.GraphicsUnit.Pixel,
																	((byte)(0)));
			newButton.ForeColor								= System.Drawing.Color.White;
			newButton.ForeColorDisabled						= System.Drawing.Color.LightGray;
			newButton.ForeColorDown							= System.Drawing.Color.White;
			newButton.ForeColorMouseOver					= System.Drawing.Color.White;
			newButton.ImageDisabled							= null;
			newButton.ImageDown								= null;
			newButton.ImageMouseOver						= null;
			newButton.ImageStretch							= true;
			newButton.TabIndex								= 0;
			// Also set on the radio button and the navigator.
			newButton.IgnoreArrowKeys						= true;
			newButton.Visible								= true;
			// Set before ControlID. Both come from the factory's fields, not from arguments.
			newButton.Name									= GetButtonControlFullName(this.name);

			newButton.ControlID								= this.controlID;
			return newButton;
		}

		/// <summary>Creates an GalrozaNavigator control.</summary>
		/// <returns>New navigator control.</returns>
		public System.Windows.Forms.Control CreateNavigatorControl()
		{
			// No Visible or TabIndex is set here, so these keep the control's own defaults.
			GalrozaNavigator newNavigator		= new GalrozaNavigator();
			newNavigator.BackColor			= System.Drawing.Color.Transparent;
			newNavigator.ControlID			= this.controlID;
			newNavigator.DoubleBuffer		= true;
			newNavigator.Font				= new System.Drawing.Font(
													"Arial",
													8.25F,
													System.Drawing.FontStyle.Bold,
													System.Drawing.GraphicsUnit.Point,
													((byte)(0)));
			newNavigator.ForeColor			= System.Drawing.Color.Black;
			newNavigator.Location			= new System.Drawing.Point(16, 16);
			newNavigator.Name				= GetNavigatorFullName(this.name);
			// With Navigable false and switch mode Never, the navigator starts non-navigable.
			newNavigator.Navigable			= false;
			newNavigator.NavigableSwitchMode= NavigableSwitchMode.Never;
			// New key arrays are built on each call, so changing one navigator's keys does not
			// affect another's.
			newNavigator.NextKeys			= new System.Windows.Forms.Keys[] {System.Windows.Forms.Keys.Down, System.Windows.Forms.Keys.Right};
			newNavigator.PrevKeys			= new System.Windows.Forms.Keys[] {System.Windows.Forms.Keys.Up, System.Windows.Forms.Keys.Left};
			// -1 means no item is selected when the control is created.
			newNavigator.SelectedIndex		= -1;
			newNavigator.Size				= new System.Drawing.Size(176, 24);
			newNavigator.CanDisableButtons	= false;
			newNavigator.IgnoreArrowKeys	= true;
			return newNavigator;
		}

		/// <summary>Creates a GalrozaRadioButton control.</summary>
		/// <returns>New radio button control.</returns>
		public System.Windows.Forms.Control CreateRadioButtonControl()
		{
			// Starts unchecked. Every color pair for the checked and unchecked states is white,
			// except the two disabled states, which are LightGray.
			Elreno.Spezi.Controls.GalrozaRadioButton newRadioButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			newRadioButton.BackColor								= System.Drawing.Color.Transparent;
			newRadioButton.CaptionAntiAlias						= Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			newRadioButton.CaptionHorizontalAlign					= System.Drawing.StringAlignment.Near;
			newRadioButton.Offset									= new System.Drawing.Point(
																			50,
																			140);
			newRadioButton.CaptionScale							= new System.Drawing.Size(
																			950,
																			800);
			newRadioButton.CaptionStretchMode						= Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			newRadioButton.Checked									= false;
			newRadioButton.Font									= new System.Drawing.Font(
																			"Arial",
																			36F,
																			System.Drawing.FontStyle.Bold,
																			System.Drawing.GraphicsUnit.Pixel,
																			((byte)(0)));
			newRadioButton.ForeColor								= System.Drawing.Color.White;
			newRadioButton.ForeColorChecked						= System.Drawing.Color.White;
			newRadioButton.ForeColorDisabled						= System.Drawing.Color.LightGray;
			newRadioButton.ForeColorDisabledChecked				= System.Drawing.Color.LightGray;
			newRadioButton.ForeColorDown							= System.Drawing.Color.White;
			newRadioButton.ForeColorDownChecked					= System.Drawing.Color.White;
			newRadioButton.ForeColorMouseOver						= System.Drawing.Color.White;
			newRadioButton.ForeColorMouseOverChecked				= System.Drawing.Color.White;
			// All eight image slots are null, so a caller or later skinning must supply any
			// images.
			newRadioButton.ImageChecked							= null;
			newRadioButton.ImageCheckedDisabled					= null;
			newRadioButton.ImageCheckedDown						= null;
			newRadioButton.ImageCheckedMouseOver					= null;
			newRadioButton.ImageDisabled							= null;
			newRadioButton.ImageDown								= null;
			newRadioButton.ImageMouseOver							= null;
			newRadioButton.ImageNormal								= null;
			newRadioButton.ImageStretch							= true;
			newRadioButton.TabIndex								= 0;
			newRadioButton.IgnoreArrowKeys							= true;
			newRadioButton.Visible									= true;
			// Uses the same "button" prefix as CreateUnselectableButton.
			newRadioButton.Name									= GetButtonControlFullName(this.name);
					
			newRadioButton.ControlID								= this.controlID;
			return newRadioButton;
		}

		/// <summary>Creates a GalrozaTextControl control.</summary>
		/// <returns>New text control.</returns>
		public  System.Windows.Forms.Control CreateTextControl()
		{
			// The text control is the only one whose Text is set; it shows the bare name.
			GalrozaTextControl newGalrozaTextControl				= new GalrozaTextControl();
			newGalrozaTextControl.AntiAlias					= Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			newGalrozaTextControl.BackColor					= System.Drawing.Color.Transparent;
			newGalrozaTextControl.Font							= new System.Drawing.Font(
																	"Arial",
																	9.75F,
																	System.Drawing.FontStyle.Bold,
																	System.Drawing.GraphicsUnit.Point,
																	((byte)(0)));
			newGalrozaTextControl.ForeColor					= System.Drawing.Color.White;
			// Text is right-aligned and vertically centred inside the 96x23 box placed at (88,
			// 80).
			newGalrozaTextControl.HorizontalAlign				= System.Drawing.StringAlignment.Far;
			newGalrozaTextControl.Location						= new System.Drawing.Point(88, 80);
			newGalrozaTextControl.Size							= new System.Drawing.Size(96, 23);
			newGalrozaTextControl.StretchMode					= Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			// Its TabIndex is 8, while the button, radio button and panel get 0.
			newGalrozaTextControl.TabIndex						= 8;
			newGalrozaTextControl.Text							= this.name;
			newGalrozaTextControl.VerticalAlign				= System.Drawing.StringAlignment.Center;
			newGalrozaTextControl.Visible						= true;
			newGalrozaTextControl.Name							= this.name;

			newGalrozaTextControl.ControlID					= this.controlID;
			return newGalrozaTextControl;
		}

		/// <summary>Creates a GalrozaPanel control.</summary>
		public Elreno.Spezi.Controls.GalrozaPanel CreatePanel()
		{
			// Returns the concrete GalrozaPanel type, not Control, so callers can set panel
			// members without casting.
			Elreno.Spezi.Controls.GalrozaPanel newPanel = new Elreno.Spezi.Controls.GalrozaPanel();
			newPanel.BackColor					= System.Drawing.Color.Black;
			newPanel.ControlID						= this.controlID;
			newPanel.GroupBoxCaption				= "";
			newPanel.Location						= new System.Drawing.Point(288, 192);
			newPanel.Name							= this.name;
			// The outline is drawn with RGB 144, 145, 153, at an OutlineWidth of 1.
			newPanel.OutlineColor					= System.Drawing.Color.FromArgb(
															144,
															145,
															153);
			newPanel.OutlineWidth					= 1;
			newPanel.RescaleMode					= false;
			newPanel.TabIndex						= 0;
			newPanel.Transparency					= 1;
			return newPanel;
		}

		/// <summary>Prepends a button prefix to the name of the control.</summary>
		/// <param name="aName">Name to which the prefix will be added.</param>
		/// <returns>Full button name.</returns>
		public static string GetButtonControlFullName(string aName)
		{
			// Plain concatenation with no separator: "button" + "Ok" gives "buttonOk".
			return BUTTON_CONTROL_NAME_PREFIX + aName;
		}

		/// <summary>Prepends a navigator prefix to the name of the control.</summary>
		/// <param name="aName">Name to which the prefix will be added.</param>
		/// <returns>Full name of the GalrozaNavigator control.</returns>
		public static string GetNavigatorFullName(string aName)
		{
			// Plain concatenation with no separator: "navigator" + "Ok" gives "navigatorOk".
			return NAVIGATOR_CONTROL_NAME_PREFIX + aName;
		}
	}
}
