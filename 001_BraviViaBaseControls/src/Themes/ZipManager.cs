/*
 * Makes zip files show up as directories next to ordinary folders. GetDirectories returns the base
 * directories plus any matching .zip files that really open as zip archives. The directory-info
 * factory returns a DirectoryInfo whose CreateSubDirectoryInfo gives a ZipDirectoryInfo when a
 * sub-path is a zip file. ZipDirectoryInfo reads every entry of the archive into memory once, in a
 * table keyed by lower-cased entry name. It answers file lists, sub-directory lists and reads from
 * that table. Sub-directory views share their parent's table and only add a '/'-separated path
 * prefix.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.Themes
{
    /// <summary>
    /// A concrete implementation of ArchiveManager that manages a zip-archive.
    /// </summary>
    internal class ZipManager : ArchiveManager
    {
        //----------------------------------------------------------------------
        /// <summary>
        /// In addition to the base class' directories,
        /// zip-files will be treated as directories.
        /// </summary>
        public override string[] GetDirectories(string strDir, string pattern)
        {
            // The base class's directories come first in the result, ahead of any zip files.
            string[] dirsBase = base.GetDirectories(strDir, pattern);

            // When there is no directory info for strDir, only the base result is returned.
            IDirectoryInfo iObj = GetDirectoryInfo(strDir);

            if (iObj == null)
                return dirsBase;

            // This is an exact type check. When strDir already lies inside a zip, zip files within
            // it are not offered as further directories.
            if (iObj.GetType() == typeof(ZipDirectoryInfo))
                //Can't read recursively at all levels.
                return dirsBase;

            ArrayList dirsZip = new ArrayList();

            // The pattern filters file names, so only matching files are probed.
            string[] allZipFilenames = iObj.GetFiles(pattern);

            foreach (string fname in allZipFilenames)
            {
                if (!IsZipFile(fname))
                    continue;

                try
                {
                    // A .zip extension is not enough. The file is opened through the manager's
                    // OpenRead and parsed as a ZipFile, and any exception drops it from the list.
                    using (Stream probe = this.OpenRead(fname))
                    {
                        ZipFile probeZip = new ZipFile(probe);
                        // The archive is only probed and closed at once; the using block disposes
                        // the stream.
                        probeZip.Close();
                    }
                    //Ok, this was a zip-file.
                    dirsZip.Add(fname);
                }
                catch (Exception)
                {
                    continue;
                }//try
            }

            //Merge the two string arrays...:
            string[] dirs = new string[dirsBase.Length + dirsZip.Count];
            // Example: 2 base directories and 1 zip file give an array of length 3, with the zip
            // path at index 2.
            Array.Copy(dirsBase, dirs, dirsBase.Length);
            dirsZip.CopyTo(dirs, dirsBase.Length);
            return dirs;
        }//GetDirectories

        //----------------------------------------------------------------------
        protected override IDirectoryInfo CreateDirectoryInfo(string dir)
        {
            // The manager is passed in so that nested DirectoryInfo objects keep a reference to
            // it.
            return new DirectoryInfo(dir, this);
        }//CreateDirectoryInfo

        //----------------------------------------------------------------------
        new protected class DirectoryInfo : ArchiveManager.DirectoryInfo
        {
            /// <summary>
            /// This reference is handed on to every DirectoryInfo created for a real sub-folder.
            /// </summary>
            ZipManager m_ZipManager;

            //------------------------------------------------------------------
            public DirectoryInfo(string dir, ZipManager zm)
                : base(dir)
            {
                this.m_ZipManager = zm;
            }//ctor

            //------------------------------------------------------------------
            /// <summary>
            /// We'll maintain a directory info for zip-archives.
            /// </summary>
            override public IDirectoryInfo CreateSubDirectoryInfo(string subdir)
            {
                string path = Path.Combine(this.Name, subdir);

                // A real folder wins over a zip file with the same path.
                if (Directory.Exists(path))
                    return new DirectoryInfo(path, this.m_ZipManager);

                // Only files with a .zip extension are tried. The ZipDirectoryInfo constructor
                // reads the whole archive, and any failure there yields null.
                if (File.Exists(path) && ZipManager.IsZipFile(path))
                    try
                    {
                        return new ZipDirectoryInfo(path);
                    }
                    catch { /* Not a zip, so no directory. */ }

                // Null means the sub-path is neither a folder nor a readable zip.
                return null;
            }//CreateSubDirectoryInfo
        }//DirectoryInfo

        //----------------------------------------------------------------------
        private class __ZipEntry
        {
            private string m_Name;
            private int m_Size;
            /// <summary>
            /// Holds the entry's full uncompressed content, so later reads never touch the archive
            /// file.
            /// </summary>
            private byte[] m_Buf;

            public __ZipEntry(ZipFile zipfile, ZipEntry e)
            {
                this.m_Name = e.Name;
                // The uncompressed size from the entry sets the buffer length.
                this.m_Size = (int)e.Size;

                this.m_Buf = new byte[this.m_Size];

                using (Stream s = zipfile.GetInputStream(e))
                {
                    // Read may return fewer bytes than asked for, so reading continues at offset
                    // size minus remaining. Example: for size 10, a first read of 6 leaves 4, and
                    // the next read starts at offset 6.
                    int remaining = this.m_Size;
                    while (remaining > 0)
                        remaining -= s.Read(this.m_Buf,
                                this.m_Size - remaining, remaining);
                }
            }//ctor

            public string Name { get { return m_Name; } }

            public Stream GetStream()
            {
                // Each call wraps the same buffer in a new MemoryStream, so callers get
                // independent read positions.
                return new MemoryStream(this.m_Buf);
            }//GetStream
        }//__ZipEntry

        //----------------------------------------------------------------------
        /// <summary>
        /// Class for managing a directory-view on one specific zip-file.
        /// </summary>
        private class ZipDirectoryInfo : ArchiveManager.IDirectoryInfo
        {
            /// <summary>
            /// The archive's file path, used as the prefix of returned names and by GetDirectory.
            /// </summary>
            private string m_Name;

            //zip-entries keyed by their names in small letters:
            private Hashtable m_ZipEntries;

            //optional sub-directory on the zip-archive:
            private string m_SubDirectory;

            //------------------------------------------------------------------
            public ZipDirectoryInfo(string fname)
            {
                this.m_Name = fname;

                //Create the hash of zip-entries: 
                ZipFile zipfile = new ZipFile(fname);
                m_ZipEntries = new Hashtable();
                m_SubDirectory = string.Empty;

                try
                {
                    // Keys are lower-cased, so entries whose names differ only in case overwrite
                    // each other and the last one wins.
                    foreach (ZipEntry e in zipfile)
                        m_ZipEntries[e.Name.ToLower()] = new __ZipEntry(zipfile, e);
                }
                finally
                {
                    // Once every entry is buffered the archive is closed; everything after this
                    // works from memory.
                    zipfile.Close();
                }
            }//ctor

            //------------------------------------------------------------------
            public ZipDirectoryInfo(ZipDirectoryInfo parent, string subdir)
            {
                this.m_Name = parent.m_Name;
                // The parent's table is shared, not copied, so opening a sub-directory does not
                // re-read the archive.
                this.m_ZipEntries = parent.m_ZipEntries;
                this.m_SubDirectory = subdir;
            }//ctor

            //------------------------------------------------------------------
            public Stream OpenRead(string fname)
            {
                // GetEntry returns null for an unknown name, and then no stream is returned.
                __ZipEntry e = this.GetEntry(fname);

                if (e != null)
                    return e.GetStream();
                else
                    return null;
            }//OpenRead

            //------------------------------------------------------------------
            public string[] GetFiles(string pattern)
            {
                // A missing pattern becomes "?*", which matches any name of one or more
                // characters.
                if (pattern == null || pattern == string.Empty)
                    pattern = "?*";

                // Entry names use '/' and are matched whole, and '*' also matches '/'. Example:
                // sub-directory "img" with "*.png" becomes ^img/.*\.png$, which matches both
                // "img/a.png" and "img/x/b.png".
                if (this.m_SubDirectory != string.Empty)
                    pattern = this.m_SubDirectory + '/' + pattern;

                Regex regex = this.TranslatePattern(pattern);
                ArrayList matches = new ArrayList();

                // Returned names are the archive path, the platform separator, then the entry name
                // with its '/' separators.
                string prefix = this.m_Name + Path.DirectorySeparatorChar;

                foreach (DictionaryEntry de in this.m_ZipEntries)
                {
                    string fname = ((__ZipEntry)de.Value).Name;

                    // The regex ignores case, so the stored original-case name still matches.
                    if (regex.IsMatch(fname))
                        matches.Add(prefix + fname);
                }//foreach

                return (string[])matches.ToArray(typeof(string));
            }//GetFiles

            //------------------------------------------------------------------
            public string[] GetDirectories(string pattern)
            {
                if (pattern == null || pattern == string.Empty)
                    pattern = "?*";

                string lastDir = this.GetDirectory();
                if (lastDir != string.Empty)
                    lastDir += Path.DirectorySeparatorChar;

                // Lower-cased so the prefix test ignores case. At the root the prefix is empty and
                // every entry passes.
                string subdir = this.m_SubDirectory.ToLower();
                if (subdir != string.Empty)
                    subdir += '/';

                // The offset counts the subdirectory itself, and one more is added for its
                // separator.
                int offset = this.m_SubDirectory.Length;
                // Example: sub-directory "img" gives offset 4, the first character after "img/".
                if (offset > 0)
                    offset += 1; //one after the found /.

                Regex regex = this.TranslatePattern(pattern);
                Hashtable matches = new Hashtable();

                foreach (DictionaryEntry de in this.m_ZipEntries)
                {
                    string fname = ((__ZipEntry)de.Value).Name;

                    if (fname.ToLower().StartsWith(subdir))
                    {
                        // Entries with no '/' after the offset lie directly in this folder and are
                        // skipped. For "img/icons/a.png" at offset 4, the slash is at 9 and the
                        // child name is "icons".
                        int slashOffs = fname.IndexOf('/', offset);
                        if (slashOffs >= 0)
                        {
                            fname = fname.Substring(offset, slashOffs - offset);

                            if (regex.IsMatch(fname))
                            {
                                // Names are de-duplicated ignoring case, and the spelling seen
                                // first is kept.
                                string fnameLower = fname.ToLower();
                                //Let's hope we get a case-sensitive hash:
                                if (!matches.ContainsKey(fnameLower))
                                    matches.Add(fnameLower, lastDir + fname);
                            }
                        }//if
                    }//if
                }//foreach

                // The order follows the Hashtable and is not sorted.
                string[] result = new String[matches.Count];
                matches.Values.CopyTo(result, 0);
                return result;
            }//GetDirectories

            //------------------------------------------------------------------
            /// <summary>
            /// Got the information about one sub-directory.
            /// </summary>
            public ArchiveManager.IDirectoryInfo CreateSubDirectoryInfo(string subdir)
            {
                // Lower-cased to match the keys, so the new view's sub-directory is stored in
                // lower case.
                subdir = subdir.ToLower();
                if (this.m_SubDirectory != string.Empty)
                    subdir = this.m_SubDirectory.ToLower() + '/' + subdir;

                foreach (DictionaryEntry de in m_ZipEntries)
                {
                    // The keys use '/', while GetDirectoryName returns the platform separator, so
                    // the result is turned back into '/' before comparing.
                    string fname = Path.GetDirectoryName((string)(de.Key));

                    if (fname == null) continue;
                    fname = fname.Replace(Path.DirectorySeparatorChar, '/');
                    if (fname == string.Empty) continue;

                    // A folder is found only when some key's directory part equals the full
                    // lower-case path exactly.
                    if (fname == subdir)
                        return new ZipDirectoryInfo(this, subdir);
                }//foreach

                return null;
            }//CreateSubDirectoryInfo

            //------------------------------------------------------------------
            private string GetDirectory() { return Path.Combine(m_Name, m_SubDirectory); }

            //------------------------------------------------------------------
            private __ZipEntry GetEntry(string fname)
            {
                // The name is taken relative to this view, joined with '/', and looked up in lower
                // case. The Hashtable gives null for a missing key.
                string subdir = this.m_SubDirectory;

                if (subdir != string.Empty)
                    fname = subdir + '/' + fname;

                return (__ZipEntry)m_ZipEntries[fname.ToLower()];
            }//GetEntry

            //------------------------------------------------------------------
            /// <summary>
            /// Helper to transform a pattern with wildcards into a Regex.
            /// </summary>
            /// <param name="pattern">Pattern to translate.</param>
            /// <returns>Translated Regex.</returns>
            private Regex TranslatePattern(string pattern)
            {
                // Escape turns * and ? into \* and \?, and these are then replaced. Example:
                // "*.png" becomes ^.*\.png$.
                pattern = Regex.Escape(pattern);
                pattern = pattern.Replace(@"\*", ".*");
                pattern = pattern.Replace(@"\?", ".");
                // The regex is anchored at both ends, so the whole name must match; case is
                // ignored.
                return new Regex(@"^" + pattern + @"$",
                            RegexOptions.IgnoreCase);
            }//TranslatePattern
        }//ZipDirectoryInfo
        //----------------------------------------------------------------------

        /// <summary>
        /// Helper concerning the naming of files...
        /// </summary>
        /// <param name="name">Filename.</param>
        /// <returns>File is a zip.</returns>
        static private bool IsZipFile(string name)
        {
            // Only the extension counts, in any case. "a.ZIP" qualifies, and a name with no
            // extension gives "" and does not.
            return Path.GetExtension(name).ToLower() == ".zip";
        }//IsZipFile
    }//ZipManager
}//namespace
