/*
 * Two-foot, floating variant of BrowserUI that lists the current folder's subitems by display name
 * in a single-column list view and writes the user's choice back to BrowserController.
 * CurrentFolderChanged refills the list, and OnPanelShow sizes the column and restores the
 * controller's selection. Clicking or the SELECT key stores the selected index and closes through
 * OnClosedForm. Subclasses supply the title through GetTitle and may supply another list through
 * CreateListView.
 */
using System;
using System.Windows.Forms;

using BraviVia.Translation;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.UI.Controls; // WinListView

namespace LORRETOR.UI.Forms
{
    public class Browser2ftUI : BrowserUI
    {
        public Browser2ftUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because the base runs first, the GetTitle value is assigned last and is the text the
        /// form keeps.
        /// </summary>
        protected override void Localize()
        {
            // set child controls text first
            base.Localize();

            // and this form
            Text = GetTitle();
        }

        protected override BaseFormTopology CreateTopology()
        {
            return new FloatingFormTopology(this);
        }

        /// <summary>
        /// Hooked to the panel's VisibleChanged, so it runs on hide as well as show. Setting the
        /// one column to the client width makes it fill the row.
        /// </summary>
        protected virtual void OnPanelShow(Object sender, EventArgs e)
        {
            listViewItems.Columns[0].Width = listViewItems.ClientSize.Width;
            ShowSelected();
        }

        /// <summary>
        /// Called from InitializeComponent during construction, so an override runs before the
        /// subclass's own constructor body.
        /// </summary>
        protected virtual WinListView CreateListView()
        {
            return new WinListView();
        }

        /// <summary>
        /// An index outside the list, such as -1 or 5 with five items, leaves the selection
        /// untouched and only focuses the list.
        /// </summary>
        protected void ShowSelected()
        {
            listViewItems.Focus();
            int selectedIndex = BrowserController.SelectedIndex;
            if (selectedIndex >= 0 && selectedIndex < listViewItems.Items.Count)
            {
                listViewItems.Items[selectedIndex].EnsureVisible();
                listViewItems.Items[selectedIndex].Selected = true;
                listViewItems.Items[selectedIndex].Focused = true;
            }
        }

        /// <summary>
        /// MultiSelect is off, so the first index is the only one. With nothing selected the
        /// controller's index is kept, yet the form still closes.
        /// </summary>
        protected override void OpenItem()
        {
            if (listViewItems.SelectedIndices.Count > 0)
            {
                BrowserController.SelectedIndex = listViewItems.SelectedIndices[0];
            }
            OnClosedForm(this, EventArgs.Empty);
        }

        /// <summary>
        /// Items are added in Subitems order, so a list index equals a subitem index, which
        /// OpenItem relies on. EndUpdate sits in finally so redrawing resumes even if enumeration
        /// throws, and a null folder leaves the list empty.
        /// </summary>
        protected override void CurrentFolderChanged()
        {
            listViewItems.BeginUpdate();
            try
            {
                listViewItems.Items.Clear();
                if (BrowserController.CurrentFolder != null)
                {
                    foreach (IItem item in BrowserController.CurrentFolder.Subitems)
                    {
                        listViewItems.Items.Add(item.DisplayName);
                    }
                }
            }
            finally
            {
                listViewItems.EndUpdate();
            }
        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        // has to be implemented by subclass and return the title of the form
        protected virtual String GetTitle()
        {
            return String.Empty;
        }

        #region UI Event Handler
        private void OnClickItem(Object sender, EventArgs e)
        {
            OpenItem();
        }

        /// <summary>
        /// The two checks are independent, so a key matching both would open the item and then
        /// close the form.
        /// </summary>
        private void OnKeyDown(Object sender, KeyEventArgs e)
        {
            if (MappedKey.SELECT.IsEqual(e))
            {
                OpenItem();
            }
            if (MappedKey.PARENT.IsEqual(e))
            {
                OnClosedForm(sender, e);
            }

        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewItems = CreateListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.listViewItems);
            this.panel.VisibleChanged += new System.EventHandler(this.OnPanelShow);
            this.panel.Name = "panel";
            // 
            // listViewItems
            // 
            this.listViewItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                             this.columnHeader1});
            this.listViewItems.ControlID = "21";
            this.listViewItems.FullRowSelect = true;
            this.listViewItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewItems.HideSelection = false;
            this.listViewItems.LastColumnFitsWidth = true;
            this.listViewItems.Location = new System.Drawing.Point(16, 64);
            this.listViewItems.Name = "listViewItems";
            this.listViewItems.Size = new System.Drawing.Size(168, 208);
            this.listViewItems.TabIndex = 0;
            this.listViewItems.MultiSelect = false;
            this.listViewItems.View = System.Windows.Forms.View.Details;
            this.listViewItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.listViewItems.Click += new System.EventHandler(this.OnClickItem);
            // 
            // Browser2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "Browser2ftUI";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region attributes
        protected WinListView listViewItems;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        #endregion
    }
}
