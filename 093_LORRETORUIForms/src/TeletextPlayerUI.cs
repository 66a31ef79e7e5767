/*
 * Teletext viewer built on BaseTeletextUI that hosts a TeletextContainer filling the panel and
 * routes actions through TeletextControllerInstance. Initialize creates the numeric input and
 * subscribes to the container's mouse events, and Uninitialize removes both in reverse order
 * before calling the base. Mouse moves ask the controller whether a link lies under the cursor,
 * clicks are passed to it, and page bitmaps from OnTeletextPageChanged go to the container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
  public class TeletextPlayerUI : BaseTeletextUI
  {
    #region ctor/dtor
    public TeletextPlayerUI()
    {
      InitializeComponent();
    }
    #endregion

    #region initialization
    public override void Initialize()
    {
      base.Initialize();

      //Numeric input related code
      InitializeNumericInput();

      // These handlers stay attached until Uninitialize removes the same ones.
      teletextContainer.MouseMoveOnText += new MouseMoveOnTextHandler(OnMouseMoveOnText);
      teletextContainer.MouseDownOnText += new MouseDownOnTextHandler(OnMouseDownOnText);
    }

    public override void Uninitialize()
    {
      teletextContainer.MouseMoveOnText -= new MouseMoveOnTextHandler(OnMouseMoveOnText);
      teletextContainer.MouseDownOnText -= new MouseDownOnTextHandler(OnMouseDownOnText);

      //Numeric input related code
      UninitializeNumericInput();
      
      base.Uninitialize();
    }
    #endregion

    #region skin related code
    protected override void Skin()
    {
      base.Skin();
      // Set after base.Skin so it replaces the false value assigned in InitializeComponent.
      teletextContainer.RescaleMode = true;
    }
    #endregion

    #region key handling
    /// <summary>
    /// Every key reaches the numeric input first; the four mapped keys then call GoToRed,
    /// GoToGreen, GoToYellow or GoToBlue on the controller, and the base class still receives the
    /// key in all cases.
    /// </summary>
    protected override void HandleKeyDown(object sender, KeyEventArgs e)
    {
      //Numeric input related code
      if(numericInput != null)
        numericInput.HandleKeys(e);

      if( MappedKey.SHUFFLE.IsEqual( e ) )
      {
        TeletextControllerInstance.GoToRed();
      }
      else if( MappedKey.REPEAT.IsEqual( e ) )
      {
        TeletextControllerInstance.GoToGreen();
      }
      else if( MappedKey.THUMBNAIL.IsEqual( e ) )
      {
        TeletextControllerInstance.GoToYellow();
      }
      else if( MappedKey.INFO.IsEqual( e ) )
      {
        TeletextControllerInstance.GoToBlue();
      }
      base.HandleKeyDown( sender, e );
    }
    #endregion

    /// <summary>
    /// Overloaded method to handle teletext page updates
    /// </summary>
    /// <param name="pageBitamp">New teletext page</param>
    protected override void OnTeletextPageChanged(Bitmap pageBitamp)
    {
      teletextContainer.SetCurrentContent(pageBitamp);
    }

    #region dispose
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #endregion

    //Numeric input related code
    #region numeric input code
    private void InitializeNumericInput()
    {
      numericInput = new NumericInput();
      numericInput.NumberChanged += new EventHandler(OnNumericInputChanged);
      numericInput.Start();
    }

    private void UninitializeNumericInput()
    {
      if (numericInput == null)
      {
        return;
      }
      numericInput.Stop();
      numericInput.NumberChanged -= new EventHandler(OnNumericInputChanged);
      numericInput = null;
    }

    /// <summary>
    /// Each partial or complete number is shown through UpdateOSD; once the number is no longer
    /// temporary the controller jumps to that page and input restarts for the next entry.
    /// </summary>
    private void OnNumericInputChanged(object sender, EventArgs e)
    {
      UpdateOSD(numericInput.Number);

      if (numericInput.IsTempNumber) return;
      
      TeletextControllerInstance.GoToPage(numericInput.Number);
      numericInput.Start();
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.teletextContainer = new TeletextContainer();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.BackColor = System.Drawing.SystemColors.Control;
      this.panel.Controls.Add(this.teletextContainer);
      this.panel.Name = "panel";
      // 
      // teletextContainer
      // 
      this.teletextContainer.BackColor = System.Drawing.Color.Black;
      this.teletextContainer.ControlID = "";
      this.teletextContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.teletextContainer.GroupBoxCaption = "teletextContainer";
      this.teletextContainer.Location = new System.Drawing.Point(0, 0);
      this.teletextContainer.Name = "teletextContainer";
      this.teletextContainer.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
      this.teletextContainer.OutlineWidth = 1F;
      this.teletextContainer.RescaleMode = false;
      this.teletextContainer.Size = new System.Drawing.Size(528, 344);
      this.teletextContainer.TabIndex = 1;
      this.teletextContainer.Text = "teletextContainer";
      this.teletextContainer.Transparency = 1D;
      this.teletextContainer.KeyDown += new KeyEventHandler(HandleKeyDown);
      // 
      // TeletextPlayerUI
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(568, 397);
      this.Name = "TeletextPlayerUI";
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    #region Handle mouse events in order to discover links
    private bool OnMouseMoveOnText(MouseEventArgs e, Rectangle aCtrlBounds)
    {
      // The controller decides from the pointer position and the bounds supplied by the container
      // whether a link is under the cursor.
      bool isLink = TeletextControllerInstance.IsLinkUnderCursor(e.X, e.Y, aCtrlBounds);

      return isLink;
    }

    private void OnMouseDownOnText(MouseEventArgs e, Rectangle aCtrlBounds)
    {
      TeletextControllerInstance.OnMouseClick(e.X, e.Y, aCtrlBounds);
    }
    #endregion

    #region private variables
    protected TeletextContainer teletextContainer;

    //Numeric input related code
    NumericInput numericInput;
    #endregion

    /// <summary>
    /// Hands the number being typed to the controller for display.
    /// </summary>
    private void UpdateOSD(int aNumber)
    {
      TeletextControllerInstance.SetNumericInput(aNumber);
    }

    #region Required designer variable.

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #endregion
  }
}
