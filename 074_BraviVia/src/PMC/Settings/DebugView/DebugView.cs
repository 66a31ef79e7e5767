namespace BraviVia.PMC.Settings.DebugView
{
	/// <summary>
	/// Summary description for DebugView.
	/// </summary>
	public class DebugView
	{
		private static string _text;
		public static string Text
		{
			get
			{
				return _text;
			}
		}
		/// <summary>
		/// Appends a CRLF-terminated line to one static buffer that is never trimmed; the first
		/// call starts from null, which concatenation treats as empty.
		/// </summary>
		public static void WriteLine(string str)
		{
			_text += str + "\r\n";
		}
	}
}
