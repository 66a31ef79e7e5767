namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Summary description for TranslationEventHandler.
	/// </summary>
	public delegate string TranslationEventHandler(object sender, string key);
}
