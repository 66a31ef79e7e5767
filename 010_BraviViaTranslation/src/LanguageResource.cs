using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace BraviVia.Translation
{
	/// <summary>
	/// Summary description for LanguageResources.
	/// </summary>
	public class LanguageResource
	{
        /// <summary>
        /// Reads the reference-language file into an existing table and fills in only the ids that
        /// are still missing, so translated strings always take precedence.
        /// </summary>
        private class ReferenceXmlStringTableReader : XmlStringTableReader
        {
            public ReferenceXmlStringTableReader(string aFilename, StringTable aLoadedStringTable) : base(aFilename)
            {
                this.stringTable = aLoadedStringTable;
            }
            protected override void AddString()
            {
                string value = this.stringTable.GetString(this.currentId);
                if (value == null) {
                    this.stringTable.AddString(this.currentId, this.currentValue);
                }
            }

            /// <summary>
            /// Must not clear, since the table already holds the translated strings.
            /// </summary>
            protected override void ClearStringTable() 
            {
            }

            protected override void SetCultureId(int aCultureId)
            {
                // Don't consider the culture information in the reference string table.
            }

            protected override void SetReferenceCultureId(int aReferenceCultureId)
            {
                // Don't consider the reference culture information
            }
        }
		private StringTable stringTable = null;

		/// <remarks>
		/// Return the current culture.
		/// </remarks>
		public CultureInfo Culture
		{
			get 
			{ 
				if (stringTable == null) 
				{
					return null;
				}
				// Every call creates a new CultureInfo; with nothing loaded yet the id is the
				// invariant LCID.
				return new CultureInfo(stringTable.CultureId);
			}
		}

		/// <remarks>
		/// Return the current string that correspond to the given string id.
		/// </remarks>
		/// <param name="anId">The given string id.</param>
		/// <returns>The string that was asked for.</returns>
		public string GetString(string anId)
		{
			if (stringTable == null)
			{
				return null;
			}

			return stringTable.GetString(anId);
		}

        public void Clear()
        {
            if (stringTable != null) 
            {
                stringTable.Clear();
            }
        }

		/// <remarks>
		/// Load a string table from the specified xml file.
		/// </remarks>
		/// <param name="aFilename">The filename of the xml string table file.</param>
		public void LoadResource(string aBasePath, string aResourceName, CultureInfo aCultureInfo, bool bClearExisting)
		{
            string filename = GetResourceFilename(aBasePath, aResourceName, aCultureInfo);
            // If the current language contains the "LCID" paramater, and the given file doesn't exist try to read the "TwoLetterISOLanguageName"
            if (!aCultureInfo.IsNeutralCulture && !File.Exists(filename)) { 
                CultureInfo newCi = new CultureInfo(aCultureInfo.TwoLetterISOLanguageName);
                filename = GetResourceFilename(aBasePath, aResourceName, newCi);
            }
            StringTable tempstringTable = ReadResource(filename, bClearExisting);
            int refID = tempstringTable.ReferenceCultureId;
            // The reference file is read only when the file names a reflanguage; a missing
            // reference file throws, and the translated file is then dropped as well.
            if (refID != CultureInfo.InvariantCulture.LCID) 
            {
                filename = GetResourceFilename(aBasePath, aResourceName, new CultureInfo(refID));
                ReferenceXmlStringTableReader loader = new ReferenceXmlStringTableReader(filename, tempstringTable);
                loader.Read();
            }
            // Even with bClearExisting false, the file's own culture id is set on the temporary
            // table but never copied to the current one.
            if(!bClearExisting)
            {
                //Add new strings to the existing StringTable.
                AddStringsToCurrentStringTable(tempstringTable);
            }
            else
            {
                //Previous wholesale loading behaviour.
                this.SetStringTable(tempstringTable);
            }
		}

		/// <summary>
		/// Replace the current string table with the give string table.
		/// </summary>
		/// <param name="aStringTable">The string table.</param>
		public void SetStringTable(StringTable aStringTable)
		{
			if (aStringTable == null)
			{
				return;
			}
			this.stringTable = aStringTable;
		}

        private void AddStringsToCurrentStringTable(StringTable t) 
        {
            if (t != null) 
            {
                if (this.stringTable == null) 
                {
                    this.stringTable = t;
                }
                else 
                {
                    foreach (DictionaryEntry entry in t) 
                    {
                        string id = (string)entry.Key;
                        // This removes any string with id if it already exists.
                        this.stringTable.DeleteString(id);
                        // Delete before add because AddString throws on a duplicate id, so an
                        // incoming string replaces the existing one.
                        this.stringTable.AddString(id, (string)entry.Value);
                    }
                }
            }
        }

		/// <summary>
		/// Set the controls text property based on the current loaded string table.
		/// </summary>
		/// <param name="parentControl"></param>
		public void SetControlText(Control aParentControl, ArrayList customI18nProcessors)
		{
			if (stringTable == null)
			{
				return;
			}
			stringTable.SetControlText(aParentControl, customI18nProcessors);
		}

		/// <summary>
		/// Get the resource path and file name for the given culture.
		/// </summary>
		/// <param name="aCultureInfo">The current CultureInfo.</param>
		/// <returns></returns>
		private string GetResourceFilename(string aBasePath, string aResourceName, CultureInfo aCultureInfo)
		{
			if (aBasePath == null) {
				// Thrown when BasePath was never set; LanguageManager turns it into a false
				// result.
				throw new System.ApplicationException("There isn't set a base path for this language resource.");
			}
            // Example: base path C:\res, resource "app" and culture de-DE give
            // C:\res\app_de-DE.xml.
            return string.Format("{0}_{1}.xml", Path.Combine(aBasePath, aResourceName), aCultureInfo.Name);
		}

		/// <summary>
		/// Read the given file using the Stringtable Reader class assigned by the derived class.
		/// </summary>
		/// <param name="aFilename">The string table xml file.</param>
		/// <returns>The loaded string table on allright.</returns>
        private StringTable ReadResource(string aFilename, bool bClearExisting)
		{
            StringTable tempStringTable;
            if (aFilename == null) {
                throw new System.ApplicationException("Filename cannot be null");
            }
            XmlStringTableReader reader = new XmlStringTableReader(aFilename);
            reader.Read();
            tempStringTable = reader.StringTable;
			// A file without a language attribute fails to load, because the reader never sets a
			// culture.
			if (!tempStringTable.IsCultureSet()) {
				throw new System.ApplicationException("In the string table isn't set a culture identifier.");
            }
            return tempStringTable;
		}
	}
}
