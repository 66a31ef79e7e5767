/// <summary>
/// Create an audio mode list dialog
/// </summary>

using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Browser dialog for choosing an audio mode.
  /// </summary>
  public class AudioModes2ftUI : Browser2ftUI
  {
    #region Constructors

    /// <summary>
    /// Default Constructor.
    /// </summary>
    public AudioModes2ftUI() : base()
    {
    }

    // The base browser supplies the list; only the prompt text changes for this dialog (Browser2ftUI shows it as the title).
    protected override string GetTitle()
    {
      return LanguageManager.GetInstance().GetString("CHOOSE_AUDIO_MODE");
    }

    #endregion
  }
}
