/*
 * Hosts the buttons of one soft key menu. Every AddButton overload funnels into the
 * single-argument form, which fills in size, colour and theme keys from the owning SoftKeyMenu and
 * the panel defaults. That form also positions buttons left at Point.Empty according to
 * orientation and records them in _buttons, whose order drives layout, dialog slots, keyboard
 * selection and return handling. _currentButtonIndex tracks the highlighted button (-1 for none)
 * and is kept in step by focus notifications and highlight expiry. The cross key goes to an open
 * subpanel's controls first, then falls back to return buttons or closing the subpanel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Torrimex.Toolkit;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Panel hosting the soft key buttons of a soft key menu.
	/// </summary>
	public class SoftKeyPanel : System.Windows.Forms.UserControl, IHasFocusableChildren
	{
        #region Private class members
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// The owning menu supplies location, sizes, spacing, orientation, subpanel state and the
		/// focus manager, and it is dereferenced from construction on.
		/// </summary>
		private SoftKeyMenu _parent;
        /// <summary>
        /// Holds MultiButtons in insertion order; a button's index here is its position for
        /// automatic layout, dialog theme slots and keyboard selection.
        /// </summary>
        private ArrayList _buttons  = new ArrayList();
        /// <summary>
        /// Index into _buttons of the highlighted button. -1 means none, which makes HandleTickKey
        /// return false.
        /// </summary>
        private int _currentButtonIndex  = -1;
        /// <summary>
        /// The last IFocusable reported by NotifyFocus; SetFocus restores it before searching the
        /// buttons.
        /// </summary>
        public IFocusable LastFocus = null;
        /// <summary>
        /// Loaded by RefreshTheme, so ShowMenuIndicator shows a null image until a theme has been
        /// assigned.
        /// </summary>
        private Image _menuOnIndicatorImage;
        private Image _menuOffIndicatorImage;
        private Theme _currentTheme = null;
        private PictureBox pbIndicator;
        private bool _showAlways;
        #endregion

        #region Public class members
        public Theme CurrentTheme
        {
            get { return _currentTheme; }
            set 
            { 
                // Assigning restyles immediately, and RefreshTheme reads from the theme, so a
                // theme is expected here.
                _currentTheme = value;
                RefreshTheme();                
            }
        }

        public bool ShowMenuIndicator
        {
            set
            {
                // Either value makes the indicator visible. False only swaps in the off image, and
                // nothing here hides the indicator again.
                pbIndicator.Visible = true;
                if (value)
                {
                    pbIndicator.Image = _menuOnIndicatorImage;
                    return;
                }
                pbIndicator.Image = _menuOffIndicatorImage;
            }
        }

        public bool ShowAlways
        {
            get { return _showAlways; }
            set { _showAlways = value; }
        }
        #endregion

        #region public button themeing members

        /// <summary>
        /// The panel background key is used by RefreshTheme; the button default keys below are used
        /// by AddButton.
        /// </summary>
        public string KeyPanelBackgroundImage
        {
            get { return _keyPanelBackgroundImage; }
            set { _keyPanelBackgroundImage = value; }
        }

        public string KeyDefaultButtonNormalBackgroundImage
        {
            get { return _keyDefaultButtonNormalBackgroundImage; }
            set { _keyDefaultButtonNormalBackgroundImage = value; }
        }

        public string KeyDefaultButtonMouseDownBackgroundImage
        {
            get { return _keyDefaultButtonMouseDownBackgroundImage; }
            set { _keyDefaultButtonMouseDownBackgroundImage = value; }
        }

        public string KeyDefaultButtonMouseHoverBackgroundImage
        {
            get { return _keyDefaultButtonMouseHoverBackgroundImage; }
            set { _keyDefaultButtonMouseHoverBackgroundImage = value; }
        }

        public string KeyDefaultButtonInactiveBackgroundImage
        {
            get { return _keyDefaultButtonInactiveBackgroundImage; }
            set { _keyDefaultButtonInactiveBackgroundImage = value; }
        }

        public string KeyDefaultButtonFontMain
        {
            get { return _keyDefaultButtonFontMain; }
            set { _keyDefaultButtonFontMain = value; }
        }

        public string KeyDefaultButtonFontValue
        {
            get { return _keyDefaultButtonFontValue; }
            set { _keyDefaultButtonFontValue = value; }
        }

        public string KeyDefaultButtonSize
        {
            get { return _keyDefaultButtonSize; }
            set { _keyDefaultButtonSize = value; }
        }

        public string KeyDefaultButtonTextColorActive
        {
            get { return _keyDefaultButtonTextColorActive; }
            set { _keyDefaultButtonTextColorActive = value; }
        }

        public string KeyDefaultButtonTextColorInactive
        {
            get { return _keyDefaultButtonTextColorInactive; }
            set { _keyDefaultButtonTextColorInactive = value; }
        }

        public string KeyDefaultAdditionalTextColorActive
        {
            get { return _keyDefaultAdditionalTextColorActive; }
            set { _keyDefaultAdditionalTextColorActive = value; }
        }
        #endregion

        /// <summary>
        /// Defaults are copied only when a button is added, and only into keys the button left
        /// empty. They must be set before AddButton to take effect; changing them later leaves
        /// existing buttons unchanged.
        /// </summary>
        private string _keyPanelBackgroundImage = string.Empty;
        private string _keyDefaultButtonNormalBackgroundImage = string.Empty;
        private string _keyDefaultButtonMouseDownBackgroundImage = string.Empty;
        private string _keyDefaultButtonMouseHoverBackgroundImage = string.Empty;
        private string _keyDefaultButtonInactiveBackgroundImage = string.Empty;
        private string _keyDefaultButtonFontMain = string.Empty;
        private string _keyDefaultButtonFontValue = string.Empty;
        private string _keyDefaultButtonSize = string.Empty;
        private string _keyDefaultButtonTextColorActive = string.Empty;
        private string _keyDefaultButtonTextColorInactive = string.Empty;
        private string _keyDefaultAdditionalTextColorActive = string.Empty;

        #region Class constructor stuff
        public SoftKeyPanel(SoftKeyMenu parent)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Double buffering, with all painting done in WM_PAINT, reduces flicker when the
            // themed background is drawn.
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            _parent = parent;
            // Position and size are copied from the parent once, so its MenuLocation and MenuSize
            // must be set before the panel is built; Parent_Resize keeps the size in step
            // afterwards.
            this.Location = _parent.MenuLocation;
            this.Size = _parent.MenuSize;
		}
        #endregion

        #region Button adding methods

        /// <summary>
        /// Adds the new button to the softkey panel
        /// </summary>
        /// <param name="buttonName"></param>
        /// <param name="buttonText"></param>
        /// <param name="buttonClickHandler"></param>
        /// <param name="locationOverride"></param>
        public void AddButton(string buttonName, string buttonText, MultiChangedEventHandler buttonClickHandler, Point locationOverride)
        {
            // Unlike the MultiButton overload, this one always applies the parent's button size
            // and font colour. A locationOverride of Point.Empty still leads to automatic
            // placement.
            MultiButton newButton = new MultiButton(buttonText);
            newButton.Name = buttonName;

            if (buttonClickHandler != null)
            {
                newButton.StateChanged += buttonClickHandler;
            }
            newButton.Text = buttonText;
            newButton.Size = _parent.ButtonSize;
            newButton.ButtonTextEnabledColor = _parent.ButtonFontColor;
            newButton.Location = locationOverride;

            AddButton(newButton);
        }

        /// <summary>
        /// Adds the new button to the softkey panel
        /// </summary>
        /// <param name="newButton"></param>
        /// <param name="buttonClickHandler"></param>
        /// <param name="locationOverride"></param>
        public void AddButton(MultiButton newButton, MultiChangedEventHandler buttonClickHandler, Point locationOverride)
        {
            // Keeps a size or colour the caller already set and only fills gaps from the parent.
            // The handler is attached before the button is added.
            if(newButton.Size == Size.Empty)
            {
                newButton.Size = _parent.ButtonSize;
            }

            if (buttonClickHandler != null)
            {
                newButton.StateChanged += buttonClickHandler;
            }

            if (newButton.ButtonTextEnabledColor == Color.Empty)
            {
                newButton.ButtonTextEnabledColor = _parent.ButtonFontColor;
            }

            newButton.Location = locationOverride;

            AddButton(newButton);
        }

        /// <summary>
        /// Adds the new button to the panel, calculating the appropriate locaiton
        /// according to the current layout orientation
        /// </summary>
        /// <param name="newButton"></param>
        public void AddButton(MultiButton newButton)
        {
            // A missing size or colour comes from the parent menu. Radio buttons get their own
            // highlight-expiry handler, which clears focus even while a subpanel is open.
            if (newButton.Size == Size.Empty)
            {
                newButton.Size = _parent.ButtonSize;
            }

            if (newButton.ButtonTextEnabledColor == Color.Empty)
            {
                newButton.ButtonTextEnabledColor = _parent.ButtonFontColor;
            }

            if (newButton.IsRadio)
            {
                newButton.HighlightExpired += new EventHandler(RadioButton_HighlightExpired);
            }
            else
            {
                newButton.HighlightExpired += new EventHandler(Button_HighlightExpired);
            }

            // The button is added before layout so that _buttons.Count - 1 is its own index in the
            // position formula.
            _buttons.Add(newButton);

            // Point.Empty doubles as "not placed", so a button meant for (0, 0) is positioned
            // automatically as well.
            if(newButton.Location == Point.Empty)
            {
                // Calculate the location according to the panel orientation
                if (_parent.MenuOrientation == MenuOrientation.Vertical)
                {
                    // Vertical example with MenuSpacer 4, 80x40 buttons, spacing 6 and parent
                    // width 100: the third button (Count 3) goes to x (100 - 80) / 2 = 10 and y 4
                    // + 2*40 + 2*6 = 96.
                    newButton.Location = new Point((_parent.Width - _parent.ButtonSize.Width) / 2,
                        _parent.MenuSpacer + ((_buttons.Count - 1) * _parent.ButtonSize.Height)
                        + ((_buttons.Count - 1) * _parent.ButtonSpacing));
                }
                else if (_parent.MenuOrientation == MenuOrientation.Horizontal)
                {
                    // Horizontal layout uses the same formula along x and centres the button
                    // vertically in the parent.
                    newButton.Location = new Point(_parent.MenuSpacer + ((_buttons.Count - 1) * _parent.ButtonSize.Width)
                        + ((_buttons.Count - 1) * _parent.ButtonSpacing), (_parent.Height - _parent.ButtonSize.Height) / 2);
                }
            }

            Controls.Add(newButton);

            // Each theme key takes the panel default only when the button left it empty; keys the
            // button set itself are kept.
            if (newButton.KeyNormalBackgroundImage == string.Empty)
                newButton.KeyNormalBackgroundImage = _keyDefaultButtonNormalBackgroundImage;

            if (newButton.KeyMouseDownBackgroundImage == string.Empty)
                newButton.KeyMouseDownBackgroundImage = _keyDefaultButtonMouseDownBackgroundImage;

            if (newButton.KeyInactiveBackgroundImage == string.Empty)
                newButton.KeyInactiveBackgroundImage = _keyDefaultButtonInactiveBackgroundImage;

            if (newButton.KeyMouseHoverBackgroundImage == string.Empty)
                newButton.KeyMouseHoverBackgroundImage = _keyDefaultButtonMouseHoverBackgroundImage;

            if (newButton.KeyButtonSize == string.Empty)
                newButton.KeyButtonSize = _keyDefaultButtonSize;

            if (newButton.KeyFontMain == string.Empty)
                newButton.KeyFontMain = _keyDefaultButtonFontMain;

            if (newButton.KeyFontValue == string.Empty)
                newButton.KeyFontValue = _keyDefaultButtonFontValue;

            if (newButton.KeyTextColorEnabled == string.Empty)
                newButton.KeyTextColorEnabled = _keyDefaultButtonTextColorActive;

            if (newButton.KeyTextColorDisabled == string.Empty)
                newButton.KeyTextColorDisabled = _keyDefaultButtonTextColorInactive;

            if (newButton.KeyAdditionalTextColorEnabled == string.Empty)
                newButton.KeyAdditionalTextColorEnabled = _keyDefaultAdditionalTextColorActive;
        }

        #endregion



        #region Public Methods

        /// <summary>
        /// Gets the last button added to the panel
        /// </summary>
        internal MultiButton GetLastButton()
        {
            // Casts the final entry. With no buttons the index is -1 and ArrayList throws
            // ArgumentOutOfRangeException.
            return (MultiButton)_buttons[_buttons.Count - 1];
        }

        /// <summary>
        /// Gets the named button from the panel
        /// </summary>
        /// <param name="buttonName"></param>
        /// <returns></returns>
        public MultiButton GetButton(string buttonName)
        {
            // Names are matched without regard to case. The first match in insertion order wins,
            // and null is returned when nothing matches.
            foreach (MultiButton tb in _buttons)
            {
                if (string.Compare(tb.Name, buttonName, true) == 0)
                {
                    return tb;
                }
            }
            
            return null;
        }


        /// <summary>
        /// Gets the button at the given index from the panel
        /// </summary>
        /// <param name="buttonIndex"></param>
        /// <returns></returns>
        public MultiButton GetButton(int buttonIndex)
        {
            // Out-of-range indexes, including negative ones, return null instead of throwing.
            if (buttonIndex < 0 || buttonIndex > _buttons.Count - 1)
            {
                return null;
            }

            return (MultiButton)_buttons[buttonIndex];
        }

        /// <summary>
        /// Gets the buttons whose setting ID matches the given regular expression
        /// </summary>
        /// <param name="regex"></param>
        /// <returns></returns>
        public ArrayList GetButtonsBySettingID(string regex)
        {
            // Compile the regular expression.
            var r = new Regex(regex);
            // The pattern is used as given, so unless it is anchored it matches anywhere in
            // SettingID, and an invalid pattern makes the Regex constructor throw
            // ArgumentException. Buttons with a null SettingID are skipped; the result keeps
            // insertion order and may be empty.
            ArrayList buttonSearch = new ArrayList();
            foreach (MultiButton mb in _buttons)
            {
                // See if this input matches the regular expression pattern. 
                if (mb.SettingID != null)
                {
                    if (r.IsMatch(mb.SettingID))
                    {
                        buttonSearch.Add(mb);
                    }
                }
            }

            return buttonSearch;
        }

        /// <summary>
        /// Gets the named control from the panel
        /// </summary>
        /// <param name="controlName"></param>
        /// <returns></returns>
        public Control GetControl(string controlName)
        {
            // Searches all direct child controls, not just _buttons, so the indicator picture box
            // and labels can be found too; names are compared without regard to case.
            foreach (Control ct in Controls)
            {
                if (string.Compare(ct.Name, controlName, true) == 0)
                {
                    return ct;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the panel size representing the menu size (basically the parent..)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Parent_Resize(object sender, EventArgs e)
        {
            // Has an event-handler signature so it can be attached to the parent's Resize. It
            // copies only MenuSize, not the location.
            Size = _parent.MenuSize;
        }

        /// <summary>
        /// When a panel is displayed directly within a dialog - the buttons must be relocated to their appropriate
        /// places in the Theme.
        /// </summary>
        public void SetButtonLocationsForDialog()
        {
            // Does nothing without a theme, because every position comes from it.
            if (_currentTheme == null)
            {
                return;
            }

            // Slot numbers follow indexes in _buttons and count return buttons too. With buttons
            // [OK, Return, Edit], OK takes DialogPanelButton0, Return takes DialogPanelButton5 and
            // Edit takes DialogPanelButton2.
            for (int i = 0; i < _buttons.Count; i++)
            {
                MultiButton btn = (MultiButton)_buttons[i];
                if (btn.IsReturn)
                {
                    btn.Location = _currentTheme.GetLocation(ThemeLocation.DialogPanelButton5);
                }
                else if (!btn.HasManualLocation)
                {
                    // Enum.Parse throws ArgumentException when ThemeLocation has no member for the
                    // index, so every non-return button without a manual location needs a matching
                    // slot name.
                    ThemeLocation location = (ThemeLocation)Enum.Parse(typeof(ThemeLocation), "DialogPanelButton" + i);
                    btn.Location = _currentTheme.GetLocation(location);
                }
            }
        }

        /// <summary>
        /// Returns the index of the next button that will be added to the panel
        /// </summary>
        /// <returns></returns>
        public int GetNextButtonIndex()
        {
            // The current count equals the index the next added button will receive.
            return _buttons.Count;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Moves the button selection by the given increment.
        /// </summary>
        /// <param name="increment"></param>
        private void MoveButtonSelection(int increment)
        {
            // Top-level entry point, so the previous highlight is switched off once before
            // stepping.
            MoveButtonSelection(increment, true);
        }

        /// <summary>
        /// Moves the button selection up or down, wrapping round as appropriate and handling
        /// disabled buttons
        /// </summary>
        /// <param name="increment"></param>
        /// <param name="topLevelCall"></param>
        private void MoveButtonSelection(int increment, bool topLevelCall)
        {
            // Return immediately if we have no buttons
            if (_buttons == null || _buttons.Count == 0)
            {
                return;
            }

            // Quickly check that we have at least one button enabled, before spinning through the loop...
            bool oneOk = false;
            // The recursion below stops on any button that is not Disabled. Returning when no
            // button is Enabled keeps it from cycling endlessly over an all-disabled list.
            foreach (MultiButton b in _buttons)
            {
                if (b.State == ButtonState.Enabled)
                {
                    oneOk = true;
                    break;
                }
            }

            // If not return, otherwise the loop would never end
            if (!oneOk) return;

            // Turn the old button off, before setting the new selection
            if (topLevelCall && _currentButtonIndex != -1)
            {
                ((MultiButton)_buttons[_currentButtonIndex]).SetHighlightOff();
            }

            // Move up or down by the given increment
            _currentButtonIndex += increment;
            // Wraps at either end. With four buttons, index 3 plus 1 becomes 0; from -1 (no
            // selection), an increment of -1 gives -2, which wraps to 3.
            if (_currentButtonIndex < 0)
            {
                _currentButtonIndex = _buttons.Count - 1;
            }
            else if (_currentButtonIndex > (_buttons.Count - 1))
            {
                _currentButtonIndex = 0;
            }

            // If the selected button is disabled then re-call the function again to
            // move the hightlight on as appropriate
            if (((MultiButton)_buttons[_currentButtonIndex]).State == ButtonState.Disabled)
            {
                // Recurses with topLevelCall false so the old highlight is not switched off again.
                // Each step moves by the same increment until a button that is not disabled is
                // reached.
                MoveButtonSelection(increment, false);
            }
            else
            {
                // All good .. turn the highlight on
                ((MultiButton)_buttons[_currentButtonIndex]).SetHighlightOn();
            }
        }

        /// <summary>
        /// Pushes the theme to child MultiButtons and NavScrollers and styles every other label
        /// except lblMenuIndicator. The indicator picture box matches none of these and only gets
        /// its height set.
        /// </summary>
        private void RefreshTheme()
        {
            BackgroundImage = _currentTheme.GetImage(_keyPanelBackgroundImage);
            _menuOnIndicatorImage = _currentTheme.GetImage("RightMenuIndicatorOn");
            _menuOffIndicatorImage = _currentTheme.GetImage("RightMenuIndicatorOff");
            pbIndicator.Height = _currentTheme.GetSize(ThemeSize.SoftkeyTypeMenuIndicatorHeight).Height;
            foreach (Control c in Controls)
            {
                var msk = c as MultiButton;
                if (msk != null)
                {
                    msk.CurrentTheme = _currentTheme;
                }
                else
                {
                    var scr = c as NavScroller;
                    if (scr != null)
                    {
                        scr.CurrentTheme = _currentTheme;
                    }
                    else
                    {
                        var lbl = c as Label;
                        if (lbl != null && lbl.Name != "lblMenuIndicator")
                        {
                            lbl.ForeColor = _currentTheme.GetColor("RightMenuTextAreaForeColor");
                            lbl.BackColor = _currentTheme.GetColor("RightMenuTextAreaBackColor");
                            // AdjustFontSizeToFit returns a new Font whenever the label has text;
                            // an empty label gets the theme font object itself.
                            lbl.Font = AdjustFontSizeToFit(lbl, _currentTheme.GetFont("RightMenuTextAreaFont"));
                        }
                    }
                }
            }
        }

        private Font AdjustFontSizeToFit(Label label, Font font)
        {
            if (label.Text == null || label.Text.Length == 0)
                return font;

            // Starts from the theme size rounded down, so 11.5 becomes 11 and each step below
            // lands on whole points.
            Font tmpFont = new Font(font.FontFamily,(float) Math.Floor(font.Size), font.Style);
            SizeF newSize;

            using (Graphics g = label.CreateGraphics())
            {
                // The text is split on spaces so the widest single word can be checked against the
                // label width.
                String widestStr = StringHelper.FindWidestString(tmpFont, label.Text.Split(' '), g);
                SizeF widestSize = g.MeasureString(widestStr, tmpFont);

                newSize = g.MeasureString(label.Text, tmpFont);
                // Shrinks one point at a time while the widest word is wider than the label, or
                // while the text's measured area exceeds 80% of the label's area. For a 100x40
                // label the area limit is 3200.
                while (widestSize.Width > label.Width
                    || newSize.Width * newSize.Height > label.Width * label.Height * 0.8)
                {
                    // Stops at 8 points even if the text still does not fit, so a font that starts
                    // at 7.5 points is returned at 7.
                    if (tmpFont.Size <= 8)
                    {
                        break;
                    }
                    Font smallerFont = new Font(tmpFont.FontFamily, tmpFont.Size - 1, tmpFont.Style);
                    // Each step disposes the previous temporary font, so only the returned font
                    // survives.
                    tmpFont.Dispose();
                    tmpFont = smallerFont;
                    widestSize = g.MeasureString(widestStr, tmpFont);
                    newSize = g.MeasureString(label.Text, tmpFont);
                }
            }

            return tmpFont;
        }

        #endregion

        #region Implementation of IHasFocusableChildren
        /// <summary>
        /// Ignored unless the child gained focus and can take it. LastFocus records the child even
        /// when it is not one of this panel's buttons; in that case every button's highlight is
        /// switched off and _currentButtonIndex is left unchanged.
        /// </summary>
        public void NotifyFocus(IFocusable focusChild, bool gotFocus)
        {
            if (gotFocus && focusChild.CanGetFocus)
            {
                LastFocus = focusChild;
                // If we've recieved focus then set our highlight if we contain the
                // new IFocusable button and set our index to match
                for (int i = 0; i < _buttons.Count; i++)
                {
                    MultiButton b = _buttons[i] as MultiButton;
                    if (b != null)
                    {
                        if (b == focusChild)
                        {
                            _currentButtonIndex = i;
                            b.SetHighlightOn();
                        }
                        else
                        {
                            b.SetHighlightOff();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the key to the highlighted button, and returns false when nothing is selected.
        /// </summary>
        public bool HandleTickKey()
        {
            if (_currentButtonIndex <= -1) return false;

            return ((MultiButton)_buttons[_currentButtonIndex]).HandleTickKey();
        }

        public bool HandleCrossKey()
        {
            // The cross key first lets a child of an open subpanel consume it. Only if none does
            // is the subpanel's return button activated (a pick list's Cancel key), or, without
            // one, the subpanel closed. Without a subpanel it activates the return button. The key
            // always counts as handled.
            SoftKeyPanel sub = _parent.Subpanel;

            if (sub != null)
            {
                bool childHandled = false;
                foreach (Control c in sub.Controls)
                {
                    IFocusableOpaque fo = c as IFocusableOpaque;

                    if (fo != null && fo.HandleCrossKey())
                    {
                        childHandled = true;
                        break;
                    }
                }

                // Short-circuit order: the subpanel's DoReturn runs only when no child took the
                // key, and the subpanel is removed only when it has no return button.
                if (!childHandled && !sub.DoReturn())
                {
                    _parent.RemoveSubpanel();
                }
            }
            else
            {
                DoReturn();
            }

            return true;
        }

        /// <summary>
        /// Activates the first return button in insertion order and reports whether one was found.
        /// </summary>
        private bool DoReturn()
        {
            for (int i = 0; i < _buttons.Count; i++)
            {
                MultiButton b = (MultiButton)_buttons[i];

                if (b.IsReturn)
                {
                    b.ActivateButton();
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Buttons passed to AddButton are owned by the panel and disposed here. Each list slot is
        /// cleared before its button is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                for (int i = 0; i < _buttons.Count; i++)
                {
                    MultiButton button = (MultiButton)_buttons[i];
                    _buttons[i] = null;
                    button.Dispose();
                } 
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.pbIndicator = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbIndicator)).BeginInit();
            this.SuspendLayout();
            // 
            // pbIndicator
            // 
            this.pbIndicator.BackColor = System.Drawing.Color.Transparent;
            this.pbIndicator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbIndicator.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbIndicator.Location = new System.Drawing.Point(0, 0);
            this.pbIndicator.Name = "pbIndicator";
            this.pbIndicator.Size = new System.Drawing.Size(150, 50);
            this.pbIndicator.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbIndicator.TabIndex = 0;
            this.pbIndicator.TabStop = false;
            this.pbIndicator.Visible = false;
            this.Controls.Add(this.pbIndicator);
            this.Name = "SoftKeyPanel";
            ((System.ComponentModel.ISupportInitialize)(this.pbIndicator)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// For ordinary buttons, an expired highlight clears focus only when the parent has no
        /// subpanel.
        /// </summary>
        private void Button_HighlightExpired(object sender, EventArgs e)
        {
            if (!_parent.HasSubpanel)
                NoFocus();

        }

        /// <summary>
        /// Radio buttons clear focus on expiry whether or not a subpanel is open.
        /// </summary>
        private void RadioButton_HighlightExpired(object sender, EventArgs e)
        {
            NoFocus();
        }

        /// <summary>
        /// Clears the selection index and asks the focus manager to focus nothing.
        /// </summary>
        private void NoFocus()
        {
            _currentButtonIndex = -1;
            FocusManager focusMgr = _parent.FocusManagerProvider.GetFocusManager();
            focusMgr.SetFocus(null);
        }

        public void SetFocus()
        {
            FocusManager focusMgr = _parent.FocusManagerProvider.GetFocusManager();
            // A remembered child is forced back through ForceFocus. Otherwise the buttons are
            // tried in Controls order.
            if (LastFocus != null)
            {
                focusMgr.ForceFocus(LastFocus);
                return;
            }
            foreach (Control c in Controls)
            {
                IFocusable f = c as IFocusable;
                if (f is MultiButton)
                {
                    IFocusable result = focusMgr.SetFocus(f);
                    // The focus manager returns the control that ended up focused. A different
                    // result means this button was refused, so the next one is tried; if every
                    // button is refused, nothing is focused.
                    if (result == f)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Scans in Controls order, which follows the order of AddButton calls, for the first
        /// enabled button that is neither a return nor a direct-OK button; returns null if none
        /// qualifies.
        /// </summary>
        public IFocusable GetFirstButton()
        {
            foreach (Control c in Controls)
            {
                IFocusable f = c as IFocusable;
                if (f is MultiButton)
                {
                    MultiButton mb = (MultiButton)f;
                    if (mb.State == ButtonState.Enabled && !mb.IsReturn && !mb.IsDirectOK)
                        return mb;
                }
            }

            return null;
        }
    }
}
