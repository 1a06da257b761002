using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for Dialog.
	/// </summary>
	/// 
	public class NavDialog : UserControl, IHasTheme
	{
		//margin around our dialog
		const float MARGIN					= 0.05f;

		//make the boarders around our controls 4 pixels wide
		protected const int CONTROL_BORDER_WIDTH	= 4;


		private System.ComponentModel.Container components;

		private string _key;		//with which the dialog is registered in the dialog manager
		private Guid _id;

		private SoftKeyMenu _dialogMenu;

		protected Theme _currentTheme;

		//Title of the dialog. Simple text for now.
		private NavLabel _dialogTitle;

		/// <summary>
		/// The dialog manager instance passed in by the dialog manager.
		/// Allows the dialog to call the manager to perform dialog 
		/// operations, such as dismissing the app and showing other dialogs. 
		/// </summary>
		public IDialogManager DialogManager;

		private IHasFocusManager _FocusManagerProvider;

		protected IFocusable _DialogLastFocus;
		/// <summary>
		/// background panel that defines the available size of dialog receive event.
		/// </summary>
		protected NavPanel _backPanel 			= new NavPanel();
		protected Rectangle _availableRegion 	= Rectangle.Empty;

		//dialog's bounding poition
		float _formTop,_formLeft;
		float _formBottom,_formRight;

		private IFocusable _LastDialogControlFocus;

		// The background image as the caller set it, and the rescaled copy made from it.
		private Image _background;
		private Bitmap _scaledBackground;

		/// <summary>
		/// The key is stored before InitializeComponent so it is set even if a derived override
		/// reads it during construction; the back panel is added last and is the parent for the
		/// title and all dialog content.
		/// </summary>
		public NavDialog(string key)
		{
			_key		= key;
			InitializeComponent();
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer makes the control paint off
			// screen in one pass, so it does not flicker when redrawn.
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			Controls.Add(_backPanel);
			_backPanel.BackColor		= Color.Gray;
		}

		public virtual void CloseEditors()
		{}

		public IHasFocusManager FocusManagerProvider
		{
			set
			{
				// The provider is kept even when null; OnFocusManagerSet is only called when both
				// the provider and its focus manager exist.
				_FocusManagerProvider = value;
				if(value!=null)
				{
					FocusManager fmgr = _FocusManagerProvider.GetFocusManager();
					if(fmgr != null)
					{
						OnFocusManagerSet(fmgr);
					}
				}

			}
			get
			{
				return _FocusManagerProvider;
			}
		}

		protected virtual void OnFocusManagerSet(FocusManager fmgr)
		{}

		public IFocusable DialogLastFocus
		{
			get
			{
				return _DialogLastFocus;
			}
			set
			{
				// Only a control that FindFocusableControls returns for this dialog is kept; any
				// other value, including null, clears the remembered focus.
				IFocusable[] controls = FocusManager.FindFocusableControls(this);
				if(Array.IndexOf(controls,value) != -1)
				{
					_DialogLastFocus = value;
				}
				else
				{
					_DialogLastFocus = null;
				}
			}
		}

		/// <summary>
		/// the key that this dialog is class registered as.
		/// </summary>
		public String Key
		{
			get{ return _key; }
			set{ _key = value; }
		}

		/// <summary>
		/// Instance based ID 
		/// </summary>
		public Guid ID
		{
			get{ return _id; }
			set{ _id = value; }
		}

		/// <summary>
		/// The main menu that this dialog contains to allow easy navigation for
		/// the main sections of the dialog.
		/// </summary>
		public SoftKeyMenu DialogMenu
		{
			get{ return _dialogMenu; }
			set
			{
				if(_dialogMenu!=null)
				{
					Controls.Remove(_dialogMenu);
				}
				_dialogMenu			= value;
				_dialogMenu.Visible = true;
				// The new menu is first placed at the right edge of the dialog's area, which is
				// 85% of the width; ResizeDialog later moves it flush with the right edge. A null
				// value throws here, after the old menu has already been removed.
				_dialogMenu.Location = new Point((int)_formRight,0);
				Controls.Add(_dialogMenu);
			}
		}

		/// <summary>
		/// Top (in pixels) of the control currently displaying the content of our
		/// Selected Dialog Menu Item
		/// </summary>
		protected int DialogContentsTop
		{
			get
			{
				if (_dialogTitle == null)
				{
					// With no title, contents start 8 pixels above the back panel's top.
					return _backPanel.Top - 8;
				}
				else
				{
					return _dialogTitle.Bottom;
				}
			}
		}

		public virtual Torrimex.Navsuite.UI.Theme CurrentTheme
		{
			set
			{
				// The size is set to the full client size only when a theme is first set; later
				// theme changes leave the size as it is, and setting null only clears the theme.
				bool FirstTimeSet = false;
				if (_currentTheme == null && value != null)
				{
					FirstTimeSet = true;
				}
				_currentTheme = value;

				if (FirstTimeSet)
				{
					//we want the form to take the full screen
					Size = _currentTheme.GetSize(ThemeSize.FullClientSize);
				}

				if (_currentTheme != null)
				{
					RefreshTheme();
				}
			}
		}

		/// <summary>
		/// Update each subsequent class, to refresh the theme of the controls that it holds.
		/// Simply delegates down to the dialog menu by default, to refresh all controls within menu.
		/// </summary>
		protected virtual void RefreshTheme()
		{
			if (_dialogMenu != null)
			{
				_dialogMenu.CurrentTheme = _currentTheme;
			}

			SetDialogTitleAppearance();
		}

		private void SetDialogTitleAppearance()
		{
			if (_dialogTitle != null)
			{
				// The title takes its colours and font only from the current theme, so a title
				// created after a theme change stays unstyled until RefreshTheme runs again.
				_dialogTitle.BackColor	= _currentTheme.GetColor("DialogTitleBackColor");
				_dialogTitle.ForeColor  = _currentTheme.GetColor("DialogTitleForeColor");
				_dialogTitle.Font		= _currentTheme.GetFont("DialogTitleFont");
			}
		}

		public string DialogTitle
		{
			get
			{
				if (_dialogTitle != null)
				{
					return _dialogTitle.Text;
				}
				else
				{
					return string.Empty;
				}
			}

			set
			{
				// A null title removes the label and DialogTitle then returns an empty string; an
				// empty string keeps an empty title that still takes up layout space.
				if (value != null)
				{
					if (_dialogTitle == null)
					{
						_dialogTitle		= new NavLabel();
						_backPanel.Controls.Add(_dialogTitle);
					}
					_dialogTitle.Text = value;
				}
				else
				{
					//remove current title
					if (_dialogTitle != null)
					{
						_backPanel.Controls.Remove(_dialogTitle);
						_dialogTitle = null;
					}
				}
			}
		}
		

		/// <summary>
		/// Update variables associated with our bounding rectangle of our dialog
		/// </summary>
		private void SetBoundaryVariables()
		{
			_formTop    = 0;
			_formLeft   = 0;
			_formBottom = Height;
			// The dialog's area uses 85% of the width; the remaining 15% on the right is left for
			// the menu. For example, an 800 pixel wide dialog gives _formRight 680.
			_formRight  = Width*0.85f;  
		}

		/// <summary>
		/// Rescales the caller's background image, if any, to the dialog size; the rescaled bitmap
		/// replaces the old copy, which is disposed.
		/// </summary>
		protected void ScaleBackgroundImage()
		{
			if (BackgroundImage != null)
			{
				if (BackgroundImage != _scaledBackground)
					_background = BackgroundImage;
				Bitmap b = new Bitmap(_background, Size);
				BackgroundImage = b;
				if (_scaledBackground != null)
					_scaledBackground.Dispose();
				_scaledBackground = b;
			}
		}

		/// <summary>
		/// Dialog resizes - override this if you wish to handle any specific resizing, but
		/// make sure you call your base first.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			ResizeDialog();
		}

		/// <summary>
		/// Resizes the dialog, called on size change and theme change
		/// </summary>
		public void ResizeDialog()
		{
            try
            {
                SetBoundaryVariables();

                int internalMargin = 0;
                if (_currentTheme != null)
                {
                    if (_dialogMenu != null)
                    {
                        //I set the initial version small, but need to resize to fit the 85% and
                        //3 mini form look
                        DialogMenu.Size = _currentTheme.GetSize(ThemeSize.MenuSizeSmall);
                        // The menu is pinned to the right edge using its themed size, not to
                        // _formRight.
                        DialogMenu.Location = new Point(Width - DialogMenu.Width, 0);
                    }
                    //Value of the margin within our outline
                    internalMargin = _currentTheme.GetDimension(ThemeDimension.OutlineThickness);
                }

                //our white background space should reside wtihin the inner margin of our form
                _backPanel.Location = new Point((int)_formLeft + internalMargin, (int)_formTop + internalMargin);
                // The back panel is inset by the outline thickness on every side. For example, a
                // right edge of 680 with a thickness of 5 gives a panel 670 wide placed at x 5.
                _backPanel.Size = new Size((int)(_formRight - (_formLeft + 2 * internalMargin)), (int)(_formBottom - (_formTop + 2 * internalMargin)));

                //construct the available region for our dialog to get touch points received, and layout controls,
                //using title to determine Top co-ordinates

                if (_dialogTitle != null)
                {
                    _dialogTitle.Location = new Point(CONTROL_BORDER_WIDTH, CONTROL_BORDER_WIDTH);
                    // The title is 10% of the inner panel height. For example, a 480 high panel
                    // gives (480 - 8) * 0.1, which is 47 pixels.
                    _dialogTitle.Size = new Size(_backPanel.Width - (CONTROL_BORDER_WIDTH * 2), (int)((_backPanel.Height - (CONTROL_BORDER_WIDTH * 2)) * 0.1f));
                    _availableRegion.Location = new Point(_dialogTitle.Left, _dialogTitle.Bottom);
                    _availableRegion.Width = _dialogTitle.Width;
                    // The available region starts below the title and ends one border short of the
                    // panel's bottom.
                    _availableRegion.Height = _backPanel.Height - (_dialogTitle.Height + (CONTROL_BORDER_WIDTH * 2));
                }
                else
                {
                    _availableRegion.Location = new Point(CONTROL_BORDER_WIDTH, CONTROL_BORDER_WIDTH);
                    _availableRegion.Size = new Size(_backPanel.Width - (CONTROL_BORDER_WIDTH * 2), _backPanel.Height - (CONTROL_BORDER_WIDTH * 2));
                }

                ScaleBackgroundImage();

                //This update allows our dialog's contents to appear in their correct orientation, within the 
                //fixed region of our dialog boundary.
                DialogRegionChanged();
            }
            catch
            {
                // Any layout failure is caught and only written to the console, so the dialog is
                // left partly laid out and DialogRegionChanged may be skipped.
                Console.WriteLine("NavDialog error");
            }
		}

		/// <summary>
		/// Dialog has been resized...
		/// Override subsequent classes
		/// </summary>
		protected virtual void DialogRegionChanged()
		{
		}
		
		/// <summary>
		/// override to pass the cursor to the child controls
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCursorChanged(EventArgs e)
		{
			base.OnCursorChanged (e);
			foreach(Control c in Controls)
			{
				if(!(c is MultiButton))
				{//we don't want to change the cursor on the multibuttons because we do not receive the 
					//mouse up event on the multi button's titles
					c.Cursor = Cursor;
				}
			}
		}

		/// <summary>
		/// Calls Dispose on the Components list via cleanup, if being disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Cleanup();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Override to process Pan Buttons. 
		/// </summary>
		public virtual bool HandlePanButton(Keys keyCode)
		{ return false; }

		/// <summary>
		/// Override to process Zoom Buttons. 
		/// </summary>
		public virtual bool HandleZoomButton(Keys keyCode)
		{ return false; }

		/// <summary>
		/// Override to process other App Buttons. 
		/// </summary>
		public virtual bool HandleAppKeys(Keys keyCode)
		{ return false; }

		/// <summary>
		/// Override to process a Cross Key event.
		/// Ultimately this is sent to the current panel being shown,
		/// using the Menu. However, base dialog provides sample code
		/// shows how to do this.
		/// </summary>
		public virtual void HandleCrossKey()
		{
			// The focused control gets the cross key first; the menu's current panel only gets it
			// when nothing is focused or the control does not handle it.
			IFocusable focus = FocusManagerProvider.GetFocusManager().GetFocus();
			if(focus != null && focus.HandleCrossKey())
			{
				return;
			}

			if (DialogMenu != null)
			{
				DialogMenu.CurrentPanel.HandleCrossKey();
			}
		}

		/// <summary>
		/// Override to process transfer of focus from the cross keys. 
		/// </summary>
		public virtual void DialogFocusTransfer(Keys keyCode)
		{
			FocusRequest req 	= FocusManager.ToFocusRequest(keyCode);
			// When GoFocus finds no target, the setter stores null, and focus falls back to the
			// menu's current panel, if there is a menu.
			DialogLastFocus 	= FocusManagerProvider.GetFocusManager().GoFocus(req);
			if(DialogLastFocus == null && DialogMenu != null)
			{
				DialogMenu.CurrentPanel.SetFocus();
			}
		}

		/// <summary>
		/// Returns the control if found in the current panel, otherwise in any of the parent panels
		/// </summary>
		/// <param name="controlName"></param>
		/// <returns></returns>
		public virtual Control GetControl(string controlName)
		{
			// The menu panels, if there is a menu, are searched before the back panel; the back
			// panel match ignores case and only looks at its direct children.
			Control retControl = DialogMenu != null ? DialogMenu.GetControl(controlName) : null;
			if(retControl!=null)
				return retControl;

			foreach(Control c in _backPanel.Controls)
			{
				//set label
				if(string.Compare(c.Name,controlName,true)==0)
				{
					return c;
				}
			}

			return null;
		}
		#region Constructor-Set code
		private void InitializeComponent()
		{
			this.Name = "NavApplicationDialog";
			this.Text = "NavApplicationDialog";
		}
		#endregion

		#region Functions
		public virtual void Close()
		{}

		public override string ToString()
		{
			return string.Format("{0}(key='{1}',Parent='{2}')",GetType().Name,Key,(Parent==null?"null":Parent.Name));
		}

		public void InitFocus(FocusManager fmgr)
		{
			// When the remembered control cannot take focus, the first button in the content area
			// is tried next, then the first MultiButton in the Normal state.
			IFocusable focused = fmgr.SetFocus(DialogLastFocus);
			if(focused == null)
			{
				_LastDialogControlFocus = DialogLastFocus = GetFirstButton();
				if(DialogLastFocus ==null)
				{
					IFocusable[] theControls = FocusManager.FindFocusableControls(_backPanel);
					foreach(IFocusable c in theControls)
					{
						if(c is MultiButton && ((MultiButton)c).State == ButtonState.Enabled)
						{
							DialogLastFocus = c;
							_LastDialogControlFocus = c;
							fmgr.ForceFocus(c);
							return;
						}
					}
				}
				else
				{
					fmgr.SetFocus(DialogLastFocus);
				}
			}
			return;
		}

		public virtual IFocusTransferPolicy GetFocusPolicy()
		{ return new FocusPolicy2D();}

		public virtual Control[] GetFocusableControls()
		{ return new Control[]{this}; }
		public void ToggleFocus()
		{
			FocusManager fmgr = _FocusManagerProvider.GetFocusManager();
			IFocusable currentFocus = fmgr.GetFocus();
			// Without a menu there is nothing to toggle to, and the focus stays where it is.
			if(currentFocus !=null && DialogMenu != null)
			{
				//If the currently focused object is in the backpanel
				if(currentFocus.FocusCenter.X < _backPanel.Width)
				{//then move it to the menu 
					_LastDialogControlFocus = currentFocus;
					IFocusable menuFocus = DialogMenu.CurrentPanel.LastFocus;
					currentFocus = fmgr.SetFocus(menuFocus);
					// If the menu's remembered focus cannot be restored, the menu re-initialises
					// its own focus.
					if (currentFocus != menuFocus || currentFocus == null)
					{
						//This menu has lost it's focus for some unknown reason.
						DialogMenu.InitFocus();
					}
				}
				else
				{//on the menu
					if(_LastDialogControlFocus == null)
					{
						_LastDialogControlFocus = GetFirstButton();
					}

					currentFocus = fmgr.SetFocus(_LastDialogControlFocus);
				}
			}
			else if (DialogMenu != null && DialogMenu.CurrentPanel != null)
			{
				DialogMenu.CurrentPanel.SetFocus();
			}
		}

		/// <summary>
		/// In our dialog panel region, we want to return the first focusable button.
		/// </summary>
		/// <returns></returns>
		protected virtual IFocusable GetFirstButton()
		{
			FocusManager fmgr			   = _FocusManagerProvider.GetFocusManager();
			IFocusable[] possibleBackFocus = fmgr.GetFocusableControls();
			foreach(IFocusable focusable in possibleBackFocus)
			{
				if(focusable.FocusCenter.X < _backPanel.Width &&
					focusable.CanGetFocus)
				{
					return focusable;
				}
			}
			return null;
		}
		/// <summary>
		/// this method gets called after the dialog is closed, after the background has been refreshed.
		/// </summary>
		public virtual void AfterClosed()
		{
		}

		public virtual void Cleanup()
		{
			// Everything is cleared only when a menu exists; a dialog without a menu keeps all its
			// references.
			if (_dialogMenu != null)
			{
				_dialogMenu.Dispose();
				_dialogMenu				= null;
				DialogManager			= null;
				_FocusManagerProvider	= null;
				_DialogLastFocus		= null;
				_backPanel				= null;
				_currentTheme			= null;
				_LastDialogControlFocus	= null;
			}
		}
		#endregion
	}
}
