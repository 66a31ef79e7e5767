/*
 * Groups PvrComponents under a shared name, with one group object per name, and records which
 * member is currently active. GetComponentGroup reuses a group already known to the base registry,
 * or registers a new one and connects it to IPC; PvrComponent constructors add themselves to the
 * group they get. Activate checks membership, broadcasts an ActivationNotification and only then
 * stores the new active component.
 */
using PMCPLAYER = BraviVia.PMC.Base.Player;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security.Principal;
using ComponentMessages=BraviVia.PMC.Plugins.PVR.ComponentMessages;

namespace BraviVia.PMC.Plugins.PVR
{
    /// <summary>
    /// Summary description for PvrComponentGroup.
    /// </summary>
    public class PvrComponentGroup : PMC.Base.ComponentGroup
	{
		private PvrComponent _activeComponent;

        /// <summary>
        /// get component group with the specific name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public static PvrComponentGroup GetComponentGroup(string name)
		{
            // A name that is not yet known produces a new group. The group is added to the
            // registry before ConnectToIPC, so later lookups by that name return the same object.
            PvrComponentGroup group=PMC.Base.ComponentGroup.GetComponentGroup(name,false) as PvrComponentGroup;
			if(group!=null)
			{
				return group;
			}
			group=new PvrComponentGroup(name);
			AddGroup(group);
			group.ConnectToIPC();
			return group;
		}

		protected PvrComponentGroup(string name)
            : base(name)
		{
		}


		/// <summary>
		/// get the active component
		/// </summary>
		public PvrComponent ActiveComponent
		{
			get
			{
				return this._activeComponent;
			}
		}

        /// <summary>
        /// activate the specific component
        /// </summary>
        /// <param name="pvrComponent"></param>
		public void Activate(PvrComponent pvrComponent)
        {
            QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule,"ActivateComponent: "+(pvrComponent!=null ? pvrComponent.FullName : "null-component"));    
            // null is allowed and clears the active component. Activating the current component
            // again sends nothing, and a component that is not in this group is logged and
            // ignored.
            if(pvrComponent!=null)
            {
                if (pvrComponent == this.ActiveComponent)
                {
                    return;
                }
                bool contains=false;
                foreach (IComponent subComponent in Components)
                {
                    if (subComponent == pvrComponent)
                    {
                        contains=true;
                        break;
                    }
                }
                if (!contains)
                {
                    QUASL.PTrace.D2(PTraceConfig.DefaultTraceModule, "Component not in group");
                    return;
                }

            }

            //tell host(s) that that component was activated
            Send(new ComponentMessages.ActivationNotification(pvrComponent));
            // The notification goes out before the field changes, so during Send ActiveComponent
            // still reports the previous component.
            this._activeComponent = pvrComponent;
        }


        /// <summary>
        /// number of components
        /// </summary>
        public int Count
        {
            get
            {
                return this.Components.Count;
            }
        }
    }
}
