/*
 * Splits the dialog's available region into three parts: a titled grid on the left, a strip of
 * scroll buttons beside it, and a custom panel on the right that callers fill through AddControl.
 * The grid methods forward to the inner NavGrid, and scroll button clicks are translated into grid
 * scroll calls. Layout depends on the theme's SpaceMedium dimension, so nothing is positioned
 * until a theme is set. GetChosenControl reads back the first control in the custom panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI ;
using Torrimex.Navsuite.UI ;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavGridPanelDialog.
	/// </summary>
	public class NavGridPanelDialog : NavDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private NavLabel _gridLabel = new NavLabel();
        private NavGrid _grid = new NavGrid();
		private NavScrollButtons _gridScrollButtons = new NavScrollButtons();
		private NavPanel _customPanel = new NavPanel();

		public NavGridPanelDialog(string key) : base(key)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_backPanel.Controls.Add(_gridLabel);
			_backPanel.Controls.Add(_grid);
			_backPanel.Controls.Add(_gridScrollButtons);
			_backPanel.Controls.Add(_customPanel);
			// The label gets a fixed 16-point Arial font and fixed colours here rather than from
			// the theme, and RefreshTheme does not touch it.
			_gridLabel.Font = new System.Drawing.Font("Arial", 16);
			_gridLabel.ForeColor = System.Drawing.Color.Black;
			_gridLabel.BackColor = System.Drawing.Color.LightBlue ;
			_gridLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // Wires the scroll strip to the grid; _gridScrollButtons_ButtonClicked holds the
            // mapping.
            _gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
		}

        public string GridLabelText
        {
            get { return _gridLabel.Text; }
            set { _gridLabel.Text = value; }
        }


		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			// GetDimension below needs a theme, so resizes before one is assigned leave the
			// controls where they are.
			if (_currentTheme == null)
				return;

			this.SuspendLayout();

			_gridLabel.Location = _availableRegion.Location;
			// The label takes half the region width minus the scroll strip width, and a tenth of
			// the height. Example: an 800x600 region at (10,20) with SpaceMedium 40 gives a 360x60
			// label.
			_gridLabel.Size = new Size((int)(_availableRegion.Width*0.5f)-_currentTheme.GetDimension(ThemeDimension.SpaceMedium), (int)(_availableRegion.Height*0.1f));

			_grid.Location = new Point(_gridLabel.Left,_gridLabel.Bottom);
			// The grid sits under the label with the same width and the remaining height, which is
			// 540 in the example.
			_grid.Size = new Size(_gridLabel.Width, _availableRegion.Height-_gridLabel.Height);

			_gridScrollButtons.Location = new Point(_grid.Right, _gridLabel.Top);
			// The scroll strip is SpaceMedium wide and spans the full region height from the
			// label's top, covering x 370 to 410 in the example.
			_gridScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.SpaceMedium), _availableRegion.Height);

			_customPanel.Location = new Point(_gridScrollButtons.Right, _gridScrollButtons.Top);
			// The custom panel takes the other half of the width, 400 pixels from x 410, so 360 +
			// 40 + 400 covers exactly the 800-pixel region.
			_customPanel.Size = new Size((int)(_availableRegion.Width*0.5f),_availableRegion.Height);			


			this.ResumeLayout();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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

		protected override void RefreshTheme()
		{
			base.RefreshTheme();
			_grid.CurrentTheme = _currentTheme;
			// Only the grid and the scroll strip take the theme; the label and the custom panel
			// keep their own styling.
			_gridScrollButtons.CurrentTheme = _currentTheme;
		}

		public void ClearPanel()
		{
			// Empties the custom panel, so GetChosenControl returns null until another control is
			// added.
			_customPanel.Controls.Clear();
		}

		public void AddControl(Control con)
		{
			_customPanel.Controls.Add(con);
		}

		public Control GetChosenControl()
		{
			// Only index 0 is returned, so when several controls have been added the first one
			// added wins. An empty panel gives null.
			if(_customPanel.Controls.Count >0)
				return _customPanel.Controls[0];
			else
				return null;
		}

		public void GridSelectRow(int index)
		{
			_grid.SetRowSelected(index, true, true);
		}

		/// <summary>
		/// Unlike NavGridDialog, the caller passes a row height in pixels rather than a row count,
		/// and it is not recomputed on resize.
		/// </summary>
		public void GridInitialise(int numColumns, int rowHeight,
            float[] columnProportions)
		{
			_grid.Initialise(numColumns,rowHeight, columnProportions);
		}

		public void GridInitialise(int numColumns, int rowHeight)
		{
			_grid.Initialise(numColumns,rowHeight);
		}

		public void GridAddHeaderRow(string code, string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}

		public void GridAddRowAt(string code, string[] rowText, bool selectable, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, selectable, rowIndex);
		}

		public void GridAddRowAt(string code, string[] rowText, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, rowIndex);
		}

		public void GridAddRow(string code, string[] rowText)
		{
			_grid.AddRow(code, rowText);
		}

		public void GridAddRow(string code, string[] rowText, bool selectable)
		{
			_grid.AddRow(code, rowText, selectable);
		}

		public void GridDeleteRow(int rowIndex)
		{
			_grid.DeleteRow(rowIndex);
		}

		public void GridDeleteCurrentSelectedRow()
		{
			_grid.DeleteCurrentSelectedRow();
		}

		public void GridDeleteAllRows()
		{
			_grid.DeleteAllRows();
		}

		public string[] GridSelectedRowCodes()
		{
			return _grid.SelectedRowCodes();
		}

		public int GridCurrentSelectedRowIndex()
		{
			return _grid.CurrentSelectedRowIndex;
		}

		public void GridMoveRow(int fromIndex, int toIndex)
		{
			_grid.MoveRow(fromIndex,toIndex);
		}

		public void GridMoveSelectedRowTo(int toIndex)
		{
			_grid.MoveSelectedRowTo(toIndex);
		}

		public void GridMoveSelectedRowBy(int numRows)
		{
			_grid.MoveSelectedRowBy(numRows);
		}

        public void GridScrollToRowIndex(int rowIndex)
        {
            _grid.ScrollToRowIndex(rowIndex);
        }

        public void GridScrollToTop()
        {
            _grid.ScrollToTop() ;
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

        public int GridNumberOfRows()
        {
            return _grid.RowCount;
        }

        /// <summary>
        /// Maps each scroll button to a grid call: Home and End jump to the ends, PageUp and
        /// PageDown scroll by a page, and Up and Down scroll by one row. There is no default case,
        /// so any other value does nothing.
        /// </summary>
        private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
        {
            switch ( e.Button )
            {
                case NavScrollButton.Home:
                    _grid.ScrollToTop();
                    break;
                case NavScrollButton.PageUp:
                    _grid.ScrollPage(ScrollDirection.Up);
                    break;
                case NavScrollButton.Up:
                    _grid.Scroll(ScrollDirection.Up, 1);
                    break;
                case NavScrollButton.Down:
                    _grid.Scroll(ScrollDirection.Down, 1);
                    break;
                case NavScrollButton.PageDown:
                    _grid.ScrollPage(ScrollDirection.Down);
                    break;
                case NavScrollButton.End:
                    _grid.ScrollToBottom();
                    break;
            }
        }
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "NavAppDialogType14";
            this.Text = "NavAppDialogType14";
		}
		#endregion

	}
}
