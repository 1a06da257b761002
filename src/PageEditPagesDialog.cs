/*
 * Drives a three-step dialog whose panels are stacked in the back panel and brought to the front
 * one at a time by Show: a grid of page buttons, a grid of five layout buttons, and an editor for
 * a page's name, instruments-bar flag and per-panel content. On the two button panels a selection
 * frame marks the current choice and follows clicks and arrow keys, and each move is forwarded
 * through the PageSelected and LayoutSelected events. The editor keeps two parallel lists, one
 * slot per layout panel, holding the chosen application and view key. Picking a row in the
 * applications grid fills the views grid and writes the current panel's slot. Every change
 * re-checks which applications may still be chosen and whether Save can be enabled. The
 * select-page buttons, layout buttons and selection frames must be set up by the caller before the
 * dialog is shown or themed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.Common.Interface;
using System.Collections.Generic;
using Torrimex.Navsuite.Common.Enumerations;


namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A dialog with three stacked panels for picking a page, picking a layout and editing a page's
	/// content.
	/// </summary>
	public class PageEditPagesDialog : NavDialog
	{
		/// <summary>
		/// Frame drawn around the chosen select-page button; HandlePanButton finds the current
		/// button by matching this frame's position.
		/// </summary>
		private NavSelectionFrame _selectPageSelectionFrame;
		private NavSelectionFrame _selectLayoutSelectionFrame;
		/// <summary>
		/// Gap between a selection frame and the button it surrounds, 5% of the first page button's
		/// width; frame position is button position minus this value.
		/// </summary>
		private int _selectionFrameBorder;
		/// <summary>
		/// Colour passed to newly built selection frames; a change only reaches frames created by a
		/// later SetUpSelectionFrames call.
		/// </summary>
		private Color _selectionFrameColor = Color.White;

		public event MultiChangedEventHandler PageSelected;
		public event MultiChangedEventHandler LayoutSelected;

		//Use SelectPageButtons to get the selectable pages
		public MultiButton[] SelectPageButtons { get { return _selectPageButtons; } }

		/// <summary>
		/// Starts as an array of nulls; each element must be filled through SelectPageButtons
		/// before AddButtonsToSelectPagePanel or SetUpSelectionFrames runs.
		/// </summary>
		private MultiButton[] _selectPageButtons = new MultiButton[PageDataController.NumFavourites];
		/// <summary>
		/// Looked up from the dialog menu each time the editor is shown, so SetSaveButtonState only
		/// works after a ShowEditPagePanel call.
		/// </summary>
		private MultiButton _saveButton;
		private string _defaultTitle;
        private MultiButton _btnSingle;
        private MultiButton _btnBi;
        private MultiButton _btnTri;
        private MultiButton _btnThreeToOne;
        private MultiButton _btnQuad;
        NavTextBox _textBoxName;
        NavCheckBox _checkBoxIB;
        NavPageLayoutSelector _layoutSelector;
        NavGrid _gridApps;
        NavScrollButtons _scrollButtonsGridApps;
        NavGrid _gridViews;
        /// <summary>
        /// One entry per layout panel, indexed by panel number; null means no application chosen
        /// yet for that panel.
        /// </summary>
        private List<ApplicationType?> _selectedApps = new List<ApplicationType?>();
        /// <summary>
        /// Parallel to _selectedApps; string.Empty means no view chosen for that panel.
        /// </summary>
        private List<string> _selectedViews = new List<string>();
        /// <summary>
        /// Applications offered in the editor, each with an optional table of views whose column 0
        /// is the row code and column 1 the display text.
        /// </summary>
        private ApplicationViewList[] _appsViews;
        private ApplicationType[] _apps;
        /// <summary>
        /// Index in the applications grid of the row picked for the current panel, or null when
        /// none is picked; the views grid handler does nothing while it is null.
        /// </summary>
        private int? _selectedAppRowIndex = null;

        public string DefaultTitle { set { _defaultTitle = value; } }

        public List<ApplicationType?> SelectedApps { get { return _selectedApps; } }
        public List<string> SelectedViews { get { return _selectedViews; } }
        public string PageName { get { return _textBoxName.Content; } }
        public bool InstrumentsBarOn { get { return _checkBoxIB.Checked; } }

        /// <summary>
        /// Records which step is showing, so HandlePanButton knows which selection frame the arrow
        /// keys move.
        /// </summary>
        private WizardPage _wizPage;
        private System.ComponentModel.Container components;
        private NavPanel _currentPanel;
        private NavPanel _selectPagePanel = new NavPanel();
        private NavPanel _selectLayoutPanel = new NavPanel();
        private NavPanel _editPagePanel = new NavPanel();


        /// <summary>
        /// Builds the editor controls before adding the three panels, so each panel already holds
        /// its controls when it first joins the back panel.
        /// </summary>
        public PageEditPagesDialog(string key)
            :
            base(key)
        {
            InitializeComponent();
            SetupEditPagePanelControls();
            _backPanel.Controls.Add(_selectPagePanel);
            _backPanel.Controls.Add(_selectLayoutPanel);
            _backPanel.Controls.Add(_editPagePanel);
        }

        /// <summary>
        /// The first panel is shown only once a focus manager exists, because Show fetches it to
        /// register the focusable controls.
        /// </summary>
        protected override void OnFocusManagerSet(FocusManager fmgr)
        {
            Show(_selectPagePanel);
        }

        /// <summary>
        /// Focus can move only between the panel at the front and the dialog menu's current panel.
        /// </summary>
        public override Control[] GetFocusableControls() {
            return new Control[] { _currentPanel, DialogMenu.CurrentPanel };
        }

        /// <summary>
        /// Makes the given panel current and in front, then replaces the focus manager's focusable
        /// controls so keyboard focus cannot land on a hidden panel.
        /// </summary>
        private void Show(NavPanel ctl)
        {
            FocusManager fm = FocusManagerProvider.GetFocusManager();
            _currentPanel = ctl;
            ctl.BringToFront();
            fm.SetFocusableControls(false, GetFocusableControls());
            DialogMenu.InitFocus();
        }

        public Size ButtonPanelSize { get { return _selectPagePanel.Size; } }

        /// <summary>
        /// Puts the layout selection frame around the button for the given layout before showing
        /// the panel; a layout not in the switch leaves the frame where it was.
        /// </summary>
        public void ShowSelectLayoutPanel(DisplayType layout)
        {
            switch (layout)
            {
                case DisplayType.SinglePanel:
                    _selectLayoutSelectionFrame.Location = new Point(_btnSingle.Location.X - _selectionFrameBorder,
                                               _btnSingle.Location.Y - _selectionFrameBorder);
                    break;
                case DisplayType.BiPanel:
                    _selectLayoutSelectionFrame.Location = new Point(_btnBi.Location.X - _selectionFrameBorder,
                                               _btnBi.Location.Y - _selectionFrameBorder);
                    break;
                case DisplayType.TriPanel:
                    _selectLayoutSelectionFrame.Location = new Point(_btnTri.Location.X - _selectionFrameBorder,
                                               _btnTri.Location.Y - _selectionFrameBorder);
                    break;
                case DisplayType.QuadPanel:
                    _selectLayoutSelectionFrame.Location = new Point(_btnQuad.Location.X - _selectionFrameBorder,
                                               _btnQuad.Location.Y - _selectionFrameBorder);
                    break;
                case DisplayType.ThreeToOnePanel:
                    _selectLayoutSelectionFrame.Location = new Point(_btnThreeToOne.Location.X - _selectionFrameBorder,
                                               _btnThreeToOne.Location.Y - _selectionFrameBorder);
                    break;
            }
            Show(_selectLayoutPanel);
            _wizPage = WizardPage.LayoutSelector;
        }

     
        /// <summary>
        /// Opens the editor for a new page: every panel of the chosen layout starts empty and Save
        /// starts disabled until each panel has content.
        /// </summary>
        public void ShowEditPagePanel(DisplayType pageLayout, string pageTitle, ApplicationViewList[] apps)
        {
            // Both grids are emptied first, so a reopened editor lists only the apps given and
            // none of them selected.
            _gridViews.DeleteAllRows();
            _gridApps.DeleteAllRows();
            _wizPage = WizardPage.Editor;
            SetupEditPagePanelControlLayout();
            _textBoxName.Content = pageTitle;
            _checkBoxIB.Checked = false;
            _layoutSelector.DisplayType = pageLayout;
            _selectedApps.Clear();
            
            // One null application and one empty view per layout panel; e.g. a layout with 3
            // panels gives [null, null, null] and ["", "", ""].
            for (int i = 0; i < _layoutSelector.NumPanels; i++)
            {
                _selectedApps.Add(null);
            }
            _selectedViews.Clear();
            for (int i = 0; i < _layoutSelector.NumPanels; i++)
            {
                _selectedViews.Add(string.Empty);
            }
            _layoutSelector.SetPanelLabels( LT.Get("Select Content"));
            _appsViews = apps;
            // The plain application types are kept apart so AppLimitController can check them
            // against the ones already placed in other panels.
            _apps = new ApplicationType[_appsViews.Length];
            //Copy just the ApplicationType to the _apps array
            for (int i = 0; i < _appsViews.Length; i++)
            {
                _apps[i] = _appsViews[i].AppType;
            }
            
            string code;
            for (int i = 0; i < _appsViews.Length; i++)
            {
                code = _appsViews[i].AppType.ToString();
                // The row code is the enum name, so the row handlers can later turn it back into
                // an ApplicationType with Enum.Parse; the visible text is the translated name.
                _gridApps.AddRow(code, new string[] { LT.Get("ApplicationType"+code) });
            }
            _gridApps.ScrollToTop();
            Show(_editPagePanel);
            // Availability is worked out after the panel is shown and the rows are added, since it
            // sets selectability row by row in the grid.
            SetApplicationAvailability();
            _saveButton = DialogMenu.GetButton("EditPagePanel", "btnSave");
            SetSaveButtonState();
        }

        /// <summary>
        /// Clears the row selection in the applications grid and empties the views grid, leaving
        /// the per-panel lists untouched.
        /// </summary>
        public void ResetPageLists()
        {
            _gridApps.SetRowSelectedAll(false, false);
            _gridViews.DeleteAllRows();
        }
        
        /// <summary>
        /// Opens the editor for an existing page described by a settings map; besides the three
        /// fixed keys, every key must be a panel number as an integer string.
        /// </summary>
        public void ShowEditPagePanel(Dictionary<string, string> settings, ApplicationViewList[] apps)
        {
            _gridViews.DeleteAllRows();
            _gridApps.DeleteAllRows();

            SetupEditPagePanelControlLayout();
            // The settings must contain PageTitle, ShowInstrumentsBar and DisplayType; a missing
            // key or a value that does not parse throws.
            _textBoxName.Content = LT.GetOptional(settings["PageTitle"]);
            _checkBoxIB.Checked = bool.Parse(settings["ShowInstrumentsBar"]);
            _layoutSelector.DisplayType = (DisplayType)Enum.Parse(typeof(DisplayType), settings["DisplayType"]);
            _selectedApps.Clear();
            _selectedViews.Clear();
            // Each panel entry appends one slot to both lists and sets the label of the panel
            // whose number is the key.
            foreach (KeyValuePair<string, string> kvp in settings)
            {
                string key = kvp.Key;
                if (key != "DisplayType" && key != "PageTitle" && key != "ShowInstrumentsBar")
                {
                    char[] delimiters = new char[] { '|' };
                    // A value has the form "App" or "App|ViewKey"; e.g. "X|A.B" gives application
                    // X with view key "A.B".
                    string[] arr = kvp.Value.Split(delimiters);
                    if (arr.Length > 0)
                    {
                        string appName = arr[0];
                        // The first part must be an ApplicationType name, or Enum.Parse throws.
                        ApplicationType appType = (ApplicationType)Enum.Parse(typeof(ApplicationType), arr[0]);
                        string viewKey = string.Empty;
                        if (arr.Length > 1)
                        {
                            viewKey = arr[1];
                        }
                        _selectedApps.Add(appType);
                        if (viewKey != string.Empty)
                        {
                            string[] strArray = viewKey.Split('.');
                            // Only a view key containing a dot adds a second label line; e.g.
                            // "A.B" gives the translated app name, a newline, then "[translated
                            // A.B]", while "AB" gives the app name alone but is still stored as
                            // the view.
                            if (strArray != null && strArray.Length > 1)
                            {
                                appName = LT.Get("ApplicationType" + appName) + "\n[" + LT.Get(viewKey) + "]";
                            }
                            else
                            {
                                appName = LT.Get("ApplicationType" + appName);
                            }
                        }
                        else
                        {
                            appName = LT.Get("ApplicationType" + appName);
                        }
                        _layoutSelector.SetPanelLabel(System.Convert.ToInt32(key), appName); 
                        _selectedViews.Add(viewKey);
                
                    }
                }
            }
           
            _appsViews = apps;
            _apps = new ApplicationType[_appsViews.Length];
            //Copy just the ApplicationType to the _apps array
            for (int i = 0; i < _appsViews.Length; i++)
            {
                _apps[i] = _appsViews[i].AppType;
            }

            string code;
            for (int i = 0; i < _appsViews.Length; i++)
            {
                code = _appsViews[i].AppType.ToString();
                _gridApps.AddRow(code, new string[] { LT.Get("ApplicationType"+code) });
            }
            _gridApps.ScrollToTop();
            Show(_editPagePanel);
            SetApplicationAvailability();
            _saveButton = DialogMenu.GetButton("EditPagePanel", "btnSave");
            SetSaveButtonState();
        }

        /// <summary>
        /// Every element of _selectPageButtons must be non-null here; each one is themed, added to
        /// the page panel and wired to SelectPage_StateChanged.
        /// </summary>
        public void AddButtonsToSelectPagePanel()
        {
            for(int i = 0 ; i < _selectPageButtons.Length ; i++)
            {
                _selectPageButtons[i].CurrentTheme = _currentTheme;
                _selectPagePanel.Controls.Add(_selectPageButtons[i]);
                
                _selectPageButtons[i].StateChanged += new MultiChangedEventHandler(SelectPage_StateChanged);
            }
        }

        /// <summary>
        /// Removes any earlier frames first, so calling this again, for example after a resize or a
        /// new frame colour, does not stack frames on the panels.
        /// </summary>
        public void SetUpSelectionFrames()
        {
            if(_selectPageSelectionFrame != null)
            {
                _selectPagePanel.Controls.Remove(_selectPageSelectionFrame);
            }
            if(_selectLayoutSelectionFrame != null)
            {
                _selectLayoutPanel.Controls.Remove(_selectLayoutSelectionFrame);
            }

            // E.g. a 200-pixel-wide page button gives a border of 10, so a frame at (90, 90)
            // surrounds a button at (100, 100).
            _selectionFrameBorder = (int)(_selectPageButtons[0].Width * 0.05F);
            _selectPageSelectionFrame = new NavSelectionFrame(_selectPageButtons[0].Size, 
                _selectionFrameBorder, _selectionFrameColor);
            _selectPagePanel.Controls.Add(_selectPageSelectionFrame);
            _selectPageSelectionFrame.Location = new Point(_selectPageButtons[0].Location.X - _selectionFrameBorder,
               _selectPageButtons[0].Location.Y - _selectionFrameBorder);

            // The layout frame reuses the page border width and starts around the single-panel
            // button, so SetupSelectLayoutPanelControls must already have created the layout
            // buttons.
            _selectLayoutSelectionFrame = new NavSelectionFrame(_btnSingle.Size,
                _selectionFrameBorder, _selectionFrameColor);
            _selectLayoutPanel.Controls.Add(_selectLayoutSelectionFrame);
            _selectLayoutSelectionFrame.Location = new Point(_btnSingle.Location.X - _selectionFrameBorder,
                _btnSingle.Location.Y - _selectionFrameBorder);
        }

        /// <summary>
        /// The three arrays must each hold at least five entries, in the order single, bi, tri,
        /// three-to-one, quad.
        /// </summary>
        public void SetupSelectLayoutPanelControls(string[] buttonData, string[] buttonLabels, Image[] buttonImages)
        {
            //Configure Buttons
            _btnSingle = new MultiButton(buttonLabels[0]);
            _btnBi = new MultiButton(buttonLabels[1]);
            _btnTri = new MultiButton(buttonLabels[2]);
            _btnThreeToOne = new MultiButton(buttonLabels[3]);
            _btnQuad = new MultiButton(buttonLabels[4]);
            
            _btnSingle.DomainData = buttonData[0];
            _btnBi.DomainData = buttonData[1];
            _btnTri.DomainData = buttonData[2];
            _btnThreeToOne.DomainData = buttonData[3];
            _btnQuad.DomainData = buttonData[4];
            _btnSingle.AdditionalImage = buttonImages[0];
            _btnBi.AdditionalImage = buttonImages[1];
            _btnTri.AdditionalImage = buttonImages[2];
            _btnThreeToOne.AdditionalImage = buttonImages[3];
            _btnQuad.AdditionalImage = buttonImages[4];
            _btnSingle.StateChanged += new MultiChangedEventHandler(SelectLayout_StateChanged);
            _btnBi.StateChanged += new MultiChangedEventHandler(SelectLayout_StateChanged);
            _btnTri.StateChanged += new MultiChangedEventHandler(SelectLayout_StateChanged);
            _btnThreeToOne.StateChanged += new MultiChangedEventHandler(SelectLayout_StateChanged);
            _btnQuad.StateChanged += new MultiChangedEventHandler(SelectLayout_StateChanged);

			_btnSingle.KeyNormalBackgroundImage = "DisplayDialogBtnDefaultActiveUp";
			_btnSingle.KeyMouseHoverBackgroundImage = "DisplayDialogBtnDefaultSelected";
			_btnSingle.KeyMouseDownBackgroundImage = "DisplayDialogBtnDefaultActiveDown";
			_btnSingle.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnSingle.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnSingle.KeyFontMain = "BtnTextFontMainDefault";
			_btnSingle.KeyFontValue = "BtnTextFontValueDefault";

			_btnBi.KeyNormalBackgroundImage = "DisplayDialogBtnDefaultActiveUp";
			_btnBi.KeyMouseHoverBackgroundImage = "DisplayDialogBtnDefaultSelected";
			_btnBi.KeyMouseDownBackgroundImage = "DisplayDialogBtnDefaultActiveDown";
			_btnBi.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnBi.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnBi.KeyFontMain = "BtnTextFontMainDefault";
			_btnBi.KeyFontValue = "BtnTextFontValueDefault";

			_btnTri.KeyNormalBackgroundImage = "DisplayDialogBtnDefaultActiveUp";
			_btnTri.KeyMouseHoverBackgroundImage = "DisplayDialogBtnDefaultSelected";
			_btnTri.KeyMouseDownBackgroundImage = "DisplayDialogBtnDefaultActiveDown";
			_btnTri.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnTri.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnTri.KeyFontMain = "BtnTextFontMainDefault";
			_btnTri.KeyFontValue = "BtnTextFontValueDefault";

			_btnThreeToOne.KeyNormalBackgroundImage = "DisplayDialogBtnDefaultActiveUp";
			_btnThreeToOne.KeyMouseHoverBackgroundImage = "DisplayDialogBtnDefaultSelected";
			_btnThreeToOne.KeyMouseDownBackgroundImage = "DisplayDialogBtnDefaultActiveDown";
			_btnThreeToOne.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnThreeToOne.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnThreeToOne.KeyFontMain = "BtnTextFontMainDefault";
			_btnThreeToOne.KeyFontValue = "BtnTextFontValueDefault";

			_btnQuad.KeyNormalBackgroundImage = "DisplayDialogBtnDefaultActiveUp";
			_btnQuad.KeyMouseHoverBackgroundImage = "DisplayDialogBtnDefaultSelected";
			_btnQuad.KeyMouseDownBackgroundImage = "DisplayDialogBtnDefaultActiveDown";
			_btnQuad.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnQuad.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnQuad.KeyFontMain = "BtnTextFontMainDefault";
			_btnQuad.KeyFontValue = "BtnTextFontValueDefault";
			
			//Configure the panel
            _selectLayoutPanel.Controls.Add(_btnSingle);
            _selectLayoutPanel.Controls.Add(_btnBi);
            _selectLayoutPanel.Controls.Add(_btnTri);
            _selectLayoutPanel.Controls.Add(_btnThreeToOne);
            _selectLayoutPanel.Controls.Add(_btnQuad);
        }

        /// <summary>
        /// Places the five layout buttons in two rows of a three-column grid: single, bi and tri on
        /// top; three-to-one under single and quad under bi.
        /// </summary>
        private void SetupSelectLayoutPanelControlLayout()
		{
            // Don't update layout if controls have not been initialised
            if (_btnSingle == null) {
                return;
            }

			// Each button is 20% of the panel in each direction; e.g. a 1000 x 500 panel gives 200
			// x 100 buttons.
			Size size = new Size((int)(_selectLayoutPanel.Width * 0.2F), (int)(_selectLayoutPanel.Height * 0.2F));
			// Equal gaps share the space left by three columns and two rows; e.g. (1000 - 600) / 4
			// = 100 across and (500 - 200) / 3 = 100 down, giving lefts 100, 400, 700 and tops
			// 100, 300.
			int xShift = (_selectLayoutPanel.Width - (size.Width * 3)) / 4;
			int yShift = (_selectLayoutPanel.Height - (size.Height * 2)) / 3;
			// The image is a square 60% of the button height, centred across and 30% down; e.g.
			// 100-pixel height gives a 60 x 60 image at (70, 30).
			Size imageSize = new Size((int)(size.Height * 0.6F), (int)(size.Height * 0.6F));
			Point imagePos = new Point((size.Width - imageSize.Width)/2, (int)(size.Height * 0.30F));
			int textPosY = (int)(size.Height * 0.08F);

			_btnSingle.Size = size; _btnBi.Size = size; _btnTri.Size = size; _btnThreeToOne.Size = size; _btnQuad.Size = size;

			_btnSingle.ButtonTextPosition = new Point(-1, textPosY); _btnBi.ButtonTextPosition = new Point(-1, textPosY);
			_btnTri.ButtonTextPosition = new Point(-1, textPosY); _btnThreeToOne.ButtonTextPosition = new Point(-1, textPosY);
			_btnQuad.ButtonTextPosition = new Point(-1, textPosY);

			_btnSingle.AdditionalImageSize = imageSize; _btnBi.AdditionalImageSize = imageSize; _btnTri.AdditionalImageSize = imageSize;
			_btnThreeToOne.AdditionalImageSize = imageSize; _btnQuad.AdditionalImageSize = imageSize;

			_btnSingle.AdditionalImageTopLeft = imagePos; _btnBi.AdditionalImageTopLeft = imagePos; _btnTri.AdditionalImageTopLeft = imagePos;
			_btnThreeToOne.AdditionalImageTopLeft = imagePos; _btnQuad.AdditionalImageTopLeft = imagePos;

			_btnSingle.Left = xShift; _btnBi.Left = xShift * 2 + size.Width; _btnTri.Left = xShift * 3 + size.Width * 2;
			_btnThreeToOne.Left = _btnSingle.Left; _btnQuad.Left = _btnBi.Left;

			_btnSingle.Top = yShift; _btnBi.Top = yShift; _btnTri.Top = yShift;
			_btnThreeToOne.Top = yShift * 2 + size.Height; _btnQuad.Top = _btnThreeToOne.Top;
		}

		/// <summary>
		/// Creates the editor controls once, in the constructor; their sizes and places are set
		/// later by SetupEditPagePanelControlLayout.
		/// </summary>
		private void SetupEditPagePanelControls()
		{
			// Create Controls
			_textBoxName = new NavTextBox();
			_textBoxName.EditFormLocation = this.Location;
            _textBoxName.ValidationType = ValidationType.PanelName;
			_checkBoxIB = new NavCheckBox();
			_layoutSelector = new NavPageLayoutSelector();
			_gridApps = new NavGrid();
            _gridApps.AllowLeftExit = true;
            _gridApps.Name = "Apps";
			_gridViews = new NavGrid();
            _gridViews.AllowLeftExit = true;
            _gridViews.Name = "Views";
			_scrollButtonsGridApps = new NavScrollButtons();
			
			//Link ScrollButtons to grids
            _scrollButtonsGridApps.SetFocusLink(new FocusLink(null, null, _gridApps, _gridViews));
            _textBoxName.TitleWidth = 0.3f;
            _textBoxName.ContentWidth = 0.5f;
            _textBoxName.Title = LT.Get("Page Name:");
			_textBoxName.ContentChanged += new NavTextboxContentChangedEventHandler(_textBoxName_ContentChanged);
            _checkBoxIB.Title = LT.Get("_PageEditInstrumentBar");
			_checkBoxIB.Checked = false;
            _layoutSelector.SelectionChanged += new EventHandler(_layoutSelector_SelectionChanged);
			// Row height taken from the panel height at construction;
			// SetupEditPagePanelControlLayout resets both grids to the text box height each time
			// the editor is shown.
			int rowHeight = _editPagePanel.Height / 10;
			_gridApps.Initialise(1, rowHeight);
			_gridApps.AddHeaderRow("0", new string[] { LT.Get("Application") });
			_gridApps.RowSelected += new GridRowClickedEventHandler(_gridApps_RowSelected);
			_scrollButtonsGridApps.ButtonClicked += new NavScrollButtonClickedDelegate(_scrollButtonsGridApps_ButtonClicked);
			_gridViews.Initialise(1, rowHeight);
			_gridViews.AddHeaderRow("0", new string[] { LT.Get("View") });
			_gridViews.RowSelected += new GridRowClickedEventHandler(_gridViews_RowSelected);

			// Add Controls to panel
			_editPagePanel.Controls.Add(_textBoxName);
			_editPagePanel.Controls.Add(_checkBoxIB);
			_editPagePanel.Controls.Add(_layoutSelector);
			_editPagePanel.Controls.Add(_gridApps);
            _editPagePanel.Controls.Add(_scrollButtonsGridApps);
			_editPagePanel.Controls.Add(_gridViews);
		}

        /// <summary>
        /// A name edit switches the dialog menu to the editor's button panel and re-checks whether
        /// Save may be enabled.
        /// </summary>
        void _textBoxName_ContentChanged(object sender, NavTextboxContentChangedArgs e) {
            DialogManager.SetDialogMenuPanel("EditPagePanel");
            SetSaveButtonState();
        }

        /// <summary>
        /// Choosing another layout panel clears the views list and the applications selection, then
        /// recomputes availability with that panel's own application no longer counted.
        /// </summary>
        void _layoutSelector_SelectionChanged(object sender, EventArgs e)
		{
			_gridViews.DeleteAllRows();
			_gridApps.SetRowSelectedAll(false, false);
            SetApplicationAvailability();
        }

        /// <summary>
        /// Save is enabled only when every panel slot holds an application, and a slot holding
        /// ApplicationType.Null also needs a view; e.g. [A, Null] with views ["", "v"] enables it,
        /// while [A, null] disables it.
        /// </summary>
        private void SetSaveButtonState()
        {
            int panelIndex = 0;
            foreach (ApplicationType? appType in _selectedApps)
            {
                if (appType == null)
                {
                    _saveButton.State = ButtonState.Disabled;
                    return;
                }
                else if (appType == ApplicationType.Null && _selectedViews[panelIndex] == string.Empty)
                {
                    _saveButton.State = ButtonState.Disabled;
                    return;
                }
                panelIndex++;
            }
            _saveButton.State = ButtonState.Enabled;
        }

		/// <summary>
		/// Keeps the current panel's slot, its label and the views grid in step with the
		/// applications grid selection.
		/// </summary>
		private void _gridApps_RowSelected(object sender, GridRowSelectedEventArgs e)
		{
			_gridViews.DeleteAllRows();
            if (e.Selected)
            {
                ApplicationType appType = (ApplicationType)Enum.Parse(typeof(ApplicationType), e.SelectedRowCode);
                if (_layoutSelector.SelectedPanelIndex != null)
                {
                    // A new application always clears the panel's view, so a view of the previous
                    // application cannot be left behind.
                    _selectedApps[(int)_layoutSelector.SelectedPanelIndex] = appType;
                    _selectedViews[(int)_layoutSelector.SelectedPanelIndex] = string.Empty;
                }
                for (int i = 0; i < _appsViews.Length; i++)
                {
                    if (_appsViews[i].AppType == appType)
                    {
                        _selectedAppRowIndex = e.SelectedRowIndex;
                        // An application without views labels the panel at once, since no views
                        // row will be picked to do it.
                        if (_appsViews[i].Views == null)
                        {
                            _layoutSelector.SelectedPanelLabel = ((NavGridRow)_gridApps.Rows[(int)_selectedAppRowIndex]).Cells[0].Text;
                            break;
                        }
                        // GetUpperBound(0) is the last row index, so the loop is inclusive; e.g. a
                        // 3 x 2 views table adds rows 0, 1 and 2.
                        for (int j = 0; j <= _appsViews[i].Views.GetUpperBound(0); j++)
                        {
                            _gridViews.AddRow(_appsViews[i].Views[j, 0], new string[] { _appsViews[i].Views[j, 1] });
                        }
                        _gridViews.ScrollToTop();
                        break;
                    }
                }
            }
            else
            {
                // With no panel selected there is no slot to clear.
                if (_layoutSelector.SelectedPanelIndex != null)
                {
                    _selectedApps[(int)_layoutSelector.SelectedPanelIndex] = null;
                    _selectedViews[(int)_layoutSelector.SelectedPanelIndex] = string.Empty;
                }
                _layoutSelector.SelectedPanelLabel = LT.Get("Select Content");
                _selectedAppRowIndex = null;
            }
            SetSaveButtonState();
		}

        /// <summary>
        /// Marks each applications grid row selectable unless AppLimitController rules it out given
        /// the applications placed in the other panels.
        /// </summary>
        private void SetApplicationAvailability()
        {
            //Reset availability before processing
            for (int j = 1; j < _gridApps.Rows.Count; j++)
            {
                _gridApps.SetRowSelectable(j, true);
            }
            //Get a list of the other application types that are in other selected panels
            List<ApplicationType?> selectedApps = new List<ApplicationType?>();
            for (int i = 0; i < _selectedApps.Count; i++)
            {
                // The current panel's own choice is left out so it can still be swapped for
                // another application; with no panel selected every filled slot counts.
                if (i != _layoutSelector.SelectedPanelIndex || _layoutSelector.SelectedPanelIndex == null)
                {
                    if (_selectedApps[i] != null)
                    {
                        selectedApps.Add(_selectedApps[i]);
                    }
                }
            }
            //Apply any restrictions
            ApplicationType[] invalidApps = AppLimitController.GetInvalidApplications(selectedApps.ToArray(), _apps);
            for (int i = 1; i < _gridApps.Rows.Count; i++)
            {
                for (int j = 0; j < invalidApps.Length; j++)
                {
                    // Each row code is parsed back to an ApplicationType and compared with every
                    // ruled-out type; the first match makes the row unselectable.
                    if ((ApplicationType)Enum.Parse(typeof(ApplicationType), ((NavGridRow)_gridApps.Rows[i]).Code) == invalidApps[j])
                    {
                        _gridApps.SetRowSelectable(i, false);
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// Adds or removes the chosen view on the current panel's label and slot; the application
		/// name is read from the remembered applications row.
		/// </summary>
		private void _gridViews_RowSelected(object sender, GridRowSelectedEventArgs e)
		{
            if (_selectedAppRowIndex != null)
            {
                if (e.Selected)
                {
                    // The label becomes the application text, a newline, then the view text in
                    // brackets, matching the form built when existing settings are loaded.
                    _layoutSelector.SelectedPanelLabel =
                        ((NavGridRow)_gridApps.Rows[(int)_selectedAppRowIndex]).Cells[0].Text +
                        "\n[" + ((NavGridRow)_gridViews.Rows[e.SelectedRowIndex]).Cells[0].Text + "]";
                    if (_layoutSelector.SelectedPanelIndex != null)
                        _selectedViews[(int)_layoutSelector.SelectedPanelIndex] = 
                            ((NavGridRow)_gridViews.Rows[e.SelectedRowIndex]).Code;
                }
                else
                {
                    _layoutSelector.SelectedPanelLabel =
                        ((NavGridRow)_gridApps.Rows[(int)_selectedAppRowIndex]).Cells[0].Text;
                    if (_layoutSelector.SelectedPanelIndex != null)
                        _selectedViews[(int)_layoutSelector.SelectedPanelIndex] = string.Empty;
                }
                SetSaveButtonState();
            }
		}

		/// <summary>
		/// Maps each scroll button to the matching move of the applications grid: one row for Up
		/// and Down, a page for PageUp and PageDown, and the ends for Home and End.
		/// </summary>
		private void _scrollButtonsGridApps_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
            switch (e.Button)
            {
                case NavScrollButton.Home:
                    _gridApps.ScrollToTop();
                    break;
                case NavScrollButton.PageUp:
                    _gridApps.ScrollPage(ScrollDirection.Up);
                    break;
                case NavScrollButton.Up:
                    _gridApps.Scroll(ScrollDirection.Up, 1);
                    break;
                case NavScrollButton.PageDown:
                    _gridApps.ScrollPage(ScrollDirection.Down);
                    break;
                case NavScrollButton.Down:
                    _gridApps.Scroll(ScrollDirection.Down, 1);
                    break;
                case NavScrollButton.End:
                    _gridApps.ScrollToBottom();
                    break;
            }
			
		}

		/// <summary>
		/// Sizes the editor from its panel: left half holds the name, checkbox and layout picture;
		/// right half holds the applications grid, scroll buttons and views grid.
		/// </summary>
		private void SetupEditPagePanelControlLayout()
		{
			// E.g. a 1000 x 500 panel gives a 500 x 50 text box and checkbox, a 500 x 375 layout
			// selector, a 250 x 500 applications grid, 83-pixel scroll buttons and a 166-pixel
			// views grid.
			_textBoxName.Size = new Size(_editPagePanel.Width / 2, _editPagePanel.Height / 10);
			_checkBoxIB.Size = _textBoxName.Size;
			_layoutSelector.Size = new Size(_textBoxName.Width, (_textBoxName.Width * 3) / 4);
			_gridApps.Size = new Size(_textBoxName.Width / 2,_editPagePanel.Height);
			_gridApps.ResetRowHeight(_textBoxName.Height);
			_scrollButtonsGridApps.Size = new Size(_gridApps.Width / 3, _gridApps.Height);
			_gridViews.Size = new Size((_gridApps.Width * 2) / 3, _gridApps.Height);
            _gridViews.ResetRowHeight(_textBoxName.Height);

			_textBoxName.Location = new Point(0, 0);
			_checkBoxIB.Location = new Point(_textBoxName.Left, _textBoxName.Bottom);
			// The layout selector is centred in the height left under the checkbox; e.g. (400 -
			// 375) / 2 = 12 below y = 100 puts it at y = 112.
			int localHeight = _editPagePanel.Height - _checkBoxIB.Bottom;
			_layoutSelector.Location = new Point(_textBoxName.Left, _checkBoxIB.Bottom + (localHeight - _layoutSelector.Height) / 2);
			// The right-hand controls sit side by side starting at the text box's right edge; e.g.
			// x = 500, 750 and 833 for the sizes above.
			_gridApps.Location = new Point(_textBoxName.Right, _textBoxName.Top);
			_scrollButtonsGridApps.Location = new Point(_gridApps.Right, _textBoxName.Top);
			_gridViews.Location = new Point(_scrollButtonsGridApps.Right, _textBoxName.Top);
		}

		#region NavDialog Overrides
		/// <summary>
		/// Handles arrow keys on the two button panels by moving the selection frame and raising
		/// the matching event; returns false on any other step so the key is left to the caller.
		/// </summary>
		public override bool HandlePanButton(Keys keyCode)
		{
			if(_wizPage == WizardPage.PageSelector)
			{
				// The current button is found by matching the frame position against each button;
				// if none matches, index 0 is used.
				int index = 0;
				for(int i = 0 ; i < _selectPageButtons.Length ; i++)
				{
					if(_selectPageSelectionFrame.Top == _selectPageButtons[i].Location.Y - _selectionFrameBorder)
					{
						if(_selectPageSelectionFrame.Left == _selectPageButtons[i].Location.X - _selectionFrameBorder)
						{
							index = i;
							break;
						}
					}
				}
				// Buttons are treated as rows of three; moves that would leave the array are
				// ignored, e.g. from index 4 Up goes to 1 but from index 1 Up stays at 1.
				switch(keyCode)
				{
					case Keys.Right:
                        if (index + 1 < _selectPageButtons.Length) { index++; }
						break;
					case Keys.Left:
                        if (index - 1 >= 0) { index--; }
						break;
					case Keys.Up:
                        if (index - 3 >= 0) { index -= 3; }
						break;
					case Keys.Down:
                        if (index + 3 < _selectPageButtons.Length) { index += 3; }
						break;
				}
				_selectPageSelectionFrame.Location = new Point(_selectPageButtons[index].Left - _selectionFrameBorder, 
					_selectPageButtons[index].Top - _selectionFrameBorder);
                if (PageSelected != null) {
				    PageSelected(_selectPageButtons[index], 
					    new MultiChangedEventArgs(new MultiButtonTemplate(_selectPageButtons[index])));
                }
			}
			else if(_wizPage == WizardPage.LayoutSelector)
			{
				MultiButton selectedButton;
				// The frame's top tells the row: matching the single-panel button's top means the
				// upper row, anything else the lower row; the left then tells the button.
				if(_selectLayoutSelectionFrame.Top == _btnSingle.Top - _selectionFrameBorder)
				{
					if(_selectLayoutSelectionFrame.Left == _btnSingle.Left - _selectionFrameBorder)
					{
						selectedButton = _btnSingle;
						if(keyCode == Keys.Down) { selectedButton = _btnThreeToOne; }
						else if(keyCode == Keys.Right) { selectedButton = _btnBi; }
					}					
					else if(_selectLayoutSelectionFrame.Left == _btnBi.Left - _selectionFrameBorder)
					{
                        selectedButton = _btnBi;
						switch(keyCode)
						{
							case Keys.Left:
								selectedButton = _btnSingle;
								break;
							case Keys.Right:
								selectedButton = _btnTri;
								break;
							case Keys.Down:
								selectedButton = _btnQuad;
								break;
						}
					}	
					else
					{
                        selectedButton = _btnTri;
						switch(keyCode)
						{
							case Keys.Left:
								selectedButton = _btnBi;
								break;
							case Keys.Right:
							// From tri both Right and Down go to three-to-one, and from
							// three-to-one Left goes back to tri, so the five buttons can be
							// walked as one sequence.
							case Keys.Down:
								selectedButton = _btnThreeToOne;
								break;
						}
					}	
				}
				else
				{
					if(_selectLayoutSelectionFrame.Left == _btnThreeToOne.Left - _selectionFrameBorder)
					{
						selectedButton = _btnThreeToOne;
						switch(keyCode)
						{
							case Keys.Left:
								selectedButton = _btnTri;
								break;
							case Keys.Right:
								selectedButton = _btnQuad;
								break;
							case Keys.Up:
								selectedButton = _btnSingle;
								break;
						}
					}	
					else 
					{ 
                        selectedButton = _btnQuad;
						if(keyCode == Keys.Left) { selectedButton = _btnThreeToOne; }
						else if(keyCode == Keys.Up) { selectedButton = _btnBi; }
					}
				}
				_selectLayoutSelectionFrame.Location = new Point(selectedButton.Left - _selectionFrameBorder, 
					selectedButton.Top - _selectionFrameBorder);
				LayoutSelected(selectedButton, new MultiChangedEventArgs(new MultiButtonTemplate(selectedButton)));
			}
			else
			{
				return false;
			}
			return true;
		}

		
		/// <summary>
		/// Pushes the dialog's current theme to every child control; the layout buttons must
		/// already exist, so SetupSelectLayoutPanelControls has to run before any theme refresh.
		/// </summary>
		protected override void RefreshTheme()
		{
			base.RefreshTheme ();
			if(_selectPageButtons != null)
			{
                for(int i = 0 ; i < _selectPageButtons.Length ; i++)
                {
                    if (_selectPageButtons[i] != null)
                    {
                        _selectPageButtons[i].CurrentTheme = _currentTheme;
                    }
                }
			}
			if(_gridApps != null)
			{
				_gridApps.CurrentTheme = _currentTheme;
			}
			if(_gridViews != null)
			{
				_gridViews.CurrentTheme = _currentTheme;
			}
            _btnSingle.CurrentTheme = _currentTheme; _btnBi.CurrentTheme = _currentTheme; _btnTri.CurrentTheme = _currentTheme;
			_btnThreeToOne.CurrentTheme = _currentTheme; _btnQuad.CurrentTheme = _currentTheme;
			// Only the stored colour changes; frames already on the panels keep their colour until
			// SetUpSelectionFrames rebuilds them.
			_selectionFrameColor = Color.Red;
			
			_selectPagePanel.BackgroundImage = _currentTheme.GetImage("DialogBkgDefault"); 
			_selectLayoutPanel.BackgroundImage = _currentTheme.GetImage("DialogBkgDefault"); 
			_editPagePanel.BackgroundImage = _currentTheme.GetImage("DialogBkgDefault"); 
			_textBoxName.CurrentTheme = _currentTheme;
			// The text box's edit form position is refreshed here because the dialog may have
			// moved since it was created.
			_textBoxName.EditFormLocation = this.Location;
			_scrollButtonsGridApps.CurrentTheme = _currentTheme;
			_checkBoxIB.CurrentTheme = _currentTheme;
		}

		/// <summary>
		/// All three panels share the region the base dialog leaves free, so whichever is in front
		/// fills the same space.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.SuspendLayout();

			_selectPagePanel.Location = _availableRegion.Location; _selectPagePanel.Size = _availableRegion.Size;
			_selectLayoutPanel.Location = _availableRegion.Location; _selectLayoutPanel.Size = _availableRegion.Size;
			_editPagePanel.Location = _availableRegion.Location; _editPagePanel.Size = _availableRegion.Size;
			
			//Layout out subcomponents
            SetupSelectLayoutPanelControlLayout(); //Must be called inside OnResize because otherwise CurrentTheme is not available
			
			this.ResumeLayout( );
		}
		#endregion
		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.Name = "DisplayEditPagesDialog";
		}
		#endregion

		/// <summary>
		/// A click on a page button moves the page frame onto it and passes the same event on to
		/// PageSelected subscribers.
		/// </summary>
		private void SelectPage_StateChanged(object sender, MultiChangedEventArgs e)
		{
			MultiButton button = (MultiButton)sender;
			_selectPageSelectionFrame.Location = new Point(button.Location.X - _selectionFrameBorder,
				button.Location.Y - _selectionFrameBorder);
            if (PageSelected != null) { PageSelected(sender, e); }
		}
        /// <summary>
        /// A click on a layout button moves the layout frame onto it and passes the same event on
        /// to LayoutSelected subscribers.
        /// </summary>
        private void SelectLayout_StateChanged(object sender, MultiChangedEventArgs e)
		{
			MultiButton button = (MultiButton)sender;
			_selectLayoutSelectionFrame.Location = new Point(button.Location.X - _selectionFrameBorder,
				button.Location.Y - _selectionFrameBorder);
            if (LayoutSelected != null) { LayoutSelected(sender, e); }
		}
        public override IFocusTransferPolicy GetFocusPolicy()
        {
            return new FocusPolicy2D(1, 3000);
        }

	}
}
