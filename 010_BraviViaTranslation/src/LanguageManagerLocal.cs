namespace BraviVia.Translation 
{
	/// <remarks>
	/// This class extensds the language mnager class for Windows Forms applications.
	/// </remarks>
    public class LanguageManagerLocal : LanguageManager
    {
    }
}
