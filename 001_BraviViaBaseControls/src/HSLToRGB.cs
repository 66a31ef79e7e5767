using System;
using System.Drawing;

namespace BraviVia.BaseControls {
  public partial class HSL {
    /// <summary>
    /// Inverse of RGBToHSL: L is the brightest channel and S the share of it the darkest channel
    /// lacks, so (H 0.084, S 1, L 1) gives back about (255,128,0).
    /// </summary>
    public static Color HSLToRGB( HSL hsl ) {
      double v = hsl.L * 255.0;
      double low = v * ( 1 - hsl.S );
      double h = ( hsl.H * 6.0 ) % 6.0;
      int sector = ( int )Math.Floor( h );
      double f = h - sector;
      double rising = low + ( v - low ) * f;
      double falling = v - ( v - low ) * f;
      double r, g, b;
      switch( sector ) {
        case 0: r = v; g = rising; b = low; break;
        case 1: r = falling; g = v; b = low; break;
        case 2: r = low; g = v; b = rising; break;
        case 3: r = low; g = falling; b = v; break;
        case 4: r = rising; g = low; b = v; break;
        default: r = v; g = low; b = falling; break;
      }
      return Color.FromArgb( ( int )Math.Round( hsl.A * 255 ), ( int )Math.Round( r ), ( int )Math.Round( g ), ( int )Math.Round( b ) );
    }
  }
}
