/*
 * Property-grid drop-down that lists the names registered in Theme.GlobalInstance for one renderer
 * interface. It returns the chosen name, or null for the "<None>" entry. Subclasses only fill the
 * list; the base shows it and closes it as soon as the selection changes.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace BraviVia.Spezi.Themes.DesignerSupport
{
	/// <summary>
	/// Drop-down editor for choosing a theme item by its ID.
	/// </summary>
	public abstract class ThemeItemIDEditor : UITypeEditor
	{
        #region Member Variables
        /// <summary>
        /// Set only while the drop-down is open, so the selection handler can close it.
        /// </summary>
        private IWindowsFormsEditorService m_edSvc;
        #endregion

        #region Base Class Overrides
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			// Only null or string values are edited; any other value is returned unchanged.
			if(value == null || value.GetType() == typeof(string))
			{
				m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (m_edSvc != null) 
				{
					System.Windows.Forms.ListBox listbox = new System.Windows.Forms.ListBox();
					
					listbox.SelectedIndexChanged += new EventHandler(listbox_SelectedIndexChanged);

					FillListBox(listbox);
					
					if(value!=null) listbox.SelectedItem = value;

					// Blocks until the drop-down closes, either through the selection handler or
					// because the user dismissed it.
					m_edSvc.DropDownControl(listbox);
					m_edSvc = null;

					int index = listbox.SelectedIndex;

					// Index 0 is the "<None>" placeholder and -1 means nothing is selected; both
					// give null. FillListBox must therefore put a placeholder first.
					if(index>0) value = listbox.Items[index];
					else value = null;
				}
			}
			return value;
		}
        #endregion

        #region Abstract Methods
        protected abstract void FillListBox(System.Windows.Forms.ListBox listbox);
        #endregion

        #region Event Handler
        private void listbox_SelectedIndexChanged(object sender, System.EventArgs e) 
        {
            if (m_edSvc != null) m_edSvc.CloseDropDown();
        }
        #endregion
	}

    /// <summary>
    /// Drop-down editor listing the button renderers of the theme.
    /// </summary>
    public class ButtonThemeItemIDEditor : ThemeItemIDEditor
	{
        #region Base Class Overrides
		protected override void FillListBox(System.Windows.Forms.ListBox listbox) 
		{
			listbox.Items.Add("<None>");

			// If the theme returns no enumerator, only "<None>" is listed.
			IDictionaryEnumerator e = Theme.GlobalInstance.GetEnumerator(typeof(IButtonRenderer));
			if(e!=null) 
			{
				while(e.MoveNext()) 
				{
					listbox.Items.Add(e.Key);
				}
			}
		}
        #endregion
	}

    /// <summary>
    /// Drop-down editor listing the image renderers of the theme.
    /// </summary>
    public class ImageThemeItemIDEditor : ThemeItemIDEditor
    {
        #region Base Class Overrides
        protected override void FillListBox(System.Windows.Forms.ListBox listbox) 
		{
			listbox.Items.Add("<None>");

			IDictionaryEnumerator e = Theme.GlobalInstance.GetEnumerator(typeof(IImageRenderer));
			if(e!=null) 
			{
				while(e.MoveNext()) 
				{
					listbox.Items.Add(e.Key);
				}
			}
		}
        #endregion
    }
}
