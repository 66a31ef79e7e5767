// Stands in for the filter graph and pins the DirectShow engine hands out (PCLEDSPC), and for the
// video renderer libraries that render them: CODEC.VRBox VRManagerClass with CODEC's pin
// collection, VMRLib's CVmrBuilder, and the QuartzTypeLib video-window interfaces. They draw
// nothing: rendering connects the pins, backing out disconnects them.
using System;
using System.Collections;

namespace PCLEDSPC
{
	/// <summary>
	/// An output pin of the engine's source: video or audio.
	/// </summary>
	public class Pin : IPin, CODEC.IPin
	{
		public readonly bool IsVideo;
		public bool Connected;

		public Pin(bool isVideo)
		{
			IsVideo = isVideo;
		}
	}

	/// <summary>
	/// The filter graph of one opened source: the filters added to it and the pins rendered.
	/// </summary>
	public class Graph : IGraphBuilder, CODEC.VRBox.IGraphBuilder
	{
		private ArrayList filters = new ArrayList();

		public void EnumFilters(out IEnumFilters enumFilters)
		{
			enumFilters = new FilterEnum((IBaseFilter[])filters.ToArray(typeof(IBaseFilter)));
		}

		public void AddFilter(IBaseFilter filter, string name)
		{
			filters.Add(filter);
		}

		public void RemoveFilter(IBaseFilter filter)
		{
			filters.Remove(filter);
		}

		public void Render(IPin pin)
		{
			if (pin == null)
				throw new ArgumentNullException("pin");
			((Pin)pin).Connected = true;
		}

		private class FilterEnum : IEnumFilters
		{
			private IBaseFilter[] items;
			private int next;

			public FilterEnum(IBaseFilter[] items)
			{
				this.items = items;
			}

			public void Reset()
			{
				next = 0;
			}

			public void Next(uint count, out IBaseFilter filter, out uint fetched)
			{
				filter = next < items.Length ? items[next++] : null;
				fetched = filter == null ? 0u : 1u;
			}
		}
	}
}

namespace CODEC
{
	public interface IPin { }

	/// <summary>
	/// The pins handed to a renderer manager.
	/// </summary>
	public class PinCollectionClass : CODEC.VRBox.IEnumPins
	{
		private ArrayList pins = new ArrayList();

		public void Add(IPin pin)
		{
			pins.Add(pin);
		}

		public IPin[] Items
		{
			get { return (IPin[])pins.ToArray(typeof(IPin)); }
		}
	}
}

namespace CODEC.VRBox
{
	public interface IGraphBuilder { }
	public interface IEnumPins { }

	public interface IGetSetParam
	{
		void set_lParam(int param, int value);
		void get_lParam(int param, ref int value);
		void set_dfParam(int param, double value);
	}

	public interface IVRConfig
	{
		void Render(IGraphBuilder graph, IEnumPins pins);
		void Backout();
	}

	public interface VRManager : IGetSetParam, IVRConfig { }

	/// <summary>
	/// The renderer manager: keeps its parameters, connects the pins it is given and has an id
	/// of its own (parameter 0x30000, VRM_PARAM_MANAGER_ID).
	/// </summary>
	public class VRManagerClass : VRManager
	{
		private const int PARAM_MANAGER_ID = 0x30000;
		private static int lastId;
		private Hashtable parameters = new Hashtable();
		private CODEC.PinCollectionClass rendered;

		public VRManagerClass()
		{
			parameters[PARAM_MANAGER_ID] = System.Threading.Interlocked.Increment(ref lastId);
		}

		public void set_lParam(int param, int value)
		{
			parameters[param] = value;
		}

		public void get_lParam(int param, ref int value)
		{
			value = parameters.Contains(param) ? Convert.ToInt32(parameters[param]) : 0;
		}

		public void set_dfParam(int param, double value)
		{
			parameters[param] = value;
		}

		public void Render(IGraphBuilder graph, IEnumPins pins)
		{
			rendered = (CODEC.PinCollectionClass)pins;
			foreach (PCLEDSPC.Pin pin in rendered.Items)
				((PCLEDSPC.IGraphBuilder)graph).Render(pin);
		}

		public void Backout()
		{
			if (rendered != null)
				foreach (PCLEDSPC.Pin pin in rendered.Items)
					pin.Connected = false;
			rendered = null;
		}

		/// <summary>
		/// Copies the current frame into the bitmap: nothing is drawn here, so it keeps its pixels.
		/// </summary>
		public void Take(int managerId, long bitmap, long flags)
		{
			if (bitmap == 0)
				throw new ArgumentNullException("bitmap");
		}
	}
}

namespace VMRLib
{
	/// <summary>
	/// Builds a renderer chain for the engine's pins.
	/// </summary>
	public class CVmrBuilder
	{
		private PCLEDSPC.Pin[] rendered = new PCLEDSPC.Pin[0];
		public int VmrVersion;
		public bool Deinterlacing;
		public bool AudioResampling;
		public int NumberOfStreams;
		public bool WindowLess;
		public int AspectRatioMode;

		public void SetAspectRatioMode(int mode)
		{
			AspectRatioMode = mode;
		}

		public void Render(PCLEDSPC.IPin videoPin, PCLEDSPC.IPin audioPin, PCLEDSPC.IGraphBuilder graph)
		{
			ArrayList pins = new ArrayList();
			foreach (PCLEDSPC.IPin pin in new PCLEDSPC.IPin[] { videoPin, audioPin })
				if (pin != null)
				{
					graph.Render(pin);
					pins.Add(pin);
				}
			rendered = (PCLEDSPC.Pin[])pins.ToArray(typeof(PCLEDSPC.Pin));
		}

		public void Backout()
		{
			foreach (PCLEDSPC.Pin pin in rendered)
				pin.Connected = false;
			rendered = new PCLEDSPC.Pin[0];
		}
	}
}

namespace QuartzTypeLib
{
	public interface IVideoWindow
	{
		int MessageDrain { get; set; }
		int Owner { get; set; }
		int Top { get; set; }
		int Left { get; set; }
		int Width { get; set; }
		int Height { get; set; }
		int WindowStyle { get; set; }
		int Visible { get; set; }
		int AutoShow { get; set; }
		string Caption { get; set; }
	}

	public interface IBasicVideo2
	{
		void GetVideoSize(out int width, out int height);
		void GetPreferredAspectRatio(out int aspectX, out int aspectY);
	}
}
