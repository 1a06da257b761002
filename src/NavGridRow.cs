/*
 * Holds the per-row state of a grid as plain get/set properties: the row's cells, a code string,
 * selectable, selected and header flags, and background and foreground colours. No property checks
 * or reacts to the value it is given.
 */
using System.Drawing;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// One row of a grid.
	/// </summary>
	public class NavGridRow
	{
		/// <summary>
		/// Stays null until a caller assigns Cells, because the empty constructor creates no array.
		/// </summary>
		private NavGridCell[] _Cells;
		private string _Code = string.Empty;
		/// <summary>
		/// A new row starts out selectable and not selected, with an empty code.
		/// </summary>
		private bool _Selectable = true;
		private bool _Selected;
		private bool _Header;
		private Color _BackgroundColour;
		private Color _ForeColour;

		public NavGridCell[] Cells
		{
			get{ return _Cells; }
			set{ _Cells = value; }
		}

		public string Code
		{
			get{ return _Code; }
			set{ _Code = value; }
		}

		public bool Selectable
		{
			get{ return _Selectable; }
			set{ _Selectable = value; }
		}

		public bool Selected
		{
			get{ return _Selected; }
			set{ _Selected = value; }
		}

		public bool Header
		{
			get{ return _Header; }
			set{ _Header = value; }
		}

		public Color Background
		{
			get{ return _BackgroundColour; }
			set{ _BackgroundColour = value; }
		}

		public Color ForeColour
		{
			get{ return _ForeColour; }
			set{ _ForeColour = value; }
		}

		public NavGridRow()
		{}
	}
}
