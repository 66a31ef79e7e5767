using LORRETOR.Logging;

using BraviVia.PMC;
using LORRETOR.Controller;
using LORRETOR.UI.FX;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;
using LORRETOR.UI.Controls;

// using DragAndDropList; (no such namespace)
// using ListControl = DragAndDropList.ListControl2ft; (no such namespace)

using LORRETOR.UI.Main;
// using LORRETOR.UI.Controls.ClockControl; (no such namespace)
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    partial class Main2ftUI
    {

       #region Windows Form Designer generated code

       /// <summary>
       /// Required designer variable.
       /// </summary>
       private System.ComponentModel.IContainer components = null;

       /// <summary>
       /// Clean up any resources being used.
       /// </summary>
       protected override void Dispose(bool disposing)
       {
           if (disposing && (components != null))
           {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       /// <summary>
       /// Required method for Designer support - do not modify
       /// the contents of this method with the code editor.
       /// </summary>
       private void InitializeComponent()
       {           
           this.components = new System.ComponentModel.Container();         
           this.Text = "Main2ftUI";
       }
       #endregion

    }
}
