/*
 * Keeps an ordered, typed list of ScheduleExecutor objects on top of CollectionBase and can find
 * one by its task's object ID. The indexer, Add, Insert, Remove, IndexOf and Contains go through
 * List, so CollectionBase's On* hooks run for them, while both AddRange overloads write to
 * InnerList directly and skip those hooks.
 */
using System;
using System.Collections;

using BraviVia.OOF;

namespace BraviVia.PMC.Service.Plugin.Scheduler
{
    public class ScheduleExecutorCollection : CollectionBase
    {
        public ScheduleExecutor GetScheduleExecutor(IObjectID oid)
        {
            foreach(ScheduleExecutor executor in this)
            {
                // Executors without a Task are skipped, and the first executor whose task ID
                // IsEqual to oid is returned.
                if(executor.Task is object && executor.Task.ObjectID.IsEqual(oid))
                    return executor;
            }

            // Callers get null both for an empty collection and for no match.
            return null;
        }

        public virtual bool IsFixed
        {
            get {return false;}
        }

        public virtual bool IsReadOnly
        {
            get {return false;}
        }

        public virtual ScheduleExecutor this[int index]
        {
            get    {return ((ScheduleExecutor) (List[index]));    }
            // Setting replaces the item at that index; any index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            set    {List[index] = value;}
        }

        public virtual int IndexOf(ScheduleExecutor item)
        {
            return List.IndexOf(item);
        }

        public virtual int Add(ScheduleExecutor item)
        {
            return List.Add(item);
        }

        public virtual void Remove(ScheduleExecutor item)
        {
            List.Remove(item);
        }

        public virtual void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public virtual void AddRange(ScheduleExecutorCollection collection)
        {
            InnerList.AddRange(collection);
        }

        public virtual void AddRange(ScheduleExecutor[] collection)
        {
            InnerList.AddRange(collection);
        }

        public virtual bool Contains(ScheduleExecutor item)
        {
            return List.Contains(item);
        }

        public virtual void Insert(int index, ScheduleExecutor item)
        {
            List.Insert(index, item);
        }
    } //end of class ScheduleExecutorCollection
} //End of namespace BraviVia.PMC.Service.Plugin.Scheduler
