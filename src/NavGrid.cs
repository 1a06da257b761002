using System;			// Required for EventArgs and EventHandler
using System.Drawing;	// Required for Point, Font, Brushes
using System.Windows.Forms; // Required for mouse, key and paint events
using System.Collections;   // Required for ArrayList
using System.Runtime.CompilerServices;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.ImageLoader;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A Grid that allows the user to 'navigate' with the navigation pad, and make a 'selection'.
	/// </summary>
	public class NavGrid : UserControl, IFocusable
	{
        const string TRUNCATION_STRING = "...";
        const int MAX_TEXTLINES_IN_CELL = 2;

        #region Events
        /// <summary>
		/// Event raised whenever a row is selected or deselected
		/// </summary>
		public event GridRowClickedEventHandler RowSelected
		{
			// Subscriptions are serialised by locking the grid instance, so handlers may be added
			// from other threads.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _rowSelected += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _rowSelected -= value; }
		}
        private GridRowClickedEventHandler _rowSelected;
		#endregion

		#region Declarations

        private const int _ArtificialWidth = 90;

		System.ComponentModel.Container components = null;

		System.Collections.ArrayList _rows;					// list of all rows in the NavGrid
	
		System.Collections.ArrayList _selectedRowCodes = new ArrayList();	// list of ids of the selected rows

		private int[] _cellWidths;							// width of each column in the grid
		private	int[] _cellLefts;							// starting x-coord of each column in the grid
		private float[]	_columnProportions;					// any columns that do not autofill the whole grid take up certain proportions of the grid

		private CellAlign[] _cellAlignments;

		private	bool _populating;							// whether we are currently in the process of adding rows

		private int _numColumns;							// the number of columns

		private int __focusIndex = -1;
        private int _focusIndex
        {
            set { __focusIndex = value; }
            get { return __focusIndex; }
        }

        private int _currentSelectedRowIndex = -1;
        private int _currentTopRowIndex = -1;
			
		private bool _allowLeftExit;						// whether a left press will cause focus to move elsewhere on the form
		private bool _allowRightExit = true;				// whether a right press will cause focus to move elsewhere on the form

		private bool _showFocus;							// whether we are showing focus on the grid

		private int _rowHeight = 45;						// the height of each row (including the header) in the grid

		// Default Colour Scheme
		private Color _cellBackColor = Color.White,			
			_cellForeColor = Color.Black,
			_cellBackColorNonSelectable = Color.DarkGray,
			_cellForeColorNonSelectable = Color.Black,
			_cellBackColorHeader = Color.DarkBlue,
			_cellForeColorHeader = Color.White;

		private Font _font = new Font("Arial", 10);
		private Font _overrideCellFont = null;
		private ContentAlignment _cellTextAlign = ContentAlignment.MiddleLeft;

		private bool _autoFillColumns = true;							// Should the columns be sized to fill the entire width? - if not, you need to supply a proportions list if you have more than 1 column

		private bool _multiSelect;										// Is more than one row at a time selectable?

		private bool _truncateText = true;								// Should the grid perform its own crude text truncation?

		private bool _hasHeader;										// Is the first row a header-row?

		protected Theme _currentTheme;									// the theme the grid takes its colours and font from
		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// Standard Constructor
		/// </summary>
		public NavGrid()
		{
			InitializeComponent();	
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

			// Invoke this with default arguments
            this.Initialise(1, 60);
		}
		#region Dispose
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// NavGrid
			// 
			this.Name = "NavGrid";
			this.Size = new System.Drawing.Size(640, 560);
		}
		#endregion

        

		#endregion

		#region Properties

		/// <summary>
		/// All rows of the grid (including the header row)
		/// </summary>
		public ArrayList Rows
		{
			get
			{
				if (_rows == null)
				{
					_rows = new ArrayList();
				}
				return _rows;
			}
		}

		/// <summary>
		/// The number of non-header rows, or -1 if no rows have been added
		/// </summary>
		public int RowCount
		{
			get
			{
				if (_rows == null)
				{
					return -1;
				}

				if (_hasHeader)
				{
					return _rows.Count - 1;
				}

				return _rows.Count;
			}
		}

		public int CurrentSelectedRowIndex
		{
			get { return _currentSelectedRowIndex; }
			set { _currentSelectedRowIndex = value; }
		}

		public int CurrentTopRowIndex
		{
			get { return _currentTopRowIndex; }
			set { _currentTopRowIndex = value; }
		}

		public bool AllowLeftExit
		{
			set { _allowLeftExit = value; }
		}

		public bool AllowRightExit
		{
			set { _allowRightExit = value; }
		}

		public int RowHeight
		{
			get { return _rowHeight; }
			set
			{
				// This checks the current height rather than the new value, so any value,
				// including 0 or a negative one, is accepted. A height of 0 later causes division
				// by zero in the scroll and click code.
				if (_rowHeight > 0)
				{
					_rowHeight = value;
					ResizeCells();
				}
			}
		}

		public Color CellBackColor
		{
			set { _cellBackColor = value; }
		}

		public Color CellForeColor
		{
			set { _cellForeColor = value; }
		}

		public Color CellBackColorNonSelectable
		{
			set { _cellBackColorNonSelectable = value; }
		}

		public Color CellForeColorNonSelectable
		{
			set { _cellForeColorNonSelectable = value; }
		}

		public Color CellBackColorHeader
		{
			set { _cellBackColorHeader = value; }
		}

		public Color CellForeColorHeader
		{
			set { _cellForeColorHeader = value; }
		}

		public Font CellFont
		{
			set { _font = value; }
		}

		public Font OverrideCellFont
		{
			set { _overrideCellFont = value; }
		}

		public ContentAlignment CellTextAlign
		{
			set { _cellTextAlign = value; }
		}

		public bool AutoFillColumns
		{
			get { return _autoFillColumns; }
			set { _autoFillColumns = value; }
		}

		public bool MultiSelect
		{
			get { return _multiSelect; }
			set { _multiSelect = value; }
		}

		public bool DisableSelect
		{
			set { }
		}

		public bool TruncateText
		{
			get { return _truncateText; }
			set { _truncateText = value; }
		}

		public bool HasHeader
		{
			get { return _hasHeader; }
		}

		/// <summary>
		/// The theme of the grid - setting it refreshes the colours and font
		/// </summary>
		public Theme CurrentTheme
		{
			get { return _currentTheme; }
			set
			{
				_currentTheme = value;
				if (_currentTheme != null)
				{
					RefreshTheme();
				}
			}
		}

		#endregion

		#region Public Methods

		#region Modifying Grid Rows

		/// <summary>
		/// Adds a new row to the bottom of the grid
		/// To use more than one column, make sure that Initialise() has been called with the correct number of columns
		/// </summary>
		/// <param name="code">Code of the new row</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
		public void AddRow(
			string code,
			string[] rowText )
		{
			this.AddRow(code, rowText, true);
		}

		/// <summary>
		/// This lets the grid know that you are going to add some rows to it
		/// It stops the grid from calculating scroll positions as rows are inserted
		/// Remember to call EndAdd() once you have finished for normal grid scroll behaviour
		/// </summary>
		public void BeginAdd()
		{
			_populating = true;
		}

		/// <summary>
		/// This lets the grid know that you have finished adding the rows
		/// </summary>
		/// <param name="scrollToRowIndex">The row index to scroll to</param>
		public void EndAdd(int scrollToRowIndex)
		{  
			_populating = false;
			// -1 scrolls so that the last row is the last visible one; any other value is taken as
			// the row to scroll to.
			if (scrollToRowIndex == -1)
			{
				this.ScrollToBottom();
			}
			else
			{
				this.ScrollToRowIndex(scrollToRowIndex);
			}
		}

		/// <summary>
		/// Adds a new row to the bottom of the grid
		/// To use more than one column, make sure that Initialise() has been called with the correct number of columns
		/// </summary>
		/// <param name="code">Code of the new row</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
		public void AddRow(
			string code, 
			string[] rowText,
			bool selectable)
		{
			AddRowAt(code, rowText, selectable, -1, false, _cellBackColor, _cellForeColor);
			this.ScrollToBottom();
		}

        public void AddRow(
            string code,
            string[] rowText,
            bool selectable, System.Drawing.Color backgroundColour, System.Drawing.Color foregroundColour)
        {
            // Color.Empty means the grid's default colour is used for that side.
            Color foreColour = (foregroundColour == Color.Empty) ? _cellForeColor : foregroundColour;
            Color backColour = (backgroundColour == Color.Empty) ? _cellBackColor : backgroundColour;
            AddRowAt(code, rowText, selectable, -1, false, backColour, foreColour);
            this.ScrollToBottom();
        }

		/// <summary>
		/// Add a header row to the grid
		/// This differs slightly because you cannot select the row, and you can only use one
		/// </summary>
		/// <param name="code">The code of the grid row (for identification)</param>
		/// <param name="rowText">The text of the cells in the header row</param>
		public void AddHeaderRow(string code, string[] rowText)
		{
			// The flag is set before the row is added, so RowCount and the scroll helpers treat
			// row 0 as the header. The header is inserted as row 0, above any rows already added.
			_hasHeader = true;
			AddRowAt(code, rowText, false, -1, true, _cellBackColorHeader, _cellForeColorHeader);
		}

		/// <summary>
		/// Sets the header row text
		/// </summary>
		/// <param name="rowText">The header row text</param>
		public void SetHeaderRow(string[] rowText)
		{
			if (_hasHeader)
			{
				EditRow(0, rowText);
			}
			else
			{
				AddHeaderRow(Guid.NewGuid().ToString(), rowText);
			}
		}

		/// <summary>
		/// Adds a row at the specified row index
		/// </summary>
		/// <param name="code">Code of the new row</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
		/// <param name="rowIndex">Row Index to insert row at - pass in -1 to insert at end</param>
		public void AddRowAt(
			string code,
			string[] rowText,
			bool selectable,
            int rowIndex, bool headerRow, Color backgroundColor, Color foregroundColor)
		{
			if (_rows == null)
			{
				_rows = new ArrayList();
			}
			else
			{
				// The index counts data rows, so the largest one, RowCount, inserts at the end.
				if (rowIndex > RowCount)
				{
					throw new ArgumentOutOfRangeException("rowIndex", "Is beyond current number of rows in NavGrid.AddRowAt()");
				}
			}

			// Codes identify rows, so a row whose code is already present is ignored without
			// notice.
			foreach (NavGridRow row in _rows)
			{
				if (row.Code == code)
				{
					// duplicate code - the row is not added
					return;
				}
			}

			NavGridRow rowToAdd = new NavGridRow();

            rowToAdd.Code = code;
            rowToAdd.Background = backgroundColor;
            rowToAdd.ForeColour = foregroundColor;
			// Each row gets exactly one cell per column at the moment it is added. Extra text
			// values are ignored, and missing ones leave the cell with its default text.
			rowToAdd.Cells = new NavGridCell[_numColumns];
			rowToAdd.Selectable = selectable;

            for (int j = 0; j < _numColumns; j++)
            {                
                rowToAdd.Cells[j] = new NavGridCell();

                if (rowText != null && rowText.Length > j)
                {
                    rowToAdd.Cells[j].Text = rowText[j];
                }

                // Cell widths are copied from the current column layout. Later layout changes
                // reach existing rows only through ResizeCells.
                rowToAdd.Cells[j].Width = _cellWidths[j];
                rowToAdd.Cells[j].CellAlignment = _cellAlignments[j];
            }

			if (headerRow)
			{
				_rows.Insert(0, rowToAdd);
			}
			else if (rowIndex < 0)
			{
				_rows.Add(rowToAdd);
			}
			else
			{
				// The index counts from the first row after the header, so index 0 inserts just
				// below the header, or as the first row when there is none.
				int realRowIndex = rowIndex + FirstNonHeaderRowIndex();	// for stuff like the header row
				_rows.Insert(realRowIndex, rowToAdd);
			}

			this.Invalidate();
		}

		/// <summary>
		/// Adds a row at the specified row index
		/// </summary>
		/// <param name="code">Code of the new row</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
		/// <param name="rowIndex">Row Index to insert row at - pass in -1 to insert at end</param>
		public void AddRowAt(
			string code,
			string[] rowText,
			int rowIndex)
		{
			this.AddRowAt(code, rowText, true, rowIndex);
		}

		/// <summary>
		/// Adds a row at the specified row index
		/// </summary>
		/// <param name="code">Code of the new row</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
		/// <param name="rowIndex">Row Index to insert row at - pass in -1 to insert at end</param>
		public void AddRowAt(
			string code,
			string[] rowText,
			bool selectable,
			int rowIndex)
		{
			this.AddRowAt(code, rowText, selectable, rowIndex, false, _cellBackColor, _cellForeColor);
		}

		
		/// <summary>
		/// Returns the code for an existing row
		/// </summary>
		/// <param name="index">The index of the row to retrieve the code from</param>		
		/// <returns>Code of the row</returns>
		public string GetRowCode(int index)
		{
			if (index >= 0 && index < _rows.Count)
			{
				return ((NavGridRow)_rows[index]).Code;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// If a row with the specified code exist, it replaces the row, otherwise adds a new row at end of existing rows
		/// </summary>
		/// <param name="code">Code of the new row</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
		public void UpdateRow(
            string code,
            string[] rowText)
        {
            bool found = false;

            // The synchronised wrapper locks each call only; the enumeration as a whole is not
            // locked. Every row with a matching code is updated.
            System.Collections.ArrayList rowsSync = System.Collections.ArrayList.Synchronized(Rows);

            foreach (NavGridRow row in rowsSync)
            {
                if (row.Code.Equals(code))
                {
                    for (int j = 0; j < _numColumns; j++)
                    {
                        if (rowText != null && rowText.Length > j)
                        {
                            row.Cells[j].Text = rowText[j];
                        }
                    }

                    found = true;
                }
            }

            if (!found)
            {
                AddRow(code, rowText);
            }

            this.Invalidate();
        }

        #region UpdateRow(rowIndex, rowText)
        /// <summary>
		/// retrieves the row at the specified index and replaces its cell text with that specified by rowText
		/// </summary>
		/// <param name="rowIndex">Index of the row to update</param>
		/// <param name="rowText">Text for each cell in row - needs one for each column</param>
        public void UpdateRow(
            int rowIndex,
            string[] rowText)
        {
            System.Collections.ArrayList rowsSync = System.Collections.ArrayList.Synchronized(_rows);

            if ((rowIndex >= 0) && (rowIndex < rowsSync.Count))
            {
                for (int j = 0; j < _numColumns; j++)
                {
                    if (rowText != null && rowText.Length > j)
                    {
                        ((NavGridRow)rowsSync[rowIndex]).Cells[j].Text = rowText[j];
                    }
                }

                this.Invalidate();
            }
        }
        #endregion // UpdateRow(rowIndex, rowText)
        
        /// <summary>
		/// Deletes the row that matches the specified code - removes all content associated with that row
		/// </summary>
		/// <param name="code">Code of row to delete</param>
		public void DeleteRow(string code)
		{
			System.Collections.ArrayList rowsSync = System.Collections.ArrayList.Synchronized(Rows);

			for (int j = 0; j < rowsSync.Count; j++)
			{
				if (((NavGridRow)rowsSync[j]).Code.Equals(code))
				{
					this.DeleteRow(j);
					return;
				}
			}
		}
        #region SetCellText(code, colnumber, rowtext)
        /// <summary>
        /// Sets the Cell text of a Column based on the row identifier code.
        /// </summary>
        /// <param name="code">Grid row code.</param>
        /// <param name="columnIndex">Grid column index to set.</param>
        /// <param name="newText">New text for cell.</param>
        public void SetCellText(string code, int columnIndex, string newText)
        {
            System.Collections.ArrayList rowsSync = System.Collections.ArrayList.Synchronized(Rows);

            // look through all rows, and check the code
            foreach (NavGridRow row in rowsSync)
            {
                if (row.Code.Equals(code))
                {
                    row.Cells[columnIndex].Text = newText;
                    break;
                }
            }

            this.Invalidate();
        }
        #endregion

        #region SetCellText(rowIndex, colnumber, rowtext)
        /// <summary>
        /// Sets the Cell text of a Column based on the row identifier rowIndex.
        /// </summary>
        /// <param name="rowIndex">Grid row index.</param>
        /// <param name="columnIndex">Grid column index to set.</param>
        /// <param name="newText">New text for cell.</param>

        public void SetCellText(int rowIndex, int columnIndex, string newText)
        {
            if (_rows == null)
            {
                return;
            }

            // make sure the rowIndex exists
            if ((rowIndex >= _rows.Count) ||
                (rowIndex < 0))
            {
                return;
            }

            // Get the row
            NavGridRow row = (NavGridRow)_rows[rowIndex];

            // update the cell text of the specified column
            row.Cells[columnIndex].Text = newText;

            this.Invalidate();
        }
        #endregion

        #region SetCellImage(rowIndex, colnumber, cell image)
        /// <summary>
        /// Sets the Cell image of a Column based on the row identifier rowIndex.
        /// </summary>
        /// <param name="rowIndex">Grid row index.</param>
        /// <param name="columnIndex">Grid column index to set.</param>
        /// <param name="imagePath">The image to set as the cell image.</param>

        public void SetCellImage(int rowIndex, int columnIndex, string imagePath, bool resourceFile)
        {
            if (_rows == null)
            {
                return;
            }

            // make sure the rowIndex exists
            if ((rowIndex >= _rows.Count) ||
                (rowIndex < 0))
            {
                return;
            }

            // Get the row
            NavGridRow row = (NavGridRow)_rows[rowIndex];

            // update the cell image of the specified column
            if (resourceFile)
            {
                row.Cells[columnIndex].CellImageLoaderKey = imagePath;
            }
            else
            {
                row.Cells[columnIndex].ImagePath = imagePath;
            }
        }

        /// <summary>
        /// Sets the Cell image of a Column based on the row identifier code.
        /// </summary>
        /// <param name="code">Grid row code.</param>
        /// <param name="columnIndex">Grid column index to set.</param>
        /// <param name="imagePath">The image to set as the cell image.</param>
        public void SetCellImage(string code, int columnIndex, string imagePath, bool resourceFile)
        {
            System.Collections.ArrayList rowsSync = System.Collections.ArrayList.Synchronized(Rows);

            // look through all rows, and check the code
            foreach (NavGridRow row in rowsSync)
            {
                if (row.Code.Equals(code))
                {
                    if (resourceFile)
                    {
                        row.Cells[columnIndex].CellImageLoaderKey = imagePath;
                    }
                    else
                    {
                        row.Cells[columnIndex].ImagePath = imagePath;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the Cell image of a Column based on the row identifier rowIndex.
        /// </summary>
        /// <param name="rowIndex">Grid row index.</param>
        /// <param name="columnIndex">Grid column index to set.</param>
        /// <param name="cellImage">Image to set as the cell image.</param>

        public void SetCellImage(int rowIndex, int columnIndex, System.Drawing.Image cellImage)
        {
            if (_rows == null)
            {
                return;
            }

            // make sure the rowIndex exists
            if ((rowIndex >= _rows.Count) ||
                (rowIndex < 0))
            {
                return;
            }

            // Get the row
            NavGridRow row = (NavGridRow)_rows[rowIndex];

            // update the cell image of the specified column
            row.Cells[columnIndex].CellImage = cellImage;
        }
        #endregion

        #region GetCellText(int rowindex, int colindex)
        /// <summary>
		/// retrieves the text of a grid column based on the row and column index number.
		/// </summary>
		/// <param name="rowIndex">Row index number as a row in a list/grid is selected</param>
		/// <param name="columnIndex">Column index number of the cell</param>
        public string GetCellText(int rowIndex, int columnIndex)
        {
            return (((NavGridRow)_rows[rowIndex]).Cells[columnIndex].Text);
        }
        #endregion

        
		/// <summary>
		/// Resizes the column widths
		/// </summary>
		/// <param name="columnProportions">The proportions of the widths of the new columns</param>
		public void ResizeColumns(
			float[] columnProportions)
		{
			// A shorter proportions array is rejected, and extra entries are ignored.
			if (columnProportions != null && columnProportions.Length < _numColumns)
			{
				throw new Exception("NavGrid columnProportions array needs to have a value for each column");
			}

			_cellWidths = new int[_numColumns];
			_cellLefts = new int[_numColumns];
			_columnProportions = new float[_numColumns];

			float size = 1F / _numColumns;

			// initialise the left and width arrays with default values
			for (int i = 0; i < _numColumns; i++)
			{
				if (columnProportions == null)
				{
					_columnProportions[i] = size;
				}
				else
				{
					_columnProportions[i] = columnProportions[i];
				}
			}

			CalculateCellWidthsAndLefts();
			ResizeCells();
		}

		/// <summary>
		/// Edits the currently selected row with the supplied new text
		/// </summary>
		/// <param name="newText">The new text for each cell in the row</param>
		public void EditCurrentRow(
			string[] newText)
		{
			if (_currentSelectedRowIndex != -1)
			{
				this.EditRow(_currentSelectedRowIndex, newText);
			}
		}

		/// <summary>
		/// Edits the specified row with the supplied new text
		/// </summary>
		/// <param name="rowIndex">The index of the row to edit</param>
		/// <param name="newText">The new text for each cell in the row</param>
		public void EditRow(
			int rowIndex,
			string[] newText)
		{
			if (_rows == null || rowIndex > _rows.Count - 1)
			{
				throw new ArgumentOutOfRangeException("rowIndex", "Is beyond current number of rows in NavGrid.DeleteRow()");
			}

			// Text is only applied when there is exactly one value per column; otherwise the call
			// does nothing. A null array throws here, before the null check below is reached.
			if (newText.Length != _numColumns)
			{
				return;
			}

			NavGridRow rowToEdit = (NavGridRow)_rows[rowIndex];

			for (int j = 0; j < _numColumns; j++)
			{
				if (newText != null && newText.Length > j)
				{
					rowToEdit.Cells[j].Text = newText[j];
				}
			}

			this.Invalidate();
		}

		/// <summary>
		/// Edits the specific row with the supplied new text - matches on row.Code == code
		/// </summary>
		/// <param name="code">The code of the row to edit</param>
		/// <param name="newText">The new text for each cell in the row</param>
		public void EditRow(string code, string[] newText)
		{
			if (_rows == null || _rows.Count <= 0)
			{
				return;
			}

			for (int i = 0; i < _rows.Count; i++)
			{
				NavGridRow row = (NavGridRow)_rows[i];
				if (row.Code == code)
				{
					EditRow(i, newText);
					return;
				}
			}
		}

		/// <summary>
		/// Will delete the whole row at the specified index - scrolling one row up if possible
		/// </summary>
		/// <param name="rowIndex">Row Index of the row to delete</param>
		public void DeleteRow(
			int rowIndex)
		{
			if (_rows == null || rowIndex > _rows.Count - 1)
			{
				throw new ArgumentOutOfRangeException("rowIndex", "Is beyond current number of rows in NavGrid.DeleteRow()");
			}

			// move one row up automatically, so as to not see a blank row when editing
			Scroll(ScrollDirection.Up, 1);	

			// the selection follows its row: a deleted row is no longer selected, and a selected
			// row below it moves up one place
			_selectedRowCodes.Remove(((NavGridRow)_rows[rowIndex]).Code);
			if (_currentSelectedRowIndex == rowIndex)
			{
				_currentSelectedRowIndex = -1;
			}
			else if (_currentSelectedRowIndex > rowIndex)
			{
				_currentSelectedRowIndex--;
			}

			_rows.RemoveAt(rowIndex);
			
			this.Invalidate();
		}

		/// <summary>
		/// Deletes the currently selected row.
		/// </summary>
		public void DeleteCurrentSelectedRow()
		{
			if (_currentSelectedRowIndex != -1)
			{	
				this.DeleteRow(_currentSelectedRowIndex);
				_selectedRowCodes.Clear();
				_currentSelectedRowIndex = -1;
			}
		}

		/// <summary>
		/// Will delete all available rows within the grid.
		/// </summary>
		public void DeleteAllRows()
		{
			if (_rows == null)
			{
				return;
			}

			// The header row, if any, is kept; only rows after it are removed.
			int firstRowToDelete = this.FirstNonHeaderRowIndex();

			_rows.RemoveRange(firstRowToDelete, _rows.Count - firstRowToDelete);
			_currentSelectedRowIndex = -1;
			_currentTopRowIndex = -1;
			_selectedRowCodes.Clear();
			Invalidate();
		}

		/// <summary>
		/// Moves a grid row
		/// </summary>
		/// <param name="fromIndex">The index of the row to move</param>
		/// <param name="toIndex">The index to move the row to</param>
		public void MoveRow(int fromIndex, int toIndex)
		{
			if (_rows == null)
			{
				return;
			}

			if (fromIndex < 0 || fromIndex >= _rows.Count || toIndex < 0 || toIndex >= _rows.Count)
			{
				throw new ArgumentException("NavGrid.MoveRow() argument out of bounds");
			}

			// The header row cannot be moved, and no row can be moved into its slot.
			if (_hasHeader)
			{
				if (fromIndex == 0 || toIndex == 0)
				{
					return;
				}
			}

			NavGridRow rowToMove = (NavGridRow)_rows[fromIndex];

			// deal with the currently selected row having changed
			if (_currentSelectedRowIndex == fromIndex)
			{
				_currentSelectedRowIndex = toIndex;
			}
			else if (fromIndex < toIndex)
			{
				// The selected row itself goes to its new position above. Rows between the two
				// positions shift one place against the move, so a selected index among them
				// moves with them.
				for (int i = fromIndex + 1; i <= toIndex; i++)
				{
					if (_currentSelectedRowIndex == i)
					{
						_currentSelectedRowIndex--;
					}
				}
			}
			else if (fromIndex > toIndex)
			{
				for (int i = toIndex; i < fromIndex; i++)
				{
					if (_currentSelectedRowIndex == i)
					{
						_currentSelectedRowIndex++;
						break;
					}
				}
			}
			else
			{
				// if we are here, we don't need to do anything
				return;
			}

			_rows.RemoveAt(fromIndex);
			_rows.Insert(toIndex, rowToMove);

			this.Invalidate();
		}

		/// <summary>
		/// Moves the currently selected row to the supplied row index
		/// </summary>
		/// <param name="toIndex">The index to move the currently selected row to</param>
		public void MoveSelectedRowTo(int toIndex)
		{
			if (_currentSelectedRowIndex == -1)
			{
				return;
			}

			this.MoveRow(_currentSelectedRowIndex, toIndex);

			this.ScrollRowIntoView(toIndex);
		}

		/// <summary>
		/// Moves the currently selected row to by the supplied number of rows. If
		/// the new position is not available, no movement will occur.
		/// </summary>
		/// <param name="numRows">The number of rows to move the currently selected row by</param>
		public void MoveSelectedRowBy(int numRows)
		{
			if (numRows == 0)
			{
				return;
			}

			int toIndex = _currentSelectedRowIndex + numRows;

			// The selected row cannot be moved onto the header or past either end of the list.
			if (toIndex < 0 || _hasHeader && toIndex < 1 || toIndex >= _rows.Count)
			{
				return;
			}

			this.MoveSelectedRowTo(toIndex);
		}
		#endregion

		#region Initialising and resetting the grid
		/// <summary>
		/// Will truncate the text to fit into the column width specified.  It will
		/// add the text "..." to the rightmost edge of the column to indicate there 
		/// is more text available, but has been truncated in the column
		/// </summary>
		/// <param name="columnWidth">The width of the column the text will appear in for this particular row</param>
		/// <param name="actualText">The actual text for the row</param>
		/// <returns>The constructed text after it has been truncated for display purposes</returns>
		private string GetCellDisplayText(int columnWidth, string actualText)
		{
			if (!_truncateText)
			{
				return actualText;
			}

			string truncatedString;			
			int availableSpaceInPixels = columnWidth;

			// measured in the font the cell is drawn with
			Font font = _overrideCellFont == null ? _font : _overrideCellFont;

			using (Graphics g = this.CreateGraphics())
			{
				SizeF textSize = g.MeasureString(actualText, font);

				float width = textSize.Width;

				// This compares a pixel width with a character count. Any width below 3 returns
				// just the ellipsis.
				if (columnWidth < TRUNCATION_STRING.Length)
				{
					return TRUNCATION_STRING;
				}

				if (width <= availableSpaceInPixels)
				{
					return actualText;
				}

				truncatedString = string.Empty;
				// Words are wrapped greedily on spaces. When a line would become too wide, the
				// line built so far is ended and the word starts the next line. A single word
				// wider than the cell stays on its own line uncut.
				string[] wordArray = actualText.Split(new char[] { ' ' });

				string line = string.Empty;
				foreach (string word in wordArray)
				{
					SizeF lineSize = g.MeasureString(line + word + " ", font);

					if (lineSize.Width > availableSpaceInPixels)
					{
						truncatedString += line + "\r\n";
						line = string.Empty;
					}

					line += word + " ";
				}

				truncatedString += line;

				// Empty entries are dropped, so a first word that does not fit on its own does not
				// produce a blank first line.
				string[] lineArray = truncatedString.Split(new string[] { "\r\n" },
					StringSplitOptions.RemoveEmptyEntries);

				// Only the first two lines are kept. The last kept line ends in "..."; if adding
				// it would overflow, three characters are removed first.
				if (lineArray.Length > MAX_TEXTLINES_IN_CELL)
				{
					truncatedString = string.Empty;

					// go through each line and add to the truncated string
					for (int i = 0; i < MAX_TEXTLINES_IN_CELL; i++)
					{
						if (i == MAX_TEXTLINES_IN_CELL - 1)
						{
							if (g.MeasureString(lineArray[i] + TRUNCATION_STRING, font).Width >
								availableSpaceInPixels)
							{
								// The three characters removed make room for the three in "...". A
								// line shorter than three characters would make Substring throw.
								lineArray[i] = lineArray[i].Substring(0, lineArray[i].Length - TRUNCATION_STRING.Length) + TRUNCATION_STRING;
							}
							else
							{
								lineArray[i] = lineArray[i] + TRUNCATION_STRING;
							}
						}
						truncatedString += lineArray[i] + "\r\n";
					}
				}

				return truncatedString;
			}
		}

		/// <summary>
		/// Resets the NavGrid to it's initial state with given parameters, with default left alignment
		/// </summary>
		/// <param name="numColumns">The number of columns</param>
		/// <param name="rowHeight">The height of each row (including header) in the grid</param>
		/// <param name="columnProportions">The proportion of the table width each column should take up - pass in null for equal widths</param>
		public void Initialise(int numColumns, int rowHeight, float[] columnProportions)
		{
			this.Initialise(numColumns, rowHeight, columnProportions, null);
		}

		/// <summary>
		/// Resets the NavGrid to it's initial state with given parameters
		/// </summary>
		/// <param name="numColumns">The number of columns</param>
		/// <param name="rowHeight">The height of each row (including header) in the grid</param>
		/// <param name="columnProportions">The proportion of the table width each column should take up (entries need to add up to 1) - pass in null for equal widths</param>
		/// <param name="cellAlignments">An array of the text alignments for each column (can pass in null)</param>
		public void Initialise(int numColumns, int rowHeight, float[] columnProportions, CellAlign[] cellAlignments)
		{
			if (columnProportions != null && columnProportions.Length < numColumns)
			{
				throw new Exception("NavGrid columnProportions array needs to have a value for each column");
			}

			if (cellAlignments != null && cellAlignments.Length < numColumns)
			{
				throw new Exception("NavGrid cellAlignments array needs to have a value for each column");
			}

			// The column count has to be set before any rows are added. Rows that already exist
			// keep their old cell count.
			_numColumns = numColumns;

			_cellWidths = new int[_numColumns];
			_cellLefts = new int[_numColumns];
			_columnProportions = new float[numColumns];

			if (cellAlignments != null)
			{
				_cellAlignments = cellAlignments;
			}
			else
			{
				_cellAlignments = new CellAlign[numColumns];
				for (int i = 0; i < numColumns; i++)
				{
					_cellAlignments[i] = CellAlign.Left;
				}
			}

			_rowHeight = rowHeight;

			// Null proportions give equal widths; with 3 columns, each gets one third.
			float size = 1F / numColumns;

			// initialise the left and width arrays with default values
			for (int i = 0; i < _numColumns; i++)
			{
				if (columnProportions == null)
				{
					_columnProportions[i] = size;
				}
				else
				{
					_columnProportions[i] = columnProportions[i];
				}
			}

			CalculateCellWidthsAndLefts();
		}

        /// <summary>
        /// The theme replaces the default colours and the cell font. The override font, when
        /// set, is used instead for measuring and drawing cell text.
        /// </summary>
        protected virtual void RefreshTheme()
        {
            // Retrieve new colours
			this._cellBackColorNonSelectable = _currentTheme.GetColor("GridRowBackColorNonSelectable");
			this._cellForeColorNonSelectable = _currentTheme.GetColor("GridRowForeColorNonSelectable");
            this._cellForeColorHeader = _currentTheme.GetColor("GridTitleForeColor");
            this._cellBackColorHeader = _currentTheme.GetColor("GridTitleBackColor");
            this._cellForeColor = _currentTheme.GetColor("GridRowForeColorUnSelected");
            this._cellBackColor = _currentTheme.GetColor("GridRowBackColorUnSelected");
            this._font = _currentTheme.GetFont("DialogFieldValueFont");
        }

		/// <summary>
		/// We'd better have a SetRowHeight while we are at it
		/// </summary>
		/// <param name="rowHeight">New row height</param>
		public void SetRowHeight(int rowHeight)
		{
			_rowHeight = rowHeight;
		}

		/// <summary>
		/// Resets the NavGrid to it's initial state with given parameters, with default left alignment
		/// </summary>
		/// <param name="numColumns">The number of columns</param>
		/// <param name="rowHeight">The height of each row (including header) in the grid</param>
		public void Initialise(int numColumns, int rowHeight)
		{
			this.Initialise(numColumns, rowHeight, null, null);
		}

		#endregion

		#region Scrolling and Row Visibility

		/// <summary>
		/// Returns a string array of the codes of all the selected rows
		/// </summary>
		/// <returns>String Array of Selected Rows</returns>
		public string[] SelectedRowCodes()
		{
			return (string[])_selectedRowCodes.ToArray(typeof(string));
		}

		/// <summary>
		/// Calculates left positions and widths of individual columns of the grid
		/// </summary>
		private void CalculateCellWidthsAndLefts()
		{
			float cumulativeProportion = 0;

			for (int i = 0; i < _numColumns; i++)
			{
				if (_autoFillColumns && i == _numColumns - 1)
				{
					// When auto-fill is on, the last column takes whatever width is left over, so
					// any rounding loss and proportions that do not add up to 1 are absorbed
					// there. With a width of 640 and proportions 0.3 and 0.3, the widths are 192
					// and 448.
					_cellWidths[i] = (int)(this.Width * (1 - cumulativeProportion));
				}
				else
				{
					_cellWidths[i] = (int)(_columnProportions[i] * this.Width);
				}

				// Left positions come from the running total of proportions, not from the sum of
				// the truncated widths, so each left is at most one pixel away from the previous
				// right edge.
				_cellLefts[i] = (int)(cumulativeProportion * this.Width);

				cumulativeProportion += _columnProportions[i];
			}
		}

		/// <summary>
		/// Iterates through all the rows and resizes them according to the calculated columngrid widths and lefts
		/// </summary>
		private void ResizeCells()
		{
			if (_rows == null)
			{
				return;
			}

			for (int i = 0; i < _rows.Count; i++)
			{
				NavGridRow currentRow = (NavGridRow)_rows[i];

				for (int j = 0; j < currentRow.Cells.Length; j++)
				{
					currentRow.Cells[j].Width = _cellWidths[j];
				}
			}

			this.Invalidate();
		}

		/// <summary>
		/// Resets the row height to the specified value
		/// </summary>
		/// <param name="newRowHeight">The new row height (including header) - to use with Scroll</param>
		public void ResetRowHeight(int newRowHeight)
		{
			if (_rows == null)
			{
				return;
			}

			_rowHeight = newRowHeight;

			this.Invalidate();
		}

		/// <summary>
		/// Scrolls the grid by the specified number of items in the specified direction
		/// </summary>
		/// <param name="direction">The ScrollDirection (Up or Down)</param>
		/// <param name="numItems">The number of rows to scroll</param>
		public void Scroll(ScrollDirection direction, int numItems)
		{
			if (_rows == null)
			{
				return;
			}

			if (direction == ScrollDirection.Down)
			{
				_currentTopRowIndex += numItems;

				// The bottom clamp stops where the last row is the last visible one, one further
				// with a header, which takes a visible slot. For example, 20 rows with 9 visible
				// stop at a top index of 11, or 12 with a header.
				if (_currentTopRowIndex >= _rows.Count - (this.Height / _rowHeight))
				{
					_currentTopRowIndex = _rows.Count - (this.Height / _rowHeight) + FirstNonHeaderRowIndex();
				}
			}
			else if (direction == ScrollDirection.Up)
			{
				_currentTopRowIndex -= numItems;

				int rowIndex = FirstNonHeaderRowIndex();

				if (_currentTopRowIndex < rowIndex)
				{
					_currentTopRowIndex = rowIndex;
				}
			}

			AdjustFocusRow();
			this.Invalidate();
		}

		/// <summary>
		/// Scrolls by one page in the appropriate direction in a sensible way
		/// </summary>
		/// <param name="direction">Direction to Scroll</param>
		public void ScrollPage(ScrollDirection direction)
		{
			switch (direction)
			{
				case ScrollDirection.Left:
				case ScrollDirection.Right:
					break;
				case ScrollDirection.Up:
				case ScrollDirection.Down:
					this.Scroll(direction, this.Height / _rowHeight);
					break;
			}
		}

		/// <summary>
		/// Scrolls to the top of the grid row list
		/// </summary>
		public void ScrollToTop()
		{
			_currentTopRowIndex = FirstNonHeaderRowIndex();

			AdjustFocusRow();
			this.Invalidate();
		}

		/// <summary>
		/// Scrolls to the bottom of the grid row list (so the last row is the last visible row)
		/// </summary>
		public void ScrollToBottom()
		{
			// While rows are being added between BeginAdd and EndAdd, scrolling is deferred so it
			// is not recalculated for each row.
			if (_populating)
			{
				return;
			}

			// The last row is placed as the last visible row. With 20 rows and 9 that fit, the top
			// index is 11, or 12 with a header, because the header takes one visible slot.
			_currentTopRowIndex = Rows.Count - (this.Height / _rowHeight);

			int firstRowIndex = 0;

			if (this._hasHeader) 
			{
				firstRowIndex = 1;
				_currentTopRowIndex++;
			}

			if (_currentTopRowIndex < firstRowIndex)
			{
				_currentTopRowIndex = firstRowIndex;
			}

			AdjustFocusRow();
			this.Invalidate();
		}

		/// <summary>
		/// Scrolls the grid to the row at index rowIndex
		/// </summary>
		/// <param name="rowIndex">The row index to scroll to</param>
		public void ScrollToRowIndex(int rowIndex)
		{
			if (_rows == null || rowIndex < 0 || rowIndex > _rows.Count - 1)
			{
				return;
			}

			// Near the end of the list, the top index is pinned so the view does not scroll past
			// the last row; as in ScrollToBottom, a header takes one visible slot.
			if (rowIndex > _rows.Count - this.Height / _rowHeight + FirstNonHeaderRowIndex())
				_currentTopRowIndex = _rows.Count - this.Height / _rowHeight + FirstNonHeaderRowIndex();
			else
				_currentTopRowIndex = rowIndex;

			AdjustFocusRow();
			this.Invalidate();
		}

		/// <summary>
		/// Makes sure that the specified row index is visible onscreen
		/// </summary>
		/// <param name="rowIndex">The index of the row to bring into view</param>
		private void ScrollRowIntoView(int rowIndex)
		{
			if (_rows == null || rowIndex < 0 || rowIndex > _rows.Count - 1)
			{
				return;
			}

			// The header occupies one row of the height, so one fewer data row is visible when it
			// is present.
			int numVisibleRows = this.Height / _rowHeight;

			if (_hasHeader)
			{
				numVisibleRows--;
			}

			if (rowIndex < _currentTopRowIndex)
			{
				_currentTopRowIndex = rowIndex;
			}
			else if (rowIndex >= _currentTopRowIndex + numVisibleRows)
			{
				// Scrolling down puts the target row at the bottom of the visible rows. With 8
				// visible data rows and row 20, the top index is 13.
				_currentTopRowIndex = rowIndex - numVisibleRows + 1;
			}

			this.Invalidate();
		}

		/// <summary>
		/// Makes sure that the focus line on the grid always lands on an existing row
		/// and not an empty row.
		/// </summary>
		private void AdjustFocusRow()
		{
			// This keeps the focus row from sitting above the scrolled-to top row.
			if (_focusIndex < _currentTopRowIndex)
			{
				_focusIndex = _currentTopRowIndex;
			}
			else
			{
				// The upper bound is the last visible data row (a header takes one slot), capped at
				// the last row.
				_focusIndex = Math.Min(_focusIndex, Math.Min(_currentTopRowIndex + this.Height / _rowHeight - FirstNonHeaderRowIndex(), _rows.Count) - 1);
			}
		}

		/// <summary>
		/// Checks whether the navgrid is currently scrollable or not - taking cell height and number of rows into account
		/// </summary>
		/// <returns>True if scrollable, false if not</returns>
		public bool GridIsScrollable()
		{
			return _rows != null && _rows.Count > (this.Height / _rowHeight);
		}
		#endregion

		#region Event Overrides

		/// <summary>
		///		The grid has been resized
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (_numColumns != 0)
			{
				CalculateCellWidthsAndLefts();

				if (_rows != null)
				{
					ResizeCells();
				}
			}
		}
		#endregion

		/// <summary>
		/// Given the index of a row, will raise the RowSelected event, and add or remove from the list of selected rows
		/// </summary>
		/// <param name="rowIndex">Row Index</param>
		/// <param name="selected">Selected or Not</param>
		/// <param name="rowCode">Code of Row</param>
		/// <param name="raiseEvent">Whether to raise the RowSelected event</param>
		private void DoRowClicked(int rowIndex, bool selected, string rowCode, bool raiseEvent)
        {
			// A selected index left over from a deletion may now be beyond the end of the list; it
			// is reset so the indexing below does not throw.
			if (_currentSelectedRowIndex >= _rows.Count)
			{
				_currentSelectedRowIndex = -1;
			}

			// always remember what the list of selected rows is
			//
			_selectedRowCodes = new ArrayList();
			foreach (NavGridRow row in _rows)
			{
				if (row.Selected)
				{
					_selectedRowCodes.Add(row.Code);
				}
			}

			// only update the _currentSelectedRowIndex variable if we're in single
			// select mode.  If in multi-select mode, it should be up to the calling application
			// to determine the index of the last-clicked row, and whether it has been selected.
			//
			if (!_multiSelect)
			{
				// if we have a multi-select grid, we don't need to unselect other rows
				// - subsequently selecting others does the job
				//
				if (_currentSelectedRowIndex != -1)
				{
					NavGridRow row = (NavGridRow)_rows[_currentSelectedRowIndex];
					row.Selected = false;	// we automatically deselect the previous
					_selectedRowCodes.Remove(row.Code);
				}

				if (selected)
				{	// if newly selected, then currentSelected is clicked row
					_currentSelectedRowIndex = rowIndex;
				}
				else
				{	// if newly deselected
					_currentSelectedRowIndex = -1;
				}
			}
	
			if (raiseEvent && _rowSelected != null)
			{
				// The count passed to the handler is taken after the previous selection has been
				// removed, so in single-select mode it is 0 or 1.
				_rowSelected(this, new GridRowSelectedEventArgs(_selectedRowCodes.Count, rowIndex, rowCode, selected));
			}

		}

		/// <summary>
		/// Sets the specified row to being selected.
		/// </summary>
		/// <param name="rowIndex">The index of the row to set selected</param>
		/// <param name="selected">Selected or not</param>
		/// <param name="raiseEvent">The row selected event will be raised if true</param>
		public void SetRowSelected(int rowIndex, bool selected, bool raiseEvent)
		{
			if (_rows == null || rowIndex >= _rows.Count || rowIndex < 0)
			{
				return;
			}

			NavGridRow row = (NavGridRow)_rows[rowIndex];

			// Returning when the state does not change keeps the event from firing twice for the
			// same state.
			if (row.Selected == selected)
			{	// no need to do this if no change in status.
				return;
			}

			row.Selected = selected;
			string rowCode = row.Code;
			
			if (selected)
			{
				this.ScrollRowIntoView(rowIndex);
			}

			this.Invalidate();

			DoRowClicked(rowIndex, selected, rowCode, raiseEvent);
		}

		/// <summary>
		/// Sets the specified row to being selected.
		/// </summary>
		/// <param name="code">The code of the row to set selected</param>
		/// <param name="selected">Selected or not</param>
		/// <param name="raiseEvent">The row selected event will be raised if true</param>
		public void SetRowSelected(string code, bool selected, bool raiseEvent)
		{
			if (_rows == null)
			{
				return;
			}
			
			// When no row's code matches, no row is acted on. If codes repeat, the last match wins.
			int rowIndex=-1;
				
			for(int i = 0; i < _rows.Count; i++)
			{
				if(((NavGridRow)_rows[i]).Code.Equals(code))
				{
					rowIndex = i;
				}
			}

			if (rowIndex == -1)
			{
				return;
			}
				
			NavGridRow row = (NavGridRow)_rows[rowIndex];

			if (row.Selected == selected)
			{	// no need to do this if no change in status.
				return;
			}

			row.Selected = selected;
			string rowCode = row.Code;

			if (selected)
			{
				this.ScrollRowIntoView(rowIndex);
			}

			this.Invalidate();

			DoRowClicked(rowIndex, selected, rowCode, raiseEvent);			
		}
		
	
		/// <summary>
		/// Sets all rows either selected or deselected. If
		/// selected is true, MultiSelect must be true, otherwise no
		/// rows will be selected.
		/// </summary>
		/// <param name="selected">Whether all rows are to be selected or not</param>
		/// <param name="raiseEvent">Whether the RowSelected event will be raised for each row</param>
		public void SetRowSelectedAll(bool selected, bool raiseEvent)
		{
			if (_rows == null)
			{
				return;
			}

			// Selecting every row only makes sense in multi-select mode. Clearing every row is
			// allowed in either mode.
			if (selected && !_multiSelect)
			{
				return;
			}

			// Each row goes through SetRowSelected, so each changed row may raise its own event.
			for (int index = 0; index < _rows.Count; index++)
			{
				SetRowSelected(index, selected, raiseEvent);
			}
		}

		/// <summary>
		/// Makes a row disabled, so the user cannot select it.
		/// </summary>
		/// <param name="rowIndex">The index of the row to disable</param>
		/// <param name="selectable">Whether to enable or disable it</param>
		public void SetRowSelectable(int rowIndex, bool selectable)
		{
			if (_rows == null || rowIndex >= _rows.Count || rowIndex < 0)
			{
				return;
			}

			NavGridRow row = (NavGridRow)_rows[rowIndex];

			if (row.Selectable == selectable)
			{	// no need to do this if no change in status.
				return;
			}

			row.Selectable = selectable;

			this.Invalidate();
		}

		/// <summary>
		/// Clears all previously selected rows from memory
		/// </summary>
		public void ClearSelectedCodes()
		{
			_selectedRowCodes.Clear();
		}

		/// <summary>
		/// Deals with mouse clicks that happen within the grid area
		/// </summary>
		/// <param name="e">The Mouse Event Args</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);		

			if (_rows == null)
			{
				return;
			}

			// The clicked slot is turned into a row index. With a header and a top index above 0,
			// the header slot is subtracted back out, because the paint loop draws rows from the
			// top index downward under the header.
			int rowIndex = e.Y / _rowHeight;

			// While the top index is 0 or -1, the slot number is used as the row index directly,
			// so a click on the header slot maps to row 0. That row is not selectable.
			if (_currentTopRowIndex > 0)
			{
				rowIndex += _currentTopRowIndex;
                if (_hasHeader)
                    rowIndex--;
            }
			if (rowIndex >= 0 && rowIndex < _rows.Count)
			{
				NavGridRow clickedRow = (NavGridRow)_rows[rowIndex];
				if (clickedRow.Selectable)
				{
					clickedRow.Selected = !clickedRow.Selected;
					// This writes the row object back into its own slot; the toggle has already
					// been applied to the row above.
					_rows[rowIndex] = clickedRow;

					this.Invalidate();
					DoRowClicked(rowIndex, clickedRow.Selected, clickedRow.Code, true);
				}

				_focusIndex = rowIndex;

				if (!_showFocus)
				{
					// A click on the grid while focus is not shown asks the form's focus manager
					// to move focus here.
					FocusManager.FindFocusManager(this).SetFocus(this);
				}
			}
		}

        #region GetScaledImage for CellImageLoaderKey and ImagePath
        /// <summary>
        /// The image is loaded from disk or from the image loader and scaled again on every paint,
        /// once for each cell that has an image. An image read from disk is disposed once scaled;
        /// the paint routine disposes what it is given after drawing it.
        /// </summary>
        private Image GetScaledImage(string ImageKey, bool resourceFile, int maxHeight, int maxWidth)
        {
            try
            {
                Image image;

                if (resourceFile)
                    image = IL.GetBitmap(ImageKey);
                else
                    image = Image.FromFile(ImageKey);

                int imageHeight = image.Height;
                int imageWidth = image.Width;

                if (imageHeight > 0 && imageWidth > 0)
                {
                    // The height-to-width ratio is kept while both sides are capped. The larger
                    // side is capped first, then the other side is checked as well. A 200×100
                    // image in a 44×90 cell becomes 44×22.
                    float imageProp = (float)imageHeight / (float)imageWidth;
                    if (imageHeight >= imageWidth)
                    {
                        if (imageHeight > maxHeight)
                        {
                            imageHeight = maxHeight;
                            imageWidth = (int)(imageHeight / imageProp);
                        }

                        if (imageWidth > maxWidth)
                        {
                            imageWidth = maxWidth;
                            imageHeight = (int)(imageWidth * imageProp);
                        }
                    }
                    else
                    {
                        if (imageWidth > maxWidth)
                        {
                            imageWidth = maxWidth;
                            imageHeight = (int)(imageWidth * imageProp);
                        }

                        if (imageHeight > maxHeight)
                        {
                            imageHeight = maxHeight;
                            imageWidth = (int)(imageHeight / imageProp);
                        }
                    }

                    // The result is only scaled when both sides stay at least 1 pixel. Otherwise
                    // the unscaled image is returned.
                    if (imageWidth > 0 && imageHeight > 0)
                    {
                        Bitmap scaled = new Bitmap(image, new Size(imageWidth, imageHeight));
                        // the loader's image is cached and stays; the one read from disk is done with
                        if (!resourceFile)
                            image.Dispose();
                        return scaled;
                    }
                    else
                    {
                        return image;
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        private Image GetScaledImage(Image newImage, int maxHeight, int maxWidth)
        {
            try
            {
                int imageHeight = newImage.Height;
                int imageWidth = newImage.Width;

                if (imageHeight > 0 && imageWidth > 0)
                {
                    float imageProp = (float)imageHeight / (float)imageWidth;
                    if (imageHeight >= imageWidth)
                    {
                        if (imageHeight > maxHeight)
                        {
                            imageHeight = maxHeight;
                            imageWidth = (int)(imageHeight / imageProp);
                        }

                        if (imageWidth > maxWidth)
                        {
                            imageWidth = maxWidth;
                            imageHeight = (int)(imageWidth * imageProp);
                        }
                    }
                    else
                    {
                        if (imageWidth > maxWidth)
                        {
                            imageWidth = maxWidth;
                            imageHeight = (int)(imageWidth * imageProp);
                        }

                        if (imageHeight > maxHeight)
                        {
                            imageHeight = maxHeight;
                            imageWidth = (int)(imageHeight / imageProp);
                        }
                    }

                    if (imageWidth > 0 && imageHeight > 0)
                    {
                        return new Bitmap(newImage, new Size(imageWidth, imageHeight));
                    }
                    else
                    {
                        return newImage;
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        #endregion

        /// <summary>
		/// Performs the drawing of the grid
		/// </summary>
		/// <param name="e">PaintEventArg Class</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);			
			SolidBrush cellBackgroundBrush = new SolidBrush(_cellBackColor);
			SolidBrush cellForeBrush = new SolidBrush(_cellForeColor);
			Brush backBrush = Brushes.Black;
			SolidBrush cursorForeBrush = new SolidBrush(_cellForeColor),
				cursorBackBrush = new SolidBrush(_cellBackColor),
				cellBackBrushNonSelectable = new SolidBrush(_cellBackColorNonSelectable),
				cellForeBrushNonSelectable = new SolidBrush(_cellForeColorNonSelectable);
			Pen p = new Pen(backBrush);
            Rectangle cellBounds;
            RectangleF textBounds;
			
			int rowTop = 0;
			int rowLeft = 0;

			Font cellFont = _overrideCellFont == null ? _font : _overrideCellFont;

			if (_rows != null && _rows.Count > 0)
			{
				if (_hasHeader)
				{
					SolidBrush cellHeaderBackBrush = new SolidBrush(this._cellBackColorHeader),
					cellHeaderFontBrush = new SolidBrush(this._cellForeColorHeader);
                    NavGridRow headerRow = (NavGridRow)_rows[0];
                    foreach (NavGridCell cell in headerRow.Cells)
                    {
                        cellBounds = new Rectangle(rowLeft, rowTop, cell.Width - 1, _rowHeight - 1);
                        textBounds = new RectangleF(rowLeft, rowTop, cell.Width - 1, _rowHeight - 1);
						e.Graphics.FillRectangle(cellHeaderBackBrush, cellBounds);
						if (cell.Text != string.Empty)
						{
							e.Graphics.DrawString(this.GetCellDisplayText(cellBounds.Width, cell.Text), cellFont, cellHeaderFontBrush, textBounds);
						}
						Image image = null;
						// The file path wins over the loader key, which wins over an image object.
						// A path that is null rather than empty passes this test and leads to a
						// failed load that returns null.
						if (cell.ImagePath != string.Empty)
						{
							image = this.GetScaledImage(cell.ImagePath, false, cellBounds.Height, cellBounds.Width);
						}
						else if (cell.CellImageLoaderKey != string.Empty)
						{
							image = this.GetScaledImage(cell.CellImageLoaderKey, true, cellBounds.Height, cellBounds.Width);
						}
						else if (cell.CellImage != null)
						{
							image = this.GetScaledImage(cell.CellImage, cellBounds.Height, cellBounds.Width);
						}
						if (image != null)
						{
							int x = cellBounds.Width/2 - image.Size.Width/2;
							if( x < 0)
								x = 0;
							int y = cellBounds.Height/2 - image.Size.Height/2;
							if (y < 0)
								y = 0;
							Rectangle imageBounds = new Rectangle(new Point(cellBounds.Left + x, cellBounds.Top + y), new Size(image.Width, image.Height));
							if (headerRow.Selected)
							{
								e.Graphics.FillRectangle(cellBackgroundBrush, imageBounds);
							}
							e.Graphics.DrawImage(image, imageBounds);
							// a scaled copy or an image read from disk is drawn once; the cell's own
							// image and the loader's cached one stay
							if (image != cell.CellImage && (cell.CellImageLoaderKey == string.Empty || image != IL.GetBitmap(cell.CellImageLoaderKey)))
								image.Dispose();
						}
						e.Graphics.DrawLine(p, new Point(rowLeft + cell.Width , rowTop), new Point(rowLeft + cell.Width, rowTop + _rowHeight));

						rowLeft += cell.Width;
                    }
					rowTop += _rowHeight;
					cellHeaderBackBrush.Dispose();
					cellHeaderFontBrush.Dispose();
				}

				// A top index of -1 (the initial value, or the value after DeleteAllRows) is
				// clamped here so the paint loop never indexes below zero; this writes back to the
				// field.
				if(this._currentTopRowIndex < 0)
				{
					_currentTopRowIndex = 0;
				}

				// Draws one row past what fits in the height so a partly visible last row is still
				// painted; capped at the row count below. With a height of 560 and rows of 60,
				// that is 9 + 1 = 10 rows after the top row.
				int finalRowIndex = this._currentTopRowIndex + (this.Height / _rowHeight) + 1;

				if (finalRowIndex > this._rows.Count)
				{
					finalRowIndex = this._rows.Count;
				}

				// We need to check this.
				//
				int currentRowIndex = 0;
				// When a header exists, row 0 has already been painted above, so drawing starts at
				// row 1 if the top index has been clamped to 0.
				if(_hasHeader && _currentTopRowIndex == 0)
				{
					currentRowIndex = 1;
				}
				else
				{
					currentRowIndex = _currentTopRowIndex;
				}

                for (int j = currentRowIndex; j < finalRowIndex; j++)
				{
					NavGridRow currentRow = (NavGridRow)_rows[j];

					// the previous row's brushes are replaced
					cellBackgroundBrush.Dispose();
					cellForeBrush.Dispose();
					cursorBackBrush.Dispose();
					cellBackgroundBrush = new SolidBrush(currentRow.Background);
					cellForeBrush = new SolidBrush(currentRow.ForeColour);
					cursorBackBrush = new SolidBrush(currentRow.Background);
					rowLeft = 0;

					foreach (NavGridCell cell in currentRow.Cells)
					{
                        cellBounds = new Rectangle(rowLeft, rowTop, cell.Width - 1, _rowHeight - 1);
                        textBounds = new RectangleF(rowLeft, rowTop, cell.Width - 1, _rowHeight - 1);
						Brush textBrush, fillBrush;
						textBrush = null;
						fillBrush = null;

						bool focus = _showFocus && j == _focusIndex;
						
						// The paint code uses fixed brushes for rows: selected rows are filled
						// white and unselected rows CornflowerBlue when focused, white otherwise.
						// Theme colours only reach the header and the image backing.
						if (currentRow.Selected)
						{
							fillBrush = backBrush;
							textBrush = focus ? Brushes.CornflowerBlue : Brushes.White;
						}
						else
						{
							fillBrush = focus ? Brushes.CornflowerBlue : Brushes.White;
							textBrush = currentRow.Selectable ? Brushes.Black : Brushes.Silver;
						}

						e.Graphics.FillRectangle(fillBrush, cellBounds);
						if (cell.Text != string.Empty)
						{
							PointF point = textBounds.Location;
							string displayText = string.Empty;

							displayText = this.GetCellDisplayText(cellBounds.Width, cell.Text);

							switch (cell.CellAlignment)
							{
								case CellAlign.Left:
									point = textBounds.Location;
									break;
								case CellAlign.Centre:
									float x = textBounds.Width / 2 - e.Graphics.MeasureString(displayText, cellFont).Width / 2;
									point = new PointF(textBounds.Left + x, textBounds.Y);
									break;
								case CellAlign.Right:
									// For right alignment, text wider than the cell starts at the
									// cell's left edge instead.
									float rightOffset = textBounds.Width - e.Graphics.MeasureString(displayText, cellFont).Width;
									if (rightOffset < 0)
										rightOffset = 0;
									point = new PointF(textBounds.Left + rightOffset, textBounds.Y);
									break;
							}
							e.Graphics.DrawString(displayText, cellFont, textBrush, point);
						}
						
						Image image = null;
						if (cell.ImagePath != string.Empty)
						{
							image = this.GetScaledImage(cell.ImagePath, false, cellBounds.Height, cellBounds.Width);
						}
						else if (cell.CellImageLoaderKey != string.Empty)
						{
							image = this.GetScaledImage(cell.CellImageLoaderKey, true, cellBounds.Height, cellBounds.Width);
						}
						else if (cell.CellImage != null)
						{
							image = this.GetScaledImage(cell.CellImage, cellBounds.Height, cellBounds.Width);
						}
						if (image != null)
						{
							int x = cellBounds.Width/2 - image.Size.Width/2;
							if( x < 0)
								x = 0;
							int y = cellBounds.Height/2 - image.Size.Height/2;
							if (y < 0)
								y = 0;
							Rectangle imageBounds = new Rectangle(new Point(cellBounds.Left + x, cellBounds.Top + y), new Size(image.Width, image.Height));
							if (currentRow.Selected)
							{
								e.Graphics.FillRectangle(cellBackgroundBrush, imageBounds);
							}
							e.Graphics.DrawImage(image, imageBounds);
							// a scaled copy or an image read from disk is drawn once; the cell's own
							// image and the loader's cached one stay
							if (image != cell.CellImage && (cell.CellImageLoaderKey == string.Empty || image != IL.GetBitmap(cell.CellImageLoaderKey)))
								image.Dispose();
						}
						e.Graphics.DrawLine(p, new Point(rowLeft + cell.Width, rowTop), new Point(rowLeft + cell.Width, rowTop + _rowHeight));
						rowLeft += cell.Width;
					}

					rowTop += _rowHeight;

					e.Graphics.DrawLine(p, new Point(0, rowTop), new Point(this.Right, rowTop));
				
				}
			}

			cellBackgroundBrush.Dispose();
			cellForeBrush.Dispose();
			cursorForeBrush.Dispose();
			cursorBackBrush.Dispose();
			cellBackBrushNonSelectable.Dispose();
			cellForeBrushNonSelectable.Dispose();
			p.Dispose();
		}
        #endregion

        #region Scrolling Helpers

        private int FirstNonHeaderRowIndex()
        {
            if (!_hasHeader)
            {
                return 0;
            }

            return 1;
        }
        #endregion


        #region IFocusable Members

        /// <summary>
        /// The focus area is the rightmost 90 pixels, or the whole width if the grid is narrower.
        /// </summary>
        public Size FocusSize
        {
            get { return new Size(Math.Min(this.Width, _ArtificialWidth), this.Height); }
        }

        public Point FocusCenter
        {
            get
            {
                Point p = this.Location;

                int ycoord;
                if (_focusIndex == -1)
                {
                    ycoord = this.Height >> 1;
                }
                else
                {
                    // The focus marker's vertical position is the focused row's slot under the top
                    // row. One slot is added for the header so the marker lands below it.
                    int i = _focusIndex - _currentTopRowIndex + FirstNonHeaderRowIndex();
                    ycoord = i * _rowHeight + (_rowHeight >> 1);
                }
                
                // The focus point sits in the rightmost 90-pixel strip of the grid and is
                // converted to screen coordinates through the parent. It is Point.Empty when there
                // is no parent.
                p.Offset(this.Width - _ArtificialWidth, ycoord);
                return (Parent == null) ? Point.Empty : Parent.PointToScreen(p);
            }
        }

        public bool CanGetFocus
        {
            get
            {
                // Only a grid with data rows can receive focus, as the tick key acts on one.
                return Visible && RowCount > 0;
            }
        }

        public bool HandleFocusRequest(FocusRequest req)
        {
            if (!Visible)
            {
                return false;
            }
            
            if (_focusIndex == -1)
            {
                _focusIndex = 0;
            }

            bool handled = false;

            switch (req)
            {
                case FocusRequest.Up:
                    handled = ShiftFocusUp();
                    break;

                case FocusRequest.Down:
                    handled = ShiftFocusDown();
                    break;

                case FocusRequest.Left:
                    // Left and right are consumed unless an exit in that direction is allowed,
                    // which keeps focus on the grid.
                    handled = !_allowLeftExit;
                    break;

                case FocusRequest.Right:
                    handled = !_allowRightExit;
                    break;
            }

            if (handled)
            {
                Invalidate();
            }

            return handled;
        }

        private bool ShiftFocusUp()
        {
            // Focus never moves onto the header row and stops at the last row. Up and down are
            // always reported as handled, even at the ends.
            if (_focusIndex > FirstNonHeaderRowIndex())
            {
                ScrollRowIntoView(--_focusIndex);
            }
            return true;
        }

        private bool ShiftFocusDown()
        {
            if (_focusIndex < _rows.Count - 1)
            {
                ScrollRowIntoView(++_focusIndex);
            }
            return true;
        }

        public bool ShowFocus
        {
            get
            {
                return _showFocus;
            }

            set
            {
                _showFocus = value;
                if (_showFocus)
                {
                    if (_focusIndex == -1)
                    {
                        // Focus is first shown on the top visible row, and never on the header.
                        _focusIndex = Math.Max(FirstNonHeaderRowIndex(), _currentTopRowIndex);
                    }

                    ScrollRowIntoView(_focusIndex);
                }
                else
                {
                    _focusIndex = -1;
                }

                Invalidate();
            }
        }

        public bool HandleTickKey()
        {
            // _focusIndex has to point at an existing row here; with no rows, or an index of -1,
            // this throws.
            NavGridRow focusedRow = (NavGridRow)_rows[_focusIndex];

            if (focusedRow.Selectable)
            {
                SetRowSelected(_focusIndex, !focusedRow.Selected, true);
            }

            return true;
        }

        public bool HandleCrossKey()
        {
            return false;
        }

        public void ReceiveFocusFrom(IFocusable previous)
        {
            // start at the bottom of the grid
            _focusIndex = RowCount - 1 + FirstNonHeaderRowIndex();

            if (previous != null)
            {
                // if there is a "sensible" control coming from immediately above, gravitate
                // and point toward it
                int parent_y = Parent.PointToScreen(this.Location).Y;

                _focusIndex = Math.Min(_focusIndex, 
                    ((previous.FocusCenter.Y - parent_y) / _rowHeight) + _currentTopRowIndex -
                    FirstNonHeaderRowIndex());
            }

            AdjustFocusRow();

            Invalidate();
        }
		#endregion

		#region IFocusable Members


		Control IFocusable.Parent
		{
			get
			{
				return this.Parent;
			}
		}

		#endregion
    }
}
