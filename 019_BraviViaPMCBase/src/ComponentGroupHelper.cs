using System;
using System.Collections;
using System.ComponentModel;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// Finds the components of a type that belong with a component. A component names the
	/// container it is part of (its composite) by its LinkedComponents property.
	/// Composites: the members of that container (also when no other scope is given); Connections: the members of every
	/// container in the ComponentGroup that container belongs to (its own included); Embedded: the
	/// members of the component itself, when it is a container; Descend: members that are
	/// containers are searched too, all the way down. A component that is a member of its own
	/// composite (a player of its device) is found too. Each component is listed once.
	/// </summary>
	public class ComponentGroupHelper
	{
		public static ICollection GetComponents(object component, Type type)
		{
			return GetComponents(component, type, ComponentGroupHelperQueryFlags.Default);
		}

		public static ICollection GetComponents(object component, Type type, ComponentGroupHelperQueryFlags flags)
		{
			ArrayList found = new ArrayList();
			bool descend = (flags & ComponentGroupHelperQueryFlags.Descend) != 0;
			IContainer composite = null;
			if (PropertyHelper.HasProperty(component, "LinkedComponents"))
				composite = PropertyHelper.GetValue(component, "LinkedComponents") as IContainer;

			if ((flags & (ComponentGroupHelperQueryFlags.Composites | ComponentGroupHelperQueryFlags.Connections | ComponentGroupHelperQueryFlags.Embedded)) == 0
				|| (flags & ComponentGroupHelperQueryFlags.Composites) != 0)
				Collect(composite, type, descend, found);

			if ((flags & ComponentGroupHelperQueryFlags.Connections) != 0 && composite is IComponent && ((IComponent)composite).Site != null)
			{
				ComponentGroup group = ((IComponent)composite).Site.Container as ComponentGroup;
				if (group != null)
				{
					foreach (IComponent member in group.Components)
						Collect(member as IContainer, type, descend, found);
				}
			}

			if ((flags & ComponentGroupHelperQueryFlags.Embedded) != 0)
				Collect(component as IContainer, type, descend, found);
			return found;
		}

		private static void Collect(IContainer container, Type type, bool descend, ArrayList found)
		{
			if (container == null)
				return;
			foreach (IComponent member in container.Components)
			{
				if (type.IsInstanceOfType(member) && !found.Contains(member))
					found.Add(member);
				if (descend)
					Collect(member as IContainer, type, descend, found);
			}
		}
	}
}
