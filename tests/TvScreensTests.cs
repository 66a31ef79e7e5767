using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.PMC.PMCSettingsManager;
using Elreno.Spezi.Controls;
using LORRETOR.Controller;
using LORRETOR.UI.Forms;
using LORRETOR.UI.FormSwitching;
using LORRETOR.UI.Main;
using LORRETOR.UI.Palettes;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>
	/// The 2ft screens behind the transition gate, entered as the program enters them: the program's start after its map
	/// (MainProgramTests.Started, on a map made here: the program's own is a hidden resource) and the tuner stand-in
	/// scanned as TvControllerTests does.
	/// </summary>
	public class TvScreensTests
	{
		static string box; // a box that came up: closed, so that the test fails instead of waiting for an answer

		/// <summary>
		/// Scans (TvControllerTests' setup, its lists "List u" and "Radio u" made the active ones), turns off timeshift
		/// (a channel switch would ask about its buffer), starts the program, which brings the TV player, and enters the
		/// 2ft main menu.
		/// </summary>
		static MainForm Home(out string u, bool secondCard = false)
		{
			u = TvControllerTests.Scanned(secondCard);
			PmcSettingsManager.GetInstance().SetProperty("Timeshift.Enable", "False");
			LORRETOR.PVR.Facade.PlayerManager.Instance.TvFacade.ChannelList.ActiveListName = "List " + u;
			LORRETOR.PVR.Facade.PlayerManager.Instance.RadioFacade.ChannelList.ActiveListName = "Radio " + u;
			TransitionMap map = new TransitionMap();
			map.AddTransition(null, typeof(Main2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_HOME_2FT, null, null, null);
			map.AddTransition(null, typeof(TvPlayer2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_TV_2FT, null, null, null);
			map.AddTransition(null, typeof(RadioPlayer2ftUI).FullName, DestinationType.TwoFt, MappedAction.ACTION_RADIO_2FT, null, null, null);
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
			boxes.Interval = 100;
			boxes.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal)
					{
						box = f.GetType().Name;
						f.Close();
						break;
					}
			};
			boxes.Start();
			MainForm main = MainProgramTests.Started(map);
			Assert.IsType<TvPlayer2ftUI>(FormSwitchingController.GetInstance().CurrentForm);
			FormSwitchingController.GetInstance().SwitchToForm(MappedAction.ACTION_HOME_2FT);
			Assert.IsType<Main2ftUI>(FormSwitchingController.GetInstance().CurrentForm);
			return main;
		}

		/// <summary>The screen's key pressed, then the new screen given time to start playing.</summary>
		static BaseForm Press(Keys key)
		{
			FormSwitchingController.GetInstance().CurrentForm.HandleExternalKeyDown(new KeyEventArgs(key));
			ControllerTests.Pump(300);
			return FormSwitchingController.GetInstance().CurrentForm;
		}

		static Control Find(Control c, string name)
		{
			return c.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// The 2ft main menu skinned from the shipped skin lists its sections in the upper palette, each one usable as
		/// there are TV and radio channels.
		/// </summary>
		[Fact]
		public void MainMenuListsItsSections()
		{
			TestFiles.InOwnDomain(MainMenuListsItsSectionsInItsDomain);
		}

		static void MainMenuListsItsSectionsInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				string sections = "";
				foreach (Control c in Find(PaletteManager.GetInstance().GetUpperPalette().GetPanel(), "centeredPanel").Controls)
					if (c.Enabled)
						sections += c.Name + " ";
				Assert.Equal("tvButton radioButton mediaButton epgButton teletextButton", sections.TrimEnd());
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}

		/// <summary>
		/// The TV key on the main menu brings the TV player, which tunes the active list's first channel; channel up
		/// tunes the next one and its on-screen display shows the new channel's name and number; its context menu's channel
		/// list lists the active list's channels, and the one clicked there is tuned; its Snapshot saves the picture as a JPEG
		/// under the channel's name in the capture folder's Snapshot, listed in the media library. With timeshift on, the
		/// pause key starts the buffer and play resumes behind live; skip back then goes back by the setting's seconds and the
		/// end key returns to live (the buffer's last second).
		/// </summary>
		[Fact]
		public void TvPlayerTunesAChannelShowsItOnItsOsdAndJumpsInItsBuffer()
		{
			TestFiles.InOwnDomain(TvPlayerTunesAChannelShowsItOnItsOsdAndJumpsInItsBufferInItsDomain);
		}

		static void TvPlayerTunesAChannelShowsItOnItsOsdAndJumpsInItsBufferInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				BaseForm tv = Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				LORRETOR.Controller.Tv.TvController controller = ControllerManager.GetInstance().CreateTvController();
				Assert.Equal("One " + u, controller.CurrentChannelName);
				Assert.Same(tv, Press(Keys.PageUp));
				Assert.True(controller.IsPlaying(null));
				Assert.Equal("Two " + u, controller.CurrentChannelName);
				GalrozaControlBase name = (GalrozaControlBase)Find(main, "channelNameControl"), number = (GalrozaControlBase)Find(main, "channelNumberControl");
				Assert.Equal("Two " + u, name.Text);
				Assert.Equal("2", number.Text);
				Assert.True(name.OsdVisible && number.OsdVisible);
				foreach (MenuItem m in BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().GetContextMenu().MenuItems)
					if (m.Text == BraviVia.Translation.LanguageManager.GetInstance().GetString("CONTEXT_MENU_CHANNEL_LIST"))
						m.PerformClick();
				ControllerTests.Pump(300);
				BaseForm picker = Assert.IsType<TvChannelBrowser2ftUI>(PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(TvChannelBrowser2ftUI)));
				ListView channels = (ListView)Find(picker.GetPanel(), "channelsList");
				string listed = "";
				foreach (ListViewItem i in channels.Items)
					listed += i.Text + " ";
				Assert.Equal("One " + u + " Two " + u + " Three " + u, listed.TrimEnd());
				channels.Items[2].Selected = true;
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(channels, new object[] { EventArgs.Empty });
				ControllerTests.Pump(300);
				Assert.Equal("Three " + u, controller.CurrentChannelName);
				foreach (MenuItem m in BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().GetContextMenu().MenuItems)
					foreach (MenuItem s in m.MenuItems)
						if (s.Text == BraviVia.Translation.LanguageManager.GetInstance().GetString("CONTEXT_MENU_SNAPSHOT"))
							s.PerformClick();
				string shot = Assert.Single(Directory.GetFiles(Path.Combine(PmcSettingsManager.GetInstance().GetProperty("Capture.Path"), "Snapshot"), "Three " + u + " *.jpg"));
				int found = 0;
				foreach (BraviVia.PMC.Base.MediaItems.BaseMediaItem item in new BraviVia.PMC.Base.MediaItems.BaseMediaItemQuery("", BraviVia.PMC.Base.MediaItems.MediaItemType.Image).Execute())
					if (item.StoragePath.Replace('\\', '/') == shot)
						found++;
				Assert.Equal(1, found);
				PmcSettingsManager.GetInstance().SetProperty("Timeshift.Enable", "True");
				PmcSettingsManager.GetInstance().SetProperty("Timeshift.SeekOffsetBack", "2");
				BraviVia.LORRETOR.Base.Player.PlayerProcess player = BraviVia.LORRETOR.Base.Player.PlayerProcess.Instance;
				Press(Keys.Space);
				Press(Keys.P);
				ControllerTests.Pump(1000);
				double behind = player.Duration.ToDouble() - player.Position.ToDouble();
				Press(Keys.Alt | Keys.Left);
				// The upper bounds leave a slow machine's stalls room: skip back moved 2 s, End came back to a second behind live.
				Assert.InRange(player.Duration.ToDouble() - player.Position.ToDouble() - behind, 2, 3.5);
				Press(Keys.End);
				Assert.InRange(player.Duration.ToDouble() - player.Position.ToDouble(), 1, Math.Min(2.5, behind + 1.5));
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}

		/// <summary>
		/// The TV player palette's info button opens the DVB channel info panel, whose signal strength and quality bars
		/// sit in their labels' rows, beside them, as the values of the rows above do.
		/// </summary>
		[Fact]
		public void ChannelInfoPanelPutsItsSignalBarsBesideTheirLabels()
		{
			TestFiles.InOwnDomain(ChannelInfoPanelPutsItsSignalBarsBesideTheirLabelsInItsDomain);
		}

		static void ChannelInfoPanelPutsItsSignalBarsBesideTheirLabelsInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find(PaletteManager.GetInstance().GetPlayerPalette(typeof(ChannelPlayerPalette)).GetPanel(), "infoButton"), new object[] { EventArgs.Empty });
				ControllerTests.Pump(300);
				Control panel = Assert.IsAssignableFrom<TvDvbChannelInfo2ftUI>(PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(TvDvbtChannelInfo2ftUI))).GetPanel();
				Control value = Find(panel, "tvDvbTeletextPidTextControl");
				foreach (string row in new[] { "SignalStrength", "SignalQuality" })
				{
					Control label = Find(panel, "tvDvb" + row + "Label"), bar = Find(panel, "tvDvb" + row + "Slider");
					Assert.InRange(bar.Top + bar.Height / 2, label.Top, label.Bottom); // its row
					Assert.InRange(bar.Left, label.Right, value.Right); // beside its label, where the rows above show their values
				}
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}

		/// <summary>
		/// With a second card free, the TV player's picture-in-picture key (REPEAT) opens a picture playing a channel on
		/// that card, while the main picture stays on the first card; a double click on the picture swaps the two, after
		/// which a click on either is one click on it.
		/// </summary>
		[Fact]
		public void RepeatKeyStartsAPictureOnTheSecondCard()
		{
			TestFiles.InOwnDomain(RepeatKeyStartsAPictureOnTheSecondCardInItsDomain);
		}

		static void RepeatKeyStartsAPictureOnTheSecondCardInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u, true))
			{
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				Press(Keys.Alt | Keys.B);
				PlayerArranger arranger = PlayerArranger.GetInstance();
				BraviVia.PMC.Base.Player.IPlayer pip = (BraviVia.PMC.Base.Player.IPlayer)Assert.Single(arranger.GetChildPlayers());
				Assert.Equal("Tests Card B " + u + ":DVBT", pip.Name);
				Assert.Equal(BraviVia.PMC.Base.Player.PlayerState.Playing, pip.PlayerState);
				Assert.Equal("Tests Card " + u + ":DVBT", ((BraviVia.PMC.Base.Player.IPlayer)arranger.MainPlayer).Name);
				Control picture = (Control)pip, first = arranger.MainPlayer;
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(picture, new object[] { EventArgs.Empty });
				Assert.Same(picture, arranger.MainPlayer); // swapped: a click on either picture is one click on it
				string clicks = "";
				arranger.ClickPlayer += delegate(object s, MouseEventArgs e) { clicks += s == picture ? "p" : "m"; };
				foreach (Control c in new[] { picture, first })
					typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
				Assert.Equal("pm", clicks);
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}

		/// <summary>
		/// The radio key on the TV player (left without a question: it has no picture-in-picture) brings the radio player,
		/// which tunes the active list's first station; channel up tunes the next one, shown on its on-screen display,
		/// which the TV key then leaves.
		/// </summary>
		[Fact]
		public void RadioPlayerTunesAStation()
		{
			TestFiles.InOwnDomain(RadioPlayerTunesAStationInItsDomain);
		}

		static void RadioPlayerTunesAStationInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				BaseForm radio = Assert.IsType<RadioPlayer2ftUI>(Press(Keys.F7));
				LORRETOR.Controller.Radio.RadioController controller = ControllerManager.GetInstance().CreateRadioController();
				Assert.Equal("Wave " + u, controller.CurrentChannelName);
				Assert.Same(radio, Press(Keys.PageUp));
				Assert.True(controller.IsPlaying(null));
				Assert.Equal("Tide " + u, controller.CurrentChannelName);
				GalrozaControlBase name = (GalrozaControlBase)Find(main, "channelNameControl");
				Assert.Equal("Tide " + u, name.Text);
				Assert.True(name.OsdVisible);
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				ControllerTests.Pump(3000); // the radio's display hides after its time
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}

		/// <summary>
		/// The radio favourites popup, shown floating over the radio player as its channel picker is (nothing in the
		/// program opens it: the transition map is hidden), on the radio browser controller as the picker leaves it:
		/// the radio lists in its tree, the active one chosen as it holds the station playing, its stations listed; with the
		/// tree's root chosen, a station clicked is picked and the popup closes.
		/// </summary>
		[Fact]
		public void RadioFavouritesBrowserListsTheActiveList()
		{
			TestFiles.InOwnDomain(RadioFavouritesBrowserListsTheActiveListInItsDomain);
		}

		static void RadioFavouritesBrowserListsTheActiveListInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				Assert.IsType<RadioPlayer2ftUI>(Press(Keys.F7));
				ControllerManager cm = ControllerManager.GetInstance();
				LORRETOR.Controller.Radio.RadioChannelBrowserController browser = cm.CreateRadioChannelBrowserController();
				browser.CurrentFolder = new LORRETOR.Controller.Radio.RadioChannelFolder("Radio");
				browser.SelectedItem = cm.CreateRadioController().CurrentChannelItem;
				RadioFavoritesBrowser2ftUI favourites = new RadioFavoritesBrowser2ftUI();
				Assert.True(PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(favourites, true, null));
				ControllerTests.Pump(300);
				Assert.Equal("Radio " + u, ((TreeView)Find(favourites.GetPanel(), "listsTree")).SelectedNode.Text);
				string stations = "";
				foreach (ListViewItem i in ((ListView)Find(favourites.GetPanel(), "channelsList")).Items)
					stations += i.Text + " ";
				Assert.Equal("Wave " + u + " Tide " + u, stations.TrimEnd());
				TreeView tree = (TreeView)Find(favourites.GetPanel(), "listsTree");
				tree.SelectedNode = tree.Nodes[0]; // the root: the list's stations stay listed
				ListView list = (ListView)Find(favourites.GetPanel(), "channelsList");
				list.Items[1].Selected = true;
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
				Assert.Equal("Tide " + u, browser.SelectedItem.DisplayName);
				Assert.Null(PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(RadioFavoritesBrowser2ftUI)));
				Assert.Null(box);
			}
		}

		/// <summary>
		/// The teletext key on the main menu (the window being the last teletext mode used) brings the TV player and
		/// opens the teletext window with its navigator on page 100, whose first row the window draws on the yellow
		/// background the row sets (the shipped font is a blank placeholder: no glyph is lit).
		/// </summary>
		[Fact]
		public void TeletextWindowShowsThePage()
		{
			TestFiles.InOwnDomain(TeletextWindowShowsThePageInItsDomain);
		}

		static void TeletextWindowShowsThePageInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				byte[] rows = new byte[26 * 40];
				for (int i = 0; i < rows.Length; i++)
					rows[i] = 0x15;
				TestTeletext.Text(rows, 40, "\x03\x1dHello"); // yellow, new background
				File.WriteAllBytes(Path.Combine(Environment.GetEnvironmentVariable("TALDEVEL_DATA"), "teletext", "One " + u, "100.bin"), rows);
				PmcSettingsManager.GetInstance().SetProperty("Teletext.Mode", "1");
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F6));
				FloatingContainerManager windows = PmcForm.MainForm.FloatingContainerManager;
				Assert.Equal("100", Find(windows.GetForm(typeof(TeletextNavigator2ftUI)).GetPanel(), "textPage").Text);
				Control page = Find(Assert.IsType<TeletextPlayer2ftUI>(windows.GetForm(typeof(TeletextPlayer2ftUI))).GetPanel(), "teletextControl");
				int yellow = 0;
				for (int i = 0; i < 30 && yellow == 0; i++)
				{
					ControllerTests.Pump(100);
					using (Bitmap shown = new Bitmap(page.Width, page.Height))
					{
						page.DrawToBitmap(shown, new Rectangle(Point.Empty, page.Size));
						for (int x = 0; x < shown.Width; x++)
							for (int y = 0; y < shown.Height; y++)
							{
								Color c = shown.GetPixel(x, y);
								if (c.R > 0xE0 && c.G > 0xE0 && c.B < 0x20)
									yellow++;
							}
					}
				}
				Assert.True(yellow > 0);
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}

		/// <summary>
		/// The teletext key on the TV player shows the page over the picture, which keeps the page refreshing; leaving the
		/// player for the main menu takes teletext off and stops the refresh.
		/// </summary>
		[Fact]
		public void LeavingTheTvPlayerStopsItsTeletext()
		{
			TestFiles.InOwnDomain(LeavingTheTvPlayerStopsItsTeletextInItsDomain);
		}

		static void LeavingTheTvPlayerStopsItsTeletextInItsDomain()
		{
			string u;
			using (MainForm main = Home(out u))
			{
				Assert.IsType<TvPlayer2ftUI>(Press(Keys.F5));
				LORRETOR.Controller.Tv.TeletextController teletext = ControllerManager.GetInstance().CreateTvController().Teletext;
				FieldInfo refresh = typeof(LORRETOR.Controller.Tv.TeletextController).GetField("refreshPageTimer", BindingFlags.NonPublic | BindingFlags.Instance);
				Press(Keys.F6);
				Assert.Equal(LORRETOR.Controller.Tv.TeletextDisplayMode.TransparentOverTv, teletext.TeletextDisplayMode);
				Assert.NotNull(refresh.GetValue(teletext));
				FormSwitchingController.GetInstance().SwitchToForm(MappedAction.ACTION_HOME_2FT);
				Assert.IsType<Main2ftUI>(FormSwitchingController.GetInstance().CurrentForm);
				Assert.Equal(LORRETOR.Controller.Tv.TeletextDisplayMode.None, teletext.TeletextDisplayMode);
				Assert.Null(refresh.GetValue(teletext));
				Assert.Null(MainProgramTests.Unhandled);
				Assert.Null(box);
			}
		}
	}
}
