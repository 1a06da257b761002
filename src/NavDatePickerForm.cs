using System;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
    #region MonthInfo structure

    /// <summary>
    /// Internal structure used when selecting a month for the date picker
    /// </summary>
    internal struct MonthInfo
    {
        // Number of days in this month in a non-leap year
        private byte _Days;

        /// <summary>
        /// Name is the translated label shown on the month button and in the month text box.
        /// </summary>
        public string Name;
        // Get only 1-based number (=index+1)
        public byte Number;
        // Get days in this month for the given year: 30, 31, or 28 (Feb in non-leap year)
        // 29 days for Feb in a leap year
        public int Days(int year)
        {
            // Check if this month is February AND whether the given year is a leap year - if so, return 29 days
            if (Number == 2 && DateTime.IsLeapYear(year))
                return _Days + 1;
            else
                return _Days;
        }

        /// <summary>
        /// days is the non-leap-year length; Days(year) adds one only for month 2 in a leap year,
        /// e.g. new MonthInfo("FEB", 2, 28).Days(2024) gives 29.
        /// </summary>
        public MonthInfo(string name, byte number, byte days)
        {
            Name = LT.Get("_month_" + name);
            Number = number;
            // The display name comes from the translation table, so Name is language-dependent and
            // must not be used to identify a month; use Number instead.
            _Days = days;
        }
    }
    #endregion

    #region DateSelectedEventArgs class
    /// <summary>
    /// Carries the confirmed date to DateSelected handlers; the Kind is already set to match the
    /// date passed into the form.
    /// </summary>
    public class DateSelectedEventArgs : EventArgs
    {
        #region Constructor and private data
        /// <summary>
        /// Constructor for the DateSelectedEventArgs instance
        /// </summary>
        /// <param name="newDateTime"></param>
        public DateSelectedEventArgs(DateTime newDateTime)
        {
            _NewDate = newDateTime;
        }

        /// <summary>
        /// Private data: the date being changed to
        /// </summary>
        private DateTime _NewDate;
        #endregion

        #region Public Accessor properties
        /// <summary>
        /// Accessor/Mutator property for the new time
        /// </summary>
        public DateTime NewDate
        {
            get { return _NewDate; }
            set { _NewDate = value; }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Date picker form
    /// </summary>
    public class NavDatePickerForm : NavEditDialog
    {
        private const string TagDateButton = "DateBtn";

        // On-screen dates buttons
        private const int NUM_BUTTON_ROWS = 4;
        /// <summary>
        /// Four rows of eight give 32 slots for days 1 to 31, and the last slot has empty text so
        /// it is always hidden.
        /// </summary>
        private const int NUM_BUTTON_COLUMNS = 8;
        /// <summary>
        /// These must stay equal to NUM_BUTTON_ROWS - 1 and NUM_BUTTON_COLUMNS - 1, because
        /// arrow-key navigation clamps indexes to them.
        /// </summary>
        private const int LAST_ROW_INDEX = 3;
        private const int LAST_COLUMN_INDEX = 7;

        // On-screen month buttons
        private const int MONTH_BUTTON_ROWS = 2;
        /// <summary>
        /// Two rows of six must match the twelve entries in _Months, because InitialiseButtons maps
        /// row*6+col straight into that array.
        /// </summary>
        private const int MONTH_BUTTON_COLUMNS = 6;

        // Array of months; order corresponds to DateTime.Value.Month of each month
        private MonthInfo[] _Months;
        private Font _Font;        
        private bool _buttonsInitialised = false; 
        private MultiButton _btnOK;
        private MultiButton _btnCancel;
        private MaskedTextBox _txtDate;
        private MaskedTextBox _txtMonth;
        private MaskedTextBox _txtYear;
        private DateTimeKind _Kind;
        private NavOnscreenKBButton btnLastYear;
        private NavOnscreenKBButton btnThisYear;
        private NavOnscreenKBButton btnNextYear;
        private Panel keyPadPanel;
        private System.ComponentModel.Container components;

        // Arrays to hold the onscreen days and months buttons
        private NavOnscreenKBButton[,] _buttonsDates;
        private NavOnscreenKBButton[,] _buttonsMonths;
        /// <summary>
        /// The shape must match NUM_BUTTON_ROWS by NUM_BUTTON_COLUMNS; the trailing "" slot is
        /// hidden by SetDateButtons, and its empty text keeps the numeric parse from running.
        /// </summary>
        private string[,] _buttonDateStrings= new string[,] { { "1", "2", "3", "4", "5", "6", "7", "8" },
                                                             { "9", "10", "11", "12", "13", "14", "15", "16" },
                                                             { "17", "18", "19", "20", "21", "22", "23", "24" },
                                                             { "25", "26", "27", "28", "29", "30", "31", "" }};

        // Store of the last date button with focus
        private int _currentButtonColumnIndex = 0;
        private int _currentButtonRowIndex = 0;

        /// <summary>
        /// A content of DateTime.MinValue means no date was given, so today's date and Kind are
        /// used instead.
        /// </summary>
        public NavDatePickerForm(DateTime content)
        {
            // Generate array of months
            _Months = new MonthInfo[] {
                                    new MonthInfo("JAN", 1, 31), 
                                    new MonthInfo("FEB", 2, 28), 
                                    new MonthInfo("MAR", 3, 31), 
                                    new MonthInfo("APR", 4, 30), 
                                    new MonthInfo("MAY", 5, 31), 
                                    new MonthInfo("JUN", 6, 30), 
                                    new MonthInfo("JUL", 7, 31), 
                                    new MonthInfo("AUG", 8, 31), 
                                    new MonthInfo("SEP", 9, 30), 
                                    new MonthInfo("OCT", 10, 31), 
                                    new MonthInfo("NOV", 11, 30), 
                                    new MonthInfo("DEC", 12, 31) };
            			
            // Initialize on-screen key-pad buttons
            _buttonsDates = new NavOnscreenKBButton[NUM_BUTTON_ROWS, NUM_BUTTON_COLUMNS];
            _buttonsMonths = new NavOnscreenKBButton[MONTH_BUTTON_ROWS, MONTH_BUTTON_COLUMNS];

            // InitializeComponent must run before the year buttons and text boxes are touched
            // below, because it creates them.
            InitializeComponent();

            _Font = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Bold);

            // Year
            DateTime today = DateTime.Now;
            int currentYear = today.Year;
            // The year choices are always last, this and next calendar year relative to the clock,
            // not relative to content; a content year outside that range is shown but cannot be
            // picked again once changed.
            btnThisYear.Text = currentYear.ToString();
            btnLastYear.Text = (currentYear - 1).ToString();
            btnNextYear.Text = (currentYear + 1).ToString();
            btnThisYear.Font = btnLastYear.Font = btnNextYear.Font = _Font;

            string day;
            string month;
            string year;

            // Get the selected date from the parameter, or the current date if default is passed in
            int selectedMonth;
            // The original Kind is stored so the date returned on OK keeps the caller's Local, Utc
            // or Unspecified setting.
            if (content != DateTime.MinValue)
            {
                day = content.Day.ToString();
                month = GetMonth(content.Month);
                selectedMonth = content.Month;
                year = content.Year.ToString();
                _Kind = content.Kind;
            }
            else
            {
                day = today.Day.ToString();
                month = GetMonth(selectedMonth = today.Month);
                year = today.Year.ToString();
                _Kind = today.Kind;
            }

            // Set the selected values in the text boxes
            _txtDate.Text = day;
            _txtMonth.Text = month;
            // _txtYear must be filled before SetDateKeyPad runs, because SetDateKeyPad parses it
            // to get February's length.
            _txtYear.Text = year;

            // Create Ok and Cancel buttons
            _btnOK = new MultiButton();
            _btnOK.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            _btnOK.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            _btnOK.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            _btnOK.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            _btnOK.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            _btnOK.KeyFontMain = "BtnTextFontMainDefault";
            _btnOK.Name = "btnOk";
            _btnOK.Text = LT.Get("Ok");
            _btnOK.DomainData = "";
            _btnOK.StateChanged += new MultiChangedEventHandler(_editForm_Ok_Clicked);
            _btnOK.Visible = true;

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
            _btnCancel.StateChanged += new MultiChangedEventHandler(_editForm_CancelClicked);
            // IsReturn marks Cancel as the return button of the soft-key menu.
            _btnCancel.IsReturn = true;           
            _btnCancel.Visible = true;

            // Prevent flicker
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            _txtDate.Font = _Font;
            _txtMonth.Font = _Font;
            _txtYear.Font = _Font;

            // Set up the Date and Month keypad state
            InitialiseButtons();

            // Initialise the keypad for the currently selected month
            SetDateKeyPad(selectedMonth);

            // Check/validate the selected date
            CheckDate();
        }

        protected override IFocusable GetFirstButton()
        {
            return btnThisYear;
        }

        #region Event implementation

        /// <summary>
        /// Raised when the user confirms the selected date
        /// </summary>
        public event DateSelectedDelegate DateSelected;

        /// <summary>
        /// This procedure raises the DateSelected event
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDateSelected(DateSelectedEventArgs e)
        {
            if (DateSelected != null)
                DateSelected(this, e);
        }
        #endregion

        private string GetMonth(int month)
        {
            // month is 1-based (1..12); any other value throws IndexOutOfRangeException.
            return _Months[month - 1].Name;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            // The keys and text boxes that use the font are disposed with the form.
            if (disposing)
                _Font.Dispose();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.keyPadPanel = new System.Windows.Forms.Panel();
            this._txtDate = new System.Windows.Forms.MaskedTextBox();
            this._txtMonth = new System.Windows.Forms.MaskedTextBox();
            this._txtYear = new System.Windows.Forms.MaskedTextBox();

            //Set the readonly property
            this._txtDate.ReadOnly = true;
            this._txtMonth.ReadOnly = true;
            this._txtYear.ReadOnly = true;

            this.btnLastYear = new NavOnscreenKBButton();
            this.btnThisYear = new NavOnscreenKBButton();
            this.btnNextYear = new NavOnscreenKBButton();
            this.btnLastYear.Click += new EventHandler(this.YearButtonClick);
            this.btnThisYear.Click += new EventHandler(this.YearButtonClick);
            this.btnNextYear.Click += new EventHandler(this.YearButtonClick);
            this.SuspendLayout();
            // 
            // keyPadPanel
            // 
            this.keyPadPanel.BackColor = Color.Silver;
            this.keyPadPanel.Controls.Add(this._txtDate);
            this.keyPadPanel.Controls.Add(this._txtMonth);
            this.keyPadPanel.Controls.Add(this._txtYear);
            this.keyPadPanel.Controls.Add(this.btnNextYear);
            this.keyPadPanel.Controls.Add(this.btnLastYear);
            this.keyPadPanel.Controls.Add(this.btnThisYear);
            this.BackColor = Color.Silver;
            this._backPanel.Controls.Add(this.keyPadPanel);
            this.keyPadPanel.Cursor = Cursors.Arrow;
            // 
            // NavTextboxEditForm
            // 
            this.Name = "NavTextboxEditForm";
            this.Text = "NavTextboxEditForm";
            this.KeyPress += new KeyPressEventHandler(this.NavTextboxEditForm_KeyPress);
            this.KeyDown += new KeyEventHandler(this.NavTextboxEditForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Event handlers & private methods
        /// <summary>
         /// Initialise the on screen key-pad buttons
         /// </summary>
        private void InitialiseButtons()
        {            
            // Prepare the date buttons    
            int upperBoundCols = _buttonsDates.GetUpperBound(1);      
            for (int row = 0; row <= _buttonsDates.GetUpperBound(0); row++)
            {
                for (int col = 0; col <= upperBoundCols; col++)
                {
                    // Each date button's Tag is the TagDateButton string, so the key handlers can
                    // tell the day keypad apart from the month buttons, whose Tag is a MonthInfo.
                    _buttonsDates[row, col] = new NavOnscreenKBButton();
                    _buttonsDates[row, col].Font = _Font;

                    _buttonsDates[row, col].Text = _buttonDateStrings[row, col];
                    _buttonsDates[row, col].Click += new EventHandler(this.DateButtonClick);

                    // Set this to false, so that we can implement our own tab order
                    _buttonsDates[row, col].TabStop = false;
                    _buttonsDates[row, col].Tag = TagDateButton;

                    this.keyPadPanel.Controls.Add(_buttonsDates[row, col]);
                }
            }

            // Prepare the month buttons    
            upperBoundCols = _buttonsMonths.GetUpperBound(1) + 1;      
            for (int row = 0; row <= _buttonsMonths.GetUpperBound(0); row++)
            {
                for (int col = 0; col < upperBoundCols; col++)
                {
                    NavOnscreenKBButton b = new NavOnscreenKBButton();
                    _buttonsMonths[row, col] = b;

                    // Get the corresponding index in our flat array of MonthInfo
                    int index = row*upperBoundCols + col;
                    MonthInfo info = _Months[index];

                    // The MonthInfo is boxed into Tag and cast back by Info() on click.
                    b.Tag = info;

                    b.Font = _Font;

                    b.Text = info.Name;
                    b.Click += new EventHandler(this.Month_Button_Click);

                    // Set this to false, so that we can implement our own tab order
                    b.TabStop = false;

                    this.keyPadPanel.Controls.Add(b);
                }
            }

            _buttonsInitialised = true;
        }

        /// <summary>
        /// Resolve a MonthInfo structure from the current button
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private MonthInfo Info(NavOnscreenKBButton b)
        {
            // Only valid for month buttons; a date button's Tag is a string and the cast would
            // throw InvalidCastException.
            return (MonthInfo) b.Tag;
        }

        /// <summary>
        /// Event handler for any of the month buttons being pressed
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The EventArgs arguments</param>
        private void Month_Button_Click(object sender, EventArgs e)
        {
            NavOnscreenKBButton b = (NavOnscreenKBButton)sender;
            MonthInfo info = Info(b);

            // Update the Month text box
            _txtMonth.Text = info.Name;

            // keep tag so that we can look up index automatically
            _txtMonth.Tag = info;

            // Update the dates keypad e.g. we can't select 30th February
            SetDateKeyPad(info.Number);

            // check the date and deactivate the OK button if necessary
            CheckDate();
        }

        private void SetDateKeyPad(int month)
        {
            // Set the day key-pad so that only relevant buttons are enabled
            MonthInfo info = _Months[month-1];
            // The OK handler and YearButtonClick read the current month back from this Tag.
            _txtMonth.Tag = info;
            // Throws FormatException if the year text is not a whole number; the year box is
            // read-only and filled only from year buttons or the constructor.
            int year = Convert.ToInt32(_txtYear.Text);
            // February therefore gets 28 or 29 buttons depending on the selected year.
            SetDateButtons(info.Days(year));
        }

        /// <summary>
        /// Disable all date buttons higher than the selected
        /// </summary>
        /// <param name="days"></param>
        private void SetDateButtons(int days)
        {
            // If the date text box has a value, and we're changing to a month that doesn't support that date, reset the text box
            if (_txtDate.Text != string.Empty && Convert.ToInt32(_txtDate.Text) > days)
                _txtDate.Text = string.Empty;

            for (int rowIdx = 0; rowIdx <= _buttonsDates.GetUpperBound(0); rowIdx++)
            {
                for (int colIdx = 0; colIdx <= _buttonsDates.GetUpperBound(1); colIdx++)
                {
                    try
                    {
                        // Buttons are hidden rather than disabled, so the keypad shows only days
                        // that exist; empty-text slots always fall into the hidden branch.
                        if (_buttonsDates[rowIdx, colIdx].Text != string.Empty && Convert.ToInt32(_buttonsDates[rowIdx, colIdx].Text) <= days)
                        {
                            _buttonsDates[rowIdx, colIdx].Visible = true;
                        }
                        else
                        {
                            _buttonsDates[rowIdx, colIdx].Visible = false;
                        }
                            
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Position the buttons based on the size available
        /// </summary>
        private void PositionButtons()
        {
            // Size/position the output boxes
            int dtboxWidth = (int)(keyPadPanel.Width * 0.3F);
            int hgap = (int)(keyPadPanel.Width * 0.025F);
            // The panel is split into twelve equal rows: year boxes, year buttons, two month rows
            // and four date rows use eight, and the gaps take up the rest.
            int rowHeight = keyPadPanel.Height/12;
            int vgap = rowHeight/3;

            // Size the Month buttons            
            int mbtnWidth = keyPadPanel.Width/9;
            // The gap spreads the leftover width evenly over seven spaces, e.g. width 900: buttons
            // 100 each, gap (900-600)/7 = 42.
            int mhgap = (keyPadPanel.Width - ((mbtnWidth) * MONTH_BUTTON_COLUMNS))/(MONTH_BUTTON_COLUMNS + 1);

            // Size the Date buttons            
            int dbtnWidth = keyPadPanel.Width/12;
            // Same sharing for the date row: width 900 gives buttons 75 wide and gap (900-600)/9 =
            // 33.
            int hgap2 = (keyPadPanel.Width - ((dbtnWidth) * NUM_BUTTON_COLUMNS))/(NUM_BUTTON_COLUMNS+1);

            int actualTop = vgap;

            _txtDate.Size = new Size(dtboxWidth, rowHeight);
            _txtDate.Location = new Point(hgap, actualTop);

            _txtMonth.Size = new Size(dtboxWidth, rowHeight);
            _txtMonth.Location = new Point(_txtDate.Right + hgap, actualTop);

            _txtYear.Size = new Size(dtboxWidth, rowHeight);
            _txtYear.Location = new Point(_txtMonth.Right + hgap, actualTop);

            actualTop += rowHeight + vgap;

            btnLastYear.Size = new Size(dtboxWidth, rowHeight);
            btnLastYear.Location = new Point(hgap, actualTop);

            btnThisYear.Size = new Size(dtboxWidth, rowHeight);
            btnThisYear.Location = new Point(btnLastYear.Right + hgap, actualTop);

            btnNextYear.Size = new Size(dtboxWidth, rowHeight);
            btnNextYear.Location = new Point(btnThisYear.Right + hgap, actualTop);

            actualTop += rowHeight + vgap;

            // Position the Month buttons
            int upperBoundCols = _buttonsMonths.GetUpperBound(1);      
            for (int row = 0; row <= _buttonsMonths.GetUpperBound(0); row++)
            {
                for (int col = 0; col <= upperBoundCols; col++)
                {
                    _buttonsMonths[row, col].Size = new Size(mbtnWidth, rowHeight);
                    _buttonsMonths[row, col].Location = new Point(mhgap + col * (mbtnWidth + mhgap), actualTop);
                }
                actualTop += rowHeight + vgap;
            }

            // Position the Date buttons e.g. 28, 29, 30, 31
           upperBoundCols = _buttonsDates.GetUpperBound(1);
           for (int row = 0; row <= _buttonsDates.GetUpperBound(0); row++)
           {
               for (int col = 0; col <= upperBoundCols; col++)
               {
                   _buttonsDates[row, col].Size = new Size(dbtnWidth, rowHeight);
                   // actualTop keeps growing from the month rows, so the date grid sits below
                   // them.
                   _buttonsDates[row, col].Location = new Point(hgap2 + col * (dbtnWidth + hgap2), actualTop);
               }
               actualTop += rowHeight + vgap;
           }
        }

        /// <summary>
        /// This procedure is (privately) bound to the _btnOK button;
        /// it raises the DateSelected event with the new date value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _editForm_Ok_Clicked(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            // Get the selected month
            MonthInfo info =(MonthInfo)_txtMonth.Tag;

            // Parse the selected year and date and create a DateTime
            DateTime newDt = new DateTime(Convert.ToInt32(_txtYear.Text), info.Number, Convert.ToInt32(_txtDate.Text));
            //Store the Kind from the original DateTime value
			newDt = DateTime.SpecifyKind(newDt, _Kind);

            // Raise an Event to pass the value back to the caller
            OnDateSelected(new DateSelectedEventArgs(newDt));
        }

        protected override void DialogRegionChanged()
        {
            base.DialogRegionChanged();

            // The base class can call this before InitializeComponent has created the panel, so a
            // null panel means there is nothing to lay out yet.
            if (this.keyPadPanel == null)
                return;

            keyPadPanel.Location = _availableRegion.Location;
            keyPadPanel.Size = _availableRegion.Size;
            
            // Layout is skipped until the buttons exist, because PositionButtons indexes every
            // slot of both button arrays.
            if (_buttonsInitialised)
            {
                PositionButtons();
            }

            if (_btnOK != null && _btnCancel != null)
            {
                // Without a theme, button sizing is deferred; RefreshTheme applies the theme
                // later.
                if (_currentTheme == null)
                    return;
                _btnCancel.CurrentTheme = this._currentTheme;
                _btnOK.CurrentTheme = this._currentTheme;
                _btnCancel.Size = _currentTheme.GetSize(ThemeSize.DefaultSoftKeyButtonSize);
                _btnOK.Size = _btnCancel.Size;
            }
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();

            _btnCancel.CurrentTheme = this._currentTheme;
            _btnOK.CurrentTheme = this._currentTheme;
            
            _btnOK.Location = _currentTheme.GetLocation(ThemeLocation.DialogOkButtonLocation);
            _btnCancel.Location = _currentTheme.GetLocation(ThemeLocation.DialogCancelButtonLocation);
        }

        #region KeypadHandling
        /// <summary>
        /// Handle the KeyPad being pressed
        /// </summary>
        private void DateButtonClick(object sender, System.EventArgs e)
        {
            NavOnscreenKBButton btn = ((NavOnscreenKBButton)sender);

            // Arrow keys move on from the clicked button.
            for (int row = 0; row < NUM_BUTTON_ROWS; row++)
                for (int col = 0; col < NUM_BUTTON_COLUMNS; col++)
                    if (_buttonsDates[row, col] == btn)
                    {
                        _currentButtonRowIndex = row;
                        _currentButtonColumnIndex = col;
                    }

            // Only date buttons are bound here, so the case always matches; the switch lets other
            // tags fall through unchanged.
            switch (btn.Tag.ToString())
            {
                case NavDatePickerForm.TagDateButton:
                    // Update the Item text box
                    _txtDate.Text = btn.Text;
                    break;
            }
            
            // Validate the date and show/hide the OK button accordingly
            CheckDate();
        }

        /// <summary>
        /// Handle the KeyPad being pressed
        /// </summary>
        private void YearButtonClick(object sender, System.EventArgs e)
        {
            NavOnscreenKBButton btn = ((NavOnscreenKBButton)sender);

            // Update the Year text box
            _txtYear.Text = btn.Text;

            // Reset the date keypad
            MonthInfo info = (MonthInfo)_txtMonth.Tag;
            // A year change can change February's length, so the day keypad is rebuilt and a 29th
            // that no longer exists is cleared.
            SetDateKeyPad(info.Number);

            // Validate the date and show/hide the OK button accordingly
            CheckDate();
        }

        /// <summary>
        /// This procedure is (privately) bound to the _btnCancel button IClickable event; it
        /// simply hides the form: with no event at this time, its ok to simply hide the form,
        /// but if situations arise this code would need reconsidering
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _editForm_CancelClicked(object sender, Torrimex.Navsuite.Common.UI.MultiChangedEventArgs e)
        {
            // Cancel never raises DateSelected; the caller only gets the form-closed notification.
            OnEditFormClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether any of the keypad buttons has focus
        /// </summary>
        /// <returns></returns>
        private bool KeybuttonsHaveFocus()
        {
            // Nothing may be active, and a month button's Tag is a MonthInfo, not a string.
            return this.ActiveControl != null && (this.ActiveControl.Tag as string) == NavDatePickerForm.TagDateButton;
        }
        #endregion

        private void NavTextboxEditForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Handle any keypad buttons separately by filtering out the KeyPress event
            if (KeybuttonsHaveFocus())
            {
                // This swallows typed characters while a day button has focus, so keys do not
                // reach other handlers.
                e.Handled = true;
            }
        }

        // Tab order code - used to force focus to keypad buttons and keep it within that context
        private void txtContent_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                    // Up - move back from the edit text box to the return button
                case Keys.Up:
                    _btnOK.Focus();
                    break;

                    // Down - move the focus to the first keyboard button
                case Keys.Down:
                    _currentButtonColumnIndex = 0;
                    _currentButtonRowIndex = 0;
                    _buttonsDates[_currentButtonRowIndex, _currentButtonColumnIndex].Focus();
                    break;

                case Keys.Right:
                    break;
            }
        }

        private void NavTextboxEditForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Handle keyboard button navigation if we are in the keypad
            if (KeybuttonsHaveFocus())
            {
                // Focus always moves; a key at an edge keeps the same index and so refocuses the
                // same button.
                bool changeFocus = true;

                switch (e.KeyCode)
                {
                        // Left Key - move focus between the days keypad button tricky but we've got the row and column variables, plus the array of buttons
                    case Keys.Left:
                        if (_currentButtonColumnIndex > 0)
                        {
                            _currentButtonColumnIndex--;
                        }
                        break;

                        // Right
                    case Keys.Right:
                        // The index is clamped, not wrapped, so focus can rest on the hidden last
                        // slot or on days hidden for a short month.
                        if (_currentButtonColumnIndex < LAST_COLUMN_INDEX)
                        {
                            _currentButtonColumnIndex++;
                        }
                        break;

                        // Up
                    case Keys.Up:
                        if (_currentButtonRowIndex > 0)
                        {
                            _currentButtonRowIndex--;
                        }
                        break;

                        // Down                        
                    case Keys.Down:
                        if (_currentButtonRowIndex < LAST_ROW_INDEX)
                        {
                            _currentButtonRowIndex++;
                        }
                        break;
                }

                if (changeFocus)
                {
                    // Focus follows the stored row and column, which a click on a day button
                    // also sets.
                    _buttonsDates[_currentButtonRowIndex, _currentButtonColumnIndex].Focus();
                }
            }
        }
        #endregion

        /// <summary>
        /// This procedure loads the soft key menu
        /// </summary>
        public override void SetupSoftKeyMenu()
        {
            base.SetupSoftKeyMenu();

            DialogMenu.AddPanel("MainPanel");
            DialogMenu.CurrentTheme = _currentTheme;
            DialogMenu.AddButton("MainPanel", this._btnOK);
            DialogMenu.AddButton("MainPanel", this._btnCancel);
            DialogMenu.SetCurrentPanel("MainPanel");
        }

        /// <summary>
        /// Checks the item and enables/disables the OK button
        /// </summary>
        private void CheckDate()
        {
            // Only checks that all three boxes are non-empty; whether the day fits the month is
            // kept by SetDateButtons clearing the day box.
            if (_txtDate.Text != string.Empty &&
                _txtMonth.Text != string.Empty &&
                _txtYear.Text != string.Empty)
                _btnOK.State = ButtonState.Enabled;
            else
                _btnOK.State = ButtonState.Disabled;
        }
    }

    /// <summary>
    /// Subclasses supply EvaluateIsValid; ValidateControl shows or clears the error mark on the
    /// control.
    /// </summary>
    public abstract class BaseValidator
    {
        public class ValidatingCancelEventArgs
        {
            private bool _valid;
            private Control _controlToValidate;

            public ValidatingCancelEventArgs(bool valid, Control controlToValidate)
            {
                _valid = valid;
                _controlToValidate = controlToValidate;
            }

            public bool Valid
            {
                get
                {
                    return _valid;
                }
                set
                {
                    _valid = value;
                }
            }

            public Control ControlToValidate
            {
                get
                {
                    return _controlToValidate;
                }
                set
                {
                    _controlToValidate = value;
                }
            }
        }

        // create a single shared errorprovider
        private static ErrorProvider _errorProvider = new ErrorProvider();

        private bool _isValid;

        public delegate void ValidatingEventHandler(object sender, BaseValidator.ValidatingCancelEventArgs e);
        public event ValidatingEventHandler Validating;

        public BaseValidator()
        {
        }

        public bool ValidateControl(Control c, string errorMessage, System.Drawing.Icon errorIcon)
        {
            _isValid = EvaluateIsValid(c);
            string errorString = String.Empty;
            if (!_isValid)
            {
                errorString = errorMessage;
                // The icon is replaced only on failure; a valid result clears the message with an
                // empty string, which removes the mark.
                _errorProvider.Icon = errorIcon;
            }

            _errorProvider.SetError(c, errorString);

            return _isValid;
        }

        protected abstract bool EvaluateIsValid(Control c);

        public void OnValidating(ValidatingCancelEventArgs e)
        {
            if (Validating != null)
                Validating(this, e);
        }
    }
}
