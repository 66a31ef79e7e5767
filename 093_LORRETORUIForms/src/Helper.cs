using System;
using System.Drawing;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Geometry helper methods.
  /// </summary>
  public class Helper
  {
    /// <summary>
    /// Convert RectangleF in actual bitmap pixels to source (original) size.
    /// </summary>
    /// <param name="origSize"> Original bitmap size </param>
    /// <param name="actualSize"> Actual bitmap size </param>
    /// <param name="actualSubRect"> Actual RectangleF in actual Bitmap</param>
    /// <returns>RectangleF RectangleF that scale with actualSubRect</returns>
    public static RectangleF SourceSubRect(Size origSize, Size actualSize, Rectangle actualSubRect)
    {
      // A zero width or height would divide by zero below, so an empty rectangle is returned
      // instead.
      if (actualSize.Width * actualSize.Height == 0)
      {
        // Bitmap didn't load correctly, so don't convert.
        return RectangleF.Empty;
      }

      // E.g. a 1000-wide original shown at 500 scales by 2, so x 10 maps to 20.
      float widthScale = ((float) origSize.Width) / actualSize.Width;
      float heightScale = ((float) origSize.Height) / actualSize.Height;

      return new RectangleF(actualSubRect.X * widthScale, actualSubRect.Y * heightScale, 
        actualSubRect.Width * widthScale, actualSubRect.Height * heightScale);
    }
  }
}
