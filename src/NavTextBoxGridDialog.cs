/*
 * A NavDialog that lays out a location text box across the top, a fixed label row beneath it, a
 * grid inside a panel, and a vertical strip of scroll buttons to the right. Most public members
 * forward directly to the grid or the text box, and scroll-button clicks become grid scroll calls.
 * Layout runs in OnResize only once a theme exists, because the scroll strip width comes from the
 * theme. The text box's EditFormLocation is copied from the form's Location at construction, on
 * every theme refresh and whenever the form moves.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Torrimex.Navsuite.Common.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// This dialog will display a location text box at the top followed by a grid with a vertical scroll bar.
	/// </summary>
	public class NavTextBoxGridDialog : NavDialog
	{
		private System.ComponentModel.Container components					= null;
		/// <summary>
		/// Field initializers run before the base constructor, so these controls already exist if
		/// OnResize fires during base construction.
		/// </summary>
		private NavLabel                        _gridLabel					= new NavLabel();
		private NavTextBox						_locationTextBox			= new NavTextBox();
		private NavGrid							_grid						= new NavGrid();
		private NavPanel						_gridPanel					= new NavPanel();
		private NavScrollButtons				_gridScrollButtons			= new NavScrollButtons();

		public NavTextBoxGridDialog(string key) : base(key)
		{
			// Initialise components.
			InitializeComponent();

			// Add the controls to the basePanel
			_backPanel.Controls.Add(this._gridPanel);	
			_backPanel.Controls.Add(this._gridLabel);

			_gridPanel.Controls.Add(this._grid);

			_backPanel.Controls.Add(this._gridScrollButtons);		
			_backPanel.Controls.Add(this._locationTextBox);
			// The form's Location this early may not be final, so it is copied again in
			// RefreshTheme and OnLocationChanged.
			_locationTextBox.EditFormLocation = this.Location;

			// RefreshTheme never touches the label, so this hard-coded font and these colors stay
			// in effect under every theme.
			_gridLabel.Font = new Font("Arial", 16);
			_gridLabel.ForeColor = Color.Black;
			_gridLabel.BackColor = System.Drawing.Color.LightBlue;
			_gridLabel.TextAlign = ContentAlignment.MiddleLeft;
			
			// Add handlers
			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			// Without a theme there is no ScrollButtonHeightWidth to size the scroll strip, so
			// layout waits for a resize after the theme is set.
			if(_currentTheme == null)
			{
				return;
			}

			// Layout is suspended so that the chain of dependent positions below is applied as one
			// batch.
			this.SuspendLayout();

			_locationTextBox.Location = _availableRegion.Location;
			// Example: for a 600x400 region and a 50-pixel scroll width, the text box is 600x40
			// (400 * 0.1f truncated), the label is 550x40 and the panel is 550x320.
			_locationTextBox.Size = new Size(_availableRegion.Width , (int)(_availableRegion.Height * 0.1f));

			_gridLabel.Location = new Point(_locationTextBox.Left, _locationTextBox.Bottom); 
			_gridLabel.Size = new Size(_availableRegion.Width - this._currentTheme.GetDimension(Torrimex.Navsuite.UI.ThemeDimension.ScrollButtonHeightWidth), (int)(_availableRegion.Height * 0.1f));

			_gridPanel.Location = new Point(_gridLabel.Left,_gridLabel.Bottom);
			_gridPanel.Size = new Size(_gridLabel.Width, _availableRegion.Height - _gridLabel.Height - _locationTextBox.Height);

			// Every resize overwrites the rowHeight passed to GridInitialise, so grid rows always
			// match the label height.
			_grid.RowHeight = _gridLabel.Height;
			_grid.Location = new Point(0,0);			
			_grid.Size = new Size(this._gridPanel.Width, _availableRegion.Height - _gridLabel.Height - _locationTextBox.Height);

			// The grid sits at the panel's origin, so _grid.Right equals the grid width (550 in
			// the example). The strip starts at the label's top and is 400 - 40 = 360 high,
			// spanning the label and the grid.
			_gridScrollButtons.Location = new Point(_grid.Right,_gridLabel.Top); 
			_gridScrollButtons.Size = new Size(_currentTheme.GetDimension(Torrimex.Navsuite.UI.ThemeDimension.ScrollButtonHeightWidth), _availableRegion.Height - _locationTextBox.Height);

			this.ResumeLayout();
		}

		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			// Up and Down move one row, while PageUp and PageDown move a page. Any other button
			// value is ignored.
			switch(e.Button)
			{				
				case NavScrollButton.Home : _grid.ScrollToTop(); break;
				case NavScrollButton.PageUp : _grid.ScrollPage(ScrollDirection.Up); break;
				case NavScrollButton.Up :	_grid.Scroll(ScrollDirection.Up,1); break;
				case NavScrollButton.Down :		_grid.Scroll(ScrollDirection.Down,1); break;
				case NavScrollButton.PageDown : _grid.ScrollPage(ScrollDirection.Down); break;
				case NavScrollButton.End : _grid.ScrollToBottom(); break;
			}
		}

		/// <summary>
		/// Cell sizes will be specified with column proportions.
		/// </summary>
		/// <param name="numColumns"></param>
		/// <param name="rowHeight"></param>
		/// <param name="columnProportions"></param>
		public void GridInitialise(int numColumns, int rowHeight, float[] columnProportions)
		{
			// The rowHeight given here lasts only until the next OnResize sets RowHeight from the
			// label height.
			this._grid.Initialise(numColumns,rowHeight,columnProportions);
		}
		
		/// <summary>
		/// Cell sizes evenly divided by numColumns.
		/// </summary>
		/// <param name="numColumns"></param>
		/// <param name="rowHeight"></param>
		public void GridInitialise(int numColumns, int rowHeight)
		{
			this._grid.Initialise(numColumns,rowHeight);
		}

		/// <summary>
		/// This row cannot be selected and will always be positioned at the top row of the grid.
		/// So we can have more then one header row.
		/// </summary>
		/// <param name="rowText"></param>
		public void GridAddHeaderRow(String code, string[] rowText)
		{
			this._grid.AddHeaderRow(code, rowText);
		}

		public void GridAddRowAt(string code, string[] rowText, bool selectable, int rowIndex)
		{
			// The row index and selectable flag are passed through unchanged; any range checking
			// happens in NavGrid.
			this._grid.AddRowAt(code, rowText,selectable,rowIndex);
		}
		public void GridAddRowAt(string code, string[] rowText, int rowIndex)
		{
			this._grid.AddRowAt(code, rowText,rowIndex);
		}
		public void GridAddRow(string code, string[] rowText)
		{
			this._grid.AddRow(code, rowText);
		}
		public void GridAddRow(string code, string[] rowText, bool selectable)
		{
			this._grid.AddRow(code, rowText, selectable);
		}
		public void GridDeleteRow(int rowIndex)
		{
			this._grid.DeleteRow(rowIndex);
		}
		public void GridDeleteCurrentSelectedRow()
		{
			this._grid.DeleteCurrentSelectedRow();
		}
		public void GridDeleteAllRows()
		{
			this._grid.DeleteAllRows();
		}
		public string[] GridSelectedRowCodes()
		{
			return this._grid.SelectedRowCodes();
		}
		public int GridCurrentSelectedRowIndex()
		{
			return this._grid.CurrentSelectedRowIndex;
		}
		public void GridMoveRow(int fromIndex, int toIndex)
		{
			this._grid.MoveRow(fromIndex, toIndex);
		}
		public void GridMoveSelectedRowTo(int toIndex)
		{
			this._grid.MoveSelectedRowTo(toIndex);
		}
		public void GridMoveSelectedRowBy(int numRows)
		{
			this._grid.MoveSelectedRowBy(numRows);
		}
		public void GridScrollToRowIndex(int rowIndex)
		{
			this._grid.ScrollToRowIndex(rowIndex);
		}
		public void GridSetCellText(int rowIndex, int columnIndex, string newText)
		{
			this._grid.SetCellText(rowIndex,columnIndex,newText);
		}
		public void GridSetCellImage(int rowIndex, int columnIndex, string cellImage, bool resourceFile)
		{
			this._grid.SetCellImage(rowIndex, columnIndex,cellImage, resourceFile);
		}
		public void GridSetRowSelected(int rowIndex, bool selected, bool raiseEvent)
		{
			this._grid.SetRowSelected(rowIndex, selected, raiseEvent);
		}
		/// <summary>
		/// Handlers are attached directly to the grid's RowSelected event, so they receive the
		/// grid's own sender and arguments, not this dialog.
		/// </summary>
		public event GridRowClickedEventHandler GridRowSelected
		{
			add
			{
				this._grid.RowSelected +=value;
			}
			remove
			{
				this._grid.RowSelected -=value;
			}
		}

		public string GridLabelText
		{
			get
			{
				return this._gridLabel.Text;
			}
			set
			{
				this._gridLabel.Text = value;
			}
		}

		public string TextBoxTitle 
		{ 
			get 
			{  
				return _locationTextBox.Title; 
			}
			set 
			{ 
				_locationTextBox.Title = value; 
			}
		}

		public string TextBoxContent 
		{ 
			get 
			{  
				return _locationTextBox.Content; 
			}
			set 
			{ 
				_locationTextBox.Content = value; 
			}
		}

		/// <summary>
		/// Handlers are attached directly to the text box's ContentChanged event, so they receive
		/// the text box's own sender and arguments, not this dialog.
		/// </summary>
		public event NavTextboxContentChangedEventHandler TextBoxContentChanged
		{
			add
			{
				this._locationTextBox.ContentChanged +=value;
			}
			remove
			{
				this._locationTextBox.ContentChanged -=value;
			}
		}

		

		#region IMessageResponsiveComponent

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		protected override void RefreshTheme()
		{
			base.RefreshTheme();

			// The theme is pushed to each child that takes one. The grid label and the panel are
			// not themed here.
			this._grid.CurrentTheme = this._currentTheme;
			this._gridScrollButtons.CurrentTheme = this._currentTheme;
			this._locationTextBox.CurrentTheme = this._currentTheme;
			this._locationTextBox.EditFormLocation = this.Location;
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			// EditFormLocation follows the form whenever it moves.
			this._locationTextBox.EditFormLocation = this.Location;
		}

		private void InitializeComponent()
		{
			// 
			// _dialogType6
			// 
			this.Name = "NavAppDialogType6";
			this.Text = "NavAppDialogType6";
		}
	}
}
