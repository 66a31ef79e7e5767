namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// This interface is implemented by controls that are seen by other
    /// controls as a "button" that has a face.
    /// </summary>
    internal interface ILetterFace : I4StateControl
    { 
        /// <summary>
        /// Transparency of the button face, set apart from the transparency of the caption text.
        /// </summary>
        float ButtonTransparency
        {
            get;
            set;
        }

        /// <summary>
        /// Transparency of the caption text
        /// </summary>
        float CaptionTextTransparency
        {
            get;
            set;
        }
    }
}
