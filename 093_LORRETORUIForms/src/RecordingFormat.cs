/*
 * Pairs a recording format with an optional quality and renders them as a localized
 * "format-quality" label, or the format alone when the quality is null. Each part falls back to
 * its raw value when the language manager returns an empty string.
 */
using System;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
	public class RecordingFormat
	{
		private string recordingFormat;
		private string recordingQuality;
				
		public RecordingFormat( string aFormat, string aQuality )
		{
			recordingFormat = aFormat;
			recordingQuality = aQuality;
		}

		public static string BuildFormatLabel( string aFormat, string aQuality )
		{
			// For example, "A" with null gives "A", and "A" with "B" gives "A-B".
			if( aQuality == null )
				return aFormat;

			return aFormat + "-" + aQuality;
		}

		public override string ToString()
		{
			LanguageManager lm = LanguageManager.GetInstance();

			string localizedQuality = null; 
			if( Quality != null )
			{
				localizedQuality = lm.GetString( Quality );

				if( localizedQuality == String.Empty )
					localizedQuality = Quality;
			}

			string localizedFormat = lm.GetString( Format );
			if( localizedFormat != String.Empty )
				return BuildFormatLabel( localizedFormat, localizedQuality );
			else
				return BuildFormatLabel( Format, localizedQuality );
		}

		#region Public properties

		public string Format
		{
			get { return recordingFormat; }
		}

		public string Quality
		{
			get { return recordingQuality; }
		}

		#endregion
	}
}
