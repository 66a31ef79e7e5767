using System.Drawing;
using System.Drawing.Imaging;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Tv
{
    /// <summary>
    /// Draws the page's 40 x 26 characters into the page bitmap (the rest of TeletextController).
    /// </summary>
    public partial class TeletextController
    {
        /// <summary>
        /// Each character is a glyph of the font mosaic: glyph n sits at column n % (width / 15),
        /// row n / (width / 15) of 15 x 18 cells, a light pixel drawing the foreground colour. The
        /// colours hold 4 bits a channel (0x0R0G0B) and are drawn shifted off black, because black
        /// is left for the background that shows the TV through in TransparentOverTv. Concealed
        /// text shows only with hidden symbols on; a double-height character also covers the row
        /// below.
        /// </summary>
        private unsafe void Render()
        {
            ITeletextChar[] pageContent = ThePage.Characters;
            if (null == pageContent || null == this.pageBitmap || null == this.fontMozaic)
            {
                return;
            }

            int cw = TeletextConstants.CHAR_WIDTH;
            int ch = TeletextConstants.CHAR_HEIGHT;
            int glyphsPerRow = this.fontMozaic.Width / cw;
            bool transparent = this.teletextDisplayMode == TeletextDisplayMode.TransparentOverTv;

            BitmapData page = this.pageBitmap.LockBits(new Rectangle(0, 0, this.pageBitmap.Width, this.pageBitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            BitmapData font = this.fontMozaic.LockBits(new Rectangle(0, 0, this.fontMozaic.Width, this.fontMozaic.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int i = 0; i < pageContent.Length && i < TeletextConstants.COL_COUNT * TeletextConstants.ROW_COUNT; i++)
                {
                    ITeletextChar c = pageContent[i];
                    if (null == c)
                    {
                        continue;
                    }
                    int col = i % TeletextConstants.COL_COUNT;
                    int row = i / TeletextConstants.COL_COUNT;
                    int rows = (c.DoubleHeight && row + 1 < TeletextConstants.ROW_COUNT) ? 2 : 1;
                    bool shown = c.Visible && (!c.Conceal || this.displayHiddenSimbols);
                    int glyphX = (c.Code % glyphsPerRow) * cw;
                    int glyphY = (c.Code / glyphsPerRow) * ch;
                    bool hasGlyph = shown && glyphsPerRow > 0 && glyphY + ch <= this.fontMozaic.Height;
                    Pixel32bppArgb fg = ToPixel(c.ForegroundColor, false);
                    Pixel32bppArgb bg = ToPixel(c.BackgroundColor, transparent);

                    for (int y = 0; y < ch * rows; y++)
                    {
                        Pixel32bppArgb* target = (Pixel32bppArgb*)((byte*)page.Scan0 + (row * ch + y) * page.Stride) + col * cw;
                        Pixel24bppRgb* glyph = (Pixel24bppRgb*)((byte*)font.Scan0 + (glyphY + y / rows) * font.Stride) + glyphX;
                        for (int x = 0; x < cw; x++)
                        {
                            bool on = hasGlyph && (glyph[x].R > 127 || glyph[x].G > 127 || glyph[x].B > 127);
                            target[x] = on ? fg : bg;
                        }
                    }
                }
            }
            finally
            {
                this.fontMozaic.UnlockBits(font);
                this.pageBitmap.UnlockBits(page);
            }
        }

        /// <summary>
        /// 0x0R0G0B to a pixel; a black background in TransparentOverTv mode stays black.
        /// </summary>
        private Pixel32bppArgb ToPixel(uint aColor, bool keepBlack)
        {
            Pixel32bppArgb p;
            p.R = (byte)(((aColor >> 0x10) & 0x0F) << 4);
            p.G = (byte)(((aColor >> 0x08) & 0x0F) << 4);
            p.B = (byte)(((aColor >> 0x00) & 0x0F) << 4);
            p.A = 0xFF;
            if (!(keepBlack && p.R == 0 && p.G == 0 && p.B == 0))
            {
                p.R = ShiftIt(p.R);
                p.G = ShiftIt(p.G);
                p.B = ShiftIt(p.B);
            }
            return p;
        }
    }
}
