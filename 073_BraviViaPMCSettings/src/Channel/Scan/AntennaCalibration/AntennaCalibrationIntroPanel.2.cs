/*
 * Builds a panel with a header and one row per subpage of "Channels.Calibrate": a button and a
 * descriptive label. Each label and button starts with its Name as its Text. Translate runs on
 * each activation and swaps those keys for translated or pattern-formatted text. The Layout
 * handler stretches the header and labels to the panel width, and a button click shows the subpage
 * whose id ends the button's Name.
 */
using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.PMC.Base;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Base.MediaItems;



namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
	/// <summary>
	/// Summary description for AntennaCalibrationIntroPanel.
	/// </summary>
	public class AntennaCalibrationIntroPanel : SettingsPanel
	{
    private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Y position of the next row; set by UpdateIntroFields and advanced by AddIntro.
    /// </summary>
    private int _yIndex;

    public AntennaCalibrationIntroPanel()
    {
      // InitializeComponent must run first, because row positions start from panelGeneral.Bottom.
      InitializeComponent();
      UpdateIntroFields();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }


    public override void OnActivated()
    {
      base.OnActivated();
      Translate();
      Global.Expand("Channels.Calibrate");
    }

    private void Translate()
    {
      panelGeneral.Translate("Channel.Calibrate.");

      foreach (System.Windows.Forms.Control c in this.Controls)
      {
        // GalrozaPanel controls keep their own text. Every other control's Name serves as its
        // translation key.
        if (!(c is Elreno.Spezi.Controls.GalrozaPanel))
          c.Text = Global.Translated(c.Name);


        // Text still equal to the Name means no translation was found; label and button keys then
        // fall back to a shared pattern.
        if (c.Text == c.Name)
        {
          if (c.Name.StartsWith("Channel.Calibrate.label"))
          {
            c.Text = this.GetFormated(c.Name, "Channel.Calibrate.label");
          }
          else if (c.Name.StartsWith("Channel.Calibrate.button"))
          {
            c.Text = this.GetFormated(c.Name, "Channel.Calibrate.button");
          }
        }
      }
    }

    /// <summary>
    /// Formats the pattern's translation with the translated text after str's last dot, or returns
    /// str when the pattern is missing or empty. For "Channel.Calibrate.labelFoo" the argument is
    /// the translation of "labelFoo".
    /// </summary>
    private string GetFormated(string str, string pattern)
    {
      string ret = Global.LM.GetString(pattern);
      if (ret == null || ret == string.Empty)
        return str;
      int i = str.LastIndexOf(".")+1;
      return string.Format(ret, Global.Translated(str.Substring(i)));
    }

    #region taken from designer-code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new ResourceManager(typeof(AntennaCalibrationIntroPanel));
      this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
      this.panelGeneral.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelGeneral
      // 
      this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
      this.panelGeneral.Location = new System.Drawing.Point(0, 0);
      this.panelGeneral.Name = "panelGeneral";
      this.panelGeneral.Size = new System.Drawing.Size(616, 68);
      this.panelGeneral.TabIndex = 7;
			// 
			// AntennaCalibrationIntroPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(202)), ((System.Int32)(202)), ((System.Int32)(204)));
			this.Controls.Add(this.panelGeneral);
			this.Name = "AntennaCalibrationIntroPanel";
			this.Size = new System.Drawing.Size(616, 400);
			this.Font = new System.Drawing.Font("Arial", 9.75f);
      this.panelGeneral.ResumeLayout(false);
      this.Layout += new LayoutEventHandler(this.IntroPanel_Layout);
      this.ResumeLayout(false);

    }
    #endregion taken from designer-code

	

    private void IntroPanel_Layout(object sender, LayoutEventArgs e)
    {
      this.panelGeneral.Location = new Point(0, 0);
      this.panelGeneral.Size = new Size(this.ClientSize.Width, this.panelGeneral.Height);

      foreach (Control control in this.Controls) 
      {
        if (control is Label)
        {
          // Labels end 40 pixels short of the right edge: a 616-pixel width and a left of 176 give
          // 616 - 40 - 176 = 400.
          control.Size = new Size((this.ClientSize.Width - 40) - control.Left, control.Height);
        }
      }
    }


    #region Add Controls to the General Pane
    private void UpdateIntroFields()
    {
      ResourceManager resources = new ResourceManager(typeof(AntennaCalibrationIntroPanel));
      this.SuspendLayout();

      // Rows start 30 pixels below the header, so at y = 98 with the designer header height of 68.
      _yIndex = 30 + this.panelGeneral.Bottom;

			string[] subpages = Global.GetSubpages("Channels.Calibrate");
			// An empty subpage array leaves only the header.
			foreach(string subpage in subpages)
      {
				AddIntro(subpage, resources);
      }
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Places the button at _yIndex and its label 8 pixels lower, then steps by the label's
    /// 40-pixel height plus 5, so rows fall at 98, 143, 188.
    /// </summary>
    private void AddIntro(string subpageId, ResourceManager resources) 
    {
      Label intro = new Label();
      Elreno.Spezi.Controls.GalrozaButton button = new Elreno.Spezi.Controls.GalrozaButton();

      // 
      // label
      // 
      intro.Location = new System.Drawing.Point(176, _yIndex + 8);
			intro.Name = "Channel.Calibrate.label" + subpageId;
      intro.Size = new System.Drawing.Size(376, 40);
      intro.TabIndex = 5;
      intro.Text = "Channel.Calibrate.label" + subpageId;
      // 
      // pcleButtonScan
      // 
      button.BackColor = System.Drawing.Color.Transparent;
      button.ClickSound = "";
      button.ControlID = "";
      button.DoubleBuffer = false;
      button.GotFocusSound = "";
      button.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageDisabled")));
      button.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageDown")));
      button.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageMouseOver")));
      button.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonScan.ImageNormal")));
			button.ImageStretch = true;
			button.Location = new System.Drawing.Point(32, _yIndex);
      button.LostFocusSound = "";
			button.Name = "Channel.Calibrate.button" + subpageId;
      button.Selectable = true;
      button.Size = new System.Drawing.Size(126, 29);
      button.TabIndex = 6;
			button.Text = "Channel.Calibrate.button" + subpageId;
      button.Click += new EventHandler(this.button_Click);

      this.Controls.Add(intro);
      this.Controls.Add(button);

      _yIndex += intro.Height + 5;
    }

    private void button_Click(object sender, EventArgs e)
    {
      // Strips the fixed prefix that AddIntro put on every button Name, leaving the subpage id to
      // show.
      string subpage = (sender as Control).Name.Substring("Channel.Calibrate.button".Length);
      Global.ShowPage(subpage);
    }
    #endregion Add Controls to the General Pane
  }
}
