/*
 * Holds the process-wide list of setting descriptors, loaded once from persistence on first
 * Instance access. During Initialize, plugins that implement ISettingsProvider register
 * descriptors through AddSettings, and Initialize then commits so newly added descriptors are
 * created in the store. Lookup is a linear search by name. GetSettings builds a new dotted-name
 * tree over the same descriptor objects. Rollback reloads the list from the persistence manager.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Settings
{
    public class SettingsManager : ITransactionObject
    {
        /// <summary>
        /// A lazily created singleton; the public constructor still allows separate instances that
        /// skip the initial load.
        /// </summary>
        private static SettingsManager _settingsManager = null;

        protected ArrayList _settingsDescriptors = null;

        public static SettingsManager CreateSettingsManager()
        {
            PTrace.DW("Using old method for singleton instance access. Use Instance property instead");
            return SettingsManager.Instance;
        }
        public static SettingsManager Instance
        {
            get
            {
                // The first access queries every stored SettingsDescriptor; a null result or item
                // list leaves an empty list so later calls can add to it.
                if (_settingsManager == null)
                {
                    _settingsManager = new SettingsManager();

                    IQuery q = new Query(typeof(SettingsDescriptor));
                    IQueryResult r = q.Execute();
                    _settingsManager._settingsDescriptors = (r != null) ? r.Items : null;
                    if (_settingsManager._settingsDescriptors == null)
                    {
                        _settingsManager._settingsDescriptors = new ArrayList();
                    }
                }

                return _settingsManager;
            }
        }

        public SettingsManager()
        {
        }

        /// <summary>
        /// Returns the first descriptor whose Name is equal under string.CompareTo, which uses the
        /// current culture, or null; the result is typed object, so callers cast.
        /// </summary>
        public Object Get(string key)
        {
            // Creating the list here ensures that AddSettings, which calls Get first, has a list
            // to add to.
            if (_settingsDescriptors == null)
            {
                _settingsDescriptors = new ArrayList();
            }

            if (_settingsDescriptors.Count == 0)
                return null;

            foreach (SettingsDescriptor sd in _settingsDescriptors)
            {
                if (sd.Name.CompareTo(key) == 0)
                    return sd;
            }
            return null;
        }

        public void AddSettings(SettingsDescriptor settingsDescriptor)
        {
            // An already loaded descriptor with the same name wins and keeps its stored value; the
            // passed one is dropped, and only the stored one is marked enabled.
            SettingsDescriptor stored = Get(settingsDescriptor.Name) as SettingsDescriptor;
            if (stored != null)
            {
                stored.Enabled = true;
            }
            else
            {
                _settingsDescriptors.Add(settingsDescriptor);
                settingsDescriptor.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a new tree on every call; its entries hold the same descriptor objects, so edits
        /// made through the tree change this list.
        /// </summary>
        public SettingsTree GetSettings()
        {
            SettingsTree settingsTree = new SettingsTree();
            settingsTree.CreateSettingsTree(_settingsDescriptors);

            return settingsTree;
        }

        public void Initialize()
        {
            // Providers register in the order returned; a null result means there are none and
            // skips the commit.
            ArrayList settingsProviders = PluginManager.Instance.FindComponents(typeof(ISettingsProvider));
            if (settingsProviders == null)
                return; // nobody provides settings

            foreach (ISettingsProvider p in settingsProviders)
            {
                p.InitializeSettings(this);
            }

            // Committing here persists the descriptors that providers added for the first time.
            Commit();
        }

        public void Rollback()
        {
            IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SettingsDescriptor));
            if (pm != null)
            {
                pm.Rollback();
                // The list is replaced with the SelectAll result rather than reverted in place.
                this._settingsDescriptors = pm.SelectAll();
            }
        }

        public void Commit()
        {
            // With nothing listed, the persistence manager's Commit is not called at all.
            if (_settingsDescriptors == null || _settingsDescriptors.Count == 0)
                return;

            IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SettingsDescriptor));
            if (pm != null)
            {

                foreach (SettingsDescriptor settingsDescriptor in _settingsDescriptors)
                {
                    // Only descriptors not yet managed are attached to the manager and created;
                    // loaded ones are left to the manager's own commit.
                    if (settingsDescriptor.State == ObjectState.StateNone)
                    {
                        settingsDescriptor.PersistenceManager = pm;
                        settingsDescriptor.Create();
                    }
                }
                pm.Commit();
            }
        }

    }

} // namespace
