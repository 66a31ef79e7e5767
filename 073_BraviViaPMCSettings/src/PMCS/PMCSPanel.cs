using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Settings.PMCS
{
	/// <summary>
	/// The service's page: a check box for each PMCS setting the service and its tray icon read,
	/// staged in the settings manager when it changes and saved by the page's Apply.
	/// </summary>
	public class PMCSPanel : SettingsPanel
	{
		private static readonly string[] Settings = { "PMCS.AutoDeleteMissedTasks", "PMCS.Notifications.Enable", "PMCS.DisableExitWarning", "PMCS.DisableHardwareVerification" };

		private PageHeaderControl panelGeneral;
		private CheckBox[] checkBoxes;

		public PMCSPanel()
		{
			panelGeneral = new PageHeaderControl();
			panelGeneral.Name = "panelGeneral";
			panelGeneral.Location = new Point(0, 0);
			panelGeneral.Size = new Size(616, 68);
			Controls.Add(panelGeneral);
			checkBoxes = new CheckBox[Settings.Length];
			for (int i = 0; i < Settings.Length; i++)
			{
				string setting = Settings[i];
				CheckBox box = new CheckBox();
				box.Name = setting;
				box.Location = new Point(16, 88 + i * 32);
				box.Size = new Size(560, 24);
				box.CheckedChanged += delegate { Global.SM.SetPropertyAsBool(setting, box.Checked); };
				checkBoxes[i] = box;
				Controls.Add(box);
			}
			Font = new Font("Arial", 9.75F);
			BackColor = Color.FromArgb(202, 202, 204);
		}

		public override void OnActivated()
		{
			base.OnActivated();
			panelGeneral.Translate("PMCS.");
			for (int i = 0; i < Settings.Length; i++)
			{
				checkBoxes[i].Text = Global.Translated(Settings[i]);
				checkBoxes[i].Checked = Global.SM.GetPropertyAsBool(Settings[i], false);
			}
		}
	}
}
