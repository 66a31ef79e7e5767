/*
 * Exception with a fixed message, for when no persistence manager exists for the scheduler record
 * task.
 */
using System;

namespace LORRETOR.Typedefs
{
    public class PersistenceManagerNotFoundException : Exception
    {
        public PersistenceManagerNotFoundException()
            : 
            base("Persistence manager for SchedulerRecordTask not found.")
            
        {

        }
    }
}
