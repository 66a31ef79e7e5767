/*
 * A Guid-based id type that registers its type with ObjectIDManager once, on its first
 * construction.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
  public class EPGTaskPatternObjectID : GuidObjectID
  {
    static private bool _registered = false;

    public EPGTaskPatternObjectID()
    {
      if( !_registered )
      {
        _registered = true;
        ObjectIDManager.Instance.AddType( this.GetType() );
      }
    }
  }
}
