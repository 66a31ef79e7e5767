/*
 * Abstract base for behaviour bound to one BaseForm, which subclasses reach through the protected
 * BaseForm property. Subclasses must supply SetUp, HandleKeyDown and CanHidePalettes, while
 * Dispose and the four lifecycle hooks default to doing nothing.
 */
using System;
using System.Windows.Forms;


namespace LORRETOR.UI.Forms
{
  public abstract class BaseFormTopology : IDisposable
  {
    public BaseFormTopology( BaseForm aBaseForm )
    {
      baseForm = aBaseForm;
    }

    #region IDisposable Members

    public virtual void Dispose()
    {}

    #endregion

    public abstract void SetUp();
    public virtual void CompleteInitialization()
    {}
    public virtual void InitPlayback()
    {
    }
    public virtual void Initialize()
    {
    }
    public virtual void Uninitialize()
    {
    }
    public abstract void HandleKeyDown(KeyEventArgs e);

    public abstract bool CanHidePalettes();


    protected BaseForm BaseForm
    {
      get{ return baseForm; }
    }

    private BaseForm baseForm;
  }
}
