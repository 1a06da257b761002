using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Customized version of the DataGrid
	/// that selects the whole row when a cell is tapped
	/// and ignores header clicks when sorting is not allowed.
	/// </summary>
	public class NSGrid : DataGrid
	{
		/// <summary>
		/// Up and Down are swallowed on key-up only, so the grid keeps its selection when the
		/// arrows are used to move between other controls.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// avoid the Up/Down keys changing the current selection
			// in the grid and thereby forcing itself to get focus.
			if (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)
			{
				base.OnKeyUp(e); // pass only allowed
			}
		}

		/// <summary>
		/// A tap on any cell selects the whole row and skips the base handler, so the grid never
		/// enters cell editing from a tap.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			DataGrid.HitTestInfo hti = this.HitTest(e.X, e.Y);
			// Select row even if user tapped the selected row to start editing it
			if (hti.Type == DataGrid.HitTestType.Cell)
			{
				this.Select(hti.Row);
				return;
			}
			
			base.OnMouseUp(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			DataGrid.HitTestInfo hti = this.HitTest(e.X, e.Y);
			// Header clicks are dropped before the base class sees them, so no sort starts while
			// AllowSorting is false.
			if (hti.Type == DataGrid.HitTestType.ColumnHeader && ! base.AllowSorting)
			{
				return;
			}
			base.OnMouseDown(e);
		}
	}
}
