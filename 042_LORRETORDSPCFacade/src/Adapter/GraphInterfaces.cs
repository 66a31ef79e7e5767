using System;
using System.Windows.Forms;

namespace LORRETOR.DSPC.Facade.Adapter
{
	/// <summary>
	/// The object that owns the engine's filter graph.
	/// </summary>
	internal interface IGraphObject
	{
		PCLEDSPC.IGraphBuilder GraphBuilder { get; }
	}

	/// <summary>
	/// Renders the pins of a graph into its window; it is also the player's OSD manager.
	/// </summary>
	internal interface IGraphRender : IOsdManager
	{
		Control Window { get; }
		bool Deinterlacing { get; set; }
		double AspectRatio { get; set; }

		void Render(PCLEDSPC.IPin videoPin, PCLEDSPC.IPin audioPin);
		void DestroyRender();
		bool Snapshot(string filename);
	}

	/// <summary>
	/// Window styles read by DSConst.
	/// </summary>
	internal class NativeMethods
	{
		public const int WS_CHILD = 0x40000000;
		public const int WS_CLIPCHILDREN = 0x02000000;
		public const int WS_CLIPSIBLINGS = 0x04000000;
	}

	/// <summary>
	/// DirectShow class ids read by DSConst.
	/// </summary>
	internal class Clsid
	{
		public static readonly Guid VideoMixingRenderer9 = new Guid("51B4ABF3-748F-4E3B-A276-C828330E926A");
		public static readonly Guid VideoMixingRenderer7 = new Guid("B87BEB7B-8D29-423F-AE4D-6582C10175AC");
	}
}
