/*
 * Pairs a GIST genre id with its name, taken either from an XML node's g0 and g1 children or,
 * given only an id, from the native get_GenreName function in GistLib.Dll.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
  public class GistGenre
  {
    private string _id;
    private string _name;

    [DllImport("GistLib.Dll")]
    public static extern string get_GenreName(string id);                                 

    public GistGenre(XmlNode node)
    {
      for (XmlNode n = node.FirstChild; n != null; n = n.NextSibling)
      {
        if (n.Name.Equals("g0"))
          _id = n.InnerText;
        else if (n.Name.Equals("g1"))
          _name = n.InnerText;
      }
    }
    
    public GistGenre(string id)
    {
      _id = id;

      // Calls the native library on every construction; if the DLL cannot be found, this call
      // fails with DllNotFoundException.
      _name = get_GenreName(id);
    }
    
    public string Id
    {
      get
      {
        return _id;
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
    }

  }
}
