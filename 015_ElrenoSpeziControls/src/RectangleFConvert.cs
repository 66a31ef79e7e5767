/*
 * Converts a RectangleF to and from text in the form "X=1.00, Y=2.00, Width=3.00, Height=4.00".
 * Both directions use the en-US number format whatever culture is passed, so the decimal point is
 * always '.' and cannot clash with the ',' between fields. Fields are read by position, not by
 * name.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;


namespace Elreno.Spezi.Controls
{
    public class RectangleFConvert : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The input needs at least four comma-separated parts, each containing '='.
                // Otherwise indexing past the end of an array throws. For example, "X=1.5, Y=2,
                // Width=10, Height=4" gives (1.5, 2, 10, 4).
                string[] values = ((string)value).Split(new char[] { ',' });
                char[] separator = { '=' };

                NumberFormatInfo numFormat = new CultureInfo("en-US", false).NumberFormat;
                string[] values_tmp = values[0].Split(separator);
                // The text after '=' may start with a space, which the float parser accepts.
                float fx = System.Convert.ToSingle(values_tmp[1], numFormat);
                values_tmp = values[1].Split(separator);
                float fy = System.Convert.ToSingle(values_tmp[1], numFormat);
                values_tmp = values[2].Split(separator);
                float fWidth = System.Convert.ToSingle(values_tmp[1], numFormat);
                values_tmp = values[3].Split(separator);
                float fHeight = System.Convert.ToSingle(values_tmp[1], numFormat);

                return new RectangleF(fx, fy, fWidth, fHeight);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The cast throws if value is not a RectangleF.
                RectangleF rect = (RectangleF)value;
                NumberFormatInfo numFormat = new CultureInfo("en-US", false).NumberFormat;
                // "F" format rounds to two decimals. 1234.567 becomes
                // "1234.57", so precision beyond two places is lost on a round trip.
                return "X=" + rect.X.ToString("F", numFormat) + ", Y=" + rect.Y.ToString("F", numFormat) + ", Width=" + rect.Width.ToString("F", numFormat) + ", Height=" + rect.Height.ToString("F", numFormat);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
