// Stands in for the web browser, Internet Explorer (IExplore.exe), that a program starts with an
// address to open, as the Dordalin wizard's sign-up does. There is no browser here: it writes the
// address it is given on its output and adds it, with the time, to its history, the file
// IExplore/history.txt in the user's local application data folder (~/.local/share).
// Start: IExplore.exe <address>.
using System;
using System.IO;

namespace IExplore
{
	public class Browser
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
				return 1;
			string address = string.Join(" ", args);
			Console.WriteLine(address);
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IExplore");
			Directory.CreateDirectory(folder);
			File.AppendAllText(Path.Combine(folder, "history.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + address + Environment.NewLine);
			return 0;
		}
	}
}
