/*
 * Base controller whose Dispose does nothing unless a subclass overrides it.
 */
using System;

namespace LORRETOR.Controller.Base
{
	public class BaseController : IDisposable
	{
        #region IDisposable Members

        public virtual void Dispose() { }

        #endregion
    }
}
