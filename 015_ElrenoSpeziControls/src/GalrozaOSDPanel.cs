/*
 * Child controls paint into off-screen bitmaps, which are handed to an attached IOsdClient as GDI
 * bitmap handles rather than being shown on screen. Once a manager is attached, ChildPrePaint
 * gives each child a Graphics on a fresh transparent bitmap, and ChildPostPaint sends that bitmap
 * to the manager at the child's position. Children sharing an OsdGroup instead draw into one
 * panel-sized bitmap per group, and OsdGroupPostPaint sends the group's collected bounding box.
 * The childBitmaps, topLeft and bottomRight tables carry this state between pre-paint and
 * post-paint, so each pre-paint needs its matching post-paint with the same PaintEventArgs.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Elreno.Spezi.Controls.OSD;
#endregion
using System.Collections;
using System.Runtime.InteropServices;
namespace Elreno.Spezi.Controls
{
	public class GalrozaOSDPanel : GalrozaPanel
	{
		#region Imported Features
		/// <summary>
		/// Handles made here by Bitmap.GetHbitmap are GDI objects that the garbage collector does
		/// not free; they are released through this import once the manager has been given them.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(
   System.IntPtr hObject  	// handle to graphic object
   );
		#endregion

		public GalrozaOSDPanel()
		{
			// With no background image, these two settings make DrawPanelBg paint nothing, so the
			// panel itself adds no background.
			DrawParentBackground = false;
			BackColor = Color.Transparent;
		}

		#region Protected methods
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (osdManager != null)
				{
					osdManager.Detach();
					osdManager = null;
				}
				// Bitmaps still in the table belong to pre-paints or groups whose post-paint never
				// ran, so they are disposed here.
				if (childBitmaps != null)
				{
					foreach (Bitmap bmp in childBitmaps.Values)
					{
						bmp.Dispose();
					}
					childBitmaps.Clear();
					childBitmaps = null;
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Passing the id already attached does nothing, so the initial image is not sent twice.
		/// The object must implement IOsdClient or the cast throws. SetOSDImage then registers the
		/// panel with the manager.
		/// </summary>
		public void AttachOsdManager(int id, object manager)
		{
			if(osdManagerId == id || manager == null)
				return;
			osdManagerId = id;
			osdManager = (IOsdClient)manager;
			SetOSDImage();
		}

		public override PaintEventArgs ChildPrePaint(GalrozaControlBase child, PaintEventArgs pea)
		{
            if (child == null)
                return null;

            try
            {
                // Without a manager the child paints on the caller's own Graphics.
                if (osdManager == null)
                {
                    return pea;
                }


                if (child.OsdGroup != string.Empty)
                {
                    return OsdGroupPrepaint(child);
                }

                // Premultiplied 32-bit ARGB keeps per-pixel alpha for the OSD.
                Bitmap childBitmap = new Bitmap(child.Width, child.Height,
                    PixelFormat.Format32bppPArgb);

                // The entry is keyed by ControlID so ChildPostPaint can find it. If that id is
                // still in the table, Add throws and the catch below makes the method return null.
                childBitmaps.Add(child.ControlID, childBitmap);
                // This Graphics travels in the returned PaintEventArgs and is disposed in
                // ChildPostPaint.
                Graphics childGraphics = Graphics.FromImage(childBitmap);

                InitializeBitmap(childBitmap, childGraphics);

                return new PaintEventArgs(childGraphics,
                    new Rectangle(new Point(0), child.Size));
            }
			catch (Exception)
			{

			}
			return null;
		}

		public override void ChildPostPaint(GalrozaControlBase child, PaintEventArgs pea)
		{
			if (osdManager == null)
			{
				return;
			}
            // Disposes the Graphics made in ChildPrePaint or OsdGroupPrepaint; a grouped child's
            // bitmap stays in the table until OsdGroupPostPaint.
            pea.Graphics.Dispose();

            if (child.OsdGroup == string.Empty)
            {
                Bitmap childBitmap =
                    (Bitmap)childBitmaps[child.ControlID];

                // The whole child bitmap is placed at the child's panel position. For example, an
                // 80x20 child at (10,30) sends rectangle (0,0)-(80,20) to point (10,30).
                IntPtr ip = childBitmap.GetHbitmap(Color.Black);
                tagRECT tr;
                tr.top = 0;
                tr.left = 0;
                tr.right = child.Width;
                tr.bottom = child.Height;
                tagPOINT tp;
                tp.x = child.Left;
                tp.y = child.Top;
                try
                {
                    osdManager.Update((long)ip, tr, tp);
                    osdManager.Commit();
                }
                catch (Exception)
                {

                }
                // The handle and bitmap are freed even if Update or Commit failed. Removing the
                // entry lets the next paint of this child add a new one.
                DeleteObject(ip);
                childBitmap.Dispose();
                childBitmaps.Remove(child.ControlID);
            }
		}

		/// <summary>
		/// Hashtable returns null for an unknown key, so a group with no pending pre-paint is
		/// ignored. Afterwards the group's bitmap and bounds are dropped, so its next paint starts
		/// fresh.
		/// </summary>
		public void OsdGroupPostPaint(string osdGroup)
		{
			Bitmap childBitmap =
				(Bitmap)childBitmaps[osdGroup];
            if (childBitmap == null)
                return;

			Point tLeft = (Point)topLeft[osdGroup];
			Point bRight = (Point)bottomRight[osdGroup];
			topLeft.Remove(osdGroup);
			bottomRight.Remove(osdGroup);

			// The crop is the bounding box gathered during pre-paint. Children at (10,20) sized
			// 30x40 and at (50,10) sized 20x20 give topLeft (10,10) and bottomRight (70,60), so a
			// 60x50 image is cut out.
			using (Bitmap tempBmp = new Bitmap(bRight.X - tLeft.X, bRight.Y - tLeft.Y))
			{
				using (Graphics tg = Graphics.FromImage(tempBmp))
				{
					// Shifting by -tLeft puts the box's corner on the temporary bitmap's origin.
					tg.TranslateTransform(-tLeft.X, -tLeft.Y);
					tg.DrawImageUnscaled(childBitmap, 0, 0, bRight.X - tLeft.X, bRight.Y - tLeft.Y);
				}


				// The extent passed is the distance from tLeft to the panel's right and bottom
				// edges.
				SendToOsd(tempBmp, this.Width - tLeft.X, this.Height - tLeft.Y, tLeft);
				childBitmaps.Remove(osdGroup);
				childBitmap.Dispose();
			}
		}

		/// <summary>
		/// Replaces a group's bitmap with a transparent one of the same size, keeping the group's
		/// bounds; unknown groups are ignored.
		/// </summary>
		public void ClearOsdGroupBuffer(string osdGroup)
		{
			Bitmap childBitmap = (Bitmap)childBitmaps[osdGroup];
            if (childBitmap == null)
                return;
            
            Bitmap clearedBitmap = new Bitmap(childBitmap.Width, childBitmap.Height);
			childBitmap.Dispose();
			using (Graphics childGraphics = Graphics.FromImage(clearedBitmap))
			{
				InitializeBitmap(clearedBitmap, childGraphics);
			}
			childBitmaps[osdGroup] = clearedBitmap;
		}

		/// <summary>
		/// Clears everything this panel put on the display.
		/// </summary>
		public void EraseOsd()
		{
			ClearOsdArea(ClientRectangle);
		}

		/// <summary>
		/// Clears the area of one child on the display (and the buffer of its group), e.g. when
		/// it is hidden; its next paint draws it again.
		/// </summary>
		public void ClearOsdControl(GalrozaControlBase child)
		{
			if (child.OsdGroup != string.Empty)
			{
				ClearOsdGroupBuffer(child.OsdGroup);
			}
			ClearOsdArea(child.Bounds);
		}
		#endregion

		#region Protected properties
		/// <summary>
		/// This is the inset on each edge of the normalized OSD area, and it is read only by
		/// SetOSDImage, which runs on attach.
		/// </summary>
		protected float CorrectionFactor
		{
			get { return correctionFactor; }
			set	{ correctionFactor = value; }
		}

		#endregion

		#region Private Methods
		// use this method only for initialization!
		private void SetOSDImage()
		{
			if (osdManager == null)
			{
				return;
			}
			using (Bitmap tempBmp = new Bitmap(Width, Height,
				PixelFormat.Format32bppPArgb))
			{
				using (Graphics g = Graphics.FromImage(tempBmp))
				{
					InitializeBitmap(tempBmp, g);
				}
				IntPtr ip = tempBmp.GetHbitmap(Color.Black);
				tagFRect rect = GetNormalRectangle();
				
                // A failing Attach is swallowed; the handle is deleted either way.
                try
                {
                    osdManager.Attach((int)osdManagerId, (long)ip, rect);
                }
                catch(Exception)
                {

                }
				DeleteObject(ip);
            }
        }
        
		// A fully transparent image of the area goes to the OSD manager.
		private void ClearOsdArea(Rectangle area)
		{
			// A Bitmap cannot be created with a zero or negative size, so such areas are skipped.
			if (osdManager == null || area.Width <= 0 || area.Height <= 0)
			{
				return;
			}
			using (Bitmap tempBmp = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppPArgb))
			{
				using (Graphics g = Graphics.FromImage(tempBmp))
				{
					InitializeBitmap(tempBmp, g);
				}
				SendToOsd(tempBmp, area.Width, area.Height, area.Location);
			}
		}

		// The image goes to the OSD manager at the given point, cut at right/bottom.
		private void SendToOsd(Bitmap image, int right, int bottom, Point at)
		{
			IntPtr ip = image.GetHbitmap(Color.Black);
			tagRECT tr;
			tr.top = 0;
			tr.left = 0;
			tr.right = right;
			tr.bottom = bottom;
			tagPOINT tp;
			tp.x = at.X;
			tp.y = at.Y;


			osdManager.Update((long)ip, tr, tp);
			// A failing Commit is swallowed, and the handle is then deleted.
			try
			{
				osdManager.Commit();
			}
			catch (Exception)
			{

			}

			DeleteObject(ip);
		}

		/// <summary>
		/// Normalized coordinates run from 0 to 1; a factor of 0.1 gives 0.1 to 0.9 on both axes.
		/// </summary>
		private tagFRect GetNormalRectangle()
		{
			tagFRect rect;
			rect.top = correctionFactor;
			rect.left = correctionFactor;
			rect.right = 1-correctionFactor;
			rect.bottom = 1-correctionFactor;
			return rect;
		}

		private PaintEventArgs OsdGroupPrepaint(GalrozaControlBase child)
		{
            if (child == null)
                return null;

            Bitmap childBitmap;
			Graphics childGraphics;
			// The group's first child creates the panel-sized bitmap and seeds the bounds with its
			// own rectangle; later children widen them.
			if (!childBitmaps.ContainsKey(child.OsdGroup))
			{
				childBitmap = new Bitmap(Width, Height,
					PixelFormat.Format32bppPArgb);
				childBitmaps.Add(child.OsdGroup, childBitmap);
				topLeft.Add(child.OsdGroup, child.Location);
				Point bottomRightPt = new Point(child.Location.X + child.Width, child.Location.Y + child.Height);
				bottomRight.Add(child.OsdGroup, bottomRightPt);
				childGraphics = Graphics.FromImage(childBitmap);
				InitializeBitmap(childBitmap, childGraphics);
			}
			else
			{
				UpdateOsdGroupCoordinates( child );
				childBitmap = (Bitmap)childBitmaps[child.OsdGroup];
				childGraphics = Graphics.FromImage(childBitmap);
			}

			// The clip is set in panel coordinates before the translation, so the child draws at
			// its own origin but stays inside its bounds in the shared bitmap.
			childGraphics.ResetClip();
			childGraphics.SetClip( child.Bounds );
			childGraphics.TranslateTransform(child.Left, child.Top);
			return new PaintEventArgs(childGraphics,
				new Rectangle(new Point(0), child.Size));
		}

		/// <summary>
		/// topLeft takes the smaller corner values and bottomRight the larger far-corner values.
		/// Point is a struct, so the changed copies are written back.
		/// </summary>
		private void UpdateOsdGroupCoordinates(GalrozaControlBase child)
		{
            // top left
			Point tLeft = (Point)topLeft[child.OsdGroup];

            Point oldTL = child.Location;

            tLeft.X = Math.Min(oldTL.X, tLeft.X);
            tLeft.Y = Math.Min(oldTL.Y, tLeft.Y);
			topLeft[child.OsdGroup] = tLeft;

            // bottom right 
			Point bRight = (Point)bottomRight[child.OsdGroup];

            Point newBR = oldTL;
            newBR.Offset(child.Width, child.Height);

            bRight.X = Math.Max(newBR.X, bRight.X);
            bRight.Y = Math.Max(newBR.Y, bRight.Y);
			bottomRight[child.OsdGroup] = bRight;
		}

		/// <summary>
		/// Black at alpha 0 is fully transparent.
		/// </summary>
		private void InitializeBitmap(Bitmap bmp, Graphics gfx)
		{
			using (Brush b = new SolidBrush(Color.FromArgb(0, Color.Black)))
			{
				gfx.FillRectangle(b, 0, 0,
					bmp.Width, bmp.Height);
			}
		}
		#endregion

		#region Private members


		private int osdManagerId = -1;
		private IOsdClient osdManager = null;
		/// <summary>
		/// ControlIDs and group names share this one key space; topLeft and bottomRight hold group
		/// bounds in panel coordinates.
		/// </summary>
		private Hashtable childBitmaps = new Hashtable(20);
		private Hashtable topLeft = new Hashtable(20);
		private Hashtable bottomRight = new Hashtable(20);
		private float correctionFactor = 0.0f;
        #endregion
    }
}
