/*
 * Models a colour as hue, saturation, lightness and alpha, each clamped to 0..1. RGBToHSL builds
 * it from a System.Drawing.Color, and the implicit conversion turns it back into one. The Change
 * methods convert a colour in, scale one component, and convert back.
 */
using System.Drawing;

namespace BraviVia.BaseControls {
  /// <summary>
  /// HSL: Color definition type consisting of Hue, Saturation, and Luminence, and
  /// Alpha values.
  /// </summary>
  public partial class HSL {
    private double m_H;
    private double m_S;
    private double m_L;
    private double m_A;
        
    /// <summary>
    /// The default is opaque black: every component 0 except alpha 1.
    /// </summary>
    public HSL( ) {
      m_H = 0;
      m_S = 0;
      m_L = 0;
      m_A = 1;
    }
        
    public HSL( HSL hsl ) {
      m_H = hsl.H;
      m_S = hsl.S;
      m_L = hsl.L;
      m_A = hsl.A;
    }
        
    /// <summary>
    /// Chains to the copy constructor, so the values come from RGBToHSL already clamped.
    /// </summary>
    public HSL( Color color ) : this( RGBToHSL( color )) {}

    public static implicit operator Color( HSL hsl ) {
      return HSLToRGB( hsl );
    }

    public double H {
      get {
        return m_H;
      }
      set {
        m_H = value;
        // Out-of-range values are clamped, not rejected: 1.3 becomes 1 and -0.2 becomes 0.
        m_H = ( m_H > 1 ) ? 1 : ( ( m_H < 0 ) ? 0 : m_H );
      }
    }
    
    public double S {
      get {
        return m_S;
      }
      set {
        m_S = value;
        m_S = ( m_S > 1 ) ? 1 : ( ( m_S < 0 ) ? 0 : m_S );
      }
    }
    
    public double L {
      get {
        return m_L;
      }
      set {
        m_L = value;
        m_L = ( m_L > 1 ) ? 1 : ( ( m_L < 0 ) ? 0 : m_L );
      }
    }
    
    public double A {
      get {
        return m_A;
      }
      set {
        m_A = value;
        m_A = ( m_A > 1 ) ? 1 : ( ( m_A < 0 ) ? 0 : m_A );
      }
    }
    
    public static HSL RGBToHSL( Color c ) {
      HSL hsl = new HSL( );      
      hsl.A = c.A / 255.0;
      int high;
      int low;
      if( c.R > c.G ) {
        high = c.R;
        low = c.G;
      }
      else {
        high = c.G;
        low = c.R;
      }
      if( c.B > high )
        high = c.B;
      else if( c.B < low )
        low = c.B;
     
      int diff = high - low;
			
      // Lightness comes from the largest channel alone, so (255, 128, 0) gets L = 1 and, with diff
      // 255, S = 1.
      hsl.L = high / 255.0;
			
      if( high == 0 )
        hsl.S = 0;
      else
        hsl.S = ( double )diff / ( double )high; 

      double scale;
      if( diff == 0 )
        scale = 0;
      else
        scale = 60.0 / diff;

      // When red ties with green for the maximum, this red branch is taken.
      if( high == c.R ) {
        // Adding 360 keeps hue positive. (255, 0, 128) gives (360 - 60/255*128)/360 ≈ 0.92, while
        // (255, 128, 0) gives about 0.084.
        if( c.G < c.B )
          hsl.H = ( ( double )( ( 360.0 ) + scale *
            ( c.G - c.B ) ) ) / 360.0;
        else
          hsl.H = ( ( double )( ( 0.0 ) + scale *
            ( c.G - c.B ) ) ) / 360.0;
      }
      else if( high == c.G )
        hsl.H = ( ( double )( ( 120.0 ) + scale *
          ( c.B - c.R ) ) ) / 360.0;
      else if( high == c.B )
        hsl.H = ( ( double )( ( 240.0 )+ scale * 
          ( c.R - c.G ) ) ) / 360.0;
      else 
        hsl.H = 0;

      return hsl;
    }

    public static Color ChangeHue( Color color, double Factor ) {
      HSL hsl = new HSL(color);
      // Hue is clamped rather than wrapped, so a factor that pushes it past 1 pins it at 1.
      hsl.H *= Factor;
      return hsl;
    }

    public static Color ChangeSaturation( Color color, double Factor ) {
      HSL hsl = new HSL(color);
      hsl.S *= Factor;
      return hsl;
    }

    public static Color ChangeBrightness( Color color, double Factor ) {
      HSL hsl = new HSL(color);
      hsl.L *= Factor;
      return hsl;
    }
  }
}
