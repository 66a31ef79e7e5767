/*
 * Loads analog TV country entries from an XML index file into a list and finds them by numeric
 * code or by name. The default file path comes from a SharedPath value in the local machine
 * registry. Each child of the AnalogTvCountries root that constructs without error becomes a
 * CountryCode. Lookups scan in list order and return null when nothing matches.
 */
using System;
using System.Collections;
using System.Xml;
using Microsoft.Win32;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
    public class CountryCodeTable : ArrayList
    {
        private static CountryCodeTable _instance;
        public static CountryCodeTable Instance
        {
            get
            {
                if(_instance == null)
                    _instance = new CountryCodeTable();

                return _instance;
            }
        }

        public CountryCodeTable()
        {
            Initialize();
        }

        public void Initialize()
        {
            RegistryKey settingsKey = Registry.LocalMachine.OpenSubKey(@"Software\Elreno Systems", false);
            string sharedPath = (string)settingsKey.GetValue("SharedPath");
            settingsKey.Close();
            Initialize(string.Format(@"{0}\Programs\PclePvr\TuningTables\AnalogTV\index.xml", sharedPath));
        }

        /// <summary>
        /// Appends to any entries already present, because the list is not cleared first.
        /// </summary>
        public void Initialize(string filename)
        {
            try
            {
                XmlTextReader reader = new XmlTextReader(filename);
                reader.XmlResolver = null;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(reader);

                // A missing AnalogTvCountries root makes this throw, and the outer catch traces
                // it.
                XmlNodeList entries = doc["AnalogTvCountries"].ChildNodes;
                foreach(XmlNode node in entries)
                {
                    try
                    {
                        Add(new CountryCode(node));
                    }
                    catch
                    {
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and swallowed, which keeps any entries added before the
                // error.
                PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
            }
        }

        public CountryCode GetByCode(int code)
        {
            foreach(CountryCode item in this)
            {
                // With duplicate codes, the first entry in file order wins.
                if(item.Code == code)
                    return item;
            }
            return null;
        }

        public CountryCode GetByName(string name)
        {
            foreach(CountryCode item in this)
            {
                if(item.Name == name)
                    return item;
            }
            return null;
        }
    }
}
