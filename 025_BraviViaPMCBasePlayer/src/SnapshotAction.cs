/*
 * Exposes taking a snapshot as an action that is enabled only while a snapshot controller is set
 * and reports snapshots as enabled. When built with a player process, it follows that process's
 * current object. It adopts the process's player as controller when that player implements the
 * snapshot interface and clears the controller otherwise. Controller state changes re-evaluate the
 * enabled flag, and taken or failed snapshots are re-raised with the action as sender.
 */
using System;
using BraviVia.OOF;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Base.Player
{
	public class SnapshotAction:
		PMCActionModel
	{
		private ISnapshotController _snapshotController;
		
		/// <summary>
		/// This form has no process to follow, so it stays disabled until a controller is assigned.
		/// </summary>
		public SnapshotAction() : base(@"SnapshotAction")
		{
			Enabled = false;
		}
		
		public SnapshotAction(string name, PMCProcess process):
			base(name, process)
		{
			if (process is PlayerProcess)
				(process as PlayerProcess).CurrentObjectChanged += new EventHandler(SnapshotAction_CurrentObjectChanged);
		}
		
		public override void Execute()
		{
			ISnapshotController snapshotController= SnapshotController;
			if (snapshotController != null) 
				snapshotController.Snapshot();
		}
		
		public ISnapshotController SnapshotController
		{
			get{return _snapshotController;}
			// Detaches the old controller before swapping, so a replaced controller no longer
			// updates this action; delegates created anew compare equal by target and method, so
			// the removal matches. A null value leaves the action disabled.
			set
			{
				if (_snapshotController != null)
				{
					_snapshotController.StateChanged				-= new EventHandler(SnapshotAction_PlayerStateChanged);
					_snapshotController.SnapshotTaken				-= new SnapshotEventHandler(SnapshotAction_SnapshotTaken);
					_snapshotController.SnapshotFailed			-= new EventHandler(SnapshotAction_SnapshotFailed);
				}
				
				_snapshotController= value;
				UpdateActionState();

				if (_snapshotController != null)
				{
					_snapshotController.StateChanged += new EventHandler(SnapshotAction_PlayerStateChanged);
					_snapshotController.SnapshotTaken				+= new SnapshotEventHandler(SnapshotAction_SnapshotTaken);
					_snapshotController.SnapshotFailed			+= new EventHandler(SnapshotAction_SnapshotFailed);
				}
			}
		}
		
		private void UpdateActionState()
		{
			Enabled = (SnapshotController != null && SnapshotController.SnapshotEnabled);
		}
		
		private void SnapshotAction_CurrentObjectChanged(object sender, EventArgs e)
		{
			// The 'as' cast yields null when the player cannot take snapshots, and that disables
			// the action.
			if (Process is PlayerProcess)
				SnapshotController= ((Process as PlayerProcess).Player as ISnapshotController);
		}
		
		private event SnapshotEventHandler SnapshotTaken;
		private event EventHandler SnapshotFailed;
		
		private void SnapshotAction_SnapshotTaken(object sender, SnapshotEventArgs e)
		{			
			if (SnapshotTaken != null)
			{
				try{SnapshotTaken(this,e);}
				catch {}
			}			
		}
		
		private void SnapshotAction_SnapshotFailed(object sender, EventArgs e)
		{
			if (SnapshotFailed != null)
			{
				try{SnapshotFailed(this,e);}
				catch {}
			}
		}
		
		private void SnapshotAction_PlayerStateChanged(object sender, EventArgs e)
		{
			UpdateActionState();
		}
	} 
}
