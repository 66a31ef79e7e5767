/*
 * Collects report lines in one shared StringWriter: Reset starts an empty buffer, Append writes a
 * line followed by a newline, and ToString returns everything written since the last Reset.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	using System.IO;

	public class Summary
	{
		private static Summary _instance;
		public static Summary Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new Summary();
				}
				return _instance;
			}
		}

		StringWriter _writer;

		private Summary()
		{
			Reset();
		}

		public void Reset()
		{
			_writer = new StringWriter();
		}

		public void Append(string str)
		{
			_writer.WriteLine(str);
		}

		public override string ToString()
		{
			return _writer.ToString();
		}
	}
}
