/*
 * Provides a themed base dialog for editors. It lays out a back panel and a soft key menu as
 * fractions of the dialog's own size and styles them from the current theme. Each resize
 * recomputes the boundary fields first and then sizes the menu, back panel and available region
 * from them, so SetupSoftKeyMenu and subclasses reading those fields see the latest resize.
 * Assigning the first non-null theme also sets the dialog size, which runs that resize path when
 * the size changes. Close calls only Launcher.CloseEditor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavEditDialog : NavDialog
    {
        //Margin around the dialog contents
        protected const float MARGIN = .05f;

        #region private member variables

        /// <summary>
        /// Boundary fields are in pixels and are rewritten by SetBoundaryVariables on every resize;
        /// they stay 0 until the first resize. For a 400x300 dialog they are top 15, left 20,
        /// bottom 285 and right 340.
        /// </summary>
        protected float _formTop = 0;
        protected float _formLeft = 0;
        protected float _formBottom = 0;
        protected float _formRight = 0;
        /// <summary>
        /// These are ten percent of width and height, for example 40 and 30 for a 400x300 dialog,
        /// and are refreshed with the other boundary fields.
        /// </summary>
        protected float _arcWidth = 0;
        protected float _arcHeight = 0;

        #endregion

        #region public member variables

        /// <summary>
        /// The editor that owns this dialog. Close hands off to it, and while it is null Close does
        /// nothing.
        /// </summary>
        public NavEditorBase Launcher = null;

        #endregion

        #region delegates and events

        public event EditFormClosedDelegate EditFormClosed;
        /// <summary>
        /// Raises EditFormClosed with this dialog as sender, and only when a handler is attached.
        /// </summary>
        public virtual void OnEditFormClosed(EventArgs e)
        {
            if (EditFormClosed != null)
            {
                EditFormClosed(this, e);
            }
        }

        #endregion

        #region properties

        public override Theme CurrentTheme
        {
            set
            {
                bool setSize = false;
                // The size is taken from the theme only on the change from no theme to a theme.
                // Later theme swaps restyle the dialog but keep whatever size it has by then.
                if (_currentTheme == null && value != null)
                {
                    setSize = true;
                }

                _currentTheme = value;

                if (setSize)
                {
                    Size = _currentTheme.GetSize(ThemeSize.OptionsDialog);
                }
                // Assigning null clears the theme without restyling, so the controls keep their
                // last colours.
                if (_currentTheme != null)
                {
                    RefreshTheme();
                }
            }
        }

        /// <summary>
        /// Holds the string the ValidationType setter last looked up, or a value set directly; it
        /// starts empty.
        /// </summary>
        protected string _ValidationString = string.Empty;
        public string ValidationString
        {
            get { return _ValidationString; }
            set { _ValidationString = value; }
        }
        protected string _ErrorMessage = "Invalid Input.";
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        protected ValidationType _ValidationType;
        public ValidationType ValidationType
        {
            get { return _ValidationType; }

            set
            {
                // The enum name is passed to LT.Get. Both the string and the type are updated only
                // when the result differs from the marker compared here; otherwise the property
                // keeps its previous type and string.
                if (LT.Get(value.ToString()) != "*RTNF*")
                {
                    _ValidationString = LT.Get(value.ToString());
                    _ValidationType = value;
                }
            }
        }

        #endregion

        #region delegates and events

        public event NavTextboxContentChangedEventHandler ContentChanged;

        /// <summary>
        /// Raises ContentChanged with this dialog as sender when a handler is attached.
        /// </summary>
        public virtual void OnContentChanged(NavTextboxContentChangedArgs e)
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, e);
            }
        }

        #endregion

        #region constructor

        public NavEditDialog() : base(string.Empty)
        {
            InitializeComponent();

            // Key becomes the runtime type name, so each derived dialog class gets its own key; a
            // subclass named MapEditDialog would get "MapEditDialog".
            Key = this.GetType().Name;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns early when there is no theme. Otherwise it colours the back panel, restyles the
        /// buttons and pushes the theme to the menu.
        /// </summary>
        protected override void RefreshTheme()
        {
            if (_currentTheme == null)
            {
                return;
            }

            _backPanel.BackColor = _currentTheme.GetColor("PageBackgroundColor");

            #region maintain all the buttons within the dialog


            // Only direct children are visited, so MultiButtons inside _backPanel or other
            // containers are not restyled here. Each direct MultiButton gets the same default
            // keys, replacing any it had, before its CurrentTheme is assigned.
            foreach (Control c in Controls)
            {
                MultiButton mb = c as MultiButton;
                if (mb != null)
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
            #endregion

            if (DialogMenu != null)
            {
                DialogMenu.CurrentTheme = _currentTheme;
            }
        }

        /// <summary>
        /// Needs a theme, because _currentTheme is read without a check. It also needs a prior
        /// resize, because the menu's x position is _formRight; before any resize the menu sits at
        /// x 0.
        /// </summary>
        public virtual void SetupSoftKeyMenu()
        {
            SoftKeyMenu menu = DialogMenu;

            menu.KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
            menu.KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
            menu.KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
            menu.KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
            menu.KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
            menu.KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            menu.KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            menu.KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            menu.KeyDefaultPanelBackgroundImage = "RightMenuBkg";

            menu.BackColor = Color.Black;

            menu.MenuOrientation = MenuOrientation.Vertical;
            menu.MenuSpacer = _currentTheme.GetDimension(ThemeDimension.PageBorderSize);
            // For a 400-wide dialog _formRight is 340, so the menu starts at x 340, on the 85%
            // boundary.
            menu.Location = new Point((int)_formRight, 0);
            menu.MenuLocation = new Point(0, 0);
            menu.Size = _currentTheme.GetSize(ThemeSize.DialogPanel);
            menu.ButtonSize = _currentTheme.GetSize(ThemeSize.SoftKeyButton);
            menu.ButtonSpacing = _currentTheme.GetDimension(ThemeDimension.SoftkeyButtonSpacing);
            menu.Name = "_skmRight";
            menu.Visible = true;
            // DialogMenu is the same object as menu, so this reads the size just taken from
            // ThemeSize.DialogPanel, and the menu area matches the panel size.
            menu.MenuSize = DialogMenu.Size;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Order matters: the boundary fields are recomputed first because the back panel is sized
        /// from them. Without a theme, borderSize stays 0 and the panel fills the boundary box
        /// exactly.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            SetBoundaryVariables();
            int borderSize = 0;

            //adjust the various buttons, menUs, & backpanel
            //to have an appropriate size and location
            if (_currentTheme != null)
            {
                if (DialogMenu != null)
                {
                    DialogMenu.Size = _currentTheme.GetSize(ThemeSize.DialogSkmPanel);
                    // Each resize replaces the size and position SetupSoftKeyMenu gave the menu
                    // and pins it to the right edge. A 400-wide dialog with a 60-wide menu puts it
                    // at x 340.
                    DialogMenu.Location = new Point(this.Width - DialogMenu.Width, 0);
                }

                borderSize = _currentTheme.GetDimension(ThemeDimension.BorderSize);
            }

            _backPanel.Location = new Point((int)_formLeft + borderSize, (int)_formTop + borderSize);

            // For a 400x300 dialog with border 2, the location is (22, 17) and the size is (340 -
            // 24, 285 - 19) = (316, 266).
            _backPanel.Size = new Size((int)(_formRight - (_formLeft + (borderSize * 2))), (int)(_formBottom - (_formTop + (borderSize * 2))));

            //account for the 'Available drawing area' box being 4px in from
            //the edges of the page and having rounded corners at the bottom
            _availableRegion.Location = new Point(CONTROL_BORDER_WIDTH, CONTROL_BORDER_WIDTH);
            // The region is inset on every side, so each dimension shrinks by twice
            // CONTROL_BORDER_WIDTH relative to the back panel.
            _availableRegion.Width = _backPanel.Width - (CONTROL_BORDER_WIDTH * 2);
            _availableRegion.Height = _backPanel.Height - (CONTROL_BORDER_WIDTH * 2);
            ScaleBackgroundImage();
        }

        /// <summary>
        /// Top, left and bottom leave a 5% margin, with the bottom at 95%. The right edge stops at
        /// 85%, leaving the right-hand strip where SetupSoftKeyMenu places the menu.
        /// </summary>
        private void SetBoundaryVariables()
        {
            _formTop = Height * MARGIN;
            _formLeft = Width * MARGIN;
            _formBottom = Height * 0.95f;
            // The value is truncated to an integer before it is stored: a width of 401 gives
            // 340.85, stored as 340.
            _formRight = (int)(Width * 0.85f);
            _arcWidth = Width * .1f;
            _arcHeight = Height * .1f;
        }

        #endregion

        #region interface methods

        /// <summary>
        /// Allows Map Edit Form to implement pan and zoom
        /// </summary>
        /// <param name="keyCode"></param>
        public virtual void HandleZoomKeys(Keys keyCode)
        {
        }
        #endregion

        #region implemented methods

        /// <summary>
        /// The base Close is not called. Closing depends on Launcher.CloseEditor, and with no
        /// Launcher the call has no effect.
        /// </summary>
        public override void Close()
        {
            if (Launcher != null)
            {
                Launcher.CloseEditor();
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NavEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.Name = "NavEditForm";
            this.Text = "NavEditForm";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
