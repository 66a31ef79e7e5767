/*
 * Turns a language property string into a language code and an audio mode, and renders both as
 * translated display text; ToString joins the two with a space.
 */
using System;
using System.Windows.Forms;
using BraviVia.Translation;

namespace LORRETOR.PVR.Facade
{
	public class PvrLanguageItem
	{
		private string language;
		private int     audioMode;
		private string  propertyOriginalString;

		public PvrLanguageItem( string aPropertyString )
		{
			this.propertyOriginalString = aPropertyString;

			// The language code is the text before the first dot, or the whole string when there
			// is no dot; for "abc.xyz" the candidate is "abc".
			int index = aPropertyString.IndexOf( "." );
			if ( index == -1 )
			{
				index = aPropertyString.Length;
			}

			string lang = aPropertyString.Substring( 0, index );
			if ( PlayerPropertiesFacade.IsValidLanguage( lang ) )
			{
				this.language = lang;
			}
			else
			{
				// Codes the player properties reject are stored as empty, which GetLanguageString
				// later shows as the default text.
				this.language = String.Empty;
			}

			this.audioMode = PlayerPropertiesFacade.GetAudioModeFromLanguageProperty( aPropertyString, this.language );
		}

		public override string ToString()
		{
			return GetLanguageString() + " " + GetAudioModeString();
		}

		public string GetLanguageString()
		{
			string lang = BraviVia.Translation.LanguageManager.GetInstance().GetString(this.Language);
			// Falls back first to the raw code when no translation exists, then to the translated
			// "defa" entry when the code itself is empty.
			if (lang == string.Empty)
			{
				lang = this.Language;
			}
			if (lang == string.Empty)
			{
				lang = BraviVia.Translation.LanguageManager.GetInstance().GetString("defa");
			}
			return lang;
		}

		public string GetAudioModeString()
		{
			// Enum.Parse accepts the number written as text, so the int becomes the AudioMode
			// member whose name is then used as the translation key.
			PlayerPropertiesFacade.AudioMode audioMode = ( PlayerPropertiesFacade.AudioMode )Enum.Parse( typeof( PlayerPropertiesFacade.AudioMode ), this.AudioMode.ToString() );
			return BraviVia.Translation.LanguageManager.GetInstance().GetString( audioMode.ToString() );
		}

		public string Language
		{
			get
			{
				return this.language;
			}
		}

		public int AudioMode
		{
			get
			{
				return this.audioMode;
			}
		}

		public string PropertyOriginalString
		{
			get
			{
				return this.propertyOriginalString;
			}
		}

	}
}
