using System;
using System.Collections;
using System.Xml;
using Microsoft.Win32;

namespace BraviVia.PMC.Plugins.PVR.Properties
{
	/// <summary>
	/// SatelliteTable class
	/// inherits System.Collections.ArrayList
	/// </summary>
	public class SatelliteTable : ArrayList
	{
		private static SatelliteTable _instance;

		public static SatelliteTable Instance 
		{
			get
			{
				if (_instance == null) 
				{
					_instance = new SatelliteTable();
				}
				return _instance;
			}
		}

		public SatelliteTable()
		{
			Initialize();
		}

		//Load the SatelliteTable from the standard tuning table\index.xml 
		public void Initialize()
		{
			RegistryKey pmcLocalMachine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
				@"Software\Northwind Media",false);
			if (pmcLocalMachine == null) return;
			string sharedPath = (string)pmcLocalMachine.GetValue("SharedPath");
			pmcLocalMachine.Close();
			Initialize(sharedPath + @"\Programs\GalrozaPvr\TuningTables\DVBSTuner\index.xml");
		}

		//Load the SatelliteTable from an alternate file on disk.
		public void Initialize(string filename)
		{
			try
			{
				XmlTextReader reader=new XmlTextReader(filename);
				// With no resolver, the reader fetches no external DTDs or entities named in the
				// file.
				reader.XmlResolver = null;
				XmlDocument doc = new XmlDocument();
				doc.Load(reader);

				// A missing DvbsSatellites root throws here; the outer catch logs it and nothing
				// is added.
				XmlNodeList satellites=doc["DvbsSatellites"].ChildNodes;

				// For each "satellite" node of the select node list,
				//  convert it to a Satellite class.
				foreach (XmlNode node in satellites)
				{
					// One bad satellite node is skipped so the rest still load.
					try 
					{
						Add(new Satellite(node));
					}
					catch
					{
						// ignore if the Satellite node is invalid
					}
				}
			}
			catch (Exception e) 
			{
				BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}
		}

		/// <summary>
		/// Linear scan; the first match wins and null means none matched.
		/// </summary>
		public Satellite GetByCode(int code)
		{
			foreach (Satellite sat in this)
			{
				if (sat.Code==code) return sat;
			}
			return null;
		}
		/// <summary>
		/// Names must match exactly, including case.
		/// </summary>
		public Satellite GetByName(string name)
		{
			foreach (Satellite sat in this)
			{
				if (sat.Name==name) return sat;
			}
			return null;
		}
	}
}
