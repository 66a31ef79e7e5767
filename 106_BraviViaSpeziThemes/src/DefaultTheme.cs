/*
 * Builds the built-in renderers from images embedded in this assembly. Each one is registered in
 * Theme.GlobalInstance under its interface type and name, where PropertyHelper and the designer
 * drop-downs look them up. These names exist only after Init has run.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;

namespace BraviVia.Spezi.Themes
{
    /// <summary>
    /// Summary description for DefaultTheme.
    /// </summary>
    public class DefaultTheme
    {
        #region init
        public static void Init()
        {
            // GalrozaButton1 passes null margins, so its background skips compositing and each
            // state image is stretched whole over the button.
            AddButtonRenderer("GalrozaButton1", ".png", Color.Black, null, BraviVia.Misc.Drawing.CompositeImage.Modes.Repeat, BraviVia.Misc.Drawing.CompositeImage.Modes.Repeat);
            AddButtonRenderer("DialogButton", ".bmp", Color.White, new Margins(12, 12, 12, 12), BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch, BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch);
            AddImageRenderer("GalrozaPanel", ".png", new Margins(6, 6, 6, 8), BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch, BraviVia.Misc.Drawing.CompositeImage.Modes.Stretch);
            AddImageRenderer("SolidBlue", Color.Blue);
        }
        #endregion

        #region helper stuff
        /// <summary>
        /// Resource names follow the pattern name.State.ext, e.g. "DialogButton.Hover.bmp". A state
        /// with no resource gets null, which ImageRenderer treats as missing, so it uses a fallback
        /// state's image at draw time.
        /// </summary>
        static void AddButtonRenderer(string name, string ext, Color textcolor, Margins margins, BraviVia.Misc.Drawing.CompositeImage.Modes BorderResizeMode, BraviVia.Misc.Drawing.CompositeImage.Modes CenterResizeMode)
        {
            ButtonRenderer button = new ButtonRenderer();
            button.ImageNormal = LoadImage(name + ".Normal" + ext);
            button.ImageDisabled = LoadImage(name + ".Disabled" + ext);
            button.ImageHover = LoadImage(name + ".Hover" + ext);
            button.ImagePushed = LoadImage(name + ".Pushed" + ext);
            button.ImageChecked = LoadImage(name + ".Checked" + ext);
            button.ImageCheckedHover = LoadImage(name + ".CheckedHover" + ext);
            button.ImageCheckedDisabled = LoadImage(name + ".CheckedDisabled" + ext);
            button.ImageCheckedPushed = LoadImage(name + ".CheckedPushed" + ext);
            button.TextColorNormal = textcolor;
            button.Margins = margins;
            button.BorderResizeMode = BorderResizeMode;
            button.CenterResizeMode = CenterResizeMode;
            Theme.GlobalInstance.SetObject(typeof(IButtonRenderer), name, button);
        }

        static void AddImageRenderer(string name, string ext, Margins margins, BraviVia.Misc.Drawing.CompositeImage.Modes BorderResizeMode, BraviVia.Misc.Drawing.CompositeImage.Modes CenterResizeMode)
        {
            ImageRenderer img = new ImageRenderer();
            img.SetImage(ControlState.Normal, LoadImage(name + ext));
            img.Margins = margins;
            img.BorderResizeMode = BorderResizeMode;
            img.CenterResizeMode = CenterResizeMode;
            Theme.GlobalInstance.SetObject(typeof(IImageRenderer), name, img);
        }

        /// <summary>
        /// A flat colour fill, registered under the same interface as the image renderers, so it
        /// can be chosen wherever an image renderer name is expected.
        /// </summary>
        static void AddImageRenderer(string name, Color color)
        {
            SolidRenderer solid = new SolidRenderer();
            solid.Color = color;
            Theme.GlobalInstance.SetObject(typeof(IImageRenderer), name, solid);
        }

        static Image LoadImage(string name)
        {
            // Embedded resources are named by default namespace plus folder, here
            // "BraviVia.Spezi.Themes.res.".
            Stream stream = m_ass.GetManifestResourceStream("BraviVia.Spezi.Themes.res." + name);
            // A missing resource yields null instead of an exception. The stream stays open, since
            // Image.FromStream needs its stream for the lifetime of the image.
            if (stream == null) return null;
            return Image.FromStream(stream);
        }

        /// <summary>
        /// Resolved once, when the class is first used; LoadImage reads the embedded resources of
        /// this assembly.
        /// </summary>
        static Assembly m_ass = Assembly.GetExecutingAssembly();
        #endregion
    }
}
