/*
 * Keeps one shared LanguageResource and drives loading, merging and lookup of translated strings
 * for the application. LoadResource records the main resource name and replaces the whole table,
 * while AddResource merges another file into it and remembers its folder and name. ChangeLanguage
 * uses those remembered names to reload the main file first and then merge each extra file again,
 * in the order they were added. Every load goes through _LoadResource, which turns an exception
 * into a false result and keeps the exception for GetLastError. BasePath has to be set before
 * loading, because building the file name with a null base path throws, so the load returns false.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace BraviVia.Translation 
{
	/// <remarks>
	/// This class manages all string resources needed for your .Net application.
	/// </remarks>
	public class LanguageManager 
	{
        /// <summary>
        /// Remembers where one extra resource came from, so ChangeLanguage can load the same file
        /// again for another culture.
        /// </summary>
        internal  class ResPath 
        {
            public string m_dir;
            public string m_resname;
            public ResPath(string dir, string resname) 
            {
                this.m_dir = dir;
                this.m_resname = resname;
            }
        }

		private LanguageResource		m_resource             = null;
        /// <summary>
        /// Holds one ResPath for each AddResource call that loaded; Clear empties it and a failed
        /// load never adds to it.
        /// </summary>
        private ArrayList               m_AdditionalResources  = new ArrayList();
		private string					m_resourceName;
		private string					basePath               = null;
		private Exception				lastError              = null;
		private bool                    forceEmptyString       = false;
        /// <summary>
        /// Each registered processor is handed every control during SetControlText; duplicates are
        /// kept and run twice.
        /// </summary>
        private ArrayList               customStringProcessors = new ArrayList();

		// singleton class, only one instance is allowed
		private static LanguageManager theLanguageManager      = null;

		protected LanguageManager()
		{
			m_resource = new LanguageResource();
		}

        public static LanguageManager GetInstance()
		{
			// The instance is created on first use and the same object is returned on every later
			// call.
			if (theLanguageManager == null)
			{
				theLanguageManager = new LanguageManager();
			}

			return theLanguageManager;
		}

        public string BasePath
        {
            get { return basePath; }
            set { basePath = value; }
        }

        public bool ForceEmptyString 
        {
            get { return forceEmptyString; }
            set { forceEmptyString = value; }
        }

		/// <remarks>
		/// Return the current culture information.
		/// </remarks>
		public CultureInfo CurrentCulture
		{
			get { return m_resource.Culture; }
		}

		/// <remarks>
		/// Return the display name of the current culture.
		/// </remarks>
		public string LanguageName
		{
            // Null until a string table has been loaded, because the resource then reports no
            // culture.
            get { return m_resource.Culture == null ? null : m_resource.Culture.DisplayName; }
		}

		/// <remarks>
		/// Returns a string value.
		/// </remarks>
		/// <param name="anId">The string id.</param>
		/// <returns>The string that belongs to the given string id.</returns>
		public string GetString(string anId)
		{
            string str = m_resource.GetString(anId);
            // A missing id gives null unless ForceEmptyString is set, in which case callers get an
            // empty string.
            if (str == null && forceEmptyString) {
                str = string.Empty;
            }
            return str;
		}

		/// <summary>
		/// Attach your custom string processor to the language manager so it can handle some special strings.
		/// </summary>
		/// <param name="aProcessor"></param>
		public void Register(ICustomI18nProcessor aProcessor)
		{
			customStringProcessors.Add(aProcessor);
		}

		public bool LoadResource(string aResourceName, CultureInfo aCultureInfo)
        {
            m_resourceName = aResourceName;
			// True here means the main table is replaced instead of merged into.
			return _LoadResource(BasePath, m_resourceName, aCultureInfo, true);
		}

        public bool AddResource(string aPathName, string aResourceName, CultureInfo aCultureInfo) 
        {
            if (aPathName == null) {
                // A null path falls back to BasePath. A null culture falls back to CurrentCulture,
                // which is null until something has loaded, and then the load fails and returns
                // false.
                aPathName = BasePath;
            }
            if (aCultureInfo == null) {
                aCultureInfo = CurrentCulture;
            }
            if (!_LoadResource(aPathName, aResourceName, aCultureInfo, false)) {
                return false;
            }
            // Recorded only after a successful load, so ChangeLanguage never retries a file that
            // failed the first time.
            m_AdditionalResources.Add(new ResPath(aPathName, aResourceName));
            return true;
        }

		public void Clear()
		{
            // m_resourceName is kept, so ChangeLanguage and Reload still know the main resource
            // after Clear.
            m_resource.Clear();
            m_AdditionalResources.Clear();
		}

		public bool ChangeLanguage(CultureInfo aCultureInfo)
		{
            bool res = _LoadResource(BasePath, m_resourceName, aCultureInfo, true);
            foreach (ResPath p in m_AdditionalResources) 
            {
                // A failed extra file sets the result to false, but the remaining files are still
                // loaded.
                if (!_LoadResource(p.m_dir, p.m_resname, aCultureInfo, false)) 
                {
                    res = false;
                }
            }
            return res;
		}

		public bool Reload()
		{
            CultureInfo ci = m_resource.Culture;
            if (ci == null) {
                return false;
            }
            // Only the main file is read again, and it replaces the whole table. Strings merged by
            // AddResource are therefore gone until ChangeLanguage runs.
            return _LoadResource(BasePath, m_resourceName, ci, true);
		}

		public Exception GetLastError()
		{
			// Successful loads do not reset this value, so it may describe an earlier failure.
			return lastError;
		}

		public void SetControlText(Control aParentControl)
		{
            m_resource.SetControlText(aParentControl, customStringProcessors);
        }

        public void SetResource(LanguageResource aResource) 
        {
            // A null resource, or one that reports no culture, leaves the current resource in
            // place.
            if (aResource == null) {
                return;
            }
            CultureInfo c = aResource.Culture;
            if (c == null || c == CultureInfo.InvariantCulture) {
                return;
            }
            m_resource = aResource;
        }

        private bool _LoadResource(string aPathName, string aResourceName, CultureInfo aCultureInfo, bool bClearExisting) 
        {
            try 
            {
                m_resource.LoadResource(aPathName, aResourceName, aCultureInfo, bClearExisting);
            } 
            catch (Exception e) 
            {
                // Exceptions from resolving, reading or parsing the file all end here. The reason
                // for a false result is available only through GetLastError.
                lastError = e;
                return false;
            }
            return true;
        }
	}
}
