using System.Drawing;

namespace Elreno.Spezi.Controls
{
    /// <summary>
    /// Caption text layout shared by the custom controls: trimming, stretch, alignment,
    /// anti-aliasing and scale.
    /// </summary>
    public interface ITextConfig
    {
        /// <summary>
        /// How the text should be trimmed if it's bigger than the client rectangle
        /// </summary>
        StringTrimming Trimming
        {
            get;
            set;
        }

        /// <summary>
        /// How should the text stretch if the rectangle is bigger than the text.
        /// </summary>
        GalrozaTextStretchModes CaptionStretchMode
        {
            // Applies when the bounds are larger than the text; Trimming applies when they are
            // smaller.
            get;
            set;
        }

        /// <summary>
        /// Alignment of the text inside the bounds
        /// </summary>
        StringAlignment CaptionHorizontalAlign
        {
            get;
            set;
        }

        /// <summary>
        /// Get/Set vertical alignment 
        /// </summary>
        StringAlignment CaptionVerticalAlign
        {
            get;
            set;
        }

        /// <summary>
        /// How this item anti-aliases - by default it's whatever the style from the style
        /// manager gets us.
        /// </summary>
        GalrozaTextAntiAlias CaptionAntiAlias
        {
            get;
            set;
        }

        /// <summary> 
        /// Stretch the text up and down
        /// </summary> 
        Size CaptionScale
        {
            // Stretches the caption along each axis.
            get;
            set;
        }
    }
}
