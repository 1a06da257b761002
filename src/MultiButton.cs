/*
 * Implements an owner-drawn, themed soft-key button whose activation depends on its ButtonType. A
 * plain button reports its state. A toggle cycles through its child templates. A menu asks the
 * enclosing SoftKeyMenu, which is the grandparent control, to show generated child buttons. Slider
 * and up/down types open NavSlider or NavUpDown pop-ups and relay their events. Child templates
 * live in an ArrayList; CurrentSelectedChildIndex and SetValue pick one and mirror its Text into
 * the value line that OnPaint draws under the main label. Submenu buttons point back through
 * ParentButton and feed their StateChanged into this button's OnStateChanged, and three Forms
 * timers drive hold repeats, a brief 'not available' label and the focus-highlight countdown.
 */
namespace Torrimex.Navsuite.Common.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using Torrimex.Navsuite.Common;
	using Torrimex.Navsuite.UI;
	using Torrimex.Navsuite.Logging;
	using Torrimex.Toolkit;
	using Torrimex.Toolkit.LanguageTranslation;

	/// <summary>
	/// MultiButton is a generic button purposed for a application's virtual keyboard,
	/// and it can act as a 
	///     simple button, 
	///     Radio_Button_like toggle, 
	///     input-Textbox_like pop-up menu or slider, or 
	///     upward or downward buttons.
	/// </summary>
	public class MultiButton :	BaseButton, IFocusable, IFocusLinked
	{
		/// <summary>
		/// Raised after a button or toggle activation and after a submenu child is picked (both
		/// through OnStateChanged), when a slider closes with a value, and on each up/down value
		/// change.
		/// </summary>
		public event MultiChangedEventHandler StateChanged;
		public event MultiClickedEventHandler ButtonClicked;
		/// <summary>
		/// Raised on every hold-timer tick while hold is on, carrying the template this button was
		/// built from.
		/// </summary>
		public event MultiChangedEventHandler ButtonHeld;
		/// <summary>
		/// Relayed from the open NavSlider while it slides; ValueChangedSlideMouseUp is relayed
		/// when the mouse is released and the slider stays open.
		/// </summary>
		public event ValueChangedEventHandler ValueChangedSlide;
		public event ValueChangedEventHandler ValueChangedSlideMouseUp;
		public event EventHandler SliderCancelClicked;
		public event EventHandler UpDownCancelClicked;
		public event EventHandler UpDownOKClicked;
		public event EventHandler HighlightExpired;
		public event EventHandler UpDownReturnClicked;
		/// <summary>
		/// Raised by the Cancel button that GetSubmenuButtons adds to a menu's subpanel, with null
		/// event args.
		/// </summary>
		public event MultiClickedEventHandler CancelButtonClicked;
		public event MultiChangedEventHandler UpDownButtonHeld;

		/// <summary>
		/// Slider and up/down handlers overwrite this with the value chosen in the pop-up.
		/// </summary>
		string _domainData = string.Empty;
		public string DomainData
		{
			get { return this._domainData; }
			set { _domainData = value; }
		}

		/// <summary>
		/// How long a not-implemented button shows its 'not available' label before the
		/// press-disable timer restores it.
		/// </summary>
		const int BUTTON_PRESS_DISABLED_MILLISEC = 500;
		/// <summary>
		/// Interval of the highlight timer, so the highlight countdown is counted in seconds;
		/// OnMouseDown also uses it as the first hold-repeat delay.
		/// </summary>
		const int BUTTON_HIGHLIGHT_MILLISEC = 1000;

		/// <summary>
		/// Interval given to a new hold timer when ButtonHold is switched on; OnMouseDown replaces
		/// it before each press.
		/// </summary>
		private const int BUTTON_HOLD_MILLISEC = 500;

		string _settingID = string.Empty;
		public string SettingID
		{
			get { return this._settingID; }
			set { _settingID = value; }
		}

		private ButtonState _state;
		public ButtonState State
		{
			get { return this._state; }
			// Repaints only on a real change, so setting the same state again does no drawing.
			set
			{
				if (_state != value)
				{
					_state = value;
					this.Invalidate();
				}
			}
		}

		private ButtonType _type;
		public ButtonType Type
		{
			get { return this._type; }
			set { _type = value; }
		}

		private MenuPosition _childrenPosition;
		public MenuPosition ChildrenPosition
		{
			get { return this._childrenPosition; }
			set { _childrenPosition = value; }
		}

		Point _childrenPositionOffset = Point.Empty;
		public Point ChildrenPositionOffset
		{
			get { return this._childrenPositionOffset; }
			set { _childrenPositionOffset = value; }
		}

		Size _childrenButtonSize = Size.Empty;
		public Size ChildrenButtonSize
		{
			get { return this._childrenButtonSize; }
			set { _childrenButtonSize = value; }
		}

		/// <summary>
		/// A negative coordinate makes PaintText compute that coordinate from the sector and
		/// proportion settings instead.
		/// </summary>
		Point _buttonTextPosition = new Point(-1, -1);
		public Point ButtonTextPosition
		{
			get { return this._buttonTextPosition; }
			set{ _buttonTextPosition = value; }
		}

		Color _buttonTextEnabledColor = Color.Empty;
		public Color ButtonTextEnabledColor
		{
			get { return this._buttonTextEnabledColor; }
			set { _buttonTextEnabledColor = value; }
		}

		Color _buttonTextDisabledColor = Color.Empty;
		public Color ButtonTextDisabledColor
		{
			get{ return this._buttonTextDisabledColor; }
			set { _buttonTextDisabledColor = value; }
		}

		Font _buttonTextOverrideFont = null;
		public Font ButtonTextOverrideFont
		{
			get { return this._buttonTextOverrideFont; }
			set { _buttonTextOverrideFont = value; }
		}

		/// <summary>
		/// Zero lets PaintText share the height left over after the lines equally between and
		/// around them.
		/// </summary>
		int _buttonTextVerticalSpacing = 0;
		public int ButtonTextVerticalSpacing
		{
			get { return this._buttonTextVerticalSpacing; }
			set { _buttonTextVerticalSpacing = value; }
		}

		string _additionalButtonText = string.Empty;
		public string AdditionalButtonText
		{
			get { return this._additionalButtonText; }
			set
			{
				// A '|' in the value becomes a space because the value line is drawn as one line;
				// PaintText is the only place that splits on '|'. Trailing spaces are dropped, so
				// " " becomes empty and then draws nothing. Null, as SetValue(null) writes it,
				// clears the line.
				_additionalButtonText = (value ?? string.Empty).Replace('|', ' ').TrimEnd();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Only X is read, and a negative X centres the value line; PaintAdditionalText always
		/// works out Y from a band of the button's height.
		/// </summary>
		Point _additionalButtonTextPosition = new Point(-1, -1);
		public Point AdditionalButtonTextPosition
		{
			get { return this._additionalButtonTextPosition; }
			set { _additionalButtonTextPosition = value; }
		}

		Font _additionalButtonTextFont = null;
		public Font AdditionalButtonTextFont
		{
			get { return this._additionalButtonTextFont; }
			set { _additionalButtonTextFont = value; }
		}

		Color _additionalButtonTextColor = Color.Empty;
		public Color AdditionalButtonTextColor
		{
			get { return this._additionalButtonTextColor; }
			set { _additionalButtonTextColor = value; }
		}

		/// <summary>
		/// Fraction of the width or height covered by a Left, Right, Top or Bottom sector in
		/// PaintText. With 0.5 on a 100-pixel-wide button, a Left sector centres the first line
		/// within the left 50 pixels.
		/// </summary>
		float _buttonTextOverrideProportion = 0f;
		public float ButtonTextOverrideProportion
		{
			get { return this._buttonTextOverrideProportion; }
			set { _buttonTextOverrideProportion = value; }
		}

		ButtonSector _buttonTextOverrideSector;
		public ButtonSector ButtonTextOverrideSector
		{
			get { return this._buttonTextOverrideSector; }
			set { _buttonTextOverrideSector = value; }
		}

		Color _symbolColor = Color.Black;
		public Color SymbolColor
		{
			get { return this._symbolColor; }
			// Fully transparent colours, including Color.Empty from a theme lookup, fall back to
			// black so symbols still show.
			set { _symbolColor = (value.A == 0) ? Color.Black : value; }
		}

		/// <summary>
		/// -1 means no child is selected.
		/// </summary>
		int _currentSelectedChildIndex = -1;
		public int CurrentSelectedChildIndex
		{
			get { return this._currentSelectedChildIndex; }
			// When children exist, the index is used directly on the list, so it must be in range;
			// only Menu and Toggle buttons copy the chosen child's Text into the value line.
			set 
			{
				_currentSelectedChildIndex = value;
				if (_currentSelectedChildIndex != -1 && _children != null)
				{
					if (_type == ButtonType.Menu || _type == ButtonType.Toggle)
					{
						// Refresh paints at once rather than queueing a paint, so the new value
						// shows before the setter returns.
						AdditionalButtonText = ((MultiButtonTemplate)_children[_currentSelectedChildIndex]).Text;
						this.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Ignores a null button or a null value, so callers can pass buttons that may not exist.
		/// </summary>
		public static void SetValue(MultiButton btn, string domainData)
		{
			if (btn != null && domainData != null)
				btn.SetValue(domainData);
		}

		/// <summary>
		/// The first child's DomainData decides between On/Off and Yes/No wording; any other
		/// wording leaves the button unchanged. The button needs at least one child.
		/// </summary>
		public static void SetOnOff(MultiButton btn, bool onoff)
		{
			if (btn != null)
			{
				String firstChild = ((MultiButtonTemplate)btn._children[0]).DomainData;
				if (firstChild == "On")
				{
					SetValue(btn, onoff ? "On" : "Off");
				}
				else if (firstChild == "Yes")
				{
					SetValue(btn, onoff ? "Yes" : "No");
				}
			}
		}

		/// <summary>
		/// Selects the child whose DomainData equals the value exactly, case-sensitive. Example:
		/// with children (On, text Enabled) and (Off, text Disabled), SetValue("Off") selects index
		/// 1 and shows Disabled, while SetValue("Auto") matches nothing, clears the selection and
		/// shows Auto.
		/// </summary>
		public void SetValue(string domainData)
		{
			string text = domainData;
			try
			{
				// A null or empty value, or a button without children, clears the selection.
				if (string.IsNullOrEmpty(domainData) || _children == null)
				{
					CurrentSelectedChildIndex = -1;
					if (UpDownValue != null || domainData == string.Empty)
						AdditionalButtonText = domainData; 
				}
				else
				{
					for (int i = 0; i < _children.Count; i++)
					{
						if (((MultiButtonTemplate)_children[i]).DomainData == domainData)
						{
							CurrentSelectedChildIndex = i;
							text = ((MultiButtonTemplate)_children[i]).Text;
							return;
						}
					}
				}
				// Reached when no child matched or after the empty branch; a match has already
				// returned and keeps its index.
				CurrentSelectedChildIndex = -1;
			}
			finally
			{
				// Runs on the early return and on the fall-through alike. The value line ends up
				// showing the matched child's Text, or the raw value when nothing matched or that
				// Text is empty.
				AdditionalButtonText = string.IsNullOrEmpty(text) ? domainData : text;
			}
		}

		/// <summary>
		/// Skipped when the button's own DomainData is already "Off". The second child is read
		/// directly, so the button needs at least two children; when that child is Off, it is
		/// selected without a search.
		/// </summary>
		static public void SetOff(MultiButton btn)
		{
			if (btn != null && btn.DomainData != "Off")
			{
				if (((MultiButtonTemplate)btn._children[1]).DomainData == "Off")
					btn.CurrentSelectedChildIndex = 1;
				else
					btn.SetValue("Off");
			}
		}

		/// <summary>
		/// One-shot flag: the next OnActivate clears it and returns without doing anything else.
		/// </summary>
		bool _cancelStateChanged = false;
		public bool CancelStateChanged
		{
			set { _cancelStateChanged = value; }
		}

		String _popupTitle = String.Empty;
		public string PopupTitle
		{
			get { return this._popupTitle; }
			set { _popupTitle = value; }
		}

		/// <summary>
		/// The slider settings below are copied into a new NavSlider each time a Slider button is
		/// activated.
		/// </summary>
		float _sliderValue;
		public float SliderValue
		{
			get { return this._sliderValue; }
			set { _sliderValue = value; }
		}

		int _sliderNumDecimalPlaces;
		public int SliderNumDecimalPlaces
		{
			get { return this._sliderNumDecimalPlaces; }
			set { _sliderNumDecimalPlaces = value; }
		}

		float _sliderMaximum;
		public float SliderMaximum
		{
			set { _sliderMaximum = value; }
			get { return this._sliderMaximum; }
		}

		float _sliderMinimum;
		public float SliderMinimum
		{
			set { _sliderMinimum = value; }
			get { return this._sliderMinimum; }
		}

		float _sliderLargeChange;
		public float SliderLargeChange
		{
			set { _sliderLargeChange = value; }
			get { return this._sliderLargeChange; }
		}

		float _sliderSmallChange;
		public float SliderSmallChange
		{
			set { _sliderSmallChange = value; }
			get { return this._sliderSmallChange; }
		}

		float _sliderSmallTickFrequency;
		public float SliderSmallTickFrequency
		{
			set { _sliderSmallTickFrequency = value; }
			get { return this._sliderSmallTickFrequency; }
		}

		string _sliderSmallTickSuffix = string.Empty;
		public string SliderSmallTickSuffix
		{
			set { _sliderSmallTickSuffix = value; }
			get { return this._sliderSmallTickSuffix; }
		}

		bool _sliderReverseScale;
		public bool SliderReverseScale
		{
			set { _sliderReverseScale = value; }
			get { return this._sliderReverseScale; }
		}

		String _upDownValue = string.Empty;
		public string UpDownValue
		{
			set 
			{ 
				// Also pushes the value into the NavUpDown that OnActivate last created, so an
				// open pop-up shows it at once.
				_upDownValue = value;
				if (_upDown != null)
					_upDown.Value = _upDownValue;
			}
			get { return this._upDownValue; }
		}

		UpDownButtons _upDownButtons;
		public UpDownButtons UpDownButtons
		{
			set { _upDownButtons = value; }
			get { return this._upDownButtons; }
		}

		bool _notImplemented;
		public bool NotImplemented
		{
			set
			{
				_notImplemented = value;
			}
			get
			{
				return this._notImplemented;
			}
		}

		String _upDownButtonTextUp = string.Empty;
		public string UpDownButtonTextUp
		{
			set { _upDownButtonTextUp = value; }
			get { return this._upDownButtonTextUp; }
		}

		String _upDownButtonTextDown = string.Empty;
		public string UpDownButtonTextDown
		{
			set { _upDownButtonTextDown = value; }
			get { return this._upDownButtonTextDown; }
		}

		/// <summary>
		/// Passed to the slider and up/down pop-ups when OnActivate creates them.
		/// </summary>
		private int _MaxAccelerationFactor = 10;
		public int MaxAccelerationFactor
		{
			set { _MaxAccelerationFactor = value; }
			get { return _MaxAccelerationFactor; }
		}

		/// <summary>
		/// This flag and UpDownButtonAccelerate are passed to the NavUpDown constructor.
		/// </summary>
		bool _upDownButtonHold = true;
		public bool UpDownButtonHold
		{
			set{ _upDownButtonHold = value; }
			get{ return this._upDownButtonHold; }
		}

		bool _upDownButtonAccelerate = true;
		public bool UpDownButtonAccelerate
		{
			set{ _upDownButtonAccelerate = value; }
			get{ return this._upDownButtonAccelerate; }
		}

		private Image _additionalImage;
		private Size _additionalImageSize = Size.Empty;
		private Point _additionalImageTopLeft = Point.Empty;
		Image _childBackGroundImage = null;
		Image _childMouseDownImage = null;
		Theme _currentTheme = null;

		public Image AdditionalImage
		{
			set { _additionalImage = value; }
			get { return this._additionalImage; }
		}

		public Size AdditionalImageSize
		{
			set { _additionalImageSize = value; }
			get { return this._additionalImageSize; }
		}

		public Point AdditionalImageTopLeft
		{
			set { _additionalImageTopLeft = value; }
			get { return this._additionalImageTopLeft; }
		}

		public Image ChildBackGroundImage
		{
			set { _childBackGroundImage = value; }
			get { return this._childBackGroundImage; }
		}

		public Image ChildMouseDownImage
		{
			set { _childMouseDownImage = value; }
			get { return this._childMouseDownImage; }
		}

		public Theme CurrentTheme
		{
			set
			{
				// Assigning a theme reloads images, fonts and colours by the Key* names below, so
				// those keys must be set before the theme is assigned.
				_currentTheme = value;
				RefreshTheme();
			}
			get
			{
				return this._currentTheme;
			}
		}

		/// <summary>
		/// Names looked up in the current theme by RefreshTheme. GetSubmenuButtons also uses the
		/// font and colour keys for children whose own key is empty.
		/// </summary>
		private string _keyNormalBackgroundImage = string.Empty;
		public string KeyNormalBackgroundImage
		{
			set { _keyNormalBackgroundImage = value; }
			get { return this._keyNormalBackgroundImage; }
		}

		private string _keyMouseDownBackgroundImage = string.Empty;
		public string KeyMouseDownBackgroundImage
		{
			set { _keyMouseDownBackgroundImage = value; }
			get { return this._keyMouseDownBackgroundImage; }
		}

		private string _keyMouseHoverBackgroundImage = string.Empty;
		public string KeyMouseHoverBackgroundImage
		{
			set { _keyMouseHoverBackgroundImage = value; }
			get { return this._keyMouseHoverBackgroundImage; }
		}

		private string _keyInactiveBackgroundImage = string.Empty;
		public string KeyInactiveBackgroundImage
		{
			set { _keyInactiveBackgroundImage = value; }
			get { return this._keyInactiveBackgroundImage; }
		}

		private string _keyFontMain = string.Empty;
		public string KeyFontMain
		{
			set { _keyFontMain = value; }
			get { return this._keyFontMain; }
		} 

		private string _keyFontValue = string.Empty;
		public string KeyFontValue
		{
			set { _keyFontValue = value; }
			get { return this._keyFontValue; }
		}

		private string _keyButtonSize = string.Empty;
		public string KeyButtonSize
		{
			set { _keyButtonSize = value; }
			get { return this._keyButtonSize; }
		}

		private string _keyTextColorEnabled = string.Empty;
		public string KeyTextColorEnabled
		{
			set { _keyTextColorEnabled = value; }
			get { return this._keyTextColorEnabled; }
		}

		private string _keyTextColorDisabled = string.Empty;
		public string KeyTextColorDisabled
		{
			set { _keyTextColorDisabled = value; }
			get { return this._keyTextColorDisabled; }
		}

		private string _keyAdditionalTextColorEnabled = string.Empty;
		public string KeyAdditionalTextColorEnabled
		{
			set { _keyAdditionalTextColorEnabled = value; }
			get { return this._keyAdditionalTextColorEnabled; }
		}

		/// <summary>
		/// Holds one marker character set by the Is* setters below. The first setter given true
		/// wins, later ones do nothing, and false never clears it; PaintSymbol draws the marker in
		/// place of the value line.
		/// </summary>
		char _symbol = (char)0; // none
		public bool IsRadio
		{
			set { if (value && _symbol == (char)0) _symbol = 'o'; }
			get { return this._symbol == 'o'; }
		}

		public bool IsReturn
		{
			set { if (value && _symbol == (char)0) _symbol = 'x'; }
			get { return this._symbol == 'x'; }
		}

		public bool IsDirectOK
		{
			set { if (value && _symbol == (char)0) _symbol = 'v'; }
			get { return this._symbol == 'v'; }
		}

		public bool IsUp
		{
			set { if (value && _symbol == (char)0) _symbol = '+'; }
			get { return this._symbol == '+'; }
		}

		public bool IsDown
		{
			set { if (value && _symbol == (char)0) _symbol = '-'; }
			get { return this._symbol == '-'; }
		}

		bool _hasManualLocation = false;
		public bool HasManualLocation
		{
			set { _hasManualLocation = value; }
			get { return this._hasManualLocation; }
		}

		ChildStatus _childStatus = ChildStatus.NotCurrent;
		public ChildStatus ChildStatus
		{
			set { _childStatus = value; }
			get { return this._childStatus; }
		}

		MultiButton _parentButton = null;
		public MultiButton ParentButton
		{
			set { _parentButton = value; }
			get { return this._parentButton; }
		}

		int _childIndex = -1;
		public int ChildIndex
		{
			set { _childIndex = value; }
			get { return this._childIndex; }
		}

		/// <summary>
		/// When set, each hold repeat comes 50 ms sooner than the last, down to 50 ms.
		/// </summary>
		bool _buttonAccelerate = false;
		public bool ButtonAccelerate
		{
			set { _buttonAccelerate = value; }
			get { return this._buttonAccelerate; }
		}

		bool _buttonHold = false;
		public bool ButtonHold
		{
			set
			{
				// True creates the hold timer and false stops and disposes it. Other code touches
				// _buttonHoldTimer only when _buttonHold is true, and this setter keeps the flag
				// in step with the timer.
				if (value == true)
				{
					_buttonHoldTimer = new Timer();
					_buttonHoldTimer.Interval = BUTTON_HOLD_MILLISEC;
					_buttonHoldTimer.Tick += new EventHandler(_buttonHoldTimer_Tick);
				}
				else if (_buttonHoldTimer != null)
				{
					_buttonHoldTimer.Stop();
					_buttonHoldTimer.Dispose();
					_buttonHoldTimer = null;
				}	
				_buttonHold = value;
			}
			get { return this._buttonHold; }
		}

		public void AddChild(MultiButtonTemplate newChildTemplate)
		{
			// The list is created on first use, so a button without children keeps _children null.
			if (_children == null)
				_children = new ArrayList();
            
			_children.Add(newChildTemplate);
		}

		public void AddChildToParent(MultiButtonTemplate theParent, MultiButtonTemplate newChildTemplate)
		{
			// theParent must not be null; nested templates get their own lazily created list.
			if (theParent.Children == null)
				theParent.Children = new ArrayList();
            
			theParent.Children.Add(newChildTemplate);
		}

		public void AddChildToParentWithText(string parentText, MultiButtonTemplate newChild)
		{
			// The parent is found by exact Text among direct children only; with no match, null is
			// passed on.
			MultiButtonTemplate parent = GetChildWithText(parentText);
            
			AddChildToParent(parent, newChild);
		}

		public void AddChildToParentWithDomainData(string parentDomainData, MultiButtonTemplate newChild)
		{
			// Matches DomainData case-insensitively among direct children; the first match is
			// used.
			MultiButtonTemplate parent = GetChildWithDomainData(parentDomainData);
            
			AddChildToParent(parent, newChild);
		}

		public ArrayList GetChildren()
		{
			// Returns the live list, not a copy, so changes the caller makes change this button's
			// children.
			return _children;
		}

		public void ClearChildren()
		{
			// Empties the existing list and leaves a null list as null; RenewChildren always
			// installs a fresh empty list instead, detaching any list a caller got earlier.
			if (_children == null)
				return;
            
			_children.Clear();
		}

		public void RenewChildren()
		{
			_children = new ArrayList();
		}

		public void RemoveChildAt(int index)
		{
			if (_children == null)
				return;
            
			_children.RemoveAt(index);
		}

		public MultiButtonTemplate GetChildWithDomainData(string targetDomainData)
		{
			if (_children == null)
				return null;
            
			foreach (MultiButtonTemplate child in _children)
			{
				if (string.Compare(child.DomainData, targetDomainData, true) == 0)
					return child;
			}

			return null;
		}

		/// <summary>
		/// Case-insensitive substring match, and the first child in list order wins. For example,
		/// the target "low" matches "Slow" as readily as "Low". Every child must have non-null
		/// DomainData.
		/// </summary>
		public MultiButtonTemplate GetChildWithDomainDataContaining(string targetDomainData)
		{
			if (_children == null)
				return null;
            
			foreach (MultiButtonTemplate child in _children)
			{
				if (child.DomainData.ToLower().IndexOf(targetDomainData.ToLower()) != -1)
					return child;
			}

			return null;
		}

		public MultiButtonTemplate GetChildWithText(string targetText)
		{
			if (_children == null)
				return null;
            
			foreach (MultiButtonTemplate child in _children)
			{
				// Case-sensitive, culture-aware comparison.
				if (string.Compare(child.Text, targetText) == 0)
					return child;
			}

			return null;
		}

		public MultiButtonTemplate GetChildAtIndex(int targetIndex)
		{
			// An out-of-range index, including -1, gives null, so GetCurrentSelectedChild returns
			// null when nothing is selected.
			if (_children == null || targetIndex < 0 || targetIndex > _children.Count-1)
				return null;
            
			return (MultiButtonTemplate)_children[targetIndex];
		}
        
		public MultiButtonTemplate GetCurrentSelectedChild()
		{
			return GetChildAtIndex(_currentSelectedChildIndex);
		}

		public MultiButtonTemplate GetLastChild()
		{
			if (_children == null)
				return null;
            
			// The list must hold at least one child.
			return (MultiButtonTemplate)_children[_children.Count-1];
		}

		/// <summary>
		/// The tick key acts as a click: ButtonClicked is raised with null event args, then the
		/// button activates. The key is reported as handled every time.
		/// </summary>
		public bool HandleTickKey()
		{
			if (ButtonClicked != null)
				ButtonClicked(this,null);
            
			ActivateButton();

			return true;
		}

		/// <summary>
		/// The cross key is never handled here.
		/// </summary>
		public bool HandleCrossKey()
		{
			return false;
		}
        
		/// <summary>
		/// Length of the highlight in seconds; the highlight timer ticks once per second and counts
		/// _highlightCounter down from this value.
		/// </summary>
		private int _secondsHighlight = 5;

		protected override void OnActivate(EventArgs e)
		{
			// A disabled or not-implemented button, or one with CancelStateChanged set, returns
			// here without any effect, and base activation is skipped as well.
			if (_cancelStateChanged)
			{
				_cancelStateChanged = false;
				return;
			}

			if (State == ButtonState.Disabled || _notImplemented)
				return;

			// Menu, Slider and UpDown need this button to sit in a panel inside a SoftKeyMenu; for
			// any other parent the cast gives null.
			SoftKeyMenu menuContainer = this.Parent.Parent as SoftKeyMenu;

			SoftKeyPanel parentPanel = this.Parent as SoftKeyPanel;
			// Records this button as the panel's LastFocus before any pop-up opens.
			if (parentPanel != null)
				parentPanel.LastFocus = this;

			switch (_type)
			{
				case ButtonType.Button:

					// Buttons built by GetSubmenuButtons carry their parent and index, so picking
					// one updates the parent's selection and value line before the change is
					// reported.
					if (_parentButton != null && _childIndex != -1 )
						_parentButton.CurrentSelectedChildIndex = _childIndex;
  
					// Sends a new template built from this button rather than the button itself.
					OnStateChanged(this, new MultiChangedEventArgs(new MultiButtonTemplate(this)));

					break;
				case ButtonType.Toggle:

					// Cycles the selection: with three children, index 2 wraps to 0 and -1 becomes
					// 0. The field is changed directly, so the CurrentSelectedChildIndex setter's
					// value-line update does not run at this step.
					IncrementCurrentSelectedChildIndex();

					// Keeps the source template's selection in step, so buttons later constructed
					// from it start on the same child.
					if (_template != null)
					    _template.CurrentSelectedChildIndex = _currentSelectedChildIndex;

					OnStateChanged(this, new MultiChangedEventArgs(this.GetCurrentSelectedChild()));

					break;
				case ButtonType.Menu:
					// Shows one button per child plus a Cancel button as a subpanel; a menu with
					// no children does nothing.
					if (_children != null && _children.Count > 0)
						menuContainer.ShowSubpanel(GetSubmenuButtons());
					break;
				case ButtonType.Slider:

					// A new slider is built from the stored settings on every activation.
					// _valueForCancel keeps the starting value so that Cancel can put it back.
					NavSlider theSlider = new NavSlider(_sliderValue, _sliderMinimum, _sliderMaximum, 
						_sliderNumDecimalPlaces, _sliderLargeChange, _sliderSmallChange, 
						_sliderSmallTickFrequency, _sliderSmallTickSuffix, _currentTheme, _sliderReverseScale);

					_valueForCancel = _sliderValue;
					theSlider.Title = _popupTitle;
					theSlider.ValueChangedCloseSlider += new ValueChangedEventHandler(theSlider_ValueChangedCloseSlider);
					theSlider.ValueChangedSlide += new ValueChangedEventHandler(theSlider_ValueChangedSlide);
					theSlider.ValueChangedSlideMouseUp += new ValueChangedEventHandler(theSlider_ValueChangedSlideMouseUp);
					theSlider.CancelClicked += new EventHandler(theSlider_CancelClicked);
					theSlider.MaxAccelerationFactor = _MaxAccelerationFactor;
					menuContainer.ShowSubpanel(theSlider);

					break;
				case ButtonType.UpDown:

					// The NavUpDown is kept in _upDown so that later UpDownValue assignments reach
					// it.
					_upDown = new NavUpDown(_upDownValue, _upDownButtons, _currentTheme, _sliderReverseScale, _upDownButtonHold, _upDownButtonAccelerate);
					_upDown.Title = _popupTitle;
					_upDown.ButtonTextUp = _upDownButtonTextUp;
					_upDown.ButtonTextDown = _upDownButtonTextDown;
					_upDown.OKClicked += new EventHandler(_upDown_OKClicked);
					_upDown.ButtonHeldOrWheelTurning += new MultiChangedEventHandler(_upDown_ButtonHeld);
					_upDown.ValueChanged += new MultiChangedEventHandler(_upDown_ValueChanged);
					_upDown.CancelClicked += new EventHandler(_upDown_CancelClicked);
					_upDown.ReturnClicked += new EventHandler(_upDown_ReturnClicked);
					_upDown.MaxAccelerationFactor = _MaxAccelerationFactor;
					
					menuContainer.ShowSubpanel(_upDown);
					
					break;
			}
		
			// Base activation runs after the type-specific work.
			base.OnActivate(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only enabled buttons react to presses.
			if (State == ButtonState.Enabled)
			{
				if (_notImplemented)
				{
					if (_pressDisabled)
						return;
					// Saves the real label and colour for the press-disable timer to restore.
					_buttonTextPreserve = Text;
					_buttonTextEnabledColorPreserve = _buttonTextEnabledColor;
					// Buttons placed directly in a SoftKeyPanel get the form whose '|' PaintText
					// splits into two lines; other buttons get the short form.
					if (Parent is SoftKeyPanel)
						Text = LT.Get("Not|Available");
					else
						Text = LT.Get("NA");
					_buttonTextEnabledColor = Color.Green;
					Refresh();
					// Taps are ignored until the press-disable timer, where there is one, restores
					// the label and colour.
					_pressDisabled = true;
					_buttonPressDisableTimer?.Start();
					return;
				}
				else
				{
					// Shows the pressed image, then reports the click.
					SetDisplayMode(DisplayModeTypes.MouseDown);
				
					if (ButtonClicked != null)
						ButtonClicked(this, e);

					if(_buttonHold)
					{
						// The first repeat waits 1000 ms. With acceleration, the tick handler then
						// shortens each following wait by 50 ms. Setting the interval here also
						// cancels any speed-up left from the previous hold.
						_buttonHoldTimer.Interval = BUTTON_HIGHLIGHT_MILLISEC;
						_buttonHoldTimer.Start();
					}
				}
			}
		}

		/// <summary>
		/// A release ends any press-and-hold repetition, also off the button, where the base
		/// class does not activate it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_buttonHold)
				_buttonHoldTimer.Stop();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// base is not called, so neither MouseLeave nor MouseMove is raised to subscribers, and
		/// these events leave the display mode unchanged.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e) {}

		protected override void OnMouseMove(MouseEventArgs e) {}

		private void SetDisplayMode(DisplayModeTypes newMode)
		{
			if (_displayMode != newMode)
			{
				// A disabled button may only return to Normal; other modes are ignored until it is
				// enabled again.
				if (State == ButtonState.Enabled || newMode == DisplayModeTypes.Normal)
				{
					_displayMode = newMode;
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Paints the background for the current mode, then the additional image, then the main
		/// label, then either the symbol or the value line. The symbol and the value line share the
		/// lower area, so only one is drawn. The background follows Control.Enabled while the text
		/// colour follows State, so the two can differ.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = ClientRectangle;

			Image backgroundImage;
			if (this.Enabled == false)
				backgroundImage = InactiveBackgroundImage;
			else {
				switch (_displayMode)
				{
					case DisplayModeTypes.MouseDown:
						backgroundImage = MouseDownBackgroundImage;
						break;
					case DisplayModeTypes.MouseHover:
						backgroundImage = MouseHoverBackgroundImage;
						break;
					default:
						backgroundImage = NormalBackgroundImage;
						break;
				}
			}

			if (backgroundImage != null)
				e.Graphics.DrawImage(backgroundImage, r);

			PaintAdditionalImage(g);

			PaintText(g);

			if (!PaintSymbol(g))
				PaintAdditionalText(g);

		}
		
		private void PaintText(Graphics g)
		{
			// This works as follows:
			// 1. Split the |-delimited text into strings
			// 2. Draw a series of well-spaced strings to fill the area
			if (Text == string.Empty) {
				return;
			}
			string[] lines = Text.Split('|');

			Font textFont = _buttonTextOverrideFont;
			if (textFont == null)
				textFont = Font;
			
			// Fitting uses the widest line, so every line is drawn at the same size.
			string widestString = StringHelper.FindWidestString(textFont, lines, g);
			
			// ShrinkTextToFit always returns a new Font, which is why it can be disposed at the
			// end without touching the override font or the control's font.
			textFont = ShrinkTextToFit(textFont, widestString, g);

			SizeF sizeForFirstLine = g.MeasureString(lines[0], textFont);
			PointF drawingPoint = PointF.Empty;
			int verticalSpacing = 0;
			Color currentTextColor = Color.Empty;
			SolidBrush currentTextBrush = null;
			float supportingDrawingPointX = 0f;
			int lastIndex = lines.Length - 1;

			drawingPoint.X = _buttonTextPosition.X;
			verticalSpacing = _buttonTextVerticalSpacing;
			drawingPoint.Y = _buttonTextPosition.Y;

			if (drawingPoint.X < 0)
			{
				int theOverrideWidth = (int)(this.Width * _buttonTextOverrideProportion) ;
				switch (_buttonTextOverrideSector)
				{
					case ButtonSector.Left:
						drawingPoint.X = (theOverrideWidth - sizeForFirstLine.Width) / 2;
						break;
					case ButtonSector.Right:
						drawingPoint.X = (theOverrideWidth - sizeForFirstLine.Width) / 2 + (this.Width - theOverrideWidth);
						break;
					default:
						drawingPoint.X = (this.Width - sizeForFirstLine.Width) / 2;
						break;
				}
			}
			else
				supportingDrawingPointX = drawingPoint.X - (this.Width - sizeForFirstLine.Width) / 2;

			if (verticalSpacing == 0)
			{
				verticalSpacing = (int)((this.Height - (lines.Length * sizeForFirstLine.Height)) / (lines.Length + 1));
			}

			if (drawingPoint.Y < 0)
			{
				// Continuing the example, the block is 2 * 15 + 1 * 10 = 40 pixels high, so a
				// centred block starts at Y = (60 - 40) / 2 = 10.
				int theTotalMultilineTextHeight = (int)(lines.Length * sizeForFirstLine.Height) + (lastIndex * verticalSpacing);
				int theOverrideHeight = (int)(this.Height * _buttonTextOverrideProportion);
				switch (_buttonTextOverrideSector)
				{
					case ButtonSector.Top:
						drawingPoint.Y = (theOverrideHeight - theTotalMultilineTextHeight)/ 2;
						break;
					case ButtonSector.Bottom:
						drawingPoint.Y = (theOverrideHeight - theTotalMultilineTextHeight) / 2 + (this.Height - theOverrideHeight);
						break;
					default:
						drawingPoint.Y = (this.Height - theTotalMultilineTextHeight) / 2;
						break;
				}				
			}

			if (_state == ButtonState.Enabled)
				currentTextColor = _buttonTextEnabledColor;
			else
				currentTextColor = _buttonTextDisabledColor;

			currentTextBrush = new SolidBrush(currentTextColor);
		
			g.DrawString(lines[0], textFont, currentTextBrush, drawingPoint.X, drawingPoint.Y);
			// Line i is drawn at the first line's Y plus i times the sum of its own height and the
			// spacing.
			for (int i = 1; i < lines.Length; i++)
			{
				sizeForFirstLine = g.MeasureString(lines[i], textFont);
				g.DrawString(lines[i], textFont, currentTextBrush, 
					(this.Width - sizeForFirstLine.Width) / 2 + supportingDrawingPointX, 
					drawingPoint.Y + i * (sizeForFirstLine.Height + verticalSpacing));
			}
			// The brush and the fitted font are made for this paint alone.
			currentTextBrush.Dispose();
			textFont.Dispose();
		}

		private Font ShrinkTextToFit(Font textFont, string widestString, Graphics g)
		{
			// Starts from the whole-number part of the size and drops one point per step while the
			// widest line is wider than the button, stopping at 8 points even if it still
			// overflows. A 12.5-point font on a too-narrow button tries 12, 11 and so on.
			Font resultFont = new Font(textFont.FontFamily, (int)Math.Floor(textFont.Size), textFont.Style);
			// reduce to fit
			while (g.MeasureString(widestString, resultFont).Width > this.Width)
			{
				if (resultFont.Size <= 8)
					break;
				Font largerFont = resultFont;
				resultFont = new Font(largerFont.FontFamily, largerFont.Size-1, largerFont.Style);
				// Each replaced font is disposed; the caller owns the one returned.
				largerFont.Dispose();
			}
			return resultFont;
		}

		private void PaintAdditionalText(Graphics g)
		{
			// Centres the value line vertically in the band from 65% to 85% of the height. With
			// height 80 the band runs from 52 to 68, 16 pixels; text 12 pixels high gets a margin
			// of 2, so Y = 54.
			if (_additionalButtonText != string.Empty)
			{
				Font aFont = _additionalButtonTextFont;
				if (aFont == null)
					aFont = this.Font;
					
				SizeF stringSize = g.MeasureString(_additionalButtonText, aFont);

				Color textColor = _additionalButtonTextColor;
				// An empty colour falls back to the main label's enabled colour.
				if (textColor == Color.Empty)
					textColor = ButtonTextEnabledColor;

				PointF drawingPoint = PointF.Empty;
				drawingPoint.X = _additionalButtonTextPosition.X;
				int textHeight = (int)g.MeasureString(_additionalButtonText, aFont).Height;
				int heightStart = (int)(Height * 0.65f);
				int heightStop = (int)(Height * 0.85f);
				int heightTotal = heightStop - heightStart;
				int marginTop = (heightTotal - textHeight) / 2;
				drawingPoint.Y = heightStart + marginTop;

				if (drawingPoint.X < 0)
					drawingPoint.X = (this.Width - stringSize.Width) / 2;

				// Y goes negative only when the text is far taller than the band; the text is then
				// centred in the whole button.
				if (drawingPoint.Y < 0)
					drawingPoint.Y = (this.Height - stringSize.Height) / 2;

				using (SolidBrush textBrush = new SolidBrush(textColor))
					g.DrawString(_additionalButtonText, aFont, textBrush, drawingPoint.X, drawingPoint.Y);
			}
		}

		/// <summary>
		/// Returns true when a symbol owns the lower area, and OnPaint then skips the value line.
		/// The cross, tick and arrows are drawn only when enabled but still return true, so a
		/// disabled one shows neither symbol nor value.
		/// </summary>
		private bool PaintSymbol(Graphics g)
		{
			if (_symbol == (char)0)
				return false;

			int offsetX;
			int offsetY;
			g.SmoothingMode = SmoothingMode.HighQuality;
			switch (_symbol)
			{
				case 'o':
					Pen thePen = new Pen(Color.Black, 2);
					try
					{
						// The circle's diameter is a quarter of the height, placed at two thirds
						// of the height. On a 120 by 80 button the diameter is 20 at (50, 53). It
						// is filled when the selection index is 0 or the button is the current
						// child, and drawn as an outline otherwise.
						int diameter = this.Height/4;

						offsetX = (this.Width - diameter)/2;
						offsetY = (this.Height*2)/3;
						if (_currentSelectedChildIndex == 0 || _childStatus == ChildStatus.Current)
							g.FillEllipse(Brushes.Black, offsetX, offsetY, diameter, diameter);
						else
							g.DrawEllipse(thePen, offsetX, offsetY, diameter, diameter);
					}
					finally
					{
						thePen?.Dispose();
					}
					break;
				case 'x':
					if (State == ButtonState.Enabled)
					{
						// The cross, the tick and the arrows centre on half the width and three
						// quarters of the height and span about 10 pixels.
						offsetX = this.Width / 2;
						offsetY = (this.Height * 3) / 4;
						Pen thePen1 = new Pen(_symbolColor, 2);
						try
						{
							g.DrawLine(thePen1, offsetX - 5, offsetY - 5, offsetX + 5, offsetY + 5);
							g.DrawLine(thePen1, offsetX - 5, offsetY + 5, offsetX + 5, offsetY - 5);
						}
						finally
						{
							thePen1?.Dispose();
						}
					}
					break;
				case 'v':
					if (State == ButtonState.Enabled)
					{
						offsetX = this.Width / 2;
						offsetY = (this.Height * 3) / 4;
						Pen thePen2 = new Pen(_symbolColor, 2);
						try
						{
							g.DrawLine(thePen2, offsetX - 5, offsetY, offsetX, offsetY + 5);
							g.DrawLine(thePen2, offsetX, offsetY + 5, offsetX + 10, offsetY - 5);
						}
						finally
						{
							thePen2?.Dispose();
						}
					}
					break;
				case '+':
					if (State == ButtonState.Enabled)
					{
						offsetX = this.Width / 2;
						offsetY = (this.Height * 3) / 4;
						SolidBrush theBrush = new SolidBrush(_symbolColor);
						try
						{
							g.FillPolygon(theBrush, new Point[] { 	new Point(offsetX - 5, offsetY + 5), 
								new Point(offsetX, offsetY - 5),
								new Point(offsetX + 5, offsetY + 5)});
						}
						finally
						{
							theBrush?.Dispose();
						}
					}
					break;
				case '-':
					if (State == ButtonState.Enabled)
					{
						offsetX = this.Width / 2;
						offsetY = (this.Height * 3) / 4;
						SolidBrush theBrush = new SolidBrush(_symbolColor);
						try
						{
							g.FillPolygon(theBrush, new Point[] { 	new Point(offsetX - 5, offsetY - 5), 
								new Point(offsetX, offsetY + 5),
								new Point(offsetX + 5, offsetY - 5)});
						}
						finally
						{
							theBrush?.Dispose();
						}
					}
					break;
				default:
					return false;
			}
			return true;
		}

		private void PaintAdditionalImage(Graphics g)
		{         
			if (_additionalImage != null)
			{
				// The additional image is not drawn under the theme named "Dim".
				if (_currentTheme != null)
					if (_currentTheme.Name == "Dim")
						return;

				g.DrawImage(_additionalImage, _additionalImageTopLeft.X, _additionalImageTopLeft.Y,
					_additionalImageSize.Width, _additionalImageSize.Height);
			}
		}

		/// <summary>
		/// Child buttons built by GetSubmenuButtons route their StateChanged here. A pick in the
		/// submenu is therefore raised again as this button's StateChanged, with the child's event
		/// args.
		/// </summary>
		private void OnStateChanged(object sender, MultiChangedEventArgs e)
		{
			// A state change ends any hold repetition.
			if (_buttonHold)
				_buttonHoldTimer.Stop();

			// close the _menu container if this button has one up in its tree
			if (_parentButton != null)
				CloseSubmenu();
                
			if (StateChanged != null)
			{
				TraceLogFilter.Default.WriteLine(TraceLevel.Verbose, "{0} [ {1} ]", Name, AdditionalButtonText);
				StateChanged(this, e);
			}
		}

		public override void ActivateButton()
		{
			// Refills the highlight countdown when there is no highlight timer or it is running.
			// Without a timer the counter never runs down, so ShowFocus stays true until
			// SetHighlightOff.
			if (_buttonHighlightTimer == null || _buttonHighlightTimer.Enabled)
				_highlightCounter = _secondsHighlight;
			OnActivate(EventArgs.Empty);
		}

		/// <summary>
		/// Needs a current theme. Builds one button per child template plus a final Cancel button,
		/// all sized and placed from the theme.
		/// </summary>
		private MultiButton[] GetSubmenuButtons()
		{
			MultiButton[] btns = new MultiButton[_children.Count + 1];
			MultiButton btn = null;
			string themeKey = string.Empty;

			Size size = _currentTheme.GetSize(ThemeSize.StandardButton);

			for (int i = 0; i < _children.Count; i++)
			{
				MultiButtonTemplate child = (MultiButtonTemplate)_children[i];
				btn = new MultiButton(child);
				btn.NormalBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
				btn.MouseDownBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
				btn.MouseHoverBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultSelected");
				btn.InactiveBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultInactive");
				// Each child button copied its Key* names from its template in the constructor, so
				// btn.KeyFontMain is the child's own key; an empty key falls back to this button's
				// key.
				themeKey = child.KeyFontMain == string.Empty ? _keyFontMain : btn.KeyFontMain;
				btn.ButtonTextOverrideFont = _currentTheme.GetFont(themeKey);
				themeKey = child.KeyFontValue == string.Empty ? _keyFontValue : btn.KeyFontValue;
				btn.AdditionalButtonTextFont = _currentTheme.GetFont(themeKey);
				themeKey = child.KeyTextColorEnabled == string.Empty ? _keyTextColorEnabled : btn.KeyTextColorEnabled;
				btn.ButtonTextEnabledColor = _currentTheme.GetColor(themeKey);
				themeKey = child.KeyTextColorDisabled == string.Empty ? _keyTextColorDisabled : btn.KeyTextColorDisabled;
				btn.ButtonTextDisabledColor = _currentTheme.GetColor(themeKey);
				themeKey = child.KeyAdditionalTextColorEnabled == string.Empty ? _keyAdditionalTextColorEnabled : btn.KeyAdditionalTextColorEnabled;
				btn.AdditionalButtonTextColor = _currentTheme.GetColor(themeKey);

				btn.Size = size;

				// Each child's location comes from ThemeLocation.ControlPanelButton followed by
				// its index, so the menu can hold only as many children as that enum has such
				// names; a missing name makes Enum.Parse throw.
				ThemeLocation curLocation = (ThemeLocation)Enum.Parse(typeof(ThemeLocation), "ControlPanelButton" + i.ToString());
				btn.Location = _currentTheme.GetLocation(curLocation);
				btn.StateChanged += new MultiChangedEventHandler(OnStateChanged);
				// Marks the child matching this button's selection so its radio circle is drawn
				// filled.
				if (_currentSelectedChildIndex == i)
					btn.ChildStatus = ChildStatus.Current;
				else
					btn.ChildStatus = ChildStatus.NotCurrent;
				btn.ParentButton = this;
				btn.ChildIndex = i;
				btn.IsRadio = true;
				// The setter trims a single space to empty, clearing any value text copied from
				// the template.
				btn.AdditionalButtonText = " ";
				btns[i] = btn;
			}

			// add the return button
			btn = new MultiButton();
			btn.Text = LT.Get("Cancel");
			btn.NormalBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
			btn.MouseDownBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
			btn.MouseHoverBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultSelected");
			btn.ButtonTextOverrideFont = _currentTheme.GetFont(_keyFontMain);
			btn.AdditionalButtonTextFont = _currentTheme.GetFont(_keyFontValue);
			btn.ButtonTextEnabledColor = _currentTheme.GetColor(_keyTextColorEnabled);
			btn.ButtonTextDisabledColor = _currentTheme.GetColor(_keyTextColorDisabled);
			btn.AdditionalButtonTextColor = _currentTheme.GetColor(_keyAdditionalTextColorEnabled);

			btn.Size = size;
			btn.Location = _currentTheme.GetLocation(ThemeLocation.ControlPanelReturnButton);
			// Cancel reports through ListReturnButton_StateChanged, which raises
			// CancelButtonClicked rather than StateChanged.
			btn.StateChanged += new MultiChangedEventHandler(ListReturnButton_StateChanged);
			btn.ParentButton = this;
			btn.IsReturn = true;

			btns[btns.Length - 1] = btn;

			return btns;
		}

		private void ListReturnButton_StateChanged(object sender, MultiChangedEventArgs e)
		{
			if (CancelButtonClicked != null)
				CancelButtonClicked(this, null);
		}

		private void IncrementCurrentSelectedChildIndex()
		{
			if (_children == null)
				return;

			// Wraps past the end: with three children, 2 becomes 0.
			// DecrementCurrentSelectedChildIndex below wraps 0 to the last index.
			_currentSelectedChildIndex++;
			if (_currentSelectedChildIndex > _children.Count-1)
				_currentSelectedChildIndex = 0;
		}

		private void DecrementCurrentSelectedChildIndex()
		{
			if (_children == null)
				return;

			_currentSelectedChildIndex--;
			if (_currentSelectedChildIndex < 0)
				_currentSelectedChildIndex = _children.Count-1;
		}

		private void RefreshTheme()
		{
			// Overwrites any images, fonts and colours set directly before, so settings made
			// before a theme is assigned are lost.
			if (_currentTheme != null)
			{
				_normalBackgroundImage = _currentTheme.GetImage(_keyNormalBackgroundImage);
				_mouseDownBackgroundImage = _currentTheme.GetImage(_keyMouseDownBackgroundImage);
				_mouseHoverBackgroundImage = _currentTheme.GetImage(_keyMouseHoverBackgroundImage);
				_inactiveBackgroundImage = _currentTheme.GetImage(_keyInactiveBackgroundImage);
				_buttonTextOverrideFont = _currentTheme.GetFont(_keyFontMain);
				_additionalButtonTextFont = _currentTheme.GetFont(_keyFontValue);
				_buttonTextEnabledColor = _currentTheme.GetColor(_keyTextColorEnabled);
				_buttonTextDisabledColor = _currentTheme.GetColor(_keyTextColorDisabled);
				_additionalButtonTextColor = _currentTheme.GetColor(_keyAdditionalTextColorEnabled);
				// Goes through the property so that a missing colour falls back to black.
				SymbolColor = _currentTheme.GetColor("ButtonSymbolColor");
			}
		}


		////////////////////////////
		/// MULTIBUTTON PRIVATE MEMBERS

		bool _Cyvofen;

		Container components = null;
		/// <summary>
		/// The template this button was built from. Toggles write their selection back to it, and
		/// hold repeats send it as event args; it stays null for the other constructors.
		/// </summary>
		MultiButtonTemplate _template = null;
		NavUpDown _upDown = null;
		string _buttonTextPreserve;
		Color _buttonTextEnabledColorPreserve; 

		ArrayList _children = null;
		System.Windows.Forms.Timer _buttonHoldTimer = null;
		System.Windows.Forms.Timer _buttonPressDisableTimer = null;
		/// <summary>
		/// Set while the 'not available' label is shown; OnMouseDown ignores presses until the
		/// press-disable timer clears it.
		/// </summary>
		bool _pressDisabled = false; // _notImplemented
		System.Windows.Forms.Timer _buttonHighlightTimer = null;
		/// <summary>
		/// Seconds left on the focus highlight; ShowFocus reports true while it is above zero.
		/// </summary>
		int _highlightCounter = 0;

		float _valueForCancel = 0;
		private FocusLink _focusLink = null;

		public MultiButton()
		{
			// Only the Cyvofen product gets the press-disable timer and a five-second focus
			// highlight by default; other products have neither timer unless UseHighlightTimer is
			// called.
			_Cyvofen = AppSettingsHelper.Product == ProductCode.Cyvofen;
			if (_Cyvofen)
			{
				_buttonPressDisableTimer = new Timer();
				_buttonPressDisableTimer.Interval = BUTTON_PRESS_DISABLED_MILLISEC;
				_buttonPressDisableTimer.Tick += new EventHandler(_buttonPressDisableTimer_Tick);
				UseHighlightTimer(5);
			}
			// Owner-drawn, double-buffered and opaque: the background is not erased, and OnPaint
			// draws the whole button.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.Opaque, true);
		}

		public MultiButton(string buttonText) : this()
		{
			Text = buttonText;
		}

		/// <summary>
		/// Copies settings from the template. The children are copied into a new ArrayList, so
		/// adding or removing children here leaves the template's list alone, though the child
		/// templates themselves are shared.
		/// </summary>
		public MultiButton(MultiButtonTemplate buttonTemplate) : this()
		{
			Text = buttonTemplate.Text;
			DomainData = buttonTemplate.DomainData;
			State = buttonTemplate.State;
			Type = buttonTemplate.Type;
			ChildrenPosition = buttonTemplate.ChildrenPosition;
			ChildrenPositionOffset = buttonTemplate.ChildrenPositionOffset;
			this.Size = buttonTemplate.ButtonSize;
			ChildrenButtonSize = buttonTemplate.ChildrenButtonSize;
			ButtonTextPosition = buttonTemplate.ButtonTextPosition;
			ButtonTextEnabledColor = buttonTemplate.ButtonTextEnabledColor;
			ButtonTextVerticalSpacing = buttonTemplate.ButtonTextVerticalSpacing;
			// Assigned while _children is still null, so its setter does not touch the value line;
			// the template's AdditionalButtonText set next is what shows.
			CurrentSelectedChildIndex = buttonTemplate.CurrentSelectedChildIndex;
			AdditionalButtonText = buttonTemplate.AdditionalButtonText;
			AdditionalButtonTextPosition = buttonTemplate.AdditionalButtonTextPosition;
			AdditionalButtonTextFont = buttonTemplate.AdditionalButtonTextFont;
			AdditionalButtonTextColor = buttonTemplate.AdditionalButtonTextColor;
			KeyNormalBackgroundImage = buttonTemplate.KeyNormalBackgroundImage;
			KeyMouseDownBackgroundImage = buttonTemplate.KeyMouseDownBackgroundImage;
			KeyMouseHoverBackgroundImage = buttonTemplate.KeyMouseHoverBackgroundImage;
			KeyInactiveBackgroundImage = buttonTemplate.KeyInactiveBackgroundImage;
			KeyFontMain = buttonTemplate.KeyFontMain;
			KeyFontValue = buttonTemplate.KeyFontValue;
			KeyButtonSize = buttonTemplate.KeyButtonSize;
			KeyTextColorEnabled = buttonTemplate.KeyTextColorEnabled;
			KeyTextColorDisabled = buttonTemplate.KeyTextColorDisabled;
			KeyAdditionalTextColorEnabled = buttonTemplate.KeyAdditionalTextColorEnabled;

			if (buttonTemplate.Children == null)
				_children = null;
			else
				_children = new ArrayList(buttonTemplate.Children);

			NormalBackgroundImage = buttonTemplate.NormalBackgroundImage;
			MouseDownBackgroundImage = buttonTemplate.MouseDownBackgroundImage;

			_template = buttonTemplate;

			_additionalImage = buttonTemplate.AdditionalImage;
			_additionalImageSize = buttonTemplate.AdditionalImageSize;
			_additionalImageTopLeft = buttonTemplate.AdditionalImageTopLeft;

			_sliderValue = buttonTemplate.SliderValue;
			_sliderNumDecimalPlaces = buttonTemplate.SliderNumDecimalPlaces;
			_sliderMaximum = buttonTemplate.SliderMaximum;
			_sliderMinimum = buttonTemplate.SliderMinimum;
			_sliderLargeChange = buttonTemplate.SliderLargeChange;
			_sliderSmallChange = buttonTemplate.SliderSmallChange;
			_sliderSmallTickFrequency = buttonTemplate.SliderSmallTickFrequency;
			_sliderSmallTickSuffix = buttonTemplate.SliderSmallTickSuffix;
			_upDownValue = buttonTemplate.UpDownValue;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_upDown = null;
				_focusLink = null;
				_template = null;
				_parentButton = null;
				// Turning hold off stops and disposes the hold timer; the highlight and
				// press-disable timers are stopped and released too.
				ButtonHold = false;
				UseHighlightTimer(0);
				_buttonPressDisableTimer?.Dispose();

				StateChanged = null;
				ButtonClicked = null;
				ButtonHeld = null;
				ValueChangedSlide = null;
				ValueChangedSlideMouseUp = null;
				SliderCancelClicked = null;
				UpDownCancelClicked = null;
				UpDownOKClicked = null;
				HighlightExpired = null;
				UpDownReturnClicked = null;
				CancelButtonClicked = null;
				UpDownButtonHeld = null;

				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A count of zero or less removes the highlight timer. A positive count creates the timer
		/// once and sets the countdown used by the next SetHighlightOn or ActivateButton; 5 gives
		/// five one-second ticks before HighlightExpired.
		/// </summary>
		public void UseHighlightTimer(int seconds)
		{
			if (seconds <= 0)
			{
				if (_buttonHighlightTimer != null)
				{
					// Removal with a new delegate instance works because delegates compare equal
					// by target and method.
					_buttonHighlightTimer.Tick -= new EventHandler(_buttonHighlightTimer_Tick);
					_buttonHighlightTimer.Stop();
					_buttonHighlightTimer = null;
				}
			}
			else
			{
				if (_buttonHighlightTimer == null)
				{
					_buttonHighlightTimer = new Timer();
					_buttonHighlightTimer.Interval = BUTTON_HIGHLIGHT_MILLISEC;
					_buttonHighlightTimer.Tick += new EventHandler(_buttonHighlightTimer_Tick);
				}
				_secondsHighlight = seconds;
			}
		}

		private void _buttonHoldTimer_Tick(object sender, EventArgs e)
		{
			// With acceleration, the waits run 1000, 950, 900 and so on down to 50 ms, then stay
			// at 50.
			if(_buttonAccelerate && _buttonHoldTimer.Interval > 50)
			{
				_buttonHoldTimer.Interval = _buttonHoldTimer.Interval - 50;
			}

			if(_buttonHold && ButtonHeld != null)
				ButtonHeld(this, new MultiChangedEventArgs(_template));
		}

		private void theSlider_ValueChangedCloseSlider(object sender, ValueChangedEventArgs e)
		{
			// Keeps the chosen value both as DomainData text and as SliderValue, reports it as a
			// state change, then closes the slider.
			DomainData = e.NewValue.ToString();
			_sliderValue = e.NewValue;
			if (StateChanged != null)
			{
				// this event happens when the Slider is about to be closed. We can use it to
				// get a new state for the button (i.e.,tell the SoftKeyMenu that it has changed)
				StateChanged(this, new MultiChangedEventArgs(new MultiButtonTemplate(this)));
			}
			CloseSubmenu();

		}

		private void theSlider_ValueChangedSlide(object sender, ValueChangedEventArgs e)
		{
			if (ValueChangedSlide != null)
				ValueChangedSlide(this, e);
		}

		private void theSlider_ValueChangedSlideMouseUp(object sender, ValueChangedEventArgs e)
		{
			// Keeps the released value while the slider stays open.
			_sliderValue = e.NewValue;
			if (ValueChangedSlideMouseUp != null)
				ValueChangedSlideMouseUp(this, e);
		}

		private void theSlider_CancelClicked(object sender, EventArgs e)
		{
			// Restores the value saved when the slider opened.
			_sliderValue = _valueForCancel;
			_valueForCancel = 0;
			if (SliderCancelClicked != null)
				SliderCancelClicked(this, e);
			CloseSubmenu();

		}

		private void _upDown_ValueChanged(object sender, MultiChangedEventArgs e)
		{
			// DomainData follows each up/down step, and StateChanged forwards the NavUpDown's own
			// event args.
			DomainData = e.EventTemplate.DomainData;
			if (StateChanged != null)
				StateChanged(this, e);
		}

		private void _upDown_OKClicked(object sender, EventArgs e)
		{
			if (UpDownOKClicked != null)
				UpDownOKClicked(this, e);

			CloseSubmenu();
		}

		private void _upDown_ButtonHeld(object sender, MultiChangedEventArgs e)
		{
			DomainData = e.EventTemplate.DomainData;
			if (UpDownButtonHeld != null)
				UpDownButtonHeld(this, e);
		}

		private void _upDown_CancelClicked(object sender, EventArgs e)
		{
			if (UpDownCancelClicked != null)
				UpDownCancelClicked(this, e);

			CloseSubmenu();
		}

		private void _upDown_ReturnClicked(object sender, EventArgs e)
		{
			if (UpDownReturnClicked != null)
				UpDownReturnClicked(this, e);

			CloseSubmenu();
		}

		public void CloseSubmenu()
		{
			// The grandparent control must be the SoftKeyMenu that shows the subpanel; the direct
			// cast throws otherwise.
			SoftKeyMenu theMenuContainer = (SoftKeyMenu)this.Parent.Parent;
			theMenuContainer.RemoveSubpanel();
		}

		/// <summary>
		/// 'new' hides the base class methods, so callers holding the base class type reach the
		/// base versions instead. Each call restarts the countdown from its full length.
		/// </summary>
		public new void SetHighlightOn()
		{
			SetDisplayMode(DisplayModeTypes.MouseHover);
			_highlightCounter = _secondsHighlight;
			if (_buttonHighlightTimer != null)
				_buttonHighlightTimer.Start();
		}

		public new void SetHighlightOff()
		{
			if (_buttonHighlightTimer != null)
				_buttonHighlightTimer.Stop();
			_highlightCounter = 0;
			SetDisplayMode(DisplayModeTypes.Normal);
		}


		private void _buttonPressDisableTimer_Tick(object sender, EventArgs e)
		{
			// Restores the label and colour saved by OnMouseDown and accepts presses again. The
			// timer stops itself, so it fires once per press.
			Text = _buttonTextPreserve;
			_buttonTextEnabledColor = _buttonTextEnabledColorPreserve;
			this.Refresh();
			_pressDisabled = false;
			_buttonPressDisableTimer.Stop();
		}

		private void _buttonHighlightTimer_Tick(object sender, EventArgs e)
		{
			// One tick per second; at zero the highlight turns off and HighlightExpired is raised
			// with null args.
			_highlightCounter--;
			if (_highlightCounter <= 0)
			{
				SetHighlightOff();
				if (HighlightExpired != null)
					HighlightExpired(this, null);
			}
		}
			
		public Size FocusSize
		{
			get { return this.ClientSize; }
		}
            
		public Point FocusCenter
		{
			get
			{
				Point p = this.Location;
				// Shifting right by one halves the size: a 100 by 40 button at (10, 20) gives (60,
				// 40) in the parent, then converted to screen coordinates; without a parent the
				// result is Point.Empty.
				p.Offset(this.Width >> 1, this.Height >> 1);

				if(Parent != null)
					return this.Parent.PointToScreen(p);
				else
					return Point.Empty;
			}
		}
            
		public bool ShowFocus
		{
			get { return (_highlightCounter > 0); }
			set
			{
				// Notifies the parent first, then turns the highlight on or off.
				IHasFocusableChildren hfc = this.Parent as IHasFocusableChildren;
				if (hfc != null)
					hfc.NotifyFocus(this, value);

				if (value)
					this.SetHighlightOn();
				else
					this.SetHighlightOff();

				this.Invalidate();
			}
		}
            
		public bool CanGetFocus
		{
			get
			{
				// Return and direct-OK buttons never take focus, whatever their state.
				return ((this.State == ButtonState.Enabled) &&
					this.Visible &&
					this.IsFocusable &&
					(Parent != null) &&
					Parent.Visible &&
					!this.IsReturn &&
					!this.IsDirectOK);
			}
		}
            
		public bool IsFocusable = true;
            
		/// <summary>
		/// Flags of the focus requests this button reports as handled.
		/// </summary>
		public FocusRequest NoFocusTransfer;
            
		public bool HandleFocusRequest(FocusRequest req)
		{
			// Returns true when the request shares any flag with NoFocusTransfer.
			if ((req & this.NoFocusTransfer) != 0)
				return true;
			return false;
		}
            
		public void ReceiveFocusFrom(IFocusable previous)
		{
		}

		public FocusLink FocusLink
		{
			get { return _focusLink; }
			set { _focusLink = value; }
		}

		System.Windows.Forms.Control IFocusable.Parent
		{
			get { return Parent; }
		}
	}
}
