/*
 * Exception with a fixed message, for a channel that cannot be recorded.
 */
using System;

namespace LORRETOR.Typedefs
{
    public class InvalidChannelException : Exception
    {
        public InvalidChannelException() : base("Channel cannot be recorded.")
        {

        }
    }
}
