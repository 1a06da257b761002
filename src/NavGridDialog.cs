/*
 * Hosts a single NavGrid that fills the dialog's available region and exposes the grid's row and
 * cell operations as pass-through methods. The row count given to GridInitialise is stored, so
 * that when the dialog region changes the grid is refitted and its row height recomputed to hold
 * the same number of rows. GridUpdateRow and GridDeleteRow taking a row code go through
 * SingletonApplicationContext.Invoke with a delegate bound to the grid method, while their index
 * overloads call the grid directly. Theme changes are pushed down to the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Torrimex.Navsuite.Common.UILogic;


namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavGridDialog.
	/// </summary>
    public class NavGridDialog : NavDialog
	{
        /// <summary>
        /// Row count from the last GridInitialise call; 0 means the grid has not been initialised,
        /// and ResetRowHeight then does nothing.
        /// </summary>
        private int _numRowsPreserve = 0;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private NavGrid _grid = new NavGrid();
		

		public NavGridDialog(string key) : base(key)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The grid lives on the base dialog's back panel, and OnResize and DialogRegionChanged
			// position it within _availableRegion.
			_backPanel.Controls.Add(_grid);
		}

		/// <summary>
		/// Sets the grid bounds only; row heights are recomputed in DialogRegionChanged, not here.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			this.SuspendLayout();
			_grid.Location = _availableRegion.Location;
			_grid.Size = _availableRegion.Size;
			this.ResumeLayout();
		}

        public int GridRowCount()
        {
            return _grid.RowCount;
        }

        public string GridGetRowCode(int index)
        {
            return _grid.GetRowCode(index);
        }

	    /// <summary>
	    /// The signature matches the grid's UpdateRow(string, string[]) so it can be handed to
	    /// SingletonApplicationContext.Invoke.
	    /// </summary>
	    public delegate void DelUpdateRow(string code, string[] rowText);

		public void GridUpdateRow(string code, string[] rowText)
		{
            // The arguments are packed into an object array in the same order as DelUpdateRow's
            // parameters.
            SingletonApplicationContext.Invoke(new DelUpdateRow(_grid.UpdateRow), true, new object[] { code, rowText }); 
 		}
        
        public void GridUpdateRow(int index, string[] rowText)
        {
            _grid.UpdateRow(index,  rowText);             
        }

	    public delegate void DelRemoveRow(string code);		
        public void GridDeleteRow(string code)
		{
            SingletonApplicationContext.Invoke(new DelRemoveRow(_grid.DeleteRow), true, new object[]{code}); 
		}

		public void GridSetCellText(string code, int columnIndex, string newText)
		{
			_grid.SetCellText(code, columnIndex, newText);
		}

        public void GridSetCellText(int rowIndex, int columnIndex, string newText)
        {
            _grid.SetCellText(rowIndex, columnIndex, newText);
        }

        public void GridSetCellImage(
            int rowIndex, int columnIndex, string cellImage, bool resourceFile )
        {
            _grid.SetCellImage( rowIndex, columnIndex, cellImage, resourceFile) ;

        }

        public void GridSetCellImage(
            string code, int columnIndex, string cellImage, bool resourceFile )
        {
            _grid.SetCellImage( code, columnIndex, cellImage, resourceFile) ;
        }

		public void GridInitialise(
			int numColumns, 
			int numRows,
			float[] columnProportions )
		{
            // Integer division fits numRows rows into the current region height; for example a
            // 405-pixel region with 8 rows gives 50. A numRows of 0 throws DivideByZeroException.
            int rowHeight = _availableRegion.Height / numRows ;
            // Kept so ResetRowHeight can redo this division when the region size changes.
            _numRowsPreserve = numRows ;
			_grid.Initialise(
				numColumns, 
				rowHeight,
				columnProportions) ;
		}

        public void GridInitialise(int numColumns, int numRows)
        {
            // A null proportions array is passed through to the grid.
            GridInitialise(numColumns, numRows, null) ;
        }

		public void GridAddHeaderRow(
			string code,
			string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}

		public void GridAddRowAt(
			string code,
			string[] rowText,
			bool selectable,
			int rowIndex)
		{
			_grid.AddRowAt(
				code,
				rowText,
				selectable,
				rowIndex);
		}

		public void GridAddRowAt(
			string code,
			string[] rowText,
			int rowIndex)
		{
            _grid.AddRowAt(code, rowText, rowIndex) ;
		}

		public void GridAddRow(
			string code,
			string[] rowText)
		{
			_grid.AddRow(code, rowText) ;
		}

        public void GridAddRow(string code, string[] rowText, bool selectable)
        {
            _grid.AddRow(code, rowText, selectable) ;
        }

		public void GridDeleteRow(
			int rowIndex)
		{
			_grid.DeleteRow(rowIndex) ;
		}

		public void GridDeleteCurrentSelectedRow()
		{
			_grid.DeleteCurrentSelectedRow() ;
		}

        public void GridDeleteAllRows()
        {
             _grid.DeleteAllRows() ;
        }

        public string[] GridSelectedRowCodes()
        {
            return _grid.SelectedRowCodes() ;
        }

		public int GridCurrentSelectedRowIndex()
		{
			return _grid.CurrentSelectedRowIndex ;
		}

		public void GridMoveRow(
			int fromIndex,
			int toIndex)
		{
			_grid.MoveRow(fromIndex,toIndex) ;
		}

		public void GridMoveSelectedRowTo(
			int toIndex)
		{
			_grid.MoveSelectedRowTo(toIndex) ;
		}

		public void GridMoveSelectedRowBy(
			int numRows)
		{
			_grid.MoveSelectedRowBy(numRows) ;
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Subscriptions are forwarded straight to the inner grid's RowSelected event, so the
        /// dialog holds no handler list of its own.
        /// </summary>
        public event GridRowClickedEventHandler GridRowSelected
        {
            add
            {
                _grid.RowSelected += value;
            }
            remove
            {
                _grid.RowSelected -= value;
            }
        }

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "NavAppDialogType3";
            this.Text = "NavAppDialogType3";
		}
		#endregion

        /// <summary>
        /// Runs after the base class has updated the region, then refits the grid and recomputes
        /// its row height from the stored row count.
        /// </summary>
        protected override void DialogRegionChanged()
        {
            base.DialogRegionChanged();

            this.SuspendLayout();
            _grid.Location = _availableRegion.Location;
            _grid.Size = _availableRegion.Size;
            ResetRowHeight() ;
            this.ResumeLayout();
        }

        private void ResetRowHeight()
        {
            // Skips the recalculation until GridInitialise has stored a row count, which also
            // avoids dividing by zero.
            if ( this._numRowsPreserve == 0 )
                return ;

            int rowHeight = _availableRegion.Height / this._numRowsPreserve ;
            _grid.ResetRowHeight( rowHeight ) ;
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            // The grid is given the dialog's current theme after the base refresh.
            _grid.CurrentTheme = _currentTheme;
        }
    }
}
