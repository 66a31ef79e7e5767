/*
 * Appends timestamped lines to a fixed text file when the static flag is set, ignoring write
 * errors.
 */
using System;

namespace BraviVia.PMC.Base.IPC
{
	public class IPCLog
	{
        private static bool enable = false;

        public static void WriteLine(string str) {
            if (!enable)
                return;
            try {
                // Append mode keeps earlier entries, and each call opens and closes the file
                // again.
                System.IO.StreamWriter sw = new System.IO.StreamWriter ("C:\\IPCModule.txt", true);
                if (sw != null) {
                    sw.WriteLine(System.DateTime.Now.ToString() + ": " + str);
                    sw.Close();
                }
            }
            catch {
            }
        }

	}
}
