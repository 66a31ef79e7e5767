using Elreno.Spezi.Controls;
using LORRETOR.Controller.Tv;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// A class to encapsulate common methods and properties amongst player forms
	/// derived from TvPlayerFormTopology.
	/// Child forms can access this through the Topology property.
	/// </summary>
	public class TvInfo10ftTopology : TvPlayerFormTopology
	{
		#region variables (protected)

		/// <summary>
		/// GalrozaTextControl used to display the title of the selected program entry.
		/// </summary>
		protected GalrozaTextControl InfoTitleTextControl;

		/// <summary>
		/// GalrozaTextControl used to display the description of the selected program entry.
		/// </summary>
		protected GalrozaTextControl InfoDescriptionTextControl;

		#endregion

		#region constructors

		/// <summary>
		/// Constructor, takes baseform and tv player palette type.
		/// </summary>
		/// <param name="aBaseForm">BaseForm object.</param>
		/// <param name="aPlayerPaletteType">TV player palette type.</param>
		public TvInfo10ftTopology(BaseForm aBaseForm, System.Type aPlayerPaletteType) : base(aBaseForm, aPlayerPaletteType)
		{
			// common controls for epg & info players.
			ControlFactory cFact = new ControlFactory("InfoTitle", "86");
			// The description control below copies its caption scale from this title and divides
			// its height by this title's height, so the title is created first.
			InfoTitleTextControl = (GalrozaTextControl) cFact.CreateTextControl();
			InfoTitleTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			InfoTitleTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			InfoTitleTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			InfoTitleTextControl.Parent = aBaseForm.GetPanel();
			InfoTitleTextControl.Text = "";

			// Both controls start with empty text until a show is set.
			cFact = new ControlFactory("InfoDescription", "87");
			InfoDescriptionTextControl = (GalrozaTextControl) cFact.CreateTextControl();
			InfoDescriptionTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			InfoDescriptionTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			InfoDescriptionTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			InfoDescriptionTextControl.VerticalAlign = System.Drawing.StringAlignment.Near;
			InfoDescriptionTextControl.Parent = aBaseForm.GetPanel();
			InfoDescriptionTextControl.Text = "";
		}

		/// <summary>
		/// Constructor, takes only baseform.
		/// </summary>
		/// <param name="aBaseForm">BaseForm object.</param>
		public TvInfo10ftTopology(BaseForm aBaseForm) : this(aBaseForm, null)
		{
		}
		#endregion

		#region methods (public)

		/// <summary>
		/// Class specific setup.
		/// </summary>
		public override void SetUp()
		{
			// base.SetUp runs first so that both controls have their final sizes and scale before
			// they are read here.
			base.SetUp();

			// The description is drawn at the same text scale as the title, so one title height
			// equals one description line.
			InfoDescriptionTextControl.CaptionScale = InfoTitleTextControl.CaptionScale;
			
			// Integer division gives the number of whole lines that fit; for example, a height of
			// 100 with a title height of 30 gives 3. A zero title height would throw.
			InfoDescriptionTextControl.MaxVisibleLines = InfoDescriptionTextControl.Height / InfoTitleTextControl.Height;
		}

		/// <summary>
		/// Sets the text to title text control.
		/// </summary>
		/// <param name="aTitle">Title text</param>
		public void SetInfoTitle(string aTitle)
		{
			InfoTitleTextControl.Text = aTitle;
		}

		/// <summary>
		/// Sets the text to description text control.
		/// </summary>
		/// <param name="aDescription">Description text</param>
		public void SetInfoDescription(string aDescription)
		{
			InfoDescriptionTextControl.Text = aDescription;
		}
		#endregion
	}
}
