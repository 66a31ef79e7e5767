using System;
using System.Xml;
using System.Globalization;
using System.Text;

namespace BraviVia.Translation 
{
	/// <summary>
	/// Summary description for XmlStringTableWriter.
	/// </summary>
    public class XmlStringTableWriter : StringTableWriter 
    {
		public XmlStringTableWriter(string aFilename, StringTable aStringTable) : base(aFilename, aStringTable) 
		{
		}

        /// <summary>
        /// Overwrites the whole file; entries come out in Hashtable order, which is not stable.
        /// </summary>
        protected override void Save() {
			XmlTextWriter writer = null;
			try 
			{
				writer = new XmlTextWriter(filename, Encoding.UTF8);
				writer.Formatting = Formatting.Indented;

				// we have a valid resource
				CultureInfo culture = new CultureInfo(stringTable.CultureId);
				CultureInfo refCulture = new CultureInfo(stringTable.ReferenceCultureId);

                writer.WriteStartDocument();
                writer.WriteRaw("\r\n");

				writer.WriteComment(String.Format("Last updated: {0}",DateTime.Now.ToString()));
                writer.WriteRaw("\r\n");

                writer.WriteStartElement(Consts.STRINGTABLE_ELEMENT);
				writer.WriteAttributeString(Consts.LANGUAGE_ATTRIBUTE, culture.Name);
				// The reflanguage attribute is written only when a reference culture is set.
				if (CultureInfo.InvariantCulture.LCID != refCulture.LCID) 
				{
					writer.WriteAttributeString(Consts.REFERENCE_LANGUAGE_ATTRIBUTE, refCulture.Name);
				}
				// write the language name
				SaveCurrentLanguageName(writer);
				// Attributes have to be written before the first child element.
				SaveCurrentVersion(writer);

				foreach (System.Collections.DictionaryEntry entry in stringTable) {
					string key = (string)entry.Key;
					string value = (string)entry.Value;

					writer.WriteStartElement(Consts.STRING_ELEMENT);
					WriteStringAttributes(writer, key);
					writer.WriteString(value);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
                writer.WriteEndDocument();
			} 
			finally 
			{
				if (writer != null)
				{
                    writer.Flush();
					writer.Close();
				}
			}
        }

        protected virtual void WriteStringAttributes(XmlTextWriter aWriter, string anId) {
            aWriter.WriteAttributeString("id", anId);
        }

		private void SaveCurrentLanguageName(XmlTextWriter aWriter)
		{
            if (stringTable.LanguageName != null) {
                aWriter.WriteAttributeString(Consts.LANGUAGE_NAME_ATTRIBUTE, stringTable.LanguageName);
            }        
            else {
                // Always written, even when empty, so a versioned file read back never fails on a
                // missing languageName.
                aWriter.WriteAttributeString(Consts.LANGUAGE_NAME_ATTRIBUTE, "");
            }
		}

		// Save the "updated" version of the xml file, thus the resources format can be easily 
		// extended in the future. If there will be needed in the future to do such enhancement
		// the LoadResource method should incorporate calls of the validations methods. Thus
		// all string tables will be validated against the schema file they having assigned. 
		// NB: Currently there is no such a schema file (no validation) so this implementation
		// is open for discussion actually -:>.
		// We can have strict validation for the "minor" version only where the language name 
		// will be always required, which could be enforced by storing the schema version on the
		// client as well.
		private void SaveCurrentVersion(XmlTextWriter aWriter)
		{
			// the current version is the write version!
			Version sv = XmlSchemaVersion.GetSchemaVersion();
			// if the string table's version property hasn't been set
			if (stringTable.Version == null) 
			{
				// use the current version
				aWriter.WriteAttributeString(Consts.VERSION_ATTRIBUTE, sv.ToString());
			} 
			else 
			{
                // Writing stops on a version newer than the schema; the attribute is written
                // first, and the partly written file stays on disk.
                if (stringTable.Version.Major > sv.Major) {
					// We must never downgrade the version attribute, 
					// thus the string table created by the newer schema version will be good
					// for the newer application version only
					aWriter.WriteAttributeString(Consts.VERSION_ATTRIBUTE, stringTable.Version.ToString());
					string message = "The xml version " + stringTable.Version.ToString() + 
						" is not supported by schema version " + sv.ToString();
					throw new ApplicationException(message);
				}
				aWriter.WriteAttributeString(Consts.VERSION_ATTRIBUTE, stringTable.Version.ToString());
			}
		}
	}
}
