/*
 * Converts an RGB colour to integer hue, luminosity and saturation on a 0..240 scale and back,
 * rounding each integer division by adding half the divisor first. Lighter and Darker move only
 * the luminosity, keeping hue and saturation, and convert the result back to RGB.
 */
using System;
using System.Drawing;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// A colour in hue, luminosity and saturation (each 0..240), from which PlayerFrameDrawer takes
	/// the lighter and darker shades of its frame edges.
	/// </summary>
	public class HLSColor
	{
		private const int HLSMax = 240;
		private const int RGBMax = 255;

		private int hue;
		private int luminosity;
		private int saturation;

		public HLSColor(Color aColor)
		{
			int r = aColor.R, g = aColor.G, b = aColor.B;
			int max = Math.Max(Math.Max(r, g), b);
			int min = Math.Min(Math.Min(r, g), b);
			int sum = max + min;
			// The mean of the largest and smallest channel, rescaled to 240: white gives
			// (510*240+255)/510 = 240, pure red (255,0,0) gives 61455/510 = 120.
			luminosity = ((sum * HLSMax) + RGBMax) / (2 * RGBMax);

			int dif = max - min;
			// Equal channels are a grey, with no hue and no saturation.
			if (dif == 0)
			{
				saturation = 0;
				hue = 0;
				return;
			}
			// The divisor is the distance of max+min from black or from white, whichever is
			// nearer; for pure red, (255*240+127)/255 = 240.
			if (luminosity <= HLSMax / 2)
			{
				saturation = ((dif * HLSMax) + (sum / 2)) / sum;
			}
			else
			{
				saturation = ((dif * HLSMax) + ((2 * RGBMax - sum) / 2)) / (2 * RGBMax - sum);
			}
			int rDelta = (((max - r) * (HLSMax / 6)) + (dif / 2)) / dif;
			int gDelta = (((max - g) * (HLSMax / 6)) + (dif / 2)) / dif;
			int bDelta = (((max - b) * (HLSMax / 6)) + (dif / 2)) / dif;
			// The sector follows the largest channel, red starting at 0, green at 80 and blue at
			// 160; pure red has gDelta = bDelta = 40, so its hue is 0.
			if (r == max)
			{
				hue = bDelta - gDelta;
			}
			else if (g == max)
			{
				hue = (HLSMax / 3) + rDelta - bDelta;
			}
			else
			{
				hue = ((2 * HLSMax) / 3) + gDelta - rDelta;
			}
			if (hue < 0)
			{
				hue += HLSMax;
			}
			if (hue > HLSMax)
			{
				hue -= HLSMax;
			}
		}

		/// <summary>
		/// The colour with its luminosity raised by the given part of the way to white (0..1).
		/// </summary>
		public Color Lighter(float percLighter)
		{
			int zeroLum = luminosity;
			int oneLum = HLSMax;
			// e.g. luminosity 120 with percLighter 0.5 becomes 120 + 60 = 180; the cast drops any
			// fraction.
			return ColorFromHLS(hue, zeroLum + (int)((oneLum - zeroLum) * percLighter), saturation);
		}

		/// <summary>
		/// The colour with its luminosity lowered by the given part of the way to black (0..1).
		/// </summary>
		public Color Darker(float percDarker)
		{
			int zeroLum = luminosity;
			return ColorFromHLS(hue, zeroLum - (int)(zeroLum * percDarker), saturation);
		}

		private static Color ColorFromHLS(int aHue, int aLuminosity, int aSaturation)
		{
			// Clamped, so a fraction above 1 given to Lighter or Darker still yields a luminosity
			// in 0..240.
			aLuminosity = Math.Max(0, Math.Min(HLSMax, aLuminosity));
			byte r, g, b;
			if (aSaturation == 0)
			{
				r = g = b = (byte)((aLuminosity * RGBMax) / HLSMax);
			}
			else
			{
				int n2;
				if (aLuminosity <= HLSMax / 2)
				{
					n2 = (aLuminosity * (HLSMax + aSaturation) + (HLSMax / 2)) / HLSMax;
				}
				else
				{
					n2 = aLuminosity + aSaturation - ((aLuminosity * aSaturation) + (HLSMax / 2)) / HLSMax;
				}
				// n1 and n2 are the low and high channel levels; pure red gives n2 = 240 and n1 =
				// 0, which turns back into (255, 0, 0).
				int n1 = 2 * aLuminosity - n2;
				r = (byte)((HueToRGB(n1, n2, aHue + (HLSMax / 3)) * RGBMax + (HLSMax / 2)) / HLSMax);
				g = (byte)((HueToRGB(n1, n2, aHue) * RGBMax + (HLSMax / 2)) / HLSMax);
				b = (byte)((HueToRGB(n1, n2, aHue - (HLSMax / 3)) * RGBMax + (HLSMax / 2)) / HLSMax);
			}
			return Color.FromArgb(r, g, b);
		}

		private static int HueToRGB(int n1, int n2, int aHue)
		{
			if (aHue < 0)
			{
				aHue += HLSMax;
			}
			if (aHue > HLSMax)
			{
				aHue -= HLSMax;
			}
			// A piecewise ramp: rising over the first sixth of the hue circle, high until half,
			// falling until two thirds, low after that.
			if (aHue < (HLSMax / 6))
			{
				return n1 + (((n2 - n1) * aHue + (HLSMax / 12)) / (HLSMax / 6));
			}
			if (aHue < (HLSMax / 2))
			{
				return n2;
			}
			if (aHue < ((HLSMax * 2) / 3))
			{
				return n1 + (((n2 - n1) * (((HLSMax * 2) / 3) - aHue) + (HLSMax / 12)) / (HLSMax / 6));
			}
			return n1;
		}
	}
}
