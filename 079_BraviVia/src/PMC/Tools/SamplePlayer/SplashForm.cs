/*
 * Shows a borderless, centred splash form with no taskbar entry. It is handled as a single shared
 * instance: ShowInstance creates and displays it only when none is showing, and HideInstance hides
 * it and drops the reference. The next ShowInstance then builds a new form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
 public class SplashForm : System.Windows.Forms.Form
 {
  private static SplashForm _instance;
  private System.Windows.Forms.Panel panelSplash;
  private System.Windows.Forms.Label m_lblVersion;
  private System.Windows.Forms.Label m_lblBuild;
  
  /// <summary>
  /// Zeigt die Splash-Form direkt an
  /// </summary>
  public static void ShowInstance()
  {
   if(_instance == null)
   {
    _instance = new SplashForm();
    _instance.Show();
    // Forces an immediate repaint so the splash becomes visible before the caller goes on with its
    // startup work.
    _instance.Update();
   }                   
  }
  
  /// <summary>
  /// Versteckt die Splash-Form
  /// </summary>
  public static void HideInstance()
  {
   if(_instance != null)
   {
    _instance.Hide();
    _instance = null;                   
   }                         
  }

  private System.ComponentModel.Container components = null;

  /// <summary>
  /// Konstruktor der Splash-Form
  /// </summary>
  protected SplashForm()
  {
   InitializeComponent();
            
   // The window takes the size of the background image, which must be present in the resources.
   this.Size = this.panelSplash.BackgroundImage.Size;
   this.Text = Application.ProductName;

		// Sets the label's top one font height plus 10 px above the form's bottom edge.
		this.m_lblBuild.Location = new Point(10, this.Height - 10 - this.m_lblBuild.Font.Height);
		this.m_lblBuild.Text = "PMC3 Prototype Sample starting ...";
  }

  /// <summary>
  /// Beseitigt alle verwendeten Ressourcen.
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

  #region Vom Windows Form-Designer generierter Code
  /// <summary>
  /// Erforderliche Methode für die Designerunterstützung. 
  /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
  /// </summary>
  private void InitializeComponent()
  {
   System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashForm));
   this.panelSplash = new System.Windows.Forms.Panel();
   this.m_lblBuild = new System.Windows.Forms.Label();
   this.m_lblVersion = new System.Windows.Forms.Label();
   this.panelSplash.SuspendLayout();
   this.SuspendLayout();
   // 
   // panelSplash
   // 
   this.panelSplash.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSplash.BackgroundImage")));
   this.panelSplash.Controls.Add(this.m_lblBuild);
   this.panelSplash.Dock = System.Windows.Forms.DockStyle.Fill;
   this.panelSplash.Location = new System.Drawing.Point(0, 0);
   this.panelSplash.Name = "panelSplash";
   this.panelSplash.Size = new System.Drawing.Size(496, 368);
   this.panelSplash.TabIndex = 0;
   this.m_lblBuild.BackColor = System.Drawing.Color.Transparent;
   this.m_lblBuild.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(200)), ((System.Byte)(255)));
   this.m_lblBuild.Location = new System.Drawing.Point(16, 341);
   this.m_lblBuild.Name = "m_lblBuild";
   this.m_lblBuild.Size = new System.Drawing.Size(232, 16);
   this.m_lblBuild.TabIndex = 1;
   this.m_lblBuild.Text = "Build...";
   this.m_lblVersion.BackColor = System.Drawing.Color.Transparent;
   this.m_lblVersion.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(120)), ((System.Byte)(162)), ((System.Byte)(255)));
   this.m_lblVersion.Location = new System.Drawing.Point(16, 324);
   this.m_lblVersion.Name = "m_lblVersion";
   this.m_lblVersion.Size = new System.Drawing.Size(232, 16);
   this.m_lblVersion.TabIndex = 0;
   this.m_lblVersion.Text = "Version...";
   // 
   // SplashForm
   // 
   this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
   this.ClientSize = new System.Drawing.Size(496, 368);
   this.ControlBox = false;
   this.Controls.Add(this.panelSplash);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
   this.MaximizeBox = false;
   this.MinimizeBox = false;
   this.Name = "SplashForm";
   this.ShowInTaskbar = false;
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "Splash";
   this.panelSplash.ResumeLayout(false);
   this.ResumeLayout(false);

  }
  #endregion
 }
}
