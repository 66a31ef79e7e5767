/*
 * Finds a slot for a new child in a grid laid over the owner. The owner is divided into equal
 * cells separated by a fixed offset. Cells are tried from the bottom-right corner backwards, and
 * the first one that intersects no existing child bounds is returned. When every cell is taken, a
 * cell-sized rectangle centered on the owner is returned, so children may then overlap.
 */
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace LORRETOR.UI.Docking
{
	public class GridArrangingRule : IArrangingRule 
	{
		private int numberOfRows;
		private int numberOfColumns;
		private int offset;

		/// <summary>
		/// Constructor
		/// </summary>
		public GridArrangingRule(int aNumberOfRows, int aNumberOfColumns, int anOffset)
		{
			numberOfRows = aNumberOfRows;
			numberOfColumns = aNumberOfColumns;
			offset = anOffset;
		}

		public Rectangle GetBounds(Rectangle aCurrentOwnerBounds, Rectangle aCurrentChildBounds, ArrayList aCurrentChildBoundsList, FormWindowState aCurrentOwnerState)
		{
			Size ownerSize = aCurrentOwnerBounds.Size;
			Size candidateSize = GetCandidateSize(ownerSize);

			Point candidateLocation = new Point(0, 0);

			for (int row = numberOfRows - 1; row >= 0; row--)
			{
				// Row r starts after r cells and r + 1 gaps, so the top gap is included. With cell
				// height 250 and offset 10, row 1 starts at owner Y + 270.
				candidateLocation.Y = aCurrentOwnerBounds.Y + row * candidateSize.Height + (row + 1) * offset;

				for (int column = numberOfColumns - 1; column >= 0; column--)
				{
					candidateLocation.X = aCurrentOwnerBounds.X + column * candidateSize.Width + (column + 1) * offset;

					Rectangle candidateBounds = new Rectangle(candidateLocation, candidateSize);

					if (CheckCandidateBounds(candidateBounds, aCurrentChildBoundsList)) 
					{
						return candidateBounds;
					}			
				}
			}
			
			return GetCenteredRectangle(aCurrentOwnerBounds, candidateSize);
		}
		
		private Rectangle GetCenteredRectangle(Rectangle anOwnerBounds, Size aCandidateSize)
		{
			Point location = new Point(0, 0);
			location.X = anOwnerBounds.X + (anOwnerBounds.Width - aCandidateSize.Width) / 2;
			location.Y = anOwnerBounds.Y + (anOwnerBounds.Height - aCandidateSize.Height) / 2;

			return new Rectangle(location, aCandidateSize);
		}

		private Size GetCandidateSize(Size anOwnerSize)
		{
			Size size = new Size();
			
			// The space left after columns + 1 gaps is split evenly with integer division. For
			// example, owner width 1000, 3 columns and offset 10 give (1000 - 40) / 3 = 320.
			size.Width = (anOwnerSize.Width - (numberOfColumns + 1) * offset) / numberOfColumns;
			size.Height = (anOwnerSize.Height - (numberOfRows + 1) * offset) / numberOfRows;

			return size;
		}
		
		private bool CheckCandidateBounds(Rectangle aCandidateBounds, ArrayList aChildBoundsList)
		{
			// Without a list there is nothing to collide with, so the first cell tried, the
			// bottom-right one, is accepted.
			if (aChildBoundsList == null) 
			{
				return true;
			}

			int numberOfChilds = aChildBoundsList.Count;

			for (int i = 0; i < numberOfChilds; i++) 
			{
				// Entries are unboxed as Rectangle, so the list must hold only Rectangle values or
				// the cast throws.
				Rectangle childBounds = (Rectangle) aChildBoundsList[i];

				if (aCandidateBounds.IntersectsWith(childBounds)) 
				{
					return false;
				}
			}

			return true;
		}
	}
}
