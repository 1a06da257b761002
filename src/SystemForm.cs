using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for SystemForm.
    /// 
	/// </summary>
    public class SystemForm : System.Windows.Forms.Form
	{
		#region "Declarations"

		/// <summary>
		/// MARGIN - fraction of the form size left free at the top and left
		/// </summary>
		protected const float MARGIN = 0.05f;

		/// <summary>
		/// CONTROL_BORDER_WIDTH
		/// </summary>
		protected const int CONTROL_BORDER_WIDTH = 4;

		/// <summary>
		/// System.ComponentModel.Container;
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// _btnOK;
		/// </summary>
		/// 
		protected MultiButton _btnOK;
		/// <summary>
		/// _btnCancel;
		/// </summary>
		/// 
		protected MultiButton _btnCancel;

		/// <summary>

		/// _currentTheme;
		/// </summary>
		protected Theme _currentTheme = null;

		/// <summary>
		/// _SystemFormMenu;
		/// </summary>
		private SoftKeyMenu _SystemFormMenu = new SoftKeyMenu();

		/// <summary>
		/// _formTop - location in pixels of top of the box
		/// </summary>
		protected float _formTop;

		/// <summary>
		/// _formLeft - location in pixels of left of the box
		/// </summary>
		protected float _formLeft;

		/// <summary>
		/// _formBottom - location in pixels of bottom of the box
		/// </summary>
		protected float _formBottom;

		/// <summary>
		/// _formRight - location in pixels of right of the box
		/// </summary>
		protected float _formRight;

		/// <summary>
		/// _arcWidth - width of arc used to paint corners of the box
		/// </summary>
		protected float _arcWidth;

		/// <summary>
		/// _arcHeight - width of arc used to paint corners of the box
		/// </summary>
		protected float _arcHeight;

		/// <summary>
		/// _backGroundForm - used to blank out main area
		/// </summary>
		private System.Windows.Forms.Form _backGroundForm;

		/// <summary>
		/// _backPanel - area to insert content
		/// </summary>
		protected NavPanel _backPanel = new NavPanel();

		private NavLabel _messageLabel = new NavLabel();

		/// <summary>
		/// _availableRegion
		/// </summary>
		protected Rectangle _availableRegion = System.Drawing.Rectangle.Empty;

		private System.Collections.ArrayList _HiddenControls = new ArrayList();

		private Bitmap _scaledBackgroundImage;

		#endregion

		#region Constructor and Dispose

		/// <summary>
		/// SystemForm
		/// </summary>

		public SystemForm()
		{
			//
			// Required for Windows Form Designer support
			//

            InitializeComponent();

            // Creates the half-opaque black cover form before anything else, so the resize,
            // location and visibility overrides that run during construction find it present.
            SetupBackgroundForm();

            _btnOK = new MultiButton();
            _btnCancel = new MultiButton();

			// The message label stays hidden until ShowMessage; it lives inside the back panel so
			// ShowMessage can hide its siblings while keeping it.
			_messageLabel.Visible = false;
			_backPanel.Controls.Add(_messageLabel);

            // The back panel and the soft-key menu are the only direct children of the form;
            // content is meant to go into _backPanel.
            this.Controls.Add(_backPanel);
            this.Controls.Add(_SystemFormMenu);

			_backPanel.BackColor = Color.Black;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Properties

		/// <summary>
		/// SystemFormMenu
		/// </summary>
        public SoftKeyMenu SystemFormMenu
        {
            get { return _SystemFormMenu; }
        }

        /// <summary>
        /// Theme themeDialog;
        /// </summary>
        public Theme CurrentTheme
        {
            set
            {
                // A null theme is stored but not applied, so the controls keep whatever theme they
                // last had.
                _currentTheme = value;
                if (null == _currentTheme)
                    return;

                //Refresh all the controls to current theme
                RefreshTheme();
            }
        }

		#endregion

		#region Methods

		/// <summary>
		/// Required method for Designer support - do not modify
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "SystemForm";
		}

		/// <summary>
		/// SetupBackgroundForm
		/// </summary>
        private void SetupBackgroundForm()
        {
            // The cover form is never given an owner here; its position, size and visibility are
            // only kept in step by this form's OnResize, OnLocationChanged and OnVisibleChanged
            // overrides.
            _backGroundForm = new System.Windows.Forms.Form();
            _backGroundForm.FormBorderStyle = FormBorderStyle.None;
            _backGroundForm.StartPosition = FormStartPosition.Manual;
            _backGroundForm.BackColor = Color.Black;
            // Half opacity dims whatever lies under the dialog without hiding it.
            _backGroundForm.Opacity = 0.5;
            _backGroundForm.ShowInTaskbar = false;
        }

		/// <summary>
		/// RefreshTheme
		/// </summary>
		protected virtual void RefreshTheme()
		{
			if (null == _currentTheme)
				return;

			//Refresh all button controls on the form
			foreach (Control ctrl in this.Controls)
			{
				// Only direct children are checked, so buttons inside _backPanel or the menu are
				// not restyled by this loop.
				MultiButton mb = ctrl as MultiButton;
				if (null != mb)
				{
                    mb.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
                    mb.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
                    mb.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
                    mb.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
                    mb.KeyFontMain = "BtnTextFontMainDefault";
                    mb.KeyFontValue = "BtnTextFontValueDefault";
                    mb.KeyTextColorEnabled = "BtnTextColorDefaultActive";
                    mb.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
                    mb.KeyAdditionalTextColorEnabled = "BtnAddTextColorDefaultActive";

					mb.CurrentTheme = _currentTheme;
				}
			}

            if (_SystemFormMenu != null)
            {
                    _SystemFormMenu.CurrentTheme = _currentTheme;
            }

            if (_btnCancel != null)
            {
                _btnCancel.CurrentTheme = _currentTheme;
                // Both buttons are forced to the small button size each time the theme changes.
                _btnCancel.Size = _currentTheme.GetSize(ThemeSize.ButtonSmall);
            }

            if (_btnOK != null)
            {
                _btnOK.CurrentTheme = _currentTheme;
                _btnOK.Size = _currentTheme.GetSize(ThemeSize.ButtonSmall);
            }
			if (_messageLabel != null)
			{
				_messageLabel.BackColor = _currentTheme.GetColor("DialogTitleBackColor");
				_messageLabel.ForeColor = _currentTheme.GetColor("DialogTitleForeColor");
				_messageLabel.Font = _currentTheme.GetFont("DialogTitleFont");
			}
		}
      

		/// <summary>
		/// SetupSoftKeyMenu
		/// </summary>
		/// <param name="delegates"></param>
        public virtual void SetupSoftKeyMenu(ArrayList delegates)
        {
            // Reads _currentTheme without a null check, so a theme must be set before this is
            // called.
            if (_SystemFormMenu == null)
                return;

            _SystemFormMenu.KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
            _SystemFormMenu.KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
            _SystemFormMenu.KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
            _SystemFormMenu.KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
            _SystemFormMenu.KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
            _SystemFormMenu.KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            _SystemFormMenu.KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            _SystemFormMenu.KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            _SystemFormMenu.KeyDefaultPanelBackgroundImage = "RightMenuBkg";

            _SystemFormMenu.BackColor = System.Drawing.Color.Black;
            _SystemFormMenu.MenuOrientation = MenuOrientation.Vertical;
            _SystemFormMenu.MenuSpacer = _currentTheme.GetDimension(ThemeDimension.MenuButtonSpacer);
            _SystemFormMenu.Location = _currentTheme.GetLocation(ThemeLocation.RightMenu);
            _SystemFormMenu.MenuLocation = new System.Drawing.Point(0, 0);
            _SystemFormMenu.Size = _currentTheme.GetSize(ThemeSize.RightMenu);
            _SystemFormMenu.ButtonSize = _currentTheme.GetSize(ThemeSize.ButtonSmall);
            _SystemFormMenu.ButtonSpacing = _currentTheme.GetDimension(ThemeDimension.ButtonSpacer);
            _SystemFormMenu.Name = "_skmRight";
            _SystemFormMenu.Visible = true;
            // The menu area takes the full control size, so its buttons are laid out from the top
            // left corner set just above.
            _SystemFormMenu.MenuSize = _SystemFormMenu.Size;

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
			_btnOK.State = ButtonState.Enabled;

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
			_btnCancel.Visible = true;

			// Each delegate is cast to MultiChangedEventHandler; the first goes to OK and the
			// second to Cancel. With fewer than two, no "MessagePanel" is created and the buttons
			// are never added.
			if (delegates != null && delegates.Count >= 2)
			{
                _SystemFormMenu.AddPanel("MessagePanel");
                _SystemFormMenu.AddButton("MessagePanel", _btnOK, (MultiChangedEventHandler)delegates[0], _currentTheme.GetLocation(ThemeLocation.RightButtonYesNoLeft));
				_SystemFormMenu.AddButton("MessagePanel", _btnCancel, (MultiChangedEventHandler)delegates[1], _currentTheme.GetLocation(ThemeLocation.RightButtonYesNoRight));
			}

			// The keys above were set after the theme was applied, so it is applied again. A menu
			// with no focus-manager provider shows its panels by itself.
			_SystemFormMenu.UsesFocusManager = _SystemFormMenu.FocusManagerProvider != null;
			RefreshTheme();
			_SystemFormMenu.InitFocus();
		}

		/// <summary>
		/// OnResize
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
        {
            // OnResize can be raised during base construction before the cover form exists;
            // skipping then also skips the base handler.
            if (_backGroundForm == null)
                return;
            base.OnResize (e);

            // Size only; the cover form is positioned by OnLocationChanged.
            _backGroundForm.Size = this.Size;

			// The boundary fields must be refreshed before they are used for the menu and panel
			// layout below.
			SetBoundaryVariables();

			int borderSpacer = 0; 

			if (null != _currentTheme)
			{
				if (_SystemFormMenu != null)
				{
					// On resize the menu uses the dialog menu size, not the RightMenu size used in
					// SetupSoftKeyMenu.
					_SystemFormMenu.Size = _currentTheme.GetSize(ThemeSize.DialogRightMenu);

					//set up location of the right_hand menu bar
					//this places the menu bar at the top right of the screen
					_SystemFormMenu.Location = new Point(this.Width - _SystemFormMenu.Width, (int)_formTop);
				}
				borderSpacer = _currentTheme.GetDimension(ThemeDimension.MenuBorder);
			}

			//set up the location of the background panel
			_backPanel.Location = new Point((int)_formLeft + borderSpacer, (int)_formTop + borderSpacer);
			// Example for an 800x600 form with a border of 4: left 40, top 30, right 680, bottom
			// 570, so the panel sits at (44,34) with size 632x532.
			_backPanel.Size = new Size((int)(_formRight - (_formLeft + (2 * borderSpacer))), (int)(_formBottom - (_formTop + (2*borderSpacer)))); 

			// A 4-pixel inset inside the back panel; for a 632x532 panel this gives 624x524.
			_availableRegion.Location = new Point(CONTROL_BORDER_WIDTH, CONTROL_BORDER_WIDTH);
			_availableRegion.Width = _backPanel.Width - (CONTROL_BORDER_WIDTH * 2);
			_availableRegion.Height = _backPanel.Height - (CONTROL_BORDER_WIDTH * 2);

			// The label is centred with a tenth of free space on each side; for 624x524 it sits at
			// (62,52) and is 499x419.
			_messageLabel.Location = new Point(_availableRegion.Width / 10,_availableRegion.Height / 10);
			_messageLabel.Size = new Size(_availableRegion.Width * 4 / 5,_availableRegion.Height * 4 / 5);

			//Refresh the background image based on new screen size
			if (null != this.BackgroundImage)
			{
				// Rescales the background image to the new form size; the bitmap made by the
				// previous resize is disposed, the caller's own image is not.
				Bitmap bitmap = new Bitmap(this.BackgroundImage, this.Size);
				this.BackgroundImage = bitmap;
				_scaledBackgroundImage?.Dispose();
				_scaledBackgroundImage = bitmap;
			}
		}

        /// <summary>
        /// Only controls that are visible now are hidden and remembered, so HideMessage never shows
        /// a control that was already hidden. Calling this again before HideMessage only updates
        /// the message: the list is kept, and the message label is never added to it.
        /// </summary>
        protected void ShowMessage(string Message)
        {
            if (!_messageLabel.Visible)
                _HiddenControls.Clear();
            foreach (Control ctrl in _backPanel.Controls)
            {
                if (ctrl.Visible && ctrl != _messageLabel)
                {
                    ctrl.Visible = false;
                    _HiddenControls.Add(ctrl);
                }
            }
            _messageLabel.Visible = true;
            _messageLabel.Text = Message;
            // Expects "MessagePanel" to exist, which only happens when SetupSoftKeyMenu got at
            // least two delegates.
            _SystemFormMenu.SetCurrentPanel("MessagePanel");
        }

        /// <summary>
        /// The caller names the soft-key panel to return to, because this form does not record
        /// which panel was current.
        /// </summary>
        protected void HideMessage(string panel)
        {
            _messageLabel.Visible = false;
            _SystemFormMenu.SetCurrentPanel(panel);
            // The list is not cleared here; the next ShowMessage clears it.
            foreach (Control ctrl in _HiddenControls)
            {
                ctrl.Visible = true;
            }
        }

        /// <summary>
        /// SetBoundaryVariables
        /// </summary>
		private void SetBoundaryVariables()
		{
			// Example for an 800x600 form: top 30, left 40, bottom 570, right 680, arcs 80x60. The
			// right edge stops at 85% to leave room for the right-hand menu.
			_formTop = this.Height * MARGIN;
			_formLeft = this.Width * MARGIN;
			_formBottom = this.Height * 0.95F;
			// Only the right edge is truncated to a whole pixel.
			_formRight = (int)(this.Width * 0.85F);
			_arcWidth = this.Width * 0.10F;
			_arcHeight = this.Height * 0.10F;
		}
 
        /// <summary>
        /// OnVisibleChanged
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base handler runs first, so subscribers see the change before the cover form
            // follows it.
            base.OnVisibleChanged (e);
            if (_backGroundForm == null)
                return;
            if (this.Visible)
            {
                _backGroundForm.Show();
                // the form is raised over its cover once on screen (Mono raises only mapped windows)
                this.BeginInvoke(new MethodInvoker(this.BringToFront));
            }
            else
                _backGroundForm.Hide();
        }
        /// <summary>
        /// dispose of the background form if needed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            if (_backGroundForm != null)
            {
                // Closing the cover form together with the dialog keeps it from staying on screen
                // as a separate window.
                _backGroundForm.Close();
            }
            base.OnClosed(e);
        }


        /// <summary>
        /// Location Changed event wasn't raised
        /// so we'll have to do this the hard way
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (_backGroundForm == null)
                return;
            // The cover form has the same size and position as this form, so the dim covers the
            // whole dialog area.
            _backGroundForm.Location = this.Location;
        }
		#endregion
	}

}
