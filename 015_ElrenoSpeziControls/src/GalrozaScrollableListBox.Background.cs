using System.Drawing;

namespace Elreno.Spezi.Controls {
  public partial class GalrozaScrollableListBox {

    /// <summary>
    /// The last composed background, disposed when the next one replaces it.
    /// </summary>
    private Image composedBackground;

    /// <summary>
    /// Builds BackgroundImage at the control's size. NinePieces: the corners 1, 3, 7 and 9 at
    /// their own size, the edges 2, 8 (across) and 4, 6 (down) and the centre 5 tiled between
    /// them. OnePiece: image 5 stretched over the whole control. A missing piece leaves its
    /// area empty.
    /// </summary>
    private void ComposeBackgroundImage() {
      if (Width <= 0 || Height <= 0)
        return;
      Bitmap bmp = new Bitmap(Width, Height);
      using (Graphics gfx = Graphics.FromImage(bmp)) {
        if (backgroundMode == BackgroundMode.OnePiece) {
          if (bckgImage5 != null)
            gfx.DrawImage(bckgImage5, new Rectangle(0, 0, Width, Height));
        } else {
          int left = (bckgImage1 != null) ? bckgImage1.Width : 0;
          int top = (bckgImage1 != null) ? bckgImage1.Height : 0;
          int right = (bckgImage9 != null) ? bckgImage9.Width : 0;
          int bottom = (bckgImage9 != null) ? bckgImage9.Height : 0;
          int middleWidth = Width - left - right;
          int middleHeight = Height - top - bottom;
          DrawPiece(gfx, bckgImage1, new Rectangle(0, 0, left, top));
          DrawPiece(gfx, bckgImage3, new Rectangle(Width - right, 0, right, top));
          DrawPiece(gfx, bckgImage7, new Rectangle(0, Height - bottom, left, bottom));
          DrawPiece(gfx, bckgImage9, new Rectangle(Width - right, Height - bottom, right, bottom));
          TilePiece(gfx, bckgImage2, new Rectangle(left, 0, middleWidth, top));
          TilePiece(gfx, bckgImage8, new Rectangle(left, Height - bottom, middleWidth, bottom));
          TilePiece(gfx, bckgImage4, new Rectangle(0, top, left, middleHeight));
          TilePiece(gfx, bckgImage6, new Rectangle(Width - right, top, right, middleHeight));
          TilePiece(gfx, bckgImage5, new Rectangle(left, top, middleWidth, middleHeight));
        }
      }
      Image old = composedBackground;
      composedBackground = bmp;
      BackgroundImage = bmp;
      if (old != null)
        old.Dispose();
    }

    private void DrawPiece(Graphics gfx, Image img, Rectangle rectangle) {
      if (img != null && rectangle.Width > 0 && rectangle.Height > 0)
        gfx.DrawImage(img, rectangle);
    }

    private void TilePiece(Graphics gfx, Image img, Rectangle rectangle) {
      if (img != null && rectangle.Width > 0 && rectangle.Height > 0)
        TileImage(img, rectangle, gfx);
    }
  }
}
