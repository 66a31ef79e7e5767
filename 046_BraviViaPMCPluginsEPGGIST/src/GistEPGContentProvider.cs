/*
 * Describes the GIST EPG source through the IEPGContentProvider contract: a fixed rating and name,
 * plus a logo path fetched on demand. It is all served from one shared instance reached through
 * Instance.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST {
  using BraviVia.PMC.Base;
  using BraviVia.PMC.Base.EPG;
	
  public class GistEPGContentProvider : IEPGContentProvider  {

    private static GistEPGContentProvider _instance = null;
    
    public static GistEPGContentProvider Instance {

      get { 

        // Built on first read; every later read returns the same object.
        if (_instance == null) {
          _instance = new GistEPGContentProvider();
        }

        return _instance; 
      }
    }

    private GistEPGContentProvider() {

    }
 
    #region IEPGContentProvider Members

    public int Rating {
      get { return 100; }
    }

    public string Name {
      get { return "PMC.EPG.GIST"; }
    }

    public string LogoPath {
      // Computed on each read by asking Gist for the path of its Normal logo type.
      get { return Gist.GetProviderLogoPath(Gist.GistLogoType.Normal); }
    }

    #endregion





  }
}
