/*
 * Arranges setting descriptors into a tree by splitting their names on dots, so "ui.color.bg"
 * becomes the entries ui, color and bg, with the descriptor on bg. SettingsTree owns a nameless
 * root, and CreateSettingsTree feeds each descriptor to AddDescriptor. AddDescriptor walks down
 * the matching entries and then creates the missing path. Intermediate entries have no Descriptor.
 * An entry's FullName is recomputed from its parents on every read.
 */
using System;
using System.Collections;

namespace BraviVia.PMC.Base.Settings
{
    public class SettingsTreeEntry
    {
        /// <summary>
        /// Holds the child entries in insertion order.
        /// </summary>
        private ArrayList _children = null;
        private SettingsDescriptor _settingsDescriptor = null;
        private SettingsTreeEntry _parent = null;
        private string _name = null;

        public SettingsTreeEntry(SettingsTreeEntry parent)
        {
            _parent = parent;
            _children = new ArrayList();
        }

        public SettingsTreeEntry Parent
        {
            get
            {
                return _parent;
            }
        }

        public ArrayList Children
        {
            get
            {
                return _children;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Joins non-null names from the top down with dots and skips the root's null name; for bg
        /// under color under ui under the root, it yields ui.color.bg.
        /// </summary>
        public string FullName
        {
            get
            {
                // A null own name gives an empty string, which is what the root returns.
                string name = Name == null ? "" : Name;
                SettingsTreeEntry e = this.Parent;
                while (e != null)
                {
                    if (e.Name != null)
                    {
                        name = e.Name + "." + name;
                    }
                    e = e.Parent;
                }
                return name;
            }
        }

        public SettingsDescriptor Descriptor
        {
            get
            {
                return _settingsDescriptor;
            }

            set
            {
                _settingsDescriptor = value;
            }
        }

        /// <summary>
        /// Descends into the first child whose full name followed by a dot is a prefix of the
        /// descriptor's name, so "ab.x" does not go under the child "a".
        /// </summary>
        public void AddDescriptor(SettingsDescriptor descriptor)
        {
            foreach (SettingsTreeEntry treeEntry in this.Children)
            {
                string treeFullName = treeEntry.FullName;
                if (descriptor.Name.IndexOf(treeFullName + ".") == 0)
                {
                    treeEntry.AddDescriptor(descriptor);
                    return;
                }

            }


            // No child path matches, so the rest of the name becomes new entries under this one;
            // adding "a.c" after "a.b" exists runs this inside a and adds c beside b.
            this.AddNewDescriptor(descriptor);
        }

        protected void AddNewDescriptor(SettingsDescriptor descriptor)
        {
            string myFullName = this.FullName;
            // Skips this entry's full name and the dot after it; at the root FullName is empty, so
            // nothing is skipped. For entry ui and ui.color.bg, startPos is 3 and the remainder is
            // color.bg.
            int startPos = myFullName.Length > 0 ? myFullName.Length + 1 : 0;
            string descriptorName = descriptor.Name.Substring(startPos);

            SettingsTreeEntry lastTreeEntry = this;
            SettingsTreeEntry newTreeEntry = null;

            int index;
            // Creates one entry per dot-separated segment, each a child of the one before; the
            // loop ends after a segment with no dot.
            do
            {
                newTreeEntry = new SettingsTreeEntry(lastTreeEntry);

                index = descriptorName.IndexOf(".");
                // Only index > 0 splits; a remainder that starts with a dot or has no dot becomes
                // one whole segment and ends the loop.
                if (index > 0)
                {
                    newTreeEntry.Name = descriptorName.Substring(0, index);
                    descriptorName = descriptorName.Substring(index + 1);
                }
                else
                {
                    newTreeEntry.Name = descriptorName;
                }


                lastTreeEntry.Children.Add(newTreeEntry);
                lastTreeEntry = newTreeEntry;

            } while (index > 0);

            // Only the last entry created gets the descriptor.
            newTreeEntry.Descriptor = descriptor;
        }
    }

    public class SettingsTree
    {
        private SettingsTreeEntry _root = null;

        public SettingsTree()
        {
            _root = new SettingsTreeEntry(null);
        }

        /// <summary>
        /// Descriptors go in in list order, which sets the order of the children; foreach casts
        /// each item, so the list must hold only SettingsDescriptor objects.
        /// </summary>
        public void CreateSettingsTree(ArrayList descriptorList)
        {
            foreach (SettingsDescriptor descriptor in descriptorList)
            {

                _root.AddDescriptor(descriptor);


            }
        }

        public SettingsTreeEntry Root
        {
            get
            {
                return _root;
            }
        }
    }
}
