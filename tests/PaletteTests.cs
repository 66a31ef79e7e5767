using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.IPC.WinMessages;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.UI.ImageCaching;
using LORRETOR.UI.Palettes;
using XmlForms.TypeConverters;
using Xunit;

namespace MediaCenter.Tests
{
	public class PaletteTests
	{
		[Fact]
		public void SkinImageFoundThroughTheReferenceTable()
		{
			string skin = TestFiles.NewFolder();
			Directory.CreateDirectory(Path.Combine(skin, "blue"));
			using (Bitmap b = new Bitmap(7, 5))
				b.Save(Path.Combine(skin, "blue", "play.png"), ImageFormat.Png);
			Hashtable table = new Hashtable();
			table["images/play.png"] = "blue/play.png";
			using (FileStream fs = File.Create(Path.Combine(skin, "ReferenceTable.dat")))
				new BinaryFormatter().Serialize(fs, table);
			PmcSettingsManager.GetInstance().SetProperty("General.SkinPath", skin);
			ImageCacheConfigurator.Configure();
			Image play = ImageCache.GetInstance().GetImage(skin + "/images/play.png");
			Assert.Equal(new Size(7, 5), play.Size);
			Assert.Same(play, ImageCache.GetInstance().GetImage(skin + "/Images/PLAY.png"));
			Assert.Null(ImageCache.GetInstance().GetImage(skin + "/images/none.png"));
		}

		static void Taskbar(PaletteMessageConverter.PaletteButton button, int value)
		{
			WinMessageReceiver receiver = WinMessageReceiver.Instance;
			Message m = Message.Create(receiver.Handle, (int)WinMappedMessages.PLAYER_BUTTON_ACTION, new IntPtr((int)button), new IntPtr(value));
			receiver.WindowTarget.OnMessage(ref m);
		}

		[Fact]
		public void TaskbarButtonsReachThePaletteThroughTheBridge()
		{
			PlayerPalette palette = new PlayerPalette(new BridgeMediaPlayerPalette());
			ArrayList got = new ArrayList();
			palette.Play += delegate { got.Add("play " + palette.PlayButtonChecked); };
			palette.Stop += delegate { got.Add("stop"); };
			palette.TaskbarMode += delegate(bool on) { got.Add("taskbar " + on); };
			Taskbar(PaletteMessageConverter.PaletteButton.PLAY_BUTTON, 1);
			Taskbar(PaletteMessageConverter.PaletteButton.STOP_BUTTON, 0);
			Taskbar(PaletteMessageConverter.PaletteButton.TASKBAR_MODE, 0);
			Assert.Equal(new object[] { "play True", "stop", "taskbar False" }, got.ToArray());

			palette.SetGlobalMode(PlayerPaletteMode.Open);
			palette.SetGlobalMode(PlayerPaletteMode.TaskbarHorizontal);
			Assert.True(PlayerPalette.IsTaskbarMode);
			palette.SetGlobalMode(PlayerPalette.GlobalPlayerState.RestoredMode);
			Assert.False(PlayerPalette.IsTaskbarMode);
			Assert.Equal(PlayerPaletteMode.Open, palette.GetCurrentMode());
		}
	}
}
