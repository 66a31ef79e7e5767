using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer
{
    /// <summary>
    /// Constructor and content measuring of the Dockbar.
    /// </summary>
    public partial class Dockbar
    {
        public Dockbar(DockbarPosition position) {
            this._position = position;
            InitializeComponent();
            InitializeAutoHide();
            // Sits on its edge of the parent form; Fade changes the free dimension.
            switch (position) {
                case DockbarPosition.Top: Dock = DockStyle.Top; break;
                case DockbarPosition.Bottom: Dock = DockStyle.Bottom; break;
                case DockbarPosition.Left: Dock = DockStyle.Left; break;
                case DockbarPosition.Right: Dock = DockStyle.Right; break;
            }
            Visible = false;
            MouseEnter += new EventHandler(Dockbar_MouseEnter);
            MouseLeave += new EventHandler(Dockbar_MouseLeave);
            Click += new EventHandler(Dockbar_Click);
        }

        /// <summary>
        /// The content is as large as the largest page.
        /// </summary>
        private void AdjustContentSize(Control ctrl) {
            this._contentSize = new Size(Math.Max(this._contentSize.Width, ctrl.Width), Math.Max(this._contentSize.Height, ctrl.Height));
        }
    }

    /// <summary>
    /// A page of a Dockbar; its menu joins the form's menu when added.
    /// </summary>
    public class DockbarPage : UserControl
    {
        private bool _hidden;
        private MainMenu _menu;

        public bool Hidden {
            get { return _hidden; }
            set { _hidden = value; }
        }

        public MainMenu Menu {
            get { return _menu; }
            set { _menu = value; }
        }
    }
}
