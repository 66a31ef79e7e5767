/*
 * Takes on-screen display bitmaps passed as native GDI bitmap handles, composites them into a
 * managed back buffer, and hands that buffer to OsdCommit subscribers on Commit. The expected
 * order is Attach, then any number of Update calls, then Commit. Attach allocates a new black
 * buffer sized to the incoming bitmap. The previous buffer is kept in lastOsdBuffer until the next
 * Commit or Dispose releases it.
 */
using System;
using System.Drawing;

using Elreno.Spezi.Controls.OSD;

namespace LORRETOR.UI.Forms
{
    public class OsdClient : IOsdClient
    {
        #region OsdCommit event handling

        public event OsdCommitEventHandler OsdCommit;

        #endregion OsdCommit event handling

        private Bitmap osdBuffer;
        private Bitmap lastOsdBuffer;

        #region Implementation of IOsdClient

        public void Attach(int managerId, long bitmapPointer, tagFRect rect)
        {
            // FromHbitmap makes a managed copy, so only that copy is disposed here; the native
            // handle remains the caller's.
            Bitmap bitmap = Bitmap.FromHbitmap(new System.IntPtr(bitmapPointer));
            this.lastOsdBuffer = osdBuffer;
            this.osdBuffer = new Bitmap(bitmap.Size.Width, bitmap.Size.Height);

            using (Graphics graphics = Graphics.FromImage(this.osdBuffer))
            {
                // The buffer is filled with black first, so any transparent pixels in the source
                // end up black rather than empty.
                graphics.FillRectangle(Brushes.Black, 0, 0, this.osdBuffer.Width, this.osdBuffer.Height);
                graphics.DrawImage(bitmap, 0, 0);
            }
            bitmap.Dispose();
        }

        public void Detach()
        {
        }

        public void Dispose()
        {
            // The null checks and null assignments make repeated Dispose calls harmless.
            if (this.osdBuffer != null)
            {
                this.osdBuffer.Dispose();
                this.osdBuffer = null;
            }

            if(this.lastOsdBuffer!=null)
            {
                this.lastOsdBuffer.Dispose();
                this.lastOsdBuffer = null;
            }
        }

        /// <summary>
        /// Draws the incoming bitmap into the current back buffer at the given origin. Before an
        /// Attach or after Dispose there is no buffer, and nothing is drawn. It always returns 0.
        /// </summary>
        public int Update(long bitmapPointer, tagRECT rect, tagPOINT origin)
        {
            if (this.osdBuffer == null)
                return 0;
            Bitmap bitmap = Bitmap.FromHbitmap(new System.IntPtr(bitmapPointer));
            using (Graphics graphics = Graphics.FromImage(this.osdBuffer))
            {
                graphics.DrawImage(bitmap, origin.x, origin.y);
            }
            bitmap.Dispose();

            return 0;
        }

        public void Commit()
        {
            if (this.OsdCommit != null)
            {
                // If Commit runs before any Attach, subscribers receive null.
                this.OsdCommit(this.osdBuffer);
            }

            // The old buffer is released only after subscribers have received the new one.
            if (this.lastOsdBuffer != null)
            {
                this.lastOsdBuffer.Dispose();
                this.lastOsdBuffer = null;
            }
        }

        #endregion Implementation of IOsdClient
    }
}
