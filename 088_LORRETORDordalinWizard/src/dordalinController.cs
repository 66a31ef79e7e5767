/*
 * Runs a setup wizard as a state machine. Initialize picks a starting state from the stored
 * account, account checks and command-line switches. Run then loops: it calls one page method per
 * state and stores the state that method returns, until a completion or exit state shows a final
 * page. The page methods show modal dialogs and turn their results into next states, and several
 * of them write account data to Config, call EPGSync and write hashes through DORDALINAccount.
 * stateMessage_ is shared: error paths fill it before returning ST_ERROR, and DisplayError and
 * DoGetOut(true) show it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.Dordalin.Access;

namespace LORRETOR.Dordalin.Wizard
{
	/// <summary>
	/// implementation of Wizard controller: implements UI navigation
	/// </summary>
	public class dordalinController
	{
		/// <summary>
		/// Current wizard state. Run reads it on every pass and replaces it with the state the page
		/// method returns; until Initialize runs it holds the enum's default value.
		/// </summary>
		private dordalinState	state_;
		/// <summary>
		/// Text shown by DisplayError and by DoGetOut(true). It starts as the WIZARD_DONE text and
		/// is overwritten by GetState on an expired account, by DoCreateAccount, and by the channel
		/// and job error paths.
		/// </summary>
		private string		stateMessage_	= LanguageManager.GetInstance().GetString("WIZARD_DONE");

		public dordalinController() {
		}

		//
		// initialize Controller based on information stored in config.xml and subscription info
		// called after ctor() and before Run()
		//
		public void Initialize()
		{
			// GetState runs first because it may call EPGSync and set stateMessage_; the switches
			// below only override the state it picked.
			this.state_ = this.GetState();

			// Each switch must be passed as a whole argument of its own. The executable path is
			// not searched.
			if(HasSwitch("-a"))
			{
				// The switches are tested in the order -a, -c, -j and a later match wins. For
				// example, "-a -j" starts at ST_GET_JOBS, because the -j test runs last.
				this.state_ = dordalinState.ST_CREATE_ACCOUNT;
			}
			if(HasSwitch("-c"))
			{
				this.state_ = dordalinState.ST_MAP_CHANNELS;
			}
			if(HasSwitch("-j"))
			{
				this.state_ = dordalinState.ST_GET_JOBS;
			}
		}

		//
		// true if the given switch is one of the arguments, ignoring the executable path
		//
		private static bool HasSwitch(string name)
		{
			// GetCommandLineArgs puts the executable at index 0, which is why the loop starts at
			// 1.
			string[] args = System.Environment.GetCommandLineArgs();
			for(int i = 1; i < args.Length; i++)
			{
				// The comparison is exact and case-sensitive, so "-A" or "/a" does not count as a
				// match.
				if(args[i] == name)
				{
					return true;
				}
			}
			return false;
		}

		//
		// calculate state
		//
		private dordalinState GetState()
		{
			// An empty stored account name means no setup has happened yet, so the wizard starts
			// at the welcome page.
			if("" == Config.GetInstance().GetAccount())
			{
				return dordalinState.ST_INTRO;
			}

			// check for hash is faster that 
			if(false == ((new DORDALINAccount()).IsValidAccount()))
			{
				return dordalinState.ST_INTRO;
			}

			// check for account status
			if(false == EPGSync.GetInstance().GetAccountStatus())
			{
				// This is the only path in GetState that changes stateMessage_. It makes
				// DisplayError show the expired-account text.
				this.stateMessage_ = LanguageManager.GetInstance().GetString("ACCOUNT_EXPIRED");
				return dordalinState.ST_ERROR;
			}
			// The channel mapping check runs only after the account has been confirmed active; if
			// it passes, the wizard goes straight to the job list.
			if(false == ((new DORDALINAccount()).IsChannelsMappingDone()))
			{
				return dordalinState.ST_MAP_CHANNELS;
			}
			
			return dordalinState.ST_GET_JOBS;
		}

		//
		// do the work
		//
		public void Run() 
		{
			// The loop ends only through the three final cases, each of which shows its closing
			// page and returns.
			while(true)
			{
				switch(this.state_) 
				{
					case dordalinState.ST_INTRO:			{ this.state_ = DoIntro();			break; }
					case dordalinState.ST_IS_EXISTING_ACCOUNT: { this.state_ = DoIsExistingAccount(); break; }
					case dordalinState.ST_CREATE_ACCOUNT:   { this.state_ = DoCreateAccount();	break; }
					case dordalinState.ST_ACCOUNT_INFO:     { this.state_ = DoEnterAccountInfo(); break; }
					case dordalinState.ST_NOT_ACTIVE:		{ this.state_ = DoActivate();		break; }
					case dordalinState.ST_MAP_CHANNELS:		{ this.state_ = DoMapChannels();	break; }
					case dordalinState.ST_GET_JOBS:			{ this.state_ = DoGetJobs();		break; }
					case dordalinState.ST_ERROR:			{ this.state_ = DisplayError();		break; }
					case dordalinState.ST_COMPLETED_WITH_INFO:	{ this.DoGetOutWithInfo();		return; }
					case dordalinState.ST_COMPLETED:		{ this.DoGetOut(true);				return; }
					case dordalinState.ST_EXIT:				{ this.DoGetOut(false);				return; }

					// Any state value without its own case is turned into ST_ERROR, which shows
					// stateMessage_ and then exits.
					default:							{ this.state_ = dordalinState.ST_ERROR; break; }
				}
			}
		}

		private dordalinState DoIsExistingAccount()
		{
			ExistingAccountUI existingAccount = new ExistingAccountUI();
			existingAccount.Text = LanguageManager.GetInstance().GetString("WIZARD_TITLE");
			DialogResult result = existingAccount.ShowDialog();
			// Retry goes back to the intro. Any other result except OK, such as Cancel or closing
			// the window, exits. OK branches on the user's choice in the dialog.
			if(DialogResult.Retry == result)
			{
				return dordalinState.ST_INTRO;
			}
			else if(DialogResult.OK != result)
			{
				return dordalinState.ST_EXIT;
			}
			if(existingAccount.IsExistingAccount())
				return dordalinState.ST_ACCOUNT_INFO;
			else
				return dordalinState.ST_CREATE_ACCOUNT;
		}

		private dordalinState DoCreateAccount()
		{
			DORDALINAccount dordalinAcc = new DORDALINAccount();
			// Both stored hashes are cleared before the dialog opens, so they are reset even if
			// the user then cancels.
			dordalinAcc.ResetAccountHash();
			dordalinAcc.ResetChannelsHash();
			
			UserDataUI userData = new UserDataUI();
			userData.HeaderTitleForPage = LanguageManager.GetInstance().GetString("USER_ACCOUNT_SETUP");
			userData.ExplanatoryText = LanguageManager.GetInstance().GetString("CREATE_NEW_ACCOUNT");

			ArrayList systemsArray = new ArrayList();
			// The service list holds a single entry, the product name read from the settings
			// manager.
			systemsArray.Add(PmcSettingsManager.GetInstance().GetProperty("DORDALIN.ProductName"));
			
			userData.SetServiceNames((string[])systemsArray.ToArray(typeof(string)));
			userData.HeaderTextForPage = LanguageManager.GetInstance().GetString("NEED_ACCOUNT");
			DialogResult result = userData.ShowDialog();
			if(DialogResult.OK == result)
			{
				// The entered name, password and service are written to Config before Reload and
				// SignUp are called on the account object.
				Config.GetInstance().SetAccount(userData.UserName);
				Config.GetInstance().SetPassword(userData.Password);
				Config.GetInstance().SetSystemID(userData.ServiceName);

				dordalinAcc.Reload();
				dordalinAcc.SignUp("");
				this.stateMessage_ = LanguageManager.GetInstance().GetString("CREATE_ACCOUNT");
				// This leads to the finish page with picture and web-redirect texts rather than to
				// channel mapping or the job list.
				return dordalinState.ST_COMPLETED_WITH_INFO;
			}
			else if(DialogResult.Retry == result)
			{
				return dordalinState.ST_IS_EXISTING_ACCOUNT;
			}
			return dordalinState.ST_EXIT;
		}

		private dordalinState DoEnterAccountInfo()
		{
			DORDALINAccount dordalinAcc = new DORDALINAccount();
			dordalinAcc.ResetAccountHash();
			dordalinAcc.ResetChannelsHash();

			UserDataUI userData = new UserDataUI();
			userData.HeaderTitleForPage = LanguageManager.GetInstance().GetString("USER_ACCOUNT_SETUP");
			userData.ExplanatoryText = LanguageManager.GetInstance().GetString("EXISTING_ACCOUNT");
			userData.HeaderTextForPage = LanguageManager.GetInstance().GetString("ACTIVATE_ACCOUNT");
			userData.UserDataText = LanguageManager.GetInstance().GetString("USER_DATA_PROVIDE_FIELDS");
			userData.SetFooterText = LanguageManager.GetInstance().GetString("USER_DATA_FILL_FIEDLDS");

			ArrayList systemsArray = new ArrayList();
			systemsArray.Add(PmcSettingsManager.GetInstance().GetProperty("DORDALIN.ProductName"));
			
			userData.SetServiceNames((string[])systemsArray.ToArray(typeof(string)));

			// The dialog is prefilled from Config, with the confirmation field set to the stored
			// password.
			userData.UserName = Config.GetInstance().GetAccount();
			userData.Password = Config.GetInstance().GetPassword();
			userData.PasswordConfirmation = Config.GetInstance().GetPassword();

			DialogResult result;
			bool done = false;
			// Each pass saves the entered data and tries to register it. The loop is left only by
			// a return: back, cancel, success, or declining to retry.
			while(false == done)
			{
				result = userData.ShowDialog();
				if(DialogResult.Cancel == result)
				{
					return dordalinState.ST_EXIT;
				}
				else if(DialogResult.Retry == result)
				{
					return dordalinState.ST_IS_EXISTING_ACCOUNT;
				}

				// Every attempt overwrites the stored account, password and system ID before
				// registration is tried.
				Config.GetInstance().SetAccount(userData.UserName);
				Config.GetInstance().SetPassword(userData.Password);
				Config.GetInstance().SetSystemID(userData.ServiceName);

				dordalinAcc.Reload();
				// The return value of RegisterAccount is not used here; the account status check
				// below decides whether the attempt succeeded.
				EPGSync.GetInstance().RegisterAccount();

				if(!EPGSync.GetInstance().GetAccountStatus())
				{
					// On failure the stored account name is cleared, so a later GetState starts
					// again at the intro.
					Config.GetInstance().SetAccount("");
				}
				else 
				{
					dordalinAcc.WriteAccountHash();
					// On success the hash is stored and GetState picks the next step: error if the
					// account is expired, channel mapping, or the job list.
					return this.GetState();
				} 

				RetryDialogUI retry = new RetryDialogUI();
				retry.Text = LanguageManager.GetInstance().GetString("USER_ACCOUNT_ACTIV_ERROR");
				retry.SetMessage("Could not verify this account. Do you want to try again with different account info?");

				// Only Yes shows the same dialog again, still holding the values the user last
				// entered.
				if(DialogResult.Yes != retry.ShowDialog())
				{
					return dordalinState.ST_EXIT;
				}
			}
			return dordalinState.ST_EXIT;
		}

		//
		// do account signup & activation
		//
		private dordalinState DoActivate()
		{
			dordalinAccountSignUp dordalinAccount = new dordalinAccountSignUp();

			dordalinAccount.HeaderTitleForPage = LanguageManager.GetInstance().GetString("ACCOUNT_SETUP");
			dordalinAccount.HeaderTextForPage = LanguageManager.GetInstance().GetString("SIGNUP_HEADER");
			dordalinAccount.TextForCompletedSignUp = LanguageManager.GetInstance().GetString("radioCompletedSignUp.Text");
			dordalinAccount.TextForAccountNotActivated = LanguageManager.GetInstance().GetString("radioAccountNotActivated.Text");
			dordalinAccount.TextForNoAccount = LanguageManager.GetInstance().GetString("radioNoAccount.Text");
			dordalinAccount.FooterTextForPage = LanguageManager.GetInstance().GetString("SIGNUP_FOOTER")
				+ "\n" + LanguageManager.GetInstance().GetString("SIGNUP_FOOTER_NEXT");

			// Any result other than OK on the sign-up page ends the wizard.
			if(DialogResult.OK != dordalinAccount.ShowDialog())
			{
				return dordalinState.ST_EXIT;
			}
			
			// If the user reports having no account, the wizard moves to account creation.
			if(!dordalinAccount.IsAccountCreated())
			{
				return dordalinState.ST_CREATE_ACCOUNT;
			}

			// someone has the account, let's see if the activation is complete. 
			// If it fails then the activation is not complete
			if(EPGSync.GetInstance().RegisterAccount())		// calling WS
			{
				(new DORDALINAccount()).WriteAccountHash();
				return this.GetState();
			}

			// Activation with the stored data failed, so the user is asked to enter the account
			// details again.
			UserDataUI userData = new UserDataUI();
			userData.HeaderTitleForPage = LanguageManager.GetInstance().GetString("USER_ACCOUNT_SETUP");
			userData.HeaderTextForPage = LanguageManager.GetInstance().GetString("RE_ENTER_ACCOUNT");

			ArrayList systemsArray = new ArrayList();
			systemsArray.Add(PmcSettingsManager.GetInstance().GetProperty("DORDALIN.ProductName"));
			
			userData.SetServiceNames((string[])systemsArray.ToArray(typeof(string)));

			bool done = false;
			while(false == done)
			{
				DialogResult result = userData.ShowDialog();
				// Retry goes back to ST_NOT_ACTIVE, which shows the sign-up page again.
				if(DialogResult.Retry == result)
				{
					return dordalinState.ST_NOT_ACTIVE;
				}
				else if(DialogResult.OK != result)
				{
					return dordalinState.ST_EXIT;
				}
				Config.GetInstance().SetAccount(userData.UserName);
				Config.GetInstance().SetPassword(userData.Password);
				Config.GetInstance().SetSystemID(userData.ServiceName);

				// Here success is judged by RegisterAccount's own return value, not by an account
				// status query.
				if(EPGSync.GetInstance().RegisterAccount())		// calling WS
				{
					(new DORDALINAccount()).WriteAccountHash();
					return this.GetState();
				}

				RetryDialogUI retry = new RetryDialogUI();
				retry.Text = LanguageManager.GetInstance().GetString("USER_ACCOUNT_ACTIV_ERROR");
				retry.SetMessage("Could not activate the account. Do you want to try again with different account info?");

				if(DialogResult.Yes != retry.ShowDialog())
				{
					return dordalinState.ST_EXIT;
				}
			}
			return dordalinState.ST_EXIT;
		}

		//
		// do channel mapping
		//
		private dordalinState DoMapChannels()
		{
			///////////////////////////////////////////
			// PALCE WORKAROUND FOR OFFICE EDITION
			//  check plug-in entitlement
			///////////////////////////////////////////
			if(!EPGSync.GetInstance().GetAccountStatus())
			{
				// If the account status check fails, the wizard returns to the intro instead of
				// mapping channels.
				return dordalinState.ST_INTRO;
			}
			//
			// PLACE WORKAROUND FOR V 2.0.0 CODE
			// "Methode" to make us able to check if the mapping is really done
			//  everytime if try to Open the Wizard
			/////////////////////////////////////////////////
			PmcSettingsManager.GetInstance().SetProperty("DORDALIN.ChannelsSerial", "0");
			bool okay = false;
			// A wait cursor and a non-modal wait form are shown. Update forces the form to paint
			// before the blocking channel request starts.
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			WaitFormUI waitForm = new WaitFormUI();
			waitForm.SetMessage(LanguageManager.GetInstance().GetString("WAIT_FOR_CHANNELS"));
			waitForm.Show();
			waitForm.Update();

			try 
			{
				// A false return and a thrown exception both count as failure. The finally block
				// closes the wait form and restores the cursor in either case.
				okay = EPGSync.GetInstance().GetChannelList(false);
			}
			catch(Exception inner) 
			{
				okay = false;

				Console.WriteLine("Error retrieving channels list: " + inner.Message);
				this.stateMessage_ = LanguageManager.GetInstance().GetString("ERROR_RETRIEVING_CHANNELS")
					+ "\n" + inner.Message;
			}
			finally 
			{
				waitForm.Close();
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			
			if (okay == false) 
			{
				this.stateMessage_ = LanguageManager.GetInstance().GetString("ERROR_RETRIEVING_CHANNELS");
				return dordalinState.ST_ERROR;
			}

			ChannellMappingUI chmUI = new ChannellMappingUI();
			chmUI.HeaderTitleForPage = LanguageManager.GetInstance().GetString("CHANNELS_MAPPING_TITLE");
			chmUI.HeaderTextForPage = LanguageManager.GetInstance().GetString("CHANNELS_MAPPING_TEXT");

			DialogResult result = chmUI.ShowDialog();
			// Only Cancel exits. Any other result, Retry included, stores the channel hash and
			// moves on to the job list.
			if(DialogResult.Cancel == result)
			{
				return dordalinState.ST_EXIT;
			}

			(new DORDALINAccount()).WriteChannelsHash();		// IsChannelsMappingDone or not on startup ...

			// The channel hash written above is what makes GetState skip mapping the next time the
			// wizard starts.
			return dordalinState.ST_GET_JOBS;
		}

		//
		// list jobs
		//
		private dordalinState DoGetJobs()
		{
			///////////////////////////////////////////
			// PALCE WORKAROUND FOR OFFICE EDITION
			//  check plug-in entitlement
			///////////////////////////////////////////
			if(!EPGSync.GetInstance().GetAccountStatus())
			{
				// As in DoMapChannels, a failed account status check sends the user back to the
				// intro.
				return dordalinState.ST_INTRO;
			}
			ArrayList jobs = null;
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			WaitFormUI waitForm = new WaitFormUI();
			waitForm.SetMessage(LanguageManager.GetInstance().GetString("WAIT_FOR_JOBS"));
			waitForm.Show();
			waitForm.Update();

			try 
			{
				jobs = EPGSync.GetInstance().GetJobsByHand();

				// A null list is an error. The return inside the try still runs the finally block,
				// so the wait form is closed.
				if(null == jobs)
				{
					this.stateMessage_ = LanguageManager.GetInstance().GetString("ERROR_RETRIEVING_JOBS");
					return dordalinState.ST_ERROR;
				}
			}
			catch(Exception inner) 
			{
				Console.WriteLine("Error retrieving jobs list: " + inner.Message);
				this.stateMessage_ = LanguageManager.GetInstance().GetString("ERROR_RETRIEVING_JOBS")
					+ "\n" + inner.Message;
				return dordalinState.ST_ERROR;
			}
			finally 
			{
				Cursor.Current = System.Windows.Forms.Cursors.Default;
				waitForm.Close();
			}

			dordalinScheduledJob jobUI = new dordalinScheduledJob();

			jobUI.HeaderTitle= LanguageManager.GetInstance().GetString("JOBS_TITLE");
			jobUI.HeaderText = LanguageManager.GetInstance().GetString("JOBS_TEXT");
			jobUI.FooterTextForPage = LanguageManager.GetInstance().GetString("SCHEDULE_LIST_LEGENDA")
				+ "\n" + LanguageManager.GetInstance().GetString("textBottom.Text");

			// Each job becomes one row whose four cells go in the order Status, Chanel, Time,
			// Title, matching the column order noted below.
			ListView jobsList = jobUI.GetJobsListview();

			//"Status", "Chanel", "When", "Title"
			foreach(dordalinJob job in jobs)
			{
				jobsList.Items.Add(new ListViewItem(new string[]{job.Status, job.Chanel, job.Time, job.Title}));
			}

			DialogResult dr;
			{
				dr = jobUI.ShowDialog();
				// OK completes the wizard, Retry returns to channel mapping so the channels can be
				// mapped again, and any other result exits.
				if(DialogResult.OK == dr)
				{
					return dordalinState.ST_COMPLETED;
				}
				else if(DialogResult.Retry == dr)
				{

					return dordalinState.ST_MAP_CHANNELS;
				}
				return dordalinState.ST_EXIT;
			}
		}

		//
		// display error message
		//
		private dordalinState DisplayError()
		{
			// Whatever text the failing step stored is shown, and the wizard then always moves to
			// ST_EXIT and its aborted page.
			MessageBox.Show(this.stateMessage_);
			return dordalinState.ST_EXIT;
		}

		///////////////////////////////////////////////////////////////
		// PAGES
		///////////////////////////////////////////////////////////////

		private dordalinState DoIntro()
		{
			dordalinInfoPage info = new dordalinInfoPage();

			info.TextForButton = LanguageManager.GetInstance().GetString("btnNext.Text");
			info.ExplanationTextForPage = LanguageManager.GetInstance().GetString("WELCOME_EXPLAIN");
			info.TextForBottom = LanguageManager.GetInstance().GetString("textBottom.Text");
			info.TextForHeader = LanguageManager.GetInstance().GetString("WELCOME_HEADER");

			// The dialog result is not checked; the account checks below run whichever way the
			// page was closed.
			info.ShowDialog();

			// -- next step

			// check isExistingAccount()
			if("" == Config.GetInstance().GetAccount())
			{
				return dordalinState.ST_IS_EXISTING_ACCOUNT;
			}

			// check for hash is faster that 
			if(false == ((new DORDALINAccount()).IsValidAccount()))
			{
				return dordalinState.ST_NOT_ACTIVE;
			}

			// check for account status
			if(false == EPGSync.GetInstance().GetAccountStatus())
			{
				return dordalinState.ST_ERROR;
			}
			return dordalinState.ST_ERROR;		// safety net: this should newer execute (??)
		}

		/// <summary>
		/// Final page after a new account is created. It shows the information picture and the
		/// fixed finish texts, then Run returns.
		/// </summary>
		private void DoGetOutWithInfo()
		{
			dordalinInfoPage info = new dordalinInfoPage();

			info.ShowPictureInfo(true);
			info.TextForHeader = LanguageManager.GetInstance().GetString("REDIRCT_WEB_PAGE");
			info.SetVisibleBottomText(true);
			info.TextForBottom = LanguageManager.GetInstance().GetString("PROCEED_FINISH");

			info.ExplanationTextForPage = LanguageManager.GetInstance().GetString("FINISH_EXPLAIN_TEXT_UP")
				+ "\n\n"
				+ LanguageManager.GetInstance().GetString("FINISH_EXPLAIN_TEXT_DOWN");

			info.TextForHeader = LanguageManager.GetInstance().GetString("WIZARD_COMPLETED_TITLE");
			info.Text = LanguageManager.GetInstance().GetString("WIZARD_COMPLETED_TITLE");

			info.ShowDialog();
		}

		/// <summary>
		/// When completed is true the page shows stateMessage_, which is normally the WIZARD_DONE
		/// text. Otherwise it shows the aborted title and text with the sign picture.
		/// </summary>
		private void DoGetOut(bool completed)
		{
			dordalinInfoPage info = new dordalinInfoPage();

			if(true == completed)
			{
				info.ExplanationTextForPage = this.stateMessage_;
				
				info.TextForHeader = LanguageManager.GetInstance().GetString("WIZARD_COMPLETED_TITLE");
				info.Text = LanguageManager.GetInstance().GetString("WIZARD_COMPLETED_TITLE");
			}
			else
			{
				info.TextForHeader = LanguageManager.GetInstance().GetString("WIZARD_ABORTED_TITLE");
				info.Text = LanguageManager.GetInstance().GetString("WIZARD_ABORTED_TITLE");
				info.ExplanationTextForPage = LanguageManager.GetInstance().GetString("WIZARD_ABORTED");
				info.ShowPictureSign(true);
			}

			// This modal page is the last thing shown before Run returns.
			info.ShowDialog();	// +OK BTN
		}
	} // cc
} // ns
