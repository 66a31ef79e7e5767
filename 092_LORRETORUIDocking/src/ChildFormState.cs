/*
 * Extends a saved window state with docking flags and with the owner's bounds captured at the same
 * moment, so the child's position can later be restored relative to its owner. All values are set
 * once in the constructor and exposed read-only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	[Serializable]
	public class ChildFormState : FormState 
	{
		private bool isDocked;
		private bool isDockedInside;
		private bool isDockedTakingOwnerSize;

		/// <summary>
		/// The owner bounds at capture time, which the recorded child bounds relate to.
		/// </summary>
		private Rectangle ownerBounds;

		public ChildFormState(Rectangle aBounds, FormWindowState aState, double anAspectRatio, bool anIsDocked, bool anIsDockedInside, bool anIsDockedTakingOwnerSize, Rectangle anOwnerBounds) : base(aBounds, aState, anAspectRatio)
		{
			isDocked = anIsDocked;
			isDockedInside = anIsDockedInside;
			isDockedTakingOwnerSize = anIsDockedTakingOwnerSize;

			ownerBounds = anOwnerBounds;
		}

		public bool IsDocked
		{
			get 
			{
				return isDocked;
			}
		}
	
		public bool IsDockedInside
		{
			get 
			{
				return isDockedInside;
			}
		}
	
		public bool IsDockedTakingOwnerSize
		{
			get 
			{
				return isDockedTakingOwnerSize;
			}
		}

		public Rectangle OwnerBounds
		{
			get 
			{
				return ownerBounds;
			}
		}
	}
}
