/*
 * A Component with a private property that reads the registry-stored GIST key through
 * Environment.Key.
 */
using System;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	public class ComponentTest : System.ComponentModel.Component
	{
		public ComponentTest()
		{
		}

		private string Key
		{
			get {return Environment.Key;}
		}
	}
}
