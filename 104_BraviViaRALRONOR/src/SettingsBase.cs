using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BraviVia.Translation;

namespace BraviVia.RALRONOR
{
    /// <summary>
    /// SettingsBase
    /// </summary>
	public abstract class SettingsBase : ISettings
	{
        /// <summary>
        /// PSST LanguageManager
        /// </summary>
        protected LanguageManager m_LanguageManager = LanguageManager.GetInstance();
        /// <summary>
        /// Saved CultureInfo
        /// </summary>
        protected CultureInfo m_Language;
        /// <summary>
        /// Page (setup UserControl)
        /// </summary>
        protected Control m_Page;
        /// <summary>
        /// Page ID (local identifier)
        /// </summary>
        protected string m_Id = null;
        /// <summary>
        /// Page Text (description)
        /// </summary>
        protected string m_Text = null;
        /// <summary>
        /// Minimum size for page
        /// </summary>
        protected Size m_MinSize;
        /// <summary>
        /// Implementer should return a setup UserControl page
        /// </summary>
        /// <returns></returns>
        protected abstract Control CreatePage();

        #region ISettings Members

        /// <summary>
        /// Tab page ID
        /// </summary>
        public virtual string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        /// <summary>
        /// Description for the tab page and setup page
        /// </summary>
        public virtual string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        /// <summary>
        /// Language
        /// </summary>
        public virtual CultureInfo Language
        {
            get { return m_Language; }
            set
            {
                m_Language = value;
                // Setting the language relocalizes at once, even before the page exists.
                OnLocalize();
            }
        }
        /// <summary>
        /// MinSize
        /// </summary>
        public virtual Size MinSize
        {
            get { return m_MinSize; }
            set { m_MinSize = value; }
        }
        /// <summary>
        /// Virtual "empty" collection
        /// </summary>
        public virtual IList AdditionalItems
        {
            // Null, not an empty list, signals no additional items.
            get { return null; }
        }
        /// <summary>
        /// Page (setup UserControl)
        /// </summary>
        public virtual Control Page
        {
            get
            {
                if (m_Page == null)
                {
                    // The page is built once, on first access, and localized immediately so it
                    // shows the current language from the start.
                    m_Page = CreatePage();
                    OnLocalize();
                }
                return m_Page;
            }
        }
        /// <summary>
        /// Returns image for the named resource
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public virtual Image GetImage(Size size)
        {
            if (!size.IsEmpty)
            {
                string name = GetResourceFilename();
                if (name == null) return null;

                // The icon is a .bmp beside the language file, e.g. Foo.res\Foo.xml gives
                // Foo.res\Foo.bmp.
                name = Path.ChangeExtension(name, ".bmp");            
                if (!File.Exists(name)) return null;

                Image img = new Bitmap(name);
                // Scales to the requested size; an empty size yields no image.
                return new Bitmap(img, size);
            }
            return null;
        }
        /// <summary>
        /// Virtual activate method
        /// </summary>
	    public virtual void Activate()
        {
        }
        /// <summary>
        /// Virtual deactivate method
        /// </summary>
        public virtual void Deactivate()
        {
        }
        /// <summary>
        /// Has Apply method
        /// </summary>
        public virtual bool HasApply
        {
            // Hosts check these flags before offering Apply, Reset or Cancel; override them
            // together with the matching method.
            get { return false; }
        }
        /// <summary>
        /// Has Reset method
        /// </summary>
        public virtual bool HasReset
        {
            get { return false; }
        }
        public virtual bool HasCancel
        {
            get { return false; }
        }
        /// <summary>
        /// Virtual Apply method
        /// </summary>
        public virtual void Apply()
        {
        }
        /// <summary>
        /// Virtual Reset method
        /// </summary>
        public virtual void Reset()
        {
        }
        public virtual void Cancel()
        {
        }

        #endregion

        /// <summary>
        /// Localizes the page using XML language file approach
        /// </summary>
        protected virtual void OnLocalize()
        {
            // May be null when neither language file exists; Path.GetDirectoryName and
            // GetFileNameWithoutExtension then return null and those nulls are passed on.
            string name = GetResourceFilename();
            m_LanguageManager.AddResource(Path.GetDirectoryName(name), 
                Path.GetFileNameWithoutExtension(name), Language);
        }
        /// <summary>
        /// Get path to resource language file
        /// </summary>
        /// <returns></returns>
        public virtual string GetResourceFilename()
        {
            // derived from setup user control class
            Type t = GetType();

            // First, check for <assemblyname>.xml
            string name = Path.ChangeExtension(Assembly.GetAssembly(t).Location, ".xml");
            // The language file beside the assembly wins over the .res folder.
            if (File.Exists(name)) return name;

            // Second, check for <assemblyname>.res\<assemblyname>.xml
            string path = Path.GetDirectoryName(name);
            string filename = Path.GetFileName(name);
            string project = Path.GetFileNameWithoutExtension(name);
            // For C:\App\Foo.dll this gives C:\App\Foo.res\Foo.xml.
            name = Path.Combine(Path.Combine(path, project + ".res"), filename);
            if (File.Exists(name)) return name;

            // No language file found; callers must handle null.
            return null;
        }
    }
}
