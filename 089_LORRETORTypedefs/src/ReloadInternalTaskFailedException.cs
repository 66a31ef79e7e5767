/*
 * Exception carrying only the base Exception default message.
 */
using System;

namespace LORRETOR.Typedefs
{
    public class ReloadInternalTaskFailedException : Exception
    {
        public ReloadInternalTaskFailedException():
            base()
        {

        }
    }
}
