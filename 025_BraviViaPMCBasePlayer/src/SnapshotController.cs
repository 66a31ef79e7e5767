/*
 * Declares a source of snapshots, whole-frame or at a given position and size, normal or icon,
 * with events for availability changes and for success or failure.
 */
using System;
using System.Drawing;
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Base.Player
{

	public interface ISnapshotController
	{
		bool SnapshotEnabled {get;}

		void Snapshot();
		void Snapshot(Point position, Size imageSize);

		void Snapshot(SnapshotType type);
		void Snapshot(SnapshotType type, Point position, Size imageSize);
				
		event System.EventHandler StateChanged;

		event SnapshotEventHandler SnapshotTaken;
		event System.EventHandler SnapshotFailed;
	}
	
	public enum SnapshotType
	{
		Normal,
		Icon
	}
	
	public delegate void SnapshotEventHandler(object sender, SnapshotEventArgs e);
}
