/*
 * Shows an introductory settings page whose header, info text and button caption are retranslated
 * each time the page is activated. Its button opens a wizard dialog at the GIST intro page,
 * minimizing the hosting form while the wizard is modal and then restoring that form's earlier
 * window state. A layout handler keeps the info text as tall as the image label and centres the
 * button beneath it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.Settings;



namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
  public class GISTIntroSettingsPanel : SettingsPanel
  {
    private System.ComponentModel.IContainer components = null;

    private global::BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
    private Elreno.Spezi.Controls.GalrozaButton pcleButtonConfigureGIST;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelInfo;

    public GISTIntroSettingsPanel()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region NameSpace
    public override void OnActivated()
    {
      base.OnActivated();
      Translate();
    }

    #endregion
    private void Translate()
    {
      panelGeneral.Translate("GIST.Intro.");
      labelInfo.Text = BraviVia.PMC.Settings.Translator.Translated("GIST.Intro.labelInfo.Text");
      pcleButtonConfigureGIST.Text = Translator.Translated("GIST.Intro.pcleButtonConfigureGIST.Text");
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GISTIntroSettingsPanel));
      this.panelGeneral = new global::BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
      this.pcleButtonConfigureGIST = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.labelInfo = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // panelGeneral
      // 
      this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
      this.panelGeneral.Location = new System.Drawing.Point(0, 0);
      this.panelGeneral.Name = "panelGeneral";
      this.panelGeneral.Size = new System.Drawing.Size(584, 68);
      this.panelGeneral.TabIndex = 1;
      // 
      // pcleButtonConfigureGIST
      // 
      this.pcleButtonConfigureGIST.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.pcleButtonConfigureGIST.BackColor = System.Drawing.Color.Transparent;
      this.pcleButtonConfigureGIST.ClickSound = "";
      this.pcleButtonConfigureGIST.ControlID = "";
      this.pcleButtonConfigureGIST.DoubleBuffer = false;
      this.pcleButtonConfigureGIST.GotFocusSound = "";
      this.pcleButtonConfigureGIST.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonConfigureGIST.ImageDisabled")));
      this.pcleButtonConfigureGIST.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonConfigureGIST.ImageDown")));
      this.pcleButtonConfigureGIST.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonConfigureGIST.ImageMouseOver")));
      this.pcleButtonConfigureGIST.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonConfigureGIST.ImageNormal")));
      this.pcleButtonConfigureGIST.ImageStretch = true;
      this.pcleButtonConfigureGIST.Location = new System.Drawing.Point(208, 376);
      this.pcleButtonConfigureGIST.LostFocusSound = "";
      this.pcleButtonConfigureGIST.Name = "pcleButtonConfigureGIST";
      this.pcleButtonConfigureGIST.Selectable = true;
      this.pcleButtonConfigureGIST.Size = new System.Drawing.Size(176, 29);
      this.pcleButtonConfigureGIST.TabIndex = 4;
      this.pcleButtonConfigureGIST.Text = "pcleButtonDownload";
      this.pcleButtonConfigureGIST.ToolTip = "";
      this.pcleButtonConfigureGIST.Click += new System.EventHandler(this.pcleButtonConfigureGIST_Click);
      // 
      // labelInfo
      // 
      this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.labelInfo.Location = new System.Drawing.Point(264, 80);
      this.labelInfo.Name = "labelInfo";
      this.labelInfo.Size = new System.Drawing.Size(312, 232);
      this.labelInfo.TabIndex = 5;
      this.labelInfo.Text = "label1";
      //
      // label1
      //
      this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
      this.label1.Location = new System.Drawing.Point(16, 80);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(232, 232);
      this.label1.TabIndex = 6;
      // 
      // GISTIntroSettingsPanel
      // 
      this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.Controls.Add(this.label1);
      this.Controls.Add(this.labelInfo);
      this.Controls.Add(this.pcleButtonConfigureGIST);
      this.Controls.Add(this.panelGeneral);
      this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.Name = "GISTIntroSettingsPanel";
      this.Size = new System.Drawing.Size(584, 456);
      this.Layout += new System.Windows.Forms.LayoutEventHandler(this.GISTIntroSettingsPanel_Layout);
      this.ResumeLayout(false);
    }
    #endregion

    private void pcleButtonConfigureGIST_Click(object sender, EventArgs e)
    {
      WizardForm form = new WizardForm();
      form.CurrentPage = GistWizardIntro.Instance;
      form.Closed += new EventHandler(form_Closed);

      Form parentForm = TopLevelControl as Form;
      FormWindowState state = FormWindowState.Normal;
      if (parentForm != null)
      {
        state = parentForm.WindowState;
        // The wizard is made topmost only when a host form exists, so it stays visible while that
        // form is minimized.
        parentForm.WindowState = FormWindowState.Minimized;
        form.TopMost = true;
      }

      // ShowDialog blocks until the wizard closes, so the window state is restored only
      // afterwards.
      form.ShowDialog();
      if (parentForm != null)
      {
        parentForm.WindowState = state;
      }
    }


    private void form_Closed(object sender, EventArgs e)
    {
    }

    private void GISTIntroSettingsPanel_Layout(object sender, LayoutEventArgs e)
    {
      // Set size according to size of image
      labelInfo.Size = new Size(labelInfo.Width, label1.Height);

      // Centres the button 20 pixels under the image; at the designed width of 584, a button width
      // of 176 and an image bottom of 312, it lands at (204, 332).
      pcleButtonConfigureGIST.Location = new Point((Width - pcleButtonConfigureGIST.Width) / 2, label1.Bottom + 20);
    }
  }
}
