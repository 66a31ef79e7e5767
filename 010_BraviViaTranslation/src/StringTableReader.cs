using System;
using System.IO;

namespace BraviVia.Translation
{
	/// <summary>
	/// Summary description for StringTableReader.
	/// </summary>
    public abstract class StringTableReader
    {
		protected string filename = null;
		protected StringTable stringTable = null;

        public StringTableReader() 
        {
            stringTable = CreateStringTable();
        }

        public StringTableReader(string aFilename) : this()
        {
			filename = aFilename;
        }

		/// <summary>
		/// Gets or sets the name of the file to read.
		/// </summary>
		public string Filename 
		{
			get { return this.filename; }
			set { this.filename = value; }
		}

		/// <summary>
		/// The loaded string table.
		/// </summary>
		public StringTable StringTable 
		{
			get { return this.stringTable; }
		}

        /// <summary> Read the content of the target file. </summary>
		public void Read()
		{
			// The check runs before any state is touched, so a missing file leaves the existing
			// table as it was.
			if (!File.Exists(filename))
			{
				throw new FileNotFoundException(string.Format("Unable to find '{0}' file",filename));
			}

            // Clear runs before Load; a subclass can override it to keep existing entries.
            ClearStringTable();
			Load();
			bool valid = Validate();
			if (!valid)
			{
				throw new ApplicationException("Cannot validate data");
			}
        }

        /// <summary>
        /// Always true here; a false result makes Read throw after the table is already filled.
        /// </summary>
        protected virtual bool Validate() {
            return true;
        }

        protected virtual StringTable CreateStringTable() {
            return new StringTable();
        }

        protected virtual void ClearStringTable() {
            this.stringTable.Clear();
        }

        /// <summary>
        /// Load the string table from the xml file. Should be implemented from the derived classes.
        /// </summary>
        protected abstract void Load();
    }
}
