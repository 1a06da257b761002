/*
 * Stacks a text box, a label and a grid hosted in a panel on the inherited _backPanel, with a
 * strip of scroll buttons beside them that drives the grid's scrolling. Nearly every public member
 * forwards straight to the NavGrid or NavTextBox, including both events, whose handlers are
 * attached directly to those child controls. Positions are worked out only in OnResize, and only
 * once a theme exists, since the scroll-button width comes from it. The text box's
 * EditFormLocation is kept equal to the dialog's Location by the constructor, OnLocationChanged
 * and RefreshTheme.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavTextBoxGrid2Dialog : NavDialog
	{
		#region Declarations

		private System.ComponentModel.Container components = null;
		private NavLabel _gridLabel = new NavLabel();
		private NavGrid _grid = new NavGrid();
		private NavPanel _gridPanel = new NavPanel();
		private NavScrollButtons _gridScrollButtons = new NavScrollButtons();
		private NavTextBox _gridTextBox = new NavTextBox();
		#endregion 

		#region Properties

		public int GridRowCount
		{
			get {return _grid.RowCount;}
		}

		public string GridText
		{
			get {return _gridTextBox.Content; }
			set {_gridTextBox.Content = value; }
		}

		public Torrimex.Navsuite.Common.UI.ValidationType TextBoxValidation
		{
			get {return _gridTextBox.ValidationType;}
			set {_gridTextBox.ValidationType = value; }
		}

		public string GridLabelText
		{
			get {return _gridLabel.Text;}
			set {_gridLabel.Text = value;}
		}
		
		public string GridTextBoxTitle
		{
			get {return _gridTextBox.Title; }
			set {_gridTextBox.Title = value;}
		}

		/// <summary>
		/// Inverts the text box's ReadOnly flag: setting true makes it editable and setting false
		/// makes it read-only.
		/// </summary>
		public bool TextBoxEnabled
		{
			get { return !_gridTextBox.ReadOnly; }
			set { _gridTextBox.ReadOnly = !value;}
		}
		#endregion
		
		#region Constructors / Initialise / Dispose

		/// <summary>
		/// base(key) runs before this body, so _backPanel already exists when the children are
		/// added. The grid goes into _gridPanel rather than _backPanel, so its coordinates are
		/// relative to that panel.
		/// </summary>
		public NavTextBoxGrid2Dialog (string key) : base(key)
		{
			InitializeComponent();

			// manage dialog specfic controls
			_backPanel.Controls.Add(_gridPanel);
			
			_backPanel.Controls.Add(_gridLabel);

			_gridPanel.Controls.Add(_grid);
			
			_backPanel.Controls.Add(_gridScrollButtons);

			_backPanel.Controls.Add(_gridTextBox);

			// initialise child object values
			_gridTextBox.TitleWidth = 0.4f;
			_gridTextBox.ContentWidth = 0.4f;
			_gridTextBox.Name = "_gridTextBox";
			// Set here and set again whenever the dialog moves or its theme is refreshed.
			_gridTextBox.EditFormLocation = this.Location;

			_gridLabel.Font	= new Font("Arial",16);
			_gridLabel.ForeColor			= Color.Black;
			_gridLabel.BackColor			= Color.LightBlue;
			_gridLabel.TextAlign			= ContentAlignment.MiddleLeft;

			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
		}

		#endregion 
		
		#region Events

		/// <summary>
		/// Adding a handler here adds it directly to the grid's RowSelected, so the handler
		/// receives whatever sender the grid passes.
		/// </summary>
		public event GridRowClickedEventHandler GridRowSelected
		{
			add { _grid.RowSelected += value; }
			remove { _grid.RowSelected -= value; }
		}
		
		public event NavTextboxContentChangedEventHandler TextboxContentChanged
		{
			add {_gridTextBox.ContentChanged += value;}
			remove {_gridTextBox.ContentChanged -= value;}
		}
		#endregion 

		#region On Event Handling
		
		/// <summary>
		/// Example with a 600x400 region at (0,0) and a theme scroll width of 40. The text box is
		/// 600x40 at (0,0), since 0.1 of 400 is 40 after the int cast truncates. The label is
		/// 560x40 at (0,40) and the panel is 560x320 at (0,80). The scroll buttons are 40x360 at
		/// (560,40), spanning the label and the panel.
		/// </summary>
		protected override void OnResize (System.EventArgs e) 
		{
			base.OnResize(e);

			// The scroll-button width comes from the theme, so without a theme no layout is done
			// and the children keep their current bounds.
			if(_currentTheme == null)
				return;

			// Grouping the bound changes between SuspendLayout and ResumeLayout makes the layout
			// logic run once at the end instead of after each assignment.
			this.SuspendLayout();

			// calculate control dimensions
			_gridTextBox.Location = _availableRegion.Location;
			_gridTextBox.Size = new Size(_availableRegion.Width, (int)(_availableRegion.Height * 0.1f));
			
			_gridLabel.Location = new	Point(_gridTextBox.Left, _gridTextBox.Bottom);
			_gridLabel.Size = new Size(_gridTextBox.Width-_currentTheme.GetDimension(ThemeDimension.NavDialogScrollButtonWidth),
				_gridTextBox.Height);
			
			_gridPanel.Location = new Point(_gridLabel.Left, _gridLabel.Bottom);
			_gridPanel.Size = new Size(_gridLabel.Width, _availableRegion.Height-_gridLabel.Height-_gridTextBox.Height);

			// Rows take the label's height, so each grid row is 0.1 of the available height,
			// truncated.
			_grid.RowHeight = _gridLabel.Height;
			_grid.Location = new Point(0,0);
			_grid.Size = _gridPanel.Size;

			_gridScrollButtons.Location = new Point(_grid.Right,_gridLabel.Top);
			_gridScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.NavDialogScrollButtonWidth),
				_availableRegion.Height-_gridTextBox.Height);

			this.ResumeLayout();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			_gridTextBox.EditFormLocation = this.Location;
		}
		#endregion


		#region Methods

		/// <summary>
		/// Home and End jump to the ends, PageUp and PageDown move a page, and Up and Down move one
		/// row. Any other button value does nothing, because the switch has no default case.
		/// </summary>
		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			switch (e.Button)
			{
				case NavScrollButton.Home:
					_grid.ScrollToTop();
					break;
				case NavScrollButton.PageUp:
					_grid.ScrollPage(Torrimex.Navsuite.Common.ScrollDirection.Up);
					break;
				case NavScrollButton.Up:
					_grid.Scroll(Torrimex.Navsuite.Common.ScrollDirection.Up, 1);
					break;
				case NavScrollButton.Down:
					_grid.Scroll(Torrimex.Navsuite.Common.ScrollDirection.Down, 1);
					break;
				case NavScrollButton.PageDown:
					_grid.ScrollPage(Torrimex.Navsuite.Common.ScrollDirection.Down);
					break;
				case NavScrollButton.End:
					_grid.ScrollToBottom();
					break;
			}
		}

		/// <summary>
		/// This and the Grid* methods below pass their arguments unchanged to the matching NavGrid
		/// members; any checks on indexes or codes are left to the grid.
		/// </summary>
		public void GridInitialise(int numColumns, int rowHeight, float [] columnProportions)
		{
			_grid.Initialise(numColumns, rowHeight, columnProportions);
		}

		public void GridInitialise(int numColumns, int rowHeight)
		{
			_grid.Initialise (numColumns, rowHeight);
		}

		public void GridAddHeaderRow (string code, string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}

		public void GridAddRowAt (string code, string[] rowText, bool selectable, int rowIndex)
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

		public void GridDeleteRow(string rowCode)
		{
			_grid.DeleteRow(rowCode);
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
			_grid.MoveRow(fromIndex, toIndex);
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

		public void GridSetCellText(int rowIndex, int columnIndex, string newText)
		{
			_grid.SetCellText(rowIndex, columnIndex, newText);
		}

		public void GridScrollToTop()
		{
			_grid.ScrollToTop();
		}

		public void GridSetCellImage(int rowIndex, int columnIndex, string cellImage, bool resourceFile)
		{
			_grid.SetCellImage(rowIndex, columnIndex, cellImage, resourceFile);
		}

		public void GridEditRowText(int rowIndex, string[] newText)
		{
			_grid.EditRow(rowIndex, newText);
		}

		public void GridEditRowText(string code, string[] newText)
		{
			_grid.EditRow(code, newText);
		}

		public void GridEditCurrentRowText(string[] newText)
		{
			_grid.EditCurrentRow(newText);
		}

		public string GetCellText(int rowIndex, int cellIndex)
		{
			return _grid.GetCellText(rowIndex, cellIndex);
		}

		public void GridSetAllRowsSelected(bool selected, bool raiseEvent)
		{
			_grid.SetRowSelectedAll(selected, raiseEvent);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs the base refresh, then gives the same _currentTheme to the grid, the scroll buttons
		/// and the text box.
		/// </summary>
		protected override void RefreshTheme ()
		{
			base.RefreshTheme();
			_grid.CurrentTheme = _currentTheme;
			_gridScrollButtons.CurrentTheme = _currentTheme;
			_gridTextBox.CurrentTheme = _currentTheme;
			_gridTextBox.EditFormLocation = this.Location;
		}

		private void InitializeComponent()
		{
			this.Name = "NavAppDialogType6";
			this.Text = "NavAppDialogType6";
		}
		#endregion	
	}
}
