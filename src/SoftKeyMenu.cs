/*
 * A menu control that keeps a set of named soft-key panels, of which one is current and shown
 * while the rest are hidden. Panels are registered in a name-keyed dictionary and inherit the
 * menu's default theme keys as they are added. Buttons and controls are reached through the
 * panel's name. Link buttons store the name of a target panel and switch to it when pressed, which
 * raises CurrentPanelChanged. A temporary subpanel can be laid over the current panel: the focus
 * manager's controls are pushed while it is shown and popped when it is removed, which restores
 * the focus the current panel had before.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	public sealed class SoftKeyMenu : UserControl
	{
		#region Public Fields

        /// <summary>
        /// Supplies the focus manager used by BringToFront and by the subpanel methods. The
        /// subpanel methods call it without a null check, so it must be set before ShowSubpanel or
        /// RemoveSubpanel is called.
        /// </summary>
        public IHasFocusManager FocusManagerProvider;

		#endregion

		#region Public Properties

        /// <summary>
        /// Acts only when the value changes. Every child control, hidden panels included, is made
        /// both visible and enabled, or both invisible and disabled, between SuspendLayout and
        /// ResumeLayout.
        /// </summary>
        public bool Available
        {
            get            
            {
                return _Available;
            }

            set
            {
                if (_Available != value)
                {
                    _Available = value;

                    SuspendLayout();

                    foreach (Control control in Controls)
                    {
                        control.Visible = _Available;
                        control.Enabled = _Available;
                    }

                    ResumeLayout();
                }
            }
        }

        public bool UsesFocusManager
        {
            get
            {
                return _usesFocusManager;
            }

            set
            {
                _usesFocusManager = value;
            }
        }

		[
		Description( "Orientation of menu, defaults to vertical")
		]
		public MenuOrientation MenuOrientation
		{
			
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
			}
		}

		[
		Description( "Size of menu in pixels.")
		]
		public System.Drawing.Size MenuSize
		{
			get
			{
				return _menuSize;
			}
			set
			{
				_menuSize = value;
			}
		}

		[
		Description( "Sets top left position of menu.")
		]
		public System.Drawing.Point MenuLocation
		{
			get
			{
				return _menuLocation;
			}
			set
			{
				_menuLocation= value;
			}
		}

		[
		Description( "Overridable size for all buttons in menu.")
		]
		public System.Drawing.Size ButtonSize
		{
			get
			{
				return _buttonSize;
			}
			set
			{
				_buttonSize = value;
			}
		}

		[
		Description( "Overridable font color for all buttons in menu.")
		]
		public System.Drawing.Color ButtonFontColor
		{
			get
			{
				return _buttonFontColor;
			}
			set
			{
				_buttonFontColor = value;
			}
		}

		[
		Description( "Overridable font for all buttons in menu.")
		]
		public System.Drawing.Font ButtonFont
		{
			get
			{
				return _buttonFont;
			}
			set
			{
				_buttonFont = value;
			}
		}

		[
		Description( "Spacing (either horizontal or vertical) for all buttons in menu. In pixels. defaults to 0")
		]
		public int ButtonSpacing
		{
			get
			{
				return _buttonSpacing;
			}
			set
			{
				_buttonSpacing = value;
			}
		}

		[
		Description( "Spacer (either top or left) for start of button positions. In pixels. defaults to 0")
		]
		public int MenuSpacer
		{
			get
			{
				return _menuSpacer;
			}
			set
			{
				_menuSpacer = value;
			}
		}

		public SoftKeyPanel CurrentPanel
		{
			get
			{
				return _currentPanel; 
			}
		}

		/// <summary>
		/// The setter passes the theme only to panels already registered in _panels. AddPanel does
		/// not copy it, so a panel added after a set does not get the theme from here.
		/// </summary>
		public Theme CurrentTheme
		{
			set
			{
				_currentTheme = value;
				foreach (DictionaryEntry entry in _panels)
				{
					((SoftKeyPanel)entry.Value).CurrentTheme = _currentTheme;
				}
			}
			get
			{
				return _currentTheme; 
			}
		}

        /// <summary>
        /// Write-only. It is ignored on a horizontal menu. Otherwise it is forwarded to each
        /// registered panel, but not to a subpanel.
        /// </summary>
        public bool ShowMenuIndicator
        {
            set
            {
                if (_orientation == MenuOrientation.Horizontal)
                {
                    return;
                }
                foreach (DictionaryEntry entry in _panels)
                {
                    ((SoftKeyPanel)entry.Value).ShowMenuIndicator = value;
                }
            }
        }

		#region Theme defaults
		/// <summary>
		/// These theme keys are copied onto panels at AddPanel time, so they must be set before the
		/// panels that should use them are added; changing a key later does not update existing
		/// panels.
		/// </summary>
		[
		Description( "Theme key for default panel background image")
		]
		public string KeyDefaultPanelBackgroundImage
		{
            get
            {
                return _keyDefaultPanelBackgroundImage;
            }
			set
			{
                _keyDefaultPanelBackgroundImage = value;
			}
		}
		[
		Description( "Theme key for normal background image")
		]
		public string KeyDefaultButtonNormalBackgroundImage
		{
			get
			{
                return _keyDefaultButtonNormalBackgroundImage;
			}
			set
			{
                _keyDefaultButtonNormalBackgroundImage = value;
			}
		}
		[
		Description( "Theme key for mouse down background image")
		]
		public string KeyDefaultButtonMouseDownBackgroundImage
		{
			get
			{
                return _keyDefaultButtonMouseDownBackgroundImage;
			}
			set
			{
                _keyDefaultButtonMouseDownBackgroundImage = value;
            }
		}
        [
		Description("Theme key for mouse down background image")
		]
        public string KeyDefaultButtonMouseHoverBackgroundImage
        {
            get
            {
                return _keyDefaultButtonMouseHoverBackgroundImage;
            }
            set
            {
                _keyDefaultButtonMouseHoverBackgroundImage = value;
            }
        }
        [
        Description("Theme key for inactive background image")
        ]
        public string KeyDefaultButtonInactiveBackgroundImage
        {
            get
            {
                return _keyDefaultButtonInactiveBackgroundImage;
            }
            set
            {
                _keyDefaultButtonInactiveBackgroundImage = value;
            }
        }
        [
		Description( "Theme key for button text font")
		]
		public string KeyDefaultButtonFontMain
		{
			get
			{
                return _keyDefaultButtonFontMain;
			}
			set
			{
                _keyDefaultButtonFontMain = value;
            }
		}

		[
		Description( "Theme key for button value text font")
		]
		public string KeyDefaultButtonFontValue
		{
			get
			{
                return _keyDefaultButtonFontValue;
			}
			set
			{
                _keyDefaultButtonFontValue = value;
			}
		}

		[
		Description( "Theme key for button size")
		]
		public string KeyDefaultButtonSize
		{
			get
			{
                return _keyDefaultButtonSize;
			}
			set
			{
                _keyDefaultButtonSize = value;
			}
		}
		[
		Description( "Theme key for button text color when active ")
		]
		public string KeyDefaultButtonTextColorActive
		{
			get
			{
                return _keyDefaultButtonTextColorActive;
			}
			set
			{
                _keyDefaultButtonTextColorActive = value;
			}
		}

		[
		Description( "Theme key for button text color when inactive ")
		]
		public string KeyDefaultButtonTextColorInactive
		{
			get
			{
                return _keyDefaultButtonTextColorInactive;
			}
			set
			{
                _keyDefaultButtonTextColorInactive = value;
			}
		}
		[
		Description( "Theme key for button additional text color when active ")
		]
		public string KeyDefaultAdditionalTextColorActive
		{
			get
			{
                return _keyDefaultAdditionalTextColorActive;
			}
			set
			{
                _keyDefaultAdditionalTextColorActive = value;
			}
		}
		#endregion

        /// <summary>
        /// Throws a NullReferenceException until a panel has been added, because _currentPanel
        /// starts as null.
        /// </summary>
        public string CurrentPanelName
        {
            get
            {
                return _currentPanel.Name;
            }
        }
		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a panel owned by this menu and copies every default theme key onto it
		/// unconditionally. It is registered under panelName, which must be unique:
		/// HybridDictionary.Add throws ArgumentException on a duplicate. By then the panel has
		/// already been built, but it is not yet registered or added to Controls.
		/// </summary>
		public SoftKeyPanel AddPanel(string panelName)
		{
			SoftKeyPanel theNewPanel = new SoftKeyPanel(this);
			theNewPanel.Name = panelName;
			theNewPanel.KeyPanelBackgroundImage = _keyDefaultPanelBackgroundImage;

			theNewPanel.KeyDefaultButtonNormalBackgroundImage = _keyDefaultButtonNormalBackgroundImage; 
			theNewPanel.KeyDefaultButtonMouseDownBackgroundImage = _keyDefaultButtonMouseDownBackgroundImage; 
            theNewPanel.KeyDefaultButtonInactiveBackgroundImage = _keyDefaultButtonInactiveBackgroundImage;
            theNewPanel.KeyDefaultButtonMouseHoverBackgroundImage = _keyDefaultButtonMouseHoverBackgroundImage; 
            theNewPanel.KeyDefaultButtonSize = _keyDefaultButtonSize;
			theNewPanel.KeyDefaultButtonFontMain = _keyDefaultButtonFontMain; 
			theNewPanel.KeyDefaultButtonFontValue = _keyDefaultButtonFontValue; 
			theNewPanel.KeyDefaultButtonTextColorActive = _keyDefaultButtonTextColorActive; 
			theNewPanel.KeyDefaultButtonTextColorInactive = _keyDefaultButtonTextColorInactive; 
			theNewPanel.KeyDefaultAdditionalTextColorActive = _keyDefaultAdditionalTextColorActive; 
					
			_panels.Add(panelName, theNewPanel);
			_lastAdded = theNewPanel;
			// The first panel added becomes the current panel. Later additions leave the current
			// panel unchanged.
			if (_currentPanel == null)
			{
				_currentPanel = theNewPanel;
			}
			// Resize handlers run in the order they were subscribed. SoftKeyMenu_Resize is
			// subscribed in InitializeComponent, so MenuSize is updated before any panel's
			// Parent_Resize runs.
			this.Resize +=new EventHandler(theNewPanel.Parent_Resize);
			// New panels start hidden. Only BringToFront, or setting Available, makes them
			// visible.
			theNewPanel.Visible =false;
			Controls.Add(theNewPanel);
			
			return theNewPanel;	
		}

		/// <summary>
		/// Registers a panel built by the caller under its own Name, failing on a duplicate before
		/// any other change is made. Only theme keys equal to string.Empty are filled from the menu
		/// defaults. A key that is null is left as it is, because null does not compare equal to
		/// string.Empty.
		/// </summary>
		public void AddPanel(SoftKeyPanel newPanel)
		{
			_panels.Add(newPanel.Name, newPanel);
			_lastAdded = newPanel;
			if (newPanel.KeyPanelBackgroundImage == string.Empty)
			{
				newPanel.KeyPanelBackgroundImage = _keyDefaultPanelBackgroundImage;
			}
			if (newPanel.KeyDefaultButtonNormalBackgroundImage == string.Empty)
			{
				newPanel.KeyDefaultButtonNormalBackgroundImage = _keyDefaultButtonNormalBackgroundImage; 
			}
			if (newPanel.KeyDefaultButtonMouseDownBackgroundImage == string.Empty)
			{
				newPanel.KeyDefaultButtonMouseDownBackgroundImage = _keyDefaultButtonMouseDownBackgroundImage; 
			}
            if (newPanel.KeyDefaultButtonInactiveBackgroundImage == string.Empty)
            {
                newPanel.KeyDefaultButtonInactiveBackgroundImage = _keyDefaultButtonInactiveBackgroundImage;
            }
            if (newPanel.KeyDefaultButtonMouseHoverBackgroundImage == string.Empty)
            {
                newPanel.KeyDefaultButtonMouseHoverBackgroundImage = _keyDefaultButtonMouseHoverBackgroundImage;
            }
			if (newPanel.KeyDefaultButtonNormalBackgroundImage == string.Empty)
			{
				newPanel.KeyDefaultButtonMouseHoverBackgroundImage = _keyDefaultButtonMouseHoverBackgroundImage; 
			}
			if (newPanel.KeyDefaultButtonSize == string.Empty)
			{
				newPanel.KeyDefaultButtonSize = _keyDefaultButtonSize;
			}
			if (newPanel.KeyDefaultButtonFontMain == string.Empty)
			{
				newPanel.KeyDefaultButtonFontMain = _keyDefaultButtonFontMain; 
			}
			if (newPanel.KeyDefaultButtonFontValue == string.Empty)
			{
				newPanel.KeyDefaultButtonFontValue = _keyDefaultButtonFontValue; 
			}
			if (newPanel.KeyDefaultButtonTextColorActive == string.Empty)
			{
				newPanel.KeyDefaultButtonTextColorActive = _keyDefaultButtonTextColorActive; 
			}
			if (newPanel.KeyDefaultButtonTextColorInactive == string.Empty)
			{
				newPanel.KeyDefaultButtonTextColorInactive = _keyDefaultButtonTextColorInactive; 
			}
			if (newPanel.KeyDefaultAdditionalTextColorActive == string.Empty)
			{
				newPanel.KeyDefaultAdditionalTextColorActive = _keyDefaultAdditionalTextColorActive; 
			}
			if (_currentPanel == null)
			{
				_currentPanel = newPanel;
			}
			this.Resize +=new EventHandler(newPanel.Parent_Resize);
			newPanel.Visible =false;
			Controls.Add(newPanel);
		}

		/// <summary>
		/// Returns the last button of the most recently added panel. It throws a
		/// NullReferenceException if no panel has been added yet.
		/// </summary>
		public MultiButton GetLastButton()
		{
			return _lastAdded.GetLastButton();
		}

		/// <summary>
		/// This overload and the two after it look up the panel by name. An unknown name gives null
		/// from the dictionary indexer, so the forwarded call throws a NullReferenceException.
		/// </summary>
		public void AddButton(string panelName, string buttonName, string buttonText, MultiChangedEventHandler buttonClickHandler, Point locationOverride)
		{
			((SoftKeyPanel)_panels[panelName]).AddButton(buttonName, buttonText, buttonClickHandler, locationOverride);
		}

		public void AddButton(string panelName, MultiButton newButton,  MultiChangedEventHandler buttonClickHandler, Point locationOverride)
		{
			((SoftKeyPanel)_panels[panelName]).AddButton(newButton, buttonClickHandler, locationOverride);
		}

        public void AddButton(string panelName, MultiButton newButton)
        {
            ((SoftKeyPanel)_panels[panelName]).AddButton(newButton);
        }

		/// <summary>
		/// Point.Empty is passed as the locationOverride, so the caller gives no explicit location.
		/// </summary>
		public void AddLinkButton(string panelName, string buttonName, string buttonText, string targetPanelName)
		{
			AddLinkButton(panelName, buttonName, buttonText, targetPanelName, Point.Empty);
		}

		public void AddLinkButton(string panelName, string buttonName, string buttonText, string targetPanelName, Point locationOverride)
		{
			MultiButton linkButton = new MultiButton(buttonText);
			linkButton.Name = buttonName;
			// The target panel's name travels in DomainData. LinkButton_StateChanged reads it back
			// from the event to switch panels.
			linkButton.DomainData = targetPanelName;
			// Size.Empty is assigned to the button's Size before it is handed to the panel's
			// AddButton.
			linkButton.Size = Size.Empty;
			AddButton(panelName, linkButton, new MultiChangedEventHandler(LinkButton_StateChanged), locationOverride);
		}

		/// <summary>
		/// Adds the control straight into the named panel's Controls collection, bypassing the
		/// panel's button bookkeeping.
		/// </summary>
		public void AddControl(string panelName, Control theControl)
		{
			((SoftKeyPanel)_panels[panelName]).Controls.Add(theControl);
		}

		public void RemoveControl(string panelName, Control theControl)
		{
			((SoftKeyPanel)_panels[panelName]).Controls.Remove(theControl);
		}

		/// <summary>
		/// Navigates to the panel named in the event template's DomainData. A name that matches no
		/// panel is ignored by SetCurrentPanel.
		/// </summary>
		private void LinkButton_StateChanged(object sender, MultiChangedEventArgs e)
		{
			SetCurrentPanel(e.EventTemplate.DomainData);
		}

		#region Public CurrentPanel stuff
		/// <summary>
		/// An unknown name leaves the current panel as it was and raises no event.
		/// </summary>
		public void SetCurrentPanel(string panelName)
		{
            // After Dispose, _panels is null, so calls made then return without doing anything.
            if (_panels == null)
            {
                return;
            }

			SoftKeyPanel panel = (SoftKeyPanel)_panels[panelName];
			if (panel != null)
			{
				// The event is raised even when the named panel is already current.
				_currentPanel = panel;
				this.BringToFront(_currentPanel);
				
				// fire the Current Panel Changed event to any interested parties
				if (CurrentPanelChanged != null)
				{
					// A new EventArgs is passed, so handlers must read CurrentPanel or
					// CurrentPanelName to learn which panel is now shown.
					CurrentPanelChanged(this, new EventArgs());
				}

			}
		}
		#endregion

        // for a bringtofront action, should hide all panels first then unhide the selected panel. This prevents a premature "Leave" 
        // event being fired on the focus manager, potentially redirecting a refresh of the focusing control in an HMI (map, buttonpanel, etc)
		private void BringToFront(SoftKeyPanel selectedPanel)
		{
            // A null panel does nothing. InitFocus relies on this when no panel has been added.
            if (selectedPanel == null)
            {
                return;
            }

            // In focus-manager mode, if the provider is missing or returns no manager, visibility
            // is left completely unchanged.
            if (UsesFocusManager)
            {
                if (this.FocusManagerProvider == null)
                {
                    return;
                }

                FocusManager focusManager = this.FocusManagerProvider.GetFocusManager();
                if (focusManager != null)
                {
                    SuspendLayout();

                    // Hides every other panel first, then shows the selected one, so only the
                    // selected panel stays visible.
                    foreach (SoftKeyPanel panel in _panels.Values)
                    {
                        if (panel != selectedPanel)
                            panel.Visible = false;
                    }
                    selectedPanel.Visible = true;

                    // The panel is raised in the z-order and given focus only after it has become
                    // visible.
                    selectedPanel.BringToFront();
                    selectedPanel.SetFocus();

                    ResumeLayout();
                }
            }
            else
            {
                // Without a focus manager, every registered panel is shown, and the selected one
                // is placed on top of the z-order so that it covers the others.
                foreach (SoftKeyPanel panel in _panels.Values)
                {
                    panel.Show();
                }

                selectedPanel.BringToFront();
            }
        }


        /// <summary>
        /// Wraps arbitrary content in a new panel and focuses the content if it implements
        /// IFocusable; otherwise null is passed as the focus target.
        /// </summary>
        public void ShowSubpanel(Control content)
        {
            _subpanel = new SoftKeyPanel(this);
            _subpanel.Controls.Add( content );

            ShowSubpanelAndFocus( content as IFocusable );
        }

        /// <summary>
        /// The subpanel gets a fixed background key and the current theme directly, because it is
        /// never registered in _panels and so is missed by the CurrentTheme setter. At least one
        /// button is required, because buttons[0] is read unconditionally.
        /// </summary>
        public void ShowSubpanel(MultiButton[] buttons)
        {
            _subpanel = new SoftKeyPanel(this);
            _subpanel.KeyPanelBackgroundImage = "RightMenuBkg";
            _subpanel.CurrentTheme = _currentTheme;

            foreach( MultiButton button in buttons )
            {
                _subpanel.AddButton( button );
            }

            // what is the button with focus?
            MultiButton focus = buttons[0];
            // A radio button whose ChildStatus is Current wins the initial focus. For example, if
            // the second of three buttons is the current radio choice, focus goes to it; otherwise
            // the first button is focused.
            foreach (MultiButton button in buttons)
            {
                if (button.IsRadio && button.ChildStatus == ChildStatus.Current)
                {
                    focus = button;
                    break;
                }
            }

            ShowSubpanelAndFocus( focus );
        }

        /// <summary>
        /// Records the focus the current panel had, so that RemoveSubpanel can restore it, and then
        /// pushes the manager's controls before the subpanel takes over.
        /// </summary>
        private void ShowSubpanelAndFocus(IFocusable focus)
        {
            SuspendLayout();

            FocusManager focusManager = this.FocusManagerProvider.GetFocusManager();
            _currentPanel.LastFocus = focusManager.GetFocus();

            focusManager.PushControls();

            Controls.Add(_subpanel); // must have top left of parent because it's on the FM

            // The subpanel is not in _panels, so in focus-manager mode every registered panel, the
            // current one included, is hidden while the subpanel is shown.
            BringToFront(_subpanel);
            // Restricts focusable controls to the subpanel. The controls saved by PushControls
            // come back in RemoveSubpanel.
            focusManager.SetFocusableControls(false, new object[]{ _subpanel });
            focusManager.SetFocus(focus);

            ResumeLayout();
        }

        /// <summary>
        /// Reverses ShowSubpanelAndFocus. The subpanel is removed and the current panel shown again
        /// before the manager's controls are popped, and only then is the saved focus applied.
        /// </summary>
        public void RemoveSubpanel()
        {
            SuspendLayout();

            Controls.Remove( _subpanel );
            _subpanel = null;

            // current panel needs to be brought to front
            this.BringToFront(_currentPanel);

            FocusManager focusManager = this.FocusManagerProvider.GetFocusManager();
            focusManager.PopControls();

            focusManager.SetFocus(_currentPanel.LastFocus);
            ResumeLayout();
        }

        internal SoftKeyPanel Subpanel
        {
            get
            {
                return _subpanel;
            }
        }

        /// <summary>
        /// True only between a ShowSubpanel call and the matching RemoveSubpanel call.
        /// </summary>
        public bool HasSubpanel
        {
            get
            {
                return _subpanel != null;
            }
        }

		public MultiButton GetButton(string panelName, string buttonName)
		{
			return ((SoftKeyPanel)_panels[panelName]).GetButton(buttonName);
		}

		/// <summary>
		/// This overload and the GetControl(string) overload below search only the current panel,
		/// and both throw if no panel has been added.
		/// </summary>
		public MultiButton GetButton(string buttonName)
		{
            return _currentPanel.GetButton(buttonName);
		}

		/// <summary>
		/// Collects the matches from every registered panel, but not from a subpanel, in the
		/// dictionary's enumeration order, and returns them as a typed array. The result is empty
		/// when no panel matches.
		/// </summary>
		public MultiButton[] GetButtonsBySettingID(string regex)
		{
			ArrayList theList = new ArrayList();
			foreach (SoftKeyPanel panel in _panels.Values)
			{
				theList.AddRange(panel.GetButtonsBySettingID(regex));
			}

			return (MultiButton[])theList.ToArray(typeof(MultiButton));
		}

		public Control GetControl(string panelName, string controlName)
		{
			return ((SoftKeyPanel)_panels[panelName]).GetControl(controlName);
		}

		public Control GetControl(string controlName)
		{
			return _currentPanel.GetControl(controlName);
		}
		#endregion

		#region Public Events

        public event System.EventHandler CurrentPanelChanged;

		#endregion

		#region Private Fields

		/// <summary>
		/// Only disposed when it is non-null. InitializeComponent never creates it.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Set by both AddPanel overloads and read only by GetLastButton.
		/// </summary>
		private SoftKeyPanel _lastAdded = null;

		private bool _Available = true;

		/// <summary>
		/// True by default, so BringToFront needs a FocusManagerProvider with a manager before any
		/// panel becomes visible through it.
		/// </summary>
		private bool _usesFocusManager = true;

		private MenuOrientation _orientation;

		/// <summary>
		/// Maps each panel's name to its panel. Keys are compared case-sensitively, and a duplicate
		/// name makes AddPanel throw.
		/// </summary>
		private HybridDictionary _panels = new HybridDictionary();

		private System.Drawing.Size _menuSize = System.Drawing.Size.Empty;

		private System.Drawing.Point _menuLocation = System.Drawing.Point.Empty;

		private System.Drawing.Size _buttonSize = System.Drawing.Size.Empty;

		private System.Drawing.Color _buttonFontColor = System.Drawing.Color.Empty;

		private System.Drawing.Font _buttonFont;

		private int _buttonSpacing = 0;

		private int _menuSpacer = 0;

		private SoftKeyPanel _currentPanel = null;
		
		private Theme _currentTheme = null;

		/// <summary>
		/// Exists only between ShowSubpanel and RemoveSubpanel, and is kept outside _panels.
		/// </summary>
		private SoftKeyPanel _subpanel = null;
		#endregion

		#region Theme keys
		private string _keyDefaultPanelBackgroundImage = string.Empty;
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

		#endregion

		#region Constructor

		public SoftKeyMenu()
		{
			InitializeComponent();

			// Double-buffered user painting of the whole control, to reduce flicker when panels
			// are swapped.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true );
		}
		#endregion

		#region Window Event Handlers

		private void SoftKeyMenu_Resize(object sender, EventArgs e)
		{
			// Keeps MenuSize equal to the control's current client size on every resize.
			MenuSize = new Size(Width, Height); 
		}		
		#endregion

		#region Dispose
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposes the registered panels and then clears the references. A subpanel still
				// in Controls is not handled here; base.Dispose deals with it.
				foreach (SoftKeyPanel panel in _panels.Values)
				{
					panel.Dispose();
				}
				
				_panels = null;
				_currentPanel = null;

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{ 
			this.Name = "SoftKeyMenu";
			this.Resize += new EventHandler(SoftKeyMenu_Resize);
		}
		#endregion

		/// <summary>
		/// Shows the current panel, and focuses it when a focus manager is available. It does
		/// nothing if no panel has been added.
		/// </summary>
		public void InitFocus()
		{
			BringToFront(CurrentPanel);
		}

		/// <summary>
		/// Applies to the registered panels only. A subpanel that is currently shown is not
		/// included.
		/// </summary>
		public void SetButtonLocationsForDialog()
		{
            foreach (SoftKeyPanel panel in _panels.Values)
            {
                panel.SetButtonLocationsForDialog();
            }
        }

		/// <summary>
		/// Throws a NullReferenceException for an unknown panel name, because the dictionary lookup
		/// returns null.
		/// </summary>
		public int GetNextButtonIndex(string panelName)
		{
			return ((SoftKeyPanel)_panels[panelName]).GetNextButtonIndex();
		}
	}
}
