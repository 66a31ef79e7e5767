/*
 * Holds the name, margins and owner common to all renderers, with virtual defaults for size,
 * region, resize options and supported states that subclasses override.
 */
namespace BraviVia.BaseControls.Themes
{
  #region Using directives

  using System.Drawing;
  using System.Drawing.Printing;
  using System.Drawing.Design;
  using System.Xml.Serialization;
  using System.Windows.Forms;
  using BraviVia.BaseControls.Themes.DesignerSupport;

  #endregion

  public abstract class RendererBase : IRenderer
  {        
    public RendererBase()
    {
    }

    public RendererBase( RendererBase other )
    {
      // Copies references, so the copy shares the same Margins object and owner with the source.
      m_Name = other.m_Name;      
      m_Margins = other.m_Margins;      
      m_Owner = other.m_Owner;
    }
    
    public virtual string Name
    {
      get{ return m_Name; }
      set{ m_Name = value; }
    }    

    public virtual ControlState[] SupportedStates
    {
      get{ return null; }
    }    

    public virtual Size OriginalSize
    {
      get{ return Size.Empty; }
    }

    public virtual ResizeOptions ResizeOptions
    {
      get{ return ResizeOptions.Full; }
    }

    public virtual Region Region
    {
      get{ return null; }
    }

    public virtual Margins Margins
    {
      // Own margins come first, then the owner's, then a shared zero margin; for example, a
      // renderer with no margins whose owner has (8, 8, 8, 8) reports the owner's.
      get
      {
        if(m_Margins != null)
          return m_Margins;

        if(m_Owner != null)
          return m_Owner.Margins;

        return m_EmptyMargins;
      }

      set{ m_Margins = value; }
    }

    public IRenderer Owner
    {
      get{ return m_Owner; }
      set{ m_Owner = value; }
    }
    
    string m_Name;        
    Margins m_Margins;    
    static Margins m_EmptyMargins = new Margins( 0, 0, 0, 0 );    
    IRenderer m_Owner;    
  }  
}
