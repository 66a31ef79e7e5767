/*
 * Tracks object registrations for debugging. Add records the caller's stack trace under the object
 * and returns a per-object id, Release removes that entry, and Summary lists what is still
 * registered. While the static enabled flag is false, Add returns -1, Release does nothing and
 * Summary returns a fixed message.
 */
using System.Collections;
using System.Diagnostics;

namespace BraviVia.PMC.Plugins.PVR
{
	public class InstanceLogger
	{
		private struct InstanceInfo
		{
			public int Id;
			public string StackTrace;
		}

		private static Hashtable _instances = new Hashtable();

		public static bool enabled = true;

		public static int Add(object obj)
		{
			if (!enabled)
			{
				return -1;
			}
			
			ArrayList infos;
			int id = 0;
			if (_instances.ContainsKey(obj))
			{
				infos = (ArrayList) _instances[obj];
				// The new id is one more than the highest id still held for this object. If ids 0
				// and 2 are held, Add returns 3; after releasing 2, the next Add returns 1.
				foreach (InstanceInfo info in infos)
				{
					if (info.Id >= id)
					{
						id = info.Id+1;
					}
				}
			}
			else
			{
				infos = new ArrayList();
				_instances.Add(obj, infos);
			}

			InstanceInfo newInfo = new InstanceInfo();
			newInfo.Id = id;
			// StackTrace(1) skips Add's own frame, so the recorded trace starts at the caller.
			newInfo.StackTrace = new StackTrace(1).ToString();
			infos.Add(newInfo);

			return newInfo.Id;
		}

		public static void Release(object obj, int id)
		{
			if (!enabled)
			{
				return;
			}

			if (_instances.ContainsKey(obj))
			{
				ArrayList infos = (_instances[obj] as ArrayList);
				
				for (int i=0; i<infos.Count; i++)
				{
					if (((InstanceInfo) infos[i]).Id == id)
					{
						infos.RemoveAt(i);
						break;
					}
				}

				// An object whose last entry is released is dropped from the table, so Summary
				// counts only objects with open entries.
				if (infos.Count == 0)
				{
					_instances.Remove(obj);
				}
			}
		}

		public static string Summary()
		{
			if (!enabled)
			{
				return "instance logging disabled";
			}

			string output = "Instances: "+_instances.Count+"\r\n\r\n";
			foreach(object key in _instances.Keys)
			{
				output += key.GetType().FullName+"\r\n";

				ArrayList infos = _instances[key] as ArrayList;
				foreach (InstanceInfo info in infos)
				{
					output += info.Id.ToString("#0")+":"+info.StackTrace+"\r\n\r\n";
				}
			}

			return output;
		}
	}
}
