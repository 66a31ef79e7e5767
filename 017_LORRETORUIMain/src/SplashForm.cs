/*
 * Shows a borderless, centered splash window whose background image comes from resources, with a
 * status label that stays hidden until a message arrives. SetString turns a string ID into
 * translated text and passes it to SetText, which shows the label, raises the form and repaints it
 * at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.Translation;

#pragma warning disable 1591,1587,1570

#pragma warning disable 1591

namespace LORRETOR.UI.Main
{
    public class SplashForm : System.Windows.Forms.Form
    {
	private System.Windows.Forms.Label message;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

	public SplashForm()
	{
	    //
	    // Required for Windows Form Designer support
	    //
	    InitializeComponent();

	    // The label is hidden until the first SetText call, so only the image shows at first.
	    message.Hide();
	    this.Text = Application.ProductName;
	}

	public void SetString(string stringID)
	{
	    string text = LanguageManager.GetInstance().GetString(stringID);
	    SetText(text);
	}

	public void SetText(string aMessage)
	{
	    // For example, "Loading" is shown as "Loading ...".
	    this.message.Text = String.Format("{0} ...", aMessage);
	    message.Show();

	    this.BringToFront();

	    // Update repaints right away, so the new text shows even while startup work blocks the
	    // message loop.
	    this.Update();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
	    if(disposing)
	    {
		if (components != null)
		{
		    components.Dispose();
		}
	    }

	    base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
	    System.Resources.ResourceManager resources =
		new System.Resources.ResourceManager(typeof(SplashForm));
	    message = new System.Windows.Forms.Label();
	    this.SuspendLayout();
	    // 
	    // message
	    // 
	    message.BackColor = System.Drawing.Color.Transparent;
	    message.ForeColor = System.Drawing.Color.White;
	    message.Location = new System.Drawing.Point(8, 360);
	    message.Name = "message";
	    message.Size = new System.Drawing.Size(304, 23);
	    message.TabIndex = 0;
	    // 
	    // SplashForm
	    // 
	    this.AutoScale = false;
	    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
	    this.BackgroundImage =
		((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
	    this.ClientSize = new System.Drawing.Size(512, 384);
	    this.ControlBox = false;
	    this.Controls.Add(message);
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
	    this.MaximizeBox = false;
	    this.MinimizeBox = false;
	    this.Name = "SplashForm";
	    this.ShowInTaskbar = false;
	    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	    this.Text = "Splash";
	    this.ResumeLayout(false);
	}
	#endregion
    }
}
#pragma warning restore 1591
