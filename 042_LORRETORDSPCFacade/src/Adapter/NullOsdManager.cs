/*
 * Do-nothing IOsdManager that reports no OSD object and id 0, ignores transparency and never
 * raises OsdObjectChanged.
 */
using System;

namespace LORRETOR.DSPC.Facade.Adapter
{
	internal class NullOsdManager : IOsdManager
	{
        public event EventHandler OsdObjectChanged = null;
        public NullOsdManager()
        {
        }

		#region IOsdManager Members
        public object OsdObject
        {
            get { return null; }
        }
        public int OsdObjectId
        {
            get { return 0; }
        }
        public double OsdTransparency
        {
            set
            {
            }
        }
		#endregion
	}
}
