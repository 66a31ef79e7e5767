/*
 * Provides a floating two-foot dialog that lists one kind of DVD option and applies the user's
 * choice to a MoviePlayerController. The abstract base handles the list view, initial selection
 * and closing, and uses four template methods to get the entries, the current index and the title,
 * and to apply a chosen index. Initialize fills the list; when the panel's visibility changes, the
 * controller's current choice is highlighted. A click or the mapped SELECT key applies the
 * highlighted row and closes the dialog, while PARENT closes it without a change. The subclasses
 * for angles, audio languages and audio modes map list row i directly to controller index i.
 */
using System;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using LORRETOR.Controller.Movie;

using BraviVia.Translation;
using BraviVia.PMC;
using LORRETOR.Controller.Base;

namespace LORRETOR.UI.Forms
{
	public abstract class MovieDvdFeature2ftUI : BaseForm
	{
		#region Private members attributes
		private WinListView listView;
		private System.Windows.Forms.ColumnHeader nameColumnHeader;
		
		/// <summary>
		/// Never null after construction; subclasses reach it through MovieController.
		/// </summary>
		private LORRETOR.Controller.Movie.MoviePlayerController movieController;
		#endregion

		#region Template methods
		protected abstract string [] GetFeatureList();		
		protected abstract int GetCurrentFeatureIndex();
		protected abstract string GetTitle();
		protected abstract void OnFeatureSelected(int featureIndex);
		#endregion		

		public MovieDvdFeature2ftUI(LORRETOR.Controller.Movie.MoviePlayerController aMovieController)
		{
			InitializeComponent();			

			if (aMovieController == null)
			{
				// A missing controller fails straight away instead of on the first template call.
				// InitializeComponent has already run by then.
				throw new ArgumentNullException("aDvdController");
			}			

			movieController = aMovieController;
		}

		/// <summary>
		/// All three dialogs share one skin with the player parameter selector.
		/// </summary>
		protected override string GetSkinName()
		{
			return "PlayerParameterSelector2ftUI";
		}

		public override void Initialize()
		{
			base.Initialize();

			FillUIControls();					
		}
																						
		#region BaseForm protected overrides
		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		} 
		#endregion

		#region Protected properties
		protected LORRETOR.Controller.Movie.MoviePlayerController MovieController
		{
			get
			{
				return movieController;
			}
		}
		#endregion

		#region Private methods
		private void FillUIControls()
		{
			//set dvd title
			this.Text = GetTitle();

			//add items in list view			
			string [] array = GetFeatureList();

			// Rows keep array order, so row index equals the index later passed to
			// OnFeatureSelected.
			foreach (string arrayItem in array)
			{
				listView.Items.Add(arrayItem);
			}

			// -2 is the WinForms autosize value. Here it stretches the only column, whose header
			// is hidden, across the list.
			nameColumnHeader.Width = -2;
		}
				
		private void OpenItem()
		{
			// With no row highlighted nothing is applied, but the dialog still closes below.
			if (listView.GetSelectedIndex() >= 0)
			{
				OnFeatureSelected(listView.GetSelectedIndex());				
			}

			//close form
			OnClosedForm(this, EventArgs.Empty);
		}
		#endregion

		#region UI Events
		private void OnPanelVisibleChanged(object sender, System.EventArgs e)
		{
			// This runs on both show and hide. A negative value leaves no row highlighted, and any
			// other value must be below the number of rows, or the Items indexer throws.
			int currentIndex = GetCurrentFeatureIndex();

			// Gives the list focus first so the highlighted row also receives the keyboard cursor.
			listView.Select();

			if (currentIndex >= 0)
			{
				listView.Items[currentIndex].Focused = true;
				listView.Items[currentIndex].Selected = true;
			}			
		}

		private void OnClickItem(object sender, System.EventArgs e)
		{
			OpenItem();
		}

		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// SELECT applies the choice just like a click does. Both checks run, so a key matching
			// both mappings would apply the choice and then close again.
			if (MappedKey.SELECT.IsEqual(e))
			{
				OpenItem();
			}

			if (MappedKey.PARENT.IsEqual(e))
			{
				OnClosedForm(sender, e);
			}
		}
				
		#endregion

		#region UI Generated code
		private void InitializeComponent()
		{
			this.listView = new WinListView();
			this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.panel.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.listView);
			this.panel.Location = new System.Drawing.Point(34, 28);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(558, 590);
			this.panel.VisibleChanged += new System.EventHandler(this.OnPanelVisibleChanged);
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.nameColumnHeader});
			this.listView.ControlID = "21";
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView.LastColumnFitsWidth = false;
			this.listView.Location = new System.Drawing.Point(17, 100);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(528, 476);			
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.listView.Click += new System.EventHandler(this.OnClickItem);
			// 
			// MovieDvdFeature2ft
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(739, 684);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MovieDvdFeature2ftUI";
			this.panel.ResumeLayout(false);

		}
		#endregion		
						
	}

	public class MovieDvdAngles2ftUI : MovieDvdFeature2ftUI
	{
		public MovieDvdAngles2ftUI(MoviePlayerController aMovieController):base(aMovieController)
		{			
		}
		
		#region MovieDvdFeature2ft abstract overrides
		protected override int GetCurrentFeatureIndex()
		{
			return MovieController.CurrentAngle;
		}

		protected override string [] GetFeatureList()
		{
			// The list has one entry per angle, so zero angles gives an empty list.
			string [] anglesList = new string[MovieController.AnglesCount];

			string prefix = LanguageManager.GetInstance().GetString("DVD_ANGLE_PREFIX");
			
			for (int angleIndex = 0; angleIndex < MovieController.AnglesCount; angleIndex++)
			{
				// Labels are 1-based but indexes stay 0-based: with 3 angles the rows read
				// prefix+"1" to prefix+"3", and choosing the second row sets CurrentAngle to 1.
				anglesList[angleIndex] = prefix + (angleIndex+1);
			}

			return anglesList;
		}

		protected override string GetTitle()
		{
			return LanguageManager.GetInstance().GetString("DVD_ANGLE");
		}		

		protected override void OnFeatureSelected(int featureIndex)
		{
			MovieController.CurrentAngle = featureIndex;
		}
		#endregion		
	}

	public class MovieDvdAudioLanguages2ftUI : MovieDvdFeature2ftUI
	{
		public MovieDvdAudioLanguages2ftUI(MoviePlayerController aMovieController):base(aMovieController)
		{			
		}
		
		#region MovieDvdFeature2ft abstract overrides
		protected override int GetCurrentFeatureIndex()
		{
			return MovieController.CurrentAudioLanguage;
		}

		protected override string [] GetFeatureList()
		{
			// The controller's array is shown unchanged, so its order sets the indexes that
			// CurrentAudioLanguage receives.
			return MovieController.AudioLanguages;		
		}

		protected override string GetTitle()
		{
			return LanguageManager.GetInstance().GetString("DVD_AUDIO_LANGUAGES");
		}

		protected override void OnFeatureSelected(int featureIndex)
		{
			MovieController.CurrentAudioLanguage = featureIndex;
		}
		#endregion		
	}

	public class MovieDvdAudioModes2ftUI : MovieDvdFeature2ftUI
	{
		public MovieDvdAudioModes2ftUI(MoviePlayerController aMovieController):base(aMovieController)
		{			
		}		
		
		#region MovieDvdFeature2ft abstract overrides
		protected override int GetCurrentFeatureIndex()
		{
			return MovieController.CurrentAudioLanguageMode;
		}

		protected override string [] GetFeatureList()
		{
			// As with languages, the row position is the mode index passed back to
			// CurrentAudioLanguageMode.
			return MovieController.AudioLanguageModes;
		}

		protected override string GetTitle()
		{
			return LanguageManager.GetInstance().GetString("DVD_AUDIO_MODES");
		}

		protected override void OnFeatureSelected(int featureIndex)
		{
			MovieController.CurrentAudioLanguageMode = featureIndex;
		}
		#endregion	
	}
}
