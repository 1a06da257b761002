/*
 * Shows captioned images in a scrolling grid with scroll buttons beside it. Ok, Cancel and an
 * optional color menu sit in a soft-key menu. The caller sets SelectedImageTitle and then
 * ImageList, which rebuilds the grid and preselects the matching row. Selecting a row enables Ok.
 * Pressing Ok raises ImageSelected with the row's caption and a 1-based color number, and Cancel
 * raises CancelClicked, so callers learn the choice through these two events.
 */
using System;
using System.Collections;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{

	public class NavImageSelectForm : NavEditDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created by the field initialiser and never reassigned, so the constructor and LoadGrid
		/// can use it at once.
		/// </summary>
		private Torrimex.Navsuite.Common.UI.NavGrid _grid = new Torrimex.Navsuite.Common.UI.NavGrid();
		/// <summary>
		/// Assigned in the constructor; until then OnResize skips layout.
		/// </summary>
		private Torrimex.Navsuite.Common.UI.NavScrollButtons _gridScrollButtons;
		/// <summary>
		/// Starts disabled and is toggled by _grid_RowSelected to follow the grid's selection.
		/// </summary>
		private MultiButton _btnOK;
		private MultiButton _btnCancel;
		/// <summary>
		/// Always created so OnResize, RefreshTheme and the Ok handler can use it, but it gets
		/// color children and joins the menu only when _ColorSelectable is true.
		/// </summary>
		private MultiButton _btnColor;

		/// <summary>
		/// True when the constructor's selectedColor is above zero.
		/// </summary>
		private bool						_ColorSelectable;
		private System.Drawing.Image		_SelectedImage;
		private string						_SelectedImageTitle;
		/// <summary>
		/// Backing delegates for the ImageSelected and CancelClicked events; they stay null with no
		/// subscribers, so each raise checks them first.
		/// </summary>
		private ImageSelectedDelegate		ImageSelectedEvents;
		private EventHandler				CancelClickedEvents;

		private System.Drawing.Image[]		_images;
		/// <summary>
		/// Each entry is an object[] whose [0] is the caption, taken via ToString, and [1] an
		/// Image; LoadGrid casts entries that way, so any other shape throws.
		/// </summary>
		private ArrayList					_imageList;

		/// <summary>
		/// Disposes the form
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Silver;
			this.Text = "NavImageSelectform";
		}
		#endregion

		/// <summary>
		/// Property to get/set the selected image
		/// </summary>
		public System.Drawing.Image SelectedImage
		{
			get{ return _SelectedImage; }
			set{ _SelectedImage = value; }
		}

		/// <summary>
		/// Property to get/set the selected image title
		/// </summary>
		public string SelectedImageTitle
		{
			get {return _SelectedImageTitle;}
			set {_SelectedImageTitle = value;}
		}

		/// <summary>
		/// Add/remove code for the ImageSelectedDelegate events
		/// </summary>
		public event ImageSelectedDelegate ImageSelected
		{
			add {ImageSelectedEvents += value;}
			remove {ImageSelectedEvents -= value;}
		}

		/// <summary>
		/// Add/remove code for the EventHandler events
		/// </summary>
		public event EventHandler CancelClicked
		{
			add 
			{
				CancelClickedEvents += value;
			}
			remove 
			{
				CancelClickedEvents -= value;
			}
		}

		/// <summary>
		/// Property to get/set images to be shown
		/// </summary>
		public System.Drawing.Image[] Images
		{
			get {return _images;}
			// LoadGrid reads only ImageList, so the grid shows that list's entries whichever
			// property is set.
			set {_images = value; LoadGrid();}
		}

		/// <summary>
		/// Property to get/set an ArrayList of images to be shown
		/// </summary>
		public ArrayList ImageList
		{
			get {return _imageList;}
			// Setting this rebuilds the grid at once, so SelectedImageTitle must already be set
			// for its row to be preselected.
			set {_imageList = value; LoadGrid();}
		}

		/// <summary>
		/// Constructor; a selected color greater than zero enables color selection
		/// </summary>
		public NavImageSelectForm(int selectedColor)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize and add other customised components
			_grid.Initialise(2,45);
			_grid.RowSelected += new GridRowClickedEventHandler(_grid_RowSelected);

			_gridScrollButtons = new NavScrollButtons();

			_backPanel.Controls.Add(_grid);
			_backPanel.Controls.Add(_gridScrollButtons);

			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
	
			_btnOK = new MultiButton();
			_btnOK.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			_btnOK.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			_btnOK.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			_btnOK.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnOK.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnOK.KeyFontMain = "BtnTextFontMainDefault";
			_btnOK.Name = "btnOK";
			_btnOK.Text = LT.Get("Ok");
			_btnOK.DomainData = "";
			_btnOK.Visible = true;
			_btnOK.State = ButtonState.Disabled;
			_btnOK.StateChanged += new MultiChangedEventHandler(_btnOK_StateChanged);

			_btnCancel = new MultiButton();
			_btnCancel.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			_btnCancel.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			_btnCancel.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			_btnCancel.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnCancel.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnCancel.KeyFontMain = "BtnTextFontMainDefault";
			_btnCancel.Name = "btnCancel";
			_btnCancel.Text = LT.Get("Cancel");
			_btnCancel.DomainData = "";
			_btnCancel.IsReturn = true;
			// Any state change on Cancel goes through Cancel(), which raises CancelClicked.
			_btnCancel.StateChanged += new MultiChangedEventHandler(_btnCancel_StateChanged);
			_btnCancel.Visible = true;

			// Zero or negative means no color menu. Positive values must be 1 to 6, since
			// GetIconColorName indexes a six-name table with selectedColor - 1.
			_ColorSelectable = selectedColor > 0;
			_btnColor = new MultiButton();
			if (_ColorSelectable)
			{
				_btnColor.Type = ButtonType.Menu;
				_btnColor.Text = LT.Get("Color");
				_btnColor.DomainData = "";
				_btnColor.ChildrenPosition = MenuPosition.Null;
				_btnColor.ChildrenPositionOffset = new System.Drawing.Point(0,0);
				_btnColor.ButtonTextPosition = new System.Drawing.Point(-1,-1);
				_btnColor.KeyTextColorEnabled = "BtnTextColorDefaultActive";
				_btnColor.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
				_btnColor.KeyFontMain = "BtnTextFontMainDefault";
				_btnColor.KeyFontValue = "BtnTextFontValueDefault";
				_btnColor.KeyAdditionalTextColorEnabled = "BtnAddTextColorDefaultActive";
				_btnColor.KeyNormalBackgroundImage = "RightMenuBtnValueActiveUp";
				_btnColor.KeyMouseDownBackgroundImage = "RightMenuBtnValueActiveDown";
				_btnColor.KeyMouseHoverBackgroundImage = "RightMenuBtnValueSelected";

				// Children are added in the same order as GetIconColorName's table, so child index
				// plus one equals the color number.
				MultiButtonTemplate template = new MultiButtonTemplate("Blue", ButtonState.Enabled, LT.Get("Blue"), new System.Drawing.Point(-1,-1));
				_btnColor.AddChild(template);
				template = new MultiButtonTemplate("Green", ButtonState.Enabled, LT.Get("Green"), new System.Drawing.Point(-1,-1));
				_btnColor.AddChild(template);
				template = new MultiButtonTemplate("Red", ButtonState.Enabled, LT.Get("Red"), new System.Drawing.Point(-1,-1));
				_btnColor.AddChild(template);
				template = new MultiButtonTemplate("Purple", ButtonState.Enabled, LT.Get("Purple"), new System.Drawing.Point(-1,-1));
				_btnColor.AddChild(template);
				template = new MultiButtonTemplate("Yellow", ButtonState.Enabled, LT.Get("Yellow"), new System.Drawing.Point(-1,-1));
				_btnColor.AddChild(template);
				template = new MultiButtonTemplate("Gray", ButtonState.Enabled, LT.Get("Gray"), new System.Drawing.Point(-1,-1));
				_btnColor.AddChild(template);

				string selColorName = GetIconColorName(selectedColor);
				// "Blue","Green","Red","Purple","Yellow","Gray"
				_btnColor.CurrentSelectedChildIndex = (selectedColor - 1);
				// For example, selectedColor 3 selects child index 2, Red, and shows its
				// translated name as the button's extra text.
				_btnColor.AdditionalButtonText = selColorName;
			}
		}

		private void _grid_RowSelected(object sender, GridRowSelectedEventArgs e)
		{
			// Enabled for one or more selected rows, disabled when the selection is cleared.
			if (e.NumRowsSelected > 0)
			{
				_btnOK.State = ButtonState.Enabled;
			}
			else
			{
				_btnOK.State = ButtonState.Disabled;
			}
		}

		private void _btnCancel_StateChanged(object sender, MultiChangedEventArgs e)
		{
			Cancel();
		}

		private void Cancel()
		{
			// With no subscriber, pressing Cancel does nothing.
			if (CancelClickedEvents != null)
				CancelClickedEvents(this, EventArgs.Empty);
		}

		private void _btnOK_StateChanged(object sender, MultiChangedEventArgs e)
		{
			// Raised only with a selected row and a subscriber. The key is the first selected row
			// code, which LoadGrid set to the image caption.
			if (_grid.SelectedRowCodes().Length > 0 && ImageSelectedEvents != null)
			{
				ImageSelectedEventArgs args = new ImageSelectedEventArgs();
				args.SelectedImageKey = _grid.SelectedRowCodes()[0];
				// Turns the 0-based menu index back into the 1-based color number the constructor
				// takes, e.g. index 4 gives 5, Yellow.
				args.SelectedColor = (byte)(1 + _btnColor.CurrentSelectedChildIndex);
				ImageSelectedEvents(this, args);
			}
		}

		private void LoadGrid()
		{
			// Without an ImageList there is nothing to show, and the grid keeps its current rows.
			if (_imageList == null)
				return;

			_grid.DeleteAllRows();
			// Rows are rebuilt from an empty grid, so i is used as the index of the row each
			// AddRow appends, both for SetCellImage and for selection.
			int i=0;

			int selIndex = -1;
			foreach(object[] obj in _imageList)
			{
				string caption = obj[0].ToString();
				// The caption is both the row code and the second cell's text; the first cell is
				// left empty and gets the image next.
				_grid.AddRow(caption, new string[]{null,caption});
				_grid.SetCellImage(i, 0,(System.Drawing.Image)obj[1]);
				// Titles match ignoring case, and with duplicate captions the last match wins. For
				// example, captions Anchor, Buoy, anchor with title ANCHOR give selIndex 2.
				if (_SelectedImageTitle != null && obj[0].ToString().ToLower() == _SelectedImageTitle.ToLower())
				{
					selIndex = i;
				}
				i++;
			}
			// Scrolling to the top first means an unmatched title leaves the list at its start; a
			// matched row is then selected and scrolled into view.
			_grid.ScrollToTop();
			if (selIndex != -1)
			{
				_grid.SetRowSelected(selIndex, true, true);
				_grid.ScrollToRowIndex(selIndex);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			// OnResize can run before the scroll buttons exist or before a theme is set, so layout
			// waits for all three.
			if (_grid!=null && _gridScrollButtons!=null && _currentTheme!=null)
			{
				// The grid fills the available region less one button width, and the scroll
				// buttons take that strip on its right. For example, a region 600 wide with
				// 80-wide buttons gives a 520-wide grid, with the buttons at x = grid.Right.
				_grid.Size = new System.Drawing.Size(_availableRegion.Width - _currentTheme.GetDimension(Torrimex.Navsuite.UI.ThemeDimension.ButtonWidth), _availableRegion.Height);

				_grid.Location = _availableRegion.Location;

				_gridScrollButtons.Size = new System.Drawing.Size(_currentTheme.GetDimension(Torrimex.Navsuite.UI.ThemeDimension.ButtonWidth), _availableRegion.Height);

				_gridScrollButtons.Location = new System.Drawing.Point(_grid.Right, _grid.Top);

				_btnCancel.Size = _currentTheme.GetSize(Torrimex.Navsuite.UI.ThemeSize.Button_Standard);

				_btnOK.Size = _btnCancel.Size;

				_btnColor.Size = _currentTheme.GetSize(Torrimex.Navsuite.UI.ThemeSize.Button_Standard);
				_btnColor.AdditionalButtonTextPosition = new System.Drawing.Point(-1, (int)(_btnColor.Height * 0.65)); //Set initial location for the additional text for the button
				_btnColor.ChildrenButtonSize = new System.Drawing.Size(_btnColor.Width, _btnColor.Height); //Set the size for the children of the multi-button.
			}
		}

		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			// Any button value not listed is ignored.
			switch(e.Button)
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

		protected override void RefreshTheme()
		{
			base.RefreshTheme ();
			
			// Need to explicitly set themes of child controls that don't reside in the 
			// controls collection
			_grid.CurrentTheme = _currentTheme;
			_gridScrollButtons.CurrentTheme = _currentTheme;
			_btnColor.CurrentTheme = _currentTheme;
			_btnCancel.CurrentTheme = _currentTheme;
			_btnOK.CurrentTheme = _currentTheme;

			// The menu buttons are placed from theme locations here rather than in OnResize, so
			// each theme change moves them.
			_btnColor.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.Button_4);
			_btnOK.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.Button_9); 
			_btnCancel.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.Button_10);
		}

		public override void SetupSoftKeyMenu()
		{
			base.SetupSoftKeyMenu ();
			DialogMenu.AddPanel("MainPanel");
			DialogMenu.CurrentTheme = _currentTheme;

			// Ok and Cancel always join the panel; the color menu joins only when selectable.
			DialogMenu.AddButton("MainPanel", _btnOK);
			DialogMenu.AddButton("MainPanel", _btnCancel);
			if (_ColorSelectable) 
			{
				DialogMenu.AddButton("MainPanel", _btnColor);
			}

			DialogMenu.SetCurrentPanel("MainPanel");
		}

		/// <summary>
		/// Helper get for the icon name based on the icon colorID
		/// </summary>
		/// <param name="colorID"></param>
		/// <returns></returns>
		public static string GetIconColorName(int colorID)
		{
			string[] colorNames = {"Blue","Green","Red","Purple","Yellow","Gray"}; 
			// colorID must be 1 to 6, as other values throw IndexOutOfRangeException. The English
			// name is translated through LT.Get, e.g. 6 gives the translation of Gray.
			return LT.Get(colorNames[colorID-1]);
		}
	}
}
