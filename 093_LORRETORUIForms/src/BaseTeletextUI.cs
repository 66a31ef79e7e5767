/*
 * Base form that gets a TV controller from the controller manager and turns its teletext and
 * channel events into protected virtual hooks for subclasses. Initialize takes the controller,
 * subscribes a private relay for each teletext event (page bitmap, save request, page and subpage
 * figures, table of contents), subscribes the channel-switch hook directly and resumes teletext
 * updates. Uninitialize undoes this in mirror order: it unsubscribes, suspends updates and
 * releases the controller by type. Initialize must run first, since the controller field and the
 * accessors depend on it. The default hooks do nothing, and the save hook returns false.
 */
using System.Drawing;
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;
using BraviVia.PMC.Licensing;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for BaseTeletextUI.
	/// </summary>
	public class BaseTeletextUI : BaseForm
	{
		/// <summary>
		/// Assigned only in Initialize, so it is null until then; Uninitialize and
		/// TeletextControllerInstance dereference it.
		/// </summary>
		private TvController	tvController;
		private System.ComponentModel.IContainer components = null;

		public BaseTeletextUI()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Inits teletext lib.
		/// </summary>
		public override void Initialize()
		{
			// Base initialization runs before the controller is taken; Uninitialize calls the base
			// last, so the order mirrors.
			base.Initialize();

			this.tvController = ControllerManager.GetInstance().CreateTvController();

			this.tvController.Teletext.PageChanged				+= new TeletextPageChangedEventHandler(TeletextPageChanged);
			this.tvController.Teletext.BeforeSavingPage			+= new BeforeSaveTeletextPageEventHandler(BeforeSavingTeletextPage);
			this.tvController.Teletext.PageFiguresChanged		+= new TeletextPageFiguresChangedEventHandler(TeletextPageFiguresChanged);
			this.tvController.Teletext.TableOfContentsChanged	+= new TeletextTopChangedEventHandler(TeletextTableOfContentsChanged);

			// The virtual hook itself is the handler, so an override receives channel switches
			// with no private relay in between.
			this.tvController.ChannelSwitched					+= new ChannelChangedHandler(OnChannelChanged);

			// teletext display is always resumed
			this.tvController.Teletext.ResumeUpdate();
		}

		/// <summary>
		/// Uninits teletext library
		/// </summary>
		public override void Uninitialize()
		{
			// Each new delegate matches the one added in Initialize because delegates compare by
			// target and method; without these removals the controller would keep calling this
			// form after Uninitialize.
			this.tvController.Teletext.PageChanged				-= new TeletextPageChangedEventHandler(TeletextPageChanged);
			this.tvController.Teletext.BeforeSavingPage			-= new BeforeSaveTeletextPageEventHandler(BeforeSavingTeletextPage);
			this.tvController.Teletext.PageFiguresChanged		-= new TeletextPageFiguresChangedEventHandler(TeletextPageFiguresChanged);
			this.tvController.Teletext.TableOfContentsChanged	-= new TeletextTopChangedEventHandler(TeletextTableOfContentsChanged);

			this.tvController.ChannelSwitched					-= new ChannelChangedHandler(OnChannelChanged);

			// teletext display is suspended
			this.tvController.Teletext.SuspendUpdate();

			// Runs after the handlers are removed and updates suspended, and before the base
			// uninitializes.
			ControllerManager.GetInstance().ReleaseController(typeof(TvController));

			base.Uninitialize();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Overridable virtual methods


		protected virtual void OnTeletextPageChanged(Bitmap pageBitamp)
		{
		}

		/// <summary>
		/// The bool goes back through BeforeSavingTeletextPage to the teletext controller, and ref
		/// lets an override replace the file name it uses.
		/// </summary>
		protected virtual bool OnBeforeSavingTeletextPage(ref string aFileName)
		{
			return false;
		}

		protected virtual void OnTeletextPageFiguresChanged(int aPageNumber, int aSubpageNumber, int aSubpagesCount)
		{
		}

		protected virtual void OnTeletextTableOfContentsChanged(ITeletextTop aTop)
		{
		}

		protected virtual void OnChannelChanged(string aNewChannelName, bool realSwitch)
		{
		}


		#endregion

		/// <summary>
		/// Dereferences the controller field, so reading it before Initialize throws a
		/// NullReferenceException.
		/// </summary>
		protected  TeletextController TeletextControllerInstance
		{
			get
			{ 
				return this.tvController.Teletext;
			}
		}

		/// <summary>
		/// Returns null before Initialize.
		/// </summary>
		protected  TvController TvControllerInstance
		{
			get
			{ 
				return this.tvController;
			}
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#region Event handlers

		/// <summary>
		/// Receive teletext page changed event
		/// </summary>
		private void TeletextPageChanged(Bitmap pageBitamp)
		{
			OnTeletextPageChanged(pageBitamp);
		}

		/// <summary>
		/// Receive before saving teletext page event
		/// </summary>
		private bool BeforeSavingTeletextPage(ref string aFileName)
		{
			// The name is passed by ref in both calls, so a name changed by an override reaches
			// the event's raiser.
			return OnBeforeSavingTeletextPage(ref aFileName);
		}

		/// <summary>
		/// Receive teletext page figures changed event
		/// </summary>
		private void TeletextPageFiguresChanged(int aPageNumber, int aSubpageNumber, int aSubpagesCount)
		{
			OnTeletextPageFiguresChanged(aPageNumber, aSubpageNumber, aSubpagesCount);
		}

		/// <summary>
		/// Receive table of contents changed event.
		/// </summary>
		private void TeletextTableOfContentsChanged(ITeletextTop aTop)
		{
			OnTeletextTableOfContentsChanged(aTop);
		}

		#endregion
	}
}
