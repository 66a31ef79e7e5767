/*
 * Property-grid editor that shows a drop-down list of theme names for string or null values.
 * EditValue fills a ListBox with an optional "<None>" entry and the keys Theme.GlobalInstance
 * enumerates for the edited object's renderer type, shows it through the editor service, and
 * closes the drop-down when the selection changes.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace BraviVia.BaseControls.Themes.DesignerSupport
{
	public class ThemeItemIDEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			// Values of any other type are returned unchanged.
			if (value == null || value.GetType() == typeof(string))
			{
				// get editor service
				m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (m_edSvc != null)
				{
					ListBox box = new ListBox();
					box.SelectedIndexChanged += new EventHandler(listbox_SelectedIndexChanged);
					
					// Fill in box with Theme Names
					FillListBox(box, context.Instance as IRendererClient);
					// Set Value
					if (value != null) box.SelectedItem = value;
					// show dialog
					m_edSvc.DropDownControl(box);
					m_edSvc = null;
					// any selection ?
					int i = box.SelectedIndex;
					// Index 0 and no selection (-1) both give null; with the default
					// IsEmptyThemeAllowed, index 0 is the "<None>" entry.
					value = (i > 0) ? box.Items[i] : null;
				}
			}
			return value;
		}

		IWindowsFormsEditorService m_edSvc;

		protected virtual bool IsEmptyThemeAllowed
		{
			get { return true; }
		}

		private void FillListBox(ListBox listbox, IRendererClient rc)
		{
			if (IsEmptyThemeAllowed)
				listbox.Items.Add("<None>");
			
			// The edited instance must implement IRendererClient, because rc is dereferenced
			// without a null check.
			var e = Theme.GlobalInstance.GetEnumerator(rc.RendererType);
			if (e != null) while (e.MoveNext())
					listbox.Items.Add(e.Key);
		}

		private void listbox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_edSvc != null)
			{
				m_edSvc.CloseDropDown();
			}
		}	
	}


}
