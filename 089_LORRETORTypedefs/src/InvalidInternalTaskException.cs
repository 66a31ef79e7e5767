/*
 * Exception with a fixed message, for a recording task whose internal task is invalid.
 */
using System;

namespace LORRETOR.Typedefs
{
    public class InvalidInternalTaskException:Exception
    {
        public InvalidInternalTaskException() : base("LORRETORRecordingTask has an invalid internal task.")
        {

        }


    }
}
