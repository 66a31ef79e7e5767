/*
 * Loads images from a file or an embedded assembly resource and returns a fresh Bitmap copy
 * instead of the loaded image.
 */
using System.Reflection;
using System.Drawing;
using System.IO;

namespace BraviVia.Misc.Drawing
{
    public class ImageHelper
    {
        // Helper - return a copy of an image file
        // This gets around the problem of the image being locked
        public static Image FromFile(string path)
        {
            Image img = null;
            // The copy lets the file-backed image be disposed at once, releasing the file lock it
            // holds.
            Image fromImg = Image.FromFile(path);
            if (fromImg != null)
            {
                img = new Bitmap(fromImg);
                fromImg.Dispose();
            }
            return img;
        }
        public static Bitmap LoadBitmap(string bitmapName)
        {
            return LoadBitmapFromAssembly(bitmapName, Assembly.GetCallingAssembly());
        }

        public static Bitmap LoadBitmapFromAssembly(string bitmapName, Assembly assy)
        {
            string[] resourceNames = assy.GetManifestResourceNames();
            Stream stream = assy.GetManifestResourceStream(bitmapName);
            // The name must match a full manifest resource name; an unknown name gives a null
            // stream, and the method returns null.
            if (stream != null)
            {
                Image img = Image.FromStream(stream);
                stream.Close();
                return new Bitmap(img);
            }
            return null;
        }
    }
}
