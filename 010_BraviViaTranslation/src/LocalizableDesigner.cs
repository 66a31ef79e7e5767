/*
 * Design-time designer that keeps one XML string file in step with the form being edited. When a
 * component's Text changes, it reads the file again, sets the entry "<site name>.Text" and writes
 * the file back. Renaming a component moves that entry to the new name. The file path lives in a
 * static field and is shown in the property grid through PreFilterProperties. Read and write
 * errors are reported in message boxes instead of stopping the designer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using BraviVia.Translation;

namespace BraviVia.Translation
{
	/// <summary>
	/// Summary description for LocalizableDesigner.
	/// </summary>
	public class LocalizableDesigner : ComponentDesigner
	{
		/// <summary>
		/// Set in Initialize only when the designed component is a LocalizableComponent; Dispose
		/// unhooks both handlers from it.
		/// </summary>
		private IComponentChangeService changeService;
		/// <summary>
		/// Replaced by each ReadResourceFile call and holds the whole file content from that read
		/// until the matching write.
		/// </summary>
		private StringTable stringTable;
		[DesignOnly(true)]
		public string ResourceFilename 
		{
			get { return resourceFilename; }
			set { resourceFilename = value; }
		}
		/// <summary>
		/// Static, so every designer instance in the process reads and writes the same file path.
		/// </summary>
		private static string resourceFilename;

        public override void Initialize(IComponent component) {
            base.Initialize(component);
            // we allow max. one localizable component on each form
            System.ComponentModel.ComponentCollection cc = component.Site.Container.Components;
            foreach (System.ComponentModel.Component c in cc) {
                if (c != component) {
                    if (c is LocalizableComponent) {
                        throw new Exception("There is already a 'LocalizableComponent' on this form!");
                    }
                }
            }
            LocalizableComponent localizable = component as LocalizableComponent;
            if (localizable == null) {
                return;
            }

            // The change handlers are attached only after the single-instance check has passed.
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            changeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
            changeService.ComponentRename += new ComponentRenameEventHandler(OnComponentRename);
        }

        protected override void PreFilterProperties(IDictionary properties) {
            // Builds a descriptor for this designer's ResourceFilename property, so the property
            // grid shows it on the component.
            PropertyDescriptor pd = TypeDescriptor.CreateProperty(typeof(LocalizableDesigner), "ResourceFilename", typeof(String), new Attribute[] { });
            properties[pd.Name] = pd;
            base.PostFilterProperties(properties);
		}

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            changeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
            changeService.ComponentRename -= new ComponentRenameEventHandler(OnComponentRename);
        }

        protected void OnComponentChanged(Object sender, ComponentChangedEventArgs e) {
            if (e.Member == null)     // can this actually ever happen?
                return;

            if (e.NewValue == e.OldValue) // if no text changes, we need not do anything
                return;

            string memberName = e.Member.Name;
            // Only changes to the Text member reach the file; any other property edit is ignored.
            if (memberName != "Text") {
                return;
            }

			// build up the string name
            string compName = ((IComponent)e.Component).Site.Name;
			// For example, a component sited as "okButton" gets the id "okButton.Text".
			string stringName = compName + "." + memberName;
			string newStringValue = (string)e.NewValue;
			try
			{
				// The file is read again before every change, so what gets written is the current
				// file content plus this one entry. If the read fails, a message box has already
				// been shown and the edit is not recorded.
				ReadResourceFile();
			}
			catch (Exception)
			{
				return;
			}
            // SetString overwrites an existing id or adds a new one.
            stringTable.SetString(stringName, newStringValue);
            WriteResourceFile();
        }

        protected void OnComponentRename(Object sender, ComponentRenameEventArgs e)
		{
			if (e.NewName == e.OldName)	// if not renaming, the we need no update
				return;

			// change the resource first
			string oldStringName = e.OldName + "." +"Text";
			string newStringName = e.NewName + "." +"Text";
			// If the old id is missing, the new entry gets a null value. If the new id already
			// exists, AddString throws and nothing is written. In both cases the exception text is
			// shown in a message box.
			try 
			{
				ReadResourceFile();
                string stringValue = stringTable.GetString(oldStringName);
                stringTable.AddString(newStringName, stringValue);
                stringTable.DeleteString(oldStringName);
                WriteResourceFile();
			} 
			catch (Exception ee)
			{
				string s = ee.Message;
                System.Windows.Forms.MessageBox.Show(s, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		protected void ReadResourceFile()
		{
			XmlStringTableReader xmlStringTableReader = new XmlStringTableReader(resourceFilename);
			try
			{
				xmlStringTableReader.Read();
			}
            catch (Exception e) 
            {
                string aMessage = string.Format("Error reading resource file! {0}", e.Message);
                System.Windows.Forms.MessageBox.Show(aMessage, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }
            // The table is only taken after a successful read, so a partial table is never saved.
            this.stringTable = xmlStringTableReader.StringTable; 
		}

		protected void WriteResourceFile()
		{
			// A failed write is only shown to the user; the exception does not leave this method.
			XmlStringTableWriter xmlStringTableWriter = new XmlStringTableWriter(resourceFilename, stringTable);
			try
			{
				xmlStringTableWriter.Write();
			}
			catch (Exception e) 
			{
                string aMessage = string.Format("Error writing resource file! {0}", e.Message);
                System.Windows.Forms.MessageBox.Show(aMessage, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
    }
}
