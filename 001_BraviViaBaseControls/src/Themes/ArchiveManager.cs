/*
 * Resolves file and directory paths to IDirectoryInfo objects and answers open, exists and listing
 * queries through them. OpenRead and the exists checks look up the containing directory through
 * GetDirectoryInfo, the listing methods look up the given directory, and each delegates the rest
 * to the returned object, treating an unresolved directory as missing. GetDirectoryInfo caches
 * results by lower-cased full path. On a miss it walks up to the nearest cached or existing
 * ancestor, then descends one level at a time through CreateSubDirectoryInfo, caching each level.
 * CreateDirectoryInfo and DirectoryInfo.CreateSubDirectoryInfo are virtual, so subclasses can
 * supply other IDirectoryInfo types; GlobalInstance is the shared instance, a ZipManager by
 * default, and Reset empties the cache.
 */
using System;
using System.IO;
using System.Collections;

namespace BraviVia.BaseControls.Themes
{
    public class ArchiveManager
    {
        /// <summary>
        /// CreateSubDirectoryInfo returning null means the child does not exist, and
        /// GetDirectoryInfo then ends the whole lookup with null.
        /// </summary>
        protected interface IDirectoryInfo
        {
            Stream OpenRead(string fname);
            string[] GetFiles(string pattern);
            string[] GetDirectories(string pattern);

            IDirectoryInfo CreateSubDirectoryInfo(string subdir);
        }

        /// <summary>
        /// Serves a real folder on disk; inside ArchiveManager the unqualified name DirectoryInfo
        /// means this nested class, not System.IO.DirectoryInfo.
        /// </summary>
        protected class DirectoryInfo : IDirectoryInfo
        {
            public string Name
            {
                get { return m_name; }
            }

            public DirectoryInfo(string dir)
            {
                m_name = dir;
            }

            #region IDirectoryInfo Members

            public Stream OpenRead(string fname)
            {
                return File.OpenRead(Path.Combine(m_name, fname));
            }

            public string[] GetFiles(string pattern)
            {
                // A null pattern becomes "*"; results are full paths, because Directory.GetFiles
                // combines them with the folder.
                return Directory.GetFiles(m_name, pattern != null ? pattern : "*");
            }

            public string[] GetDirectories(string pattern)
            {
                return Directory.GetDirectories(m_name, pattern != null ? pattern : "*");
            }

            public virtual IDirectoryInfo CreateSubDirectoryInfo(string subdir)
            {
                string name = Path.Combine(m_name, subdir);
                // A child folder missing on disk gives null rather than an exception.
                if (!Directory.Exists(name)) return null;
                return new DirectoryInfo(name);
            }

            #endregion

            private string m_name;
        }

        private static ArchiveManager s_Instance;

        public static ArchiveManager GlobalInstance
        {
            // The first read creates a ZipManager under the lock; the second null check keeps two
            // racing readers from both creating one.
            get { if (s_Instance == null) lock(typeof(ArchiveManager)) { if (s_Instance == null) s_Instance = new ZipManager(); } return s_Instance; }
            set { lock (typeof(ArchiveManager)) { s_Instance = value; } }
        }

        /// <summary>
        /// Maps lower-cased full directory paths to IDirectoryInfo; it is filled by
        /// GetDirectoryInfo and emptied only by Reset.
        /// </summary>
        private Hashtable m_tab = new Hashtable();
        private char[] m_separator = new char[] { Path.DirectorySeparatorChar };

        public virtual Stream OpenRead(string path)
        {
            IDirectoryInfo info = GetDirectoryInfo(Path.GetDirectoryName(path));
			// Null when the directory cannot be resolved; with the disk DirectoryInfo, a missing
			// file in a found folder throws from File.OpenRead instead.
			return (info != null) ? info.OpenRead(Path.GetFileName(path)) : null;
        }

        public virtual bool FileExists(string path)
        {
            IDirectoryInfo info = GetDirectoryInfo(Path.GetDirectoryName(path));
            if (info == null) return false;
            // The file name is used as a search pattern, so a name with wildcards such as
            // "img\*.png" is true when any entry matches.
            return info.GetFiles(Path.GetFileName(path)).Length > 0;
        }

        public virtual string[] GetFiles(string strDir)
        {
            return GetFiles(strDir, null);
        }

        public virtual string[] GetFiles(string strDir, string pattern)
        {
            IDirectoryInfo info = GetDirectoryInfo(strDir);
            if (info == null) return new string[0];
            return info.GetFiles(pattern);
        }

        public virtual bool DirectoryExists(string path)
        {
            IDirectoryInfo info = GetDirectoryInfo(Path.GetDirectoryName(path));
            if (info == null) return false;
            return info.GetDirectories(Path.GetFileName(path)).Length > 0;
        }

        public virtual string[] GetDirectories(string strDir)
        {
            return GetDirectories(strDir, null);
        }

        public virtual string[] GetDirectories(string strDir, string pattern)
        {
            IDirectoryInfo info = GetDirectoryInfo(strDir);
            if (info == null) return new string[0];
            return info.GetDirectories(pattern);
        }

		public virtual void Reset()
		{
			m_tab.Clear();
		}

        protected virtual IDirectoryInfo CreateDirectoryInfo(string dir)
        {
            return new DirectoryInfo(dir);
        }

        protected IDirectoryInfo GetDirectoryInfo(string dir)
        {
            // Relative paths resolve against the current directory, and the lower-cased result is
            // the cache key, so lookups ignore case.
            dir = Path.GetFullPath(dir);

            IDirectoryInfo di = m_tab[dir.ToLower()] as IDirectoryInfo;
            if(di != null) return di;

            ArrayList list = new ArrayList();

            // A root has no parent, so it is resolved directly: it is cached when it exists, and
            // otherwise null is returned uncached.
            if(Path.GetDirectoryName(dir) == null)
            {
                if(Directory.Exists(dir))
                {
                    di = CreateDirectoryInfo(dir);
                    m_tab[dir.ToLower()] = di;
                }
                return di;
            }

            // A root's parent comes back as null from GetDirectoryName, so the walk stops there.
            while(dir != string.Empty)
            {
                // Inserting at the front keeps the collected segments in root-to-leaf order below
                // the ancestor being tried.
                list.Insert(0, Path.GetFileName(dir));
                dir = Path.GetDirectoryName(dir);
                if(dir == null) break;

                di = m_tab[dir.ToLower()] as IDirectoryInfo;
                // A cached ancestor is preferred. An ancestor that is found on disk is created but
                // not cached itself; only the levels below it are cached.
                if(di == null && Directory.Exists(dir))
                    di = CreateDirectoryInfo(dir);

                if(di != null)
                {
                    // Example: resolving C:\t\b\i where C:\t\b exists creates i from it and caches
                    // it as c:\t\b\i. If C:\t\b were missing, the walk would move to C:\t with the
                    // list [b, i].
                    foreach(string subdir in list)
                    {
                        try 
                        { 
                            di = di.CreateSubDirectoryInfo(subdir); 
                        }
                        catch { return null; }

                        // An exception or a null child at any level ends the lookup with null, and
                        // levels cached earlier on this pass stay cached.
                        if(di == null) return null;

                        dir = Path.Combine(dir, subdir);
                        m_tab[dir.ToLower()] = di;
                    }

                    return di;
                }
            }

            return null;
        }
    }
}
