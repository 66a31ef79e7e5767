/*
 * Resolves image filenames through a skin-specific lookup table and caches the loaded images.
 * Configure installs an ImageCacheStrategy on the ImageCache singleton and enables it. Each
 * GetImage call asks the ReferenceTable singleton to map a lowercased path to an absolute skin
 * path, then loads that file once and reuses it. The ReferenceTable is built on first use by
 * deserializing a Hashtable from the skin folder, reading it through a binder that limits the
 * allowed types, and prefixing every key and value with the skin path.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Globalization;
using System.Drawing;
using XmlForms.TypeConverters;

using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.ImageCaching
{
	public class ImageCacheConfigurator
	{
		public static void Configure()
		{
   			ImageCache imageCache = ImageCache.GetInstance();
			imageCache.ImageCacheStrategy = new ImageCacheStrategy();
			imageCache.Enabled = true;
		}
	}

    public class ImageCacheStrategy : IImageCacheStrategy
    {
        // ================================================
        // Attributes
        // ================================================
        Hashtable imageTable;

        public ImageCacheStrategy()
        {
            imageTable = new Hashtable();
        }

        public Image GetImage(string anImageFilename)
        {
            string absPath = ReferenceTable.GetInstance().GetReferenceFile(anImageFilename);
			if (absPath == null)
			{
				return null;
			}

            // The cache is keyed by the resolved path, so different requested names that map to
            // the same file share one Image instance.
            Object image = imageTable[absPath];

            // if not in cache, load the image and save it in the cache
            if (image == null && System.IO.File.Exists(absPath))
            {
                // If the file is missing, null is returned and nothing is cached, so a later call
                // checks the disk again.
                image = System.Drawing.Image.FromFile(absPath);
                // Add is only reached when the key has no entry, so it does not hit the
                // duplicate-key exception.
                imageTable.Add(absPath, image);
            }

            return (Image) image;
        }

        /// <summary>
        /// Every cached Image is disposed, so Images handed out earlier by GetImage become unusable
        /// after this call.
        /// </summary>
        public void Clear()
        {
            IDictionaryEnumerator enumer = imageTable.GetEnumerator();
            while (enumer.MoveNext())
            {
                Image image = (Image) enumer.Value;
                image.Dispose();
                image = null;
            }
            imageTable.Clear();
        }
    }

    public class ReferenceTable
    {
        // =====================================
        // Constants
        // =====================================
        const string REFERENCE_TABLE_FILENAME = "ReferenceTable.dat";

        // ================================================
        // Attributes
        // ================================================
        Hashtable referenceTable;

        // ================================================
        // Methods
        // ================================================

        // -----------------------------
        // Static Methods
        // -----------------------------
        static ReferenceTable theInstance;

        private ReferenceTable()
        {
            InitializeReferenceTable();
        }

        /// <summary>
        /// The first call reads the settings and the table file. If that throws, theInstance stays
        /// null and the next call tries again.
        /// </summary>
        public static ReferenceTable GetInstance()
        {
            if (theInstance == null)
            {
                theInstance = new ReferenceTable();
            }

            return theInstance;
        }

        // -----------------------------
        // Instance Methods
        // -----------------------------

        /// <summary>
        /// Translates a given file path to its skinned/absolute file path.
        /// Returns null if the file does not exist in this Reference Table.
        /// </summary>
        public string GetReferenceFile(string aFilename)
        {
            // Only the argument is lowercased, and the lookup needs an exact match. It finds an
            // entry only when the full path equals a stored key built in InitializeReferenceTable.
            string filenameLC = aFilename.ToLower(CultureInfo.InvariantCulture);
            return (string)referenceTable[filenameLC];
        }

        private void InitializeReferenceTable()
        {
            PmcSettingsManager pmcSettingsManager = PmcSettingsManager.GetInstance();
            string skinPath = pmcSettingsManager.GetProperty("General.SkinPath").ToLower(CultureInfo.InvariantCulture);

            Hashtable tempTable = ReadReferenceTable(skinPath);
            referenceTable = new Hashtable();
            IDictionaryEnumerator enumer = tempTable.GetEnumerator();
            while (enumer.MoveNext())
            {
                // For example, skin path "c:\skins\blue" and entry key "img\a.png" give
                // "c:\skins\blue\img\a.png". Path.Combine returns the entry unchanged if it is
                // already rooted.
                string keyAbsPath	= Path.Combine(skinPath, (string)enumer.Key);
                string valueAbsPath	= Path.Combine(skinPath, (string)enumer.Value);
                referenceTable.Add(keyAbsPath, valueAbsPath);
            }
        }

        private Hashtable ReadReferenceTable(string aSkinPath)
        {
            string filename = Path.Combine(aSkinPath, REFERENCE_TABLE_FILENAME);
            // FileMode.Open throws if the table file is absent. The finally block closes the
            // stream even when deserialization fails.
            FileStream filestream = new FileStream(filename, FileMode.Open);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new ReferenceTableBinder();
                return (Hashtable)formatter.Deserialize(filestream);
            }
            finally
            {
                filestream.Close();
            }
        }
    }

    /// <summary>
    /// Restricts deserialization of the reference table to plain collection and string types.
    /// </summary>
    sealed class ReferenceTableBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // With throwOnError set to false, unknown types yield null here. Only types from the
            // core library are then checked against the allow list.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null && type.Assembly == typeof(object).Assembly)
            {
                if (type == typeof(string) || type == typeof(string[]) || type == typeof(object[])
                    || type.Namespace == "System.Collections" || type.Namespace == "System.Globalization")
                {
                    return type;
                }
            }
            // Any other type aborts the whole deserialization.
            throw new SerializationException("Type not allowed in reference table: " + typeName);
        }
    }
}
