/*
 * Lets the user pick a GIST locale from translated names built from the supported locales, plus a
 * final "other" entry. OK stays disabled until a selection is made. Pressing OK with "other"
 * selected shows an unsupported-locale error and leaves the dialog open, while any other choice
 * closes it with an OK result. The caller then reads the chosen code through the Locale property.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
  public class GistLocaleSelectDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label labelInfo;
    private System.Windows.Forms.Label labelLocale;
    private System.Windows.Forms.ComboBox comboBoxLocale;
    private Elreno.Spezi.Controls.GalrozaButton pcleButtonOK;
    private Elreno.Spezi.Controls.GalrozaButton pcleButtonCancel;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #region Constructors
    public GistLocaleSelectDialog()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Only the selection handler enables OK again, so OK cannot be pressed before a locale is
      // chosen.
      pcleButtonOK.Enabled = false;
      comboBoxLocale.SelectedValueChanged += new EventHandler(comboBoxLocale_SelectedValueChanged);

      foreach (string locale in Gist.SupportedLocales)
      {
        comboBoxLocale.Items.Add(new GistLocaleItem(locale));
      }
      // This entry is rejected by the OK handler, and its caption comes from the key
      // "GIST.Locale.other".
      comboBoxLocale.Items.Add(new GistLocaleItem("other"));
    }
    #endregion

    /// <summary>
    /// The captions are reapplied on every activation, before the base raises the Activated event.
    /// </summary>
    protected override void OnActivated(EventArgs e)
    {
      Text = Translator.Translated("GIST.LocaleSelection.Text");
      labelInfo.Text = Translator.Translated("GIST.LocaleSelection.labelInfo.Text");
      labelLocale.Text = Translator.Translated("GIST.LocaleSelection.labelLocale.Text");
      pcleButtonOK.Text = Translator.Translated("GIST.LocaleSelection.pcleButtonOK.Text");
      pcleButtonCancel.Text = Translator.Translated("GIST.LocaleSelection.pcleButtonCancel.Text");
      base.OnActivated (e);
    }

    #region Windows Forms Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistLocaleSelectDialog));
      this.labelInfo = new System.Windows.Forms.Label();
      this.labelLocale = new System.Windows.Forms.Label();
      this.comboBoxLocale = new System.Windows.Forms.ComboBox();
      this.pcleButtonOK = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
      this.SuspendLayout();
      // 
      // labelInfo
      // 
      this.labelInfo.Location = new System.Drawing.Point(16, 16);
      this.labelInfo.Name = "labelInfo";
      this.labelInfo.Size = new System.Drawing.Size(360, 40);
      this.labelInfo.TabIndex = 0;
      this.labelInfo.Text = "label1";
      // 
      // labelLocale
      // 
      this.labelLocale.Location = new System.Drawing.Point(16, 64);
      this.labelLocale.Name = "labelLocale";
      this.labelLocale.Size = new System.Drawing.Size(100, 21);
      this.labelLocale.TabIndex = 1;
      this.labelLocale.Text = "label2";
      this.labelLocale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // comboBoxLocale
      // 
      this.comboBoxLocale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxLocale.Location = new System.Drawing.Point(120, 64);
      this.comboBoxLocale.Name = "comboBoxLocale";
      this.comboBoxLocale.Size = new System.Drawing.Size(121, 24);
      this.comboBoxLocale.TabIndex = 2;
      // 
      // pcleButtonOK
      // 
      this.pcleButtonOK.BackColor = System.Drawing.Color.Transparent;
      this.pcleButtonOK.ClickSound = "";
      this.pcleButtonOK.ControlID = "";
      this.pcleButtonOK.DoubleBuffer = false;
      this.pcleButtonOK.GotFocusSound = "";
      this.pcleButtonOK.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageDisabled")));
      this.pcleButtonOK.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageDown")));
      this.pcleButtonOK.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageMouseOver")));
      this.pcleButtonOK.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonOK.ImageNormal")));
      this.pcleButtonOK.ImageStretch = true;
      this.pcleButtonOK.Location = new System.Drawing.Point(104, 120);
      this.pcleButtonOK.LostFocusSound = "";
      this.pcleButtonOK.Name = "pcleButtonOK";
      this.pcleButtonOK.Selectable = true;
      this.pcleButtonOK.Size = new System.Drawing.Size(126, 29);
      this.pcleButtonOK.TabIndex = 3;
      this.pcleButtonOK.Text = "pcleButton1";
      this.pcleButtonOK.ToolTip = "";
      this.pcleButtonOK.Click += new System.EventHandler(this.pcleButtonOK_Click);
      // 
      // pcleButtonCancel
      // 
      this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
      this.pcleButtonCancel.ClickSound = "";
      this.pcleButtonCancel.ControlID = "";
      this.pcleButtonCancel.DoubleBuffer = false;
      this.pcleButtonCancel.GotFocusSound = "";
      this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
      this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
      this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
      this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
      this.pcleButtonCancel.ImageStretch = true;
      this.pcleButtonCancel.Location = new System.Drawing.Point(248, 120);
      this.pcleButtonCancel.LostFocusSound = "";
      this.pcleButtonCancel.Name = "pcleButtonCancel";
      this.pcleButtonCancel.Selectable = true;
      this.pcleButtonCancel.Size = new System.Drawing.Size(126, 29);
      this.pcleButtonCancel.TabIndex = 4;
      this.pcleButtonCancel.Text = "pcleButton2";
      this.pcleButtonCancel.ToolTip = "";
      this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
      // 
      // GistLocaleSelectDialog
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
      this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
      this.ClientSize = new System.Drawing.Size(386, 160);
      this.ControlBox = false;
      this.Controls.Add(this.pcleButtonCancel);
      this.Controls.Add(this.pcleButtonOK);
      this.Controls.Add(this.comboBoxLocale);
      this.Controls.Add(this.labelLocale);
      this.Controls.Add(this.labelInfo);
      this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GistLocaleSelectDialog";
      this.Text = "GistLocaleSelectDialog";
      this.TopMost = true;
      this.ResumeLayout(false);

    }
    #endregion
    #region Button handlers

    private void pcleButtonOK_Click(object sender, EventArgs e)
    {
      if ((comboBoxLocale.SelectedItem is GistLocaleItem) && (comboBoxLocale.SelectedItem as GistLocaleItem).Locale == "other")
      {
        string msg = Translator.Translated("GIST.Error.G_ERR_UNSUPPORTED_LOCALE.Message");
        string caption = Translator.Translated("GIST.Error.G_ERR_UNSUPPORTED_LOCALE.Caption");

        BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Returning without setting DialogResult keeps the modal dialog open, so another locale
        // can be picked.
        return;
      }
      // Setting DialogResult on a form shown modally closes it with that result.
      DialogResult = DialogResult.OK;
    }

    private void pcleButtonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    #endregion

    public string Locale
    {
      get
      {
        // Falls back to the combo box text when the selection is not a locale item.
        GistLocaleItem item = comboBoxLocale.SelectedItem as GistLocaleItem;
        if (item != null)
        {
          return item.Locale;
        }
        else
        {
          return comboBoxLocale.Text;
        }
      }
    }

    private void comboBoxLocale_SelectedValueChanged(object sender, EventArgs e)
    {
      pcleButtonOK.Enabled = true;
    }
  }

  public class GistLocaleItem
  {
    #region Locals
    string _locale;
    string _translated;
    #endregion
    /// <summary>
    /// The display name is looked up once here, so a later language change does not alter items
    /// already in the list.
    /// </summary>
    public GistLocaleItem(string locale)
    {
      _locale = locale;
      _translated = Translator.Translated("GIST.Locale." + locale);
    }

    /// <summary>
    /// The combo box displays items through ToString, so the list shows translated names while
    /// Locale keeps the raw code.
    /// </summary>
    public override string ToString()
    {
      return _translated;
    }
    public string Locale
    {
      get
      {
        return _locale;
      }
    }
  }
}
