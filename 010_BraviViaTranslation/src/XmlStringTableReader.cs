/*
 * Reads a string file in one forward pass with XmlTextReader and sends each node to ParseNode. The
 * stringtable element supplies the culture, an optional reference culture, the version and the
 * language name. Each string element takes its id from the start tag and its text from the Text or
 * Whitespace nodes that follow. The entry is stored at the end tag, or at once for an empty
 * element. The virtual hooks AddString, SetCultureId and SetReferenceCultureId let a subclass
 * change how entries reach the table. The base Read method calls ClearStringTable before Load.
 */
using System;
using System.Xml;
using System.Globalization;

namespace BraviVia.Translation
{
    public class XmlStringTableReader : StringTableReader
    {
        /// <summary>
        /// Holds the id of the string element being read; null outside a string element, and reset
        /// after each entry is stored.
        /// </summary>
        protected string currentId = null;
        protected string currentValue = null;

        public XmlStringTableReader(string aFilename) : base(aFilename)
        {
        }

        protected override void Load()
        {
            XmlTextReader reader = new XmlTextReader(filename);
            // With All, whitespace-only text arrives as Whitespace nodes, so values made only of
            // spaces or line breaks are kept.
            reader.WhitespaceHandling = WhitespaceHandling.All;
            // With no resolver, external DTDs and entities are not fetched.
            reader.XmlResolver = null;
            try
			{
				// load the document root
				while(reader.Read())
                {
                    ParseNode(reader);
				}
			}
			finally
			{
				// The file is closed even when parsing throws.
				reader.Close();
			}
        }

        protected virtual void GetStringAttributes(XmlTextReader aReader) {
			// A string element without an id throws XmlStringTableReaderException, which carries
			// the file and position.
			this.currentId = GetAttribute(aReader, "id", true);
        }

        protected virtual void AddString() {
			this.stringTable.AddString(this.currentId, this.currentValue);
        }

        protected virtual void SetCultureId(int aCultureId) {
            this.stringTable.CultureId = aCultureId;
        }

        protected virtual void SetReferenceCultureId(int aReferenceCultureId) {
            this.stringTable.ReferenceCultureId = aReferenceCultureId;
        }

		protected void ParseNode(XmlTextReader aReader)
		{
			string xvalue = null;
			switch (aReader.NodeType) 
			{
				case XmlNodeType.Element:
					// Element names are lowercased before comparison, so "StringTable" matches.
					// Attribute lookups through GetAttribute stay case-sensitive.
					xvalue = aReader.Name.ToLower();
                    if (xvalue == Consts.STRING_ELEMENT) {
						GetStringAttributes(aReader);
						// An element node's Value is an empty string, so <string id="a"/> and
						// <string id="a"></string> both store "" for "a".
						this.currentValue = aReader.Value;
						if (aReader.IsEmptyElement && this.currentId != null) {
							AddString();
							this.currentId = null;
							this.currentValue = null;
						}
                    }
                    else if (xvalue == Consts.STRINGTABLE_ELEMENT) {
						string aBuff;
						CultureInfo ci = null;
						// The language attribute is required, and new CultureInfo throws for a
						// name it does not know.
						aBuff = GetAttribute(aReader, Consts.LANGUAGE_ATTRIBUTE, true);
						if (aBuff != null) 
						{
							ci = new CultureInfo(aBuff);
							// if we cannot create the culture information throw an exception
							SetCultureId(ci.LCID);
						}
						aBuff = GetAttribute(aReader, Consts.REFERENCE_LANGUAGE_ATTRIBUTE, false);
						if (aBuff != null) 
						{
							CultureInfo refCi = new CultureInfo(aBuff);
							// if we cannot create the culture information throw an exception
							SetReferenceCultureId(refCi.LCID);
						}
						aBuff = GetAttribute(aReader, Consts.VERSION_ATTRIBUTE, false);
						// The language name is required only when a version attribute is present
						// and IsLanguageNameMandatory returns true; otherwise it is read if
						// present.
						bool TryLanguageName = false;
						if (aBuff != null) 
						{
							// if there is a version attribute the language name will be required
							Version v = XmlSchemaVersion.CreateVersion(aBuff);
							SetVersion(v);
							TryLanguageName = IsLanguageNameMandatory(v, aReader);
						}
                        aBuff = GetAttribute(aReader, Consts.LANGUAGE_NAME_ATTRIBUTE, TryLanguageName);
                        if (aBuff != null)
                            SetLanguageName(aBuff);
					}
					break;
            
				case XmlNodeType.Text:
				case XmlNodeType.Whitespace:
					// Each Text or Whitespace node replaces currentValue. The stored value is
					// therefore the last such node before the end tag, and other node types such
					// as CDATA are not used.
					this.currentValue = aReader.Value;
					break;
				
				case XmlNodeType.EndElement:
					xvalue = aReader.Name.ToLower();
                    if (xvalue == Consts.STRING_ELEMENT) {
                        // An end tag is skipped when no id is pending, for example after an empty
                        // element has already been stored.
                        if (this.currentId != null) {
							AddString();
							this.currentId = null;
							this.currentValue = null;
                        }
                    }
					break;

				default:
					break;
			}
		}

        /// <summary>
        /// Get the value of the requested attribute.
        /// </summary>
        /// <param name="reader">The xml text read</param>
        /// <param name="aName">The searched attribute name</param>
        /// <param name="isRequired">Is the atribute required to found or not.</param>
        /// <returns></returns>
		protected string GetAttribute(XmlTextReader reader, string aName, bool isRequired) {
            string currValue;
            currValue = reader.GetAttribute(aName);
            if( currValue != null ) {
                // Attribute values are trimmed, so id=" a " is stored as "a".
                return (currValue.Trim());
            }
            if (isRequired) {
                throw new XmlStringTableReaderException(string.Format("The required '{0}' attribute is missing.", aName), reader);
            }
            return null;
		}

		private void SetVersion(Version aVersion)
		{
			this.stringTable.Version = aVersion;
		}

        private void SetLanguageName(string aLanguageName)
        {
            this.stringTable.LanguageName = aLanguageName;
        }

		// Checks the xml version according to the schema version.
		// True - the string family name should be read from the file if it exists
		// False - otherwise
		private bool IsLanguageNameMandatory(Version aVersion, XmlTextReader aReader)
		{
			bool res = false;
			Version schemaVersion = XmlSchemaVersion.GetSchemaVersion();
			if (schemaVersion == null) {
				throw new XmlStringTableReaderException("The XMLSchemaVersion attribute of the current assembly is not set!", aReader);
			}

			if (aVersion != null) 
			{
                // For example, a file version of 3.1 against a schema with major version 2 throws.
                // A file version of 2.5 against major version 2 makes the language name required.
                if (aVersion.Major > schemaVersion.Major) 
				{
                    string message = "The xml version " + aVersion.ToString() + 
                        " is not supported by schema version " + schemaVersion.ToString();
					throw new XmlStringTableReaderException(message, aReader);
				}

                if (aVersion.Major <= schemaVersion.Major) 
				{
					res = true;
				}
			}
			return res;
		}
	}
}
