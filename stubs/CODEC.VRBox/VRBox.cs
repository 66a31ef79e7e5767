// Stands in for the COM library of the video renderer box (CODEC.VRBox): its on-screen-display
// client and snapshot client, which attach to the OSD manager of a renderer by its id (the
// ManagerID of CODEC.PVRBox.VMRControl.IVMRControlMain). The renderers here are those of the tuner
// engine stand-in (stubs/TaldeVel), which draw no picture: the OSD client keeps what it is given,
// and a snapshot is the renderer's frame as it is, blank.
using System;
using System.Collections;
using Elreno.Spezi.Controls.OSD;

namespace CODEC.VRBox
{
	/// <summary>
	/// Parameters of the OSD client (set_lParam, set_dfParam).
	/// </summary>
	public enum PROPERTY
	{
		PROP_OSD_MIXING_PREF = 1,
		PROP_OSD_ALPHABLENDING = 2,
	}

	/// <summary>
	/// The constants module of the type library.
	/// </summary>
	public abstract class DShowHelper
	{
		public const int VMR_OSD_MIXING_PREF_MIXOSD_ALWAYS = 1;
	}

	/// <summary>
	/// The type library's own declaration of the parameter interface that Interop.TaldeVel
	/// declares as IGetSetParamDisp (same Guid); no member is called through this one.
	/// </summary>
	[System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("43A3F45C-1930-43FA-8499-41620B75D8FF")]
	public interface IGetSetParamDisp
	{
	}

	public class OsdClientClass : IOsdClient
	{
		private Hashtable _params = new Hashtable();
		private int _managerId = -1;
		private long _bitmap;
		private tagFRect _rect;

		public void set_lParam(int property, int value)
		{
			_params[property] = value;
		}

		public int get_lParam(int property)
		{
			return _params.Contains(property) ? (int)_params[property] : 0;
		}

		public void set_dfParam(int property, double value)
		{
			_params[property] = value;
		}

		public double get_dfParam(int property)
		{
			return _params.Contains(property) ? (double)_params[property] : 0.0;
		}

		/// <summary>
		/// Attaches to the OSD manager of a renderer; throws when no renderer has that id.
		/// </summary>
		public void Attach(int managerId, long bitmapPointer, tagFRect rect)
		{
			if (!Interop.TaldeVel.OsdManagers.Exists(managerId))
				throw new ArgumentException("no OSD manager " + managerId);
			_managerId = managerId;
			_bitmap = bitmapPointer;
			_rect = rect;
		}

		public void Detach()
		{
			_managerId = -1;
		}

		/// <summary>
		/// Takes a changed region of the OSD bitmap; 1 (S_FALSE) when not attached.
		/// </summary>
		public int Update(long bitmapPointer, Elreno.Spezi.Controls.OSD.tagRECT rect, Elreno.Spezi.Controls.OSD.tagPOINT origin)
		{
			if (_managerId < 0)
				return 1;
			_bitmap = bitmapPointer;
			return 0;
		}

		public void Commit()
		{
			if (_managerId < 0)
				throw new InvalidOperationException("OSD client not attached");
		}

		public int ManagerId
		{
			get { return _managerId; }
		}
	}

	public class SnapshotClientClass
	{
		/// <summary>
		/// Copies the current frame of the renderer with that OSD manager id into the bitmap: the
		/// renderers here draw nothing, so the bitmap keeps its pixels. Throws when no renderer has
		/// that id.
		/// </summary>
		public void Take(int managerId, long bitmap, int flags)
		{
			if (!Interop.TaldeVel.OsdManagers.Exists(managerId))
				throw new ArgumentException("no OSD manager " + managerId);
			if (bitmap == 0)
				throw new ArgumentNullException("bitmap");
		}
	}
}
