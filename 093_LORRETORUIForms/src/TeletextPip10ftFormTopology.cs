/*
 * Uses a teletext container as the PiP player control: SetTeletextContainer stores it and
 * GetPipPlayerControl returns it, or null until it has been set.
 */
using System.Windows.Forms;
using BraviVia.QUASL;
using BraviVia.PMC.Base.IPC;
using LORRETOR.UI.FX;

/*------------------------------------------------------------------------------------------
* The class that defines the TeletextPipFormTopology for 10Ft style PMC.
*------------------------------------------------------------------------------------------
*/
namespace LORRETOR.UI.Forms
{
  public class TeletextPip10ftFormTopology : PipFormTopology
	{
    private TeletextContainer teletextContainer;

    public TeletextPip10ftFormTopology(BaseForm aBaseForm)
      : base(aBaseForm, null) 
		{
		}

    public void SetTeletextContainer( TeletextContainer aTeletextContainer )
    {
      this.teletextContainer = aTeletextContainer;
    }

    protected override System.Windows.Forms.Control GetPipPlayerControl()
    {
      // Can be null before SetTeletextContainer has been called.
      return teletextContainer;
    }
    
  }
}
