/*
 * Event data for a grid row selection. It holds how many rows are selected and, optionally, the
 * index, code and selected state of one row, all fixed at construction.
 */
using System;

namespace Torrimex.Navsuite.Common.UI
{
	public class GridRowSelectedEventArgs : EventArgs
	{
		#region Private Fields
		
		private int _numRowsSelected;
		private int _selectedRowIndex = -1;
		private string _selectedRowCode = String.Empty;
		private bool _selected;

		#endregion

		#region Public Fields

		public int NumRowsSelected
		{
			get
			{
				return _numRowsSelected;
			}
		}
		
		public int SelectedRowIndex
		{
			get
			{
				return _selectedRowIndex;
			}
		}
		
		public string SelectedRowCode
		{
			get
			{
				return _selectedRowCode;
			}
		}
		
		public bool Selected
		{
			get
			{
				return _selected;
			}
		}

		#endregion
		
		#region Constructors

		/// <summary>
		/// With only a count given, SelectedRowIndex stays -1, SelectedRowCode stays empty and
		/// Selected stays false.
		/// </summary>
		public GridRowSelectedEventArgs(int numRowsSelected)
		{
			_numRowsSelected = numRowsSelected;
		}
		
		public GridRowSelectedEventArgs(int numRowsSelected, int selectedRowIndex, string selectedRowCode, bool selected)
		{
			_numRowsSelected = numRowsSelected;
			_selectedRowIndex = selectedRowIndex;
			_selectedRowCode = selectedRowCode;
			_selected = selected;
		}

		#endregion
	}
}
