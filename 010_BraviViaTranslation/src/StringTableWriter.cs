using System;
using System.Xml;

namespace BraviVia.Translation 
{
	/// <summary>
	/// Summary description for StringTableWriter.
	/// </summary>
	public abstract class StringTableWriter 
    {
		protected string filename;
		protected StringTable stringTable;

		public StringTableWriter(string aFilename, StringTable aStringTable)
		{
			filename = aFilename;
			stringTable = aStringTable;
		}

		public string Filename	
		{
			get { return this.filename; }
		}
		public StringTable StringTable 
		{
			get { return this.stringTable; }
		}

		/// <summary>
		/// Writes the specified string table to Xml file.
		/// </summary>
		public void Write()
		{
			if (stringTable == null || filename == null) 
			{
				throw new ApplicationException("Filename or string table cannot be null");
			}
			// A table without a culture is rejected before any file is opened, so the existing
			// file is left alone.
			if (!stringTable.IsCultureSet()) 
			{
				throw new ApplicationException("In the string table isn't set a culture identifier");
			}
			Save();
		}

        /// <summary>
        /// Writes the string into the file. Should be implemented from the derived class.
        /// </summary>
        protected abstract void Save();
    }
}
