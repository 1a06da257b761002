/*
 * A UserControl with six MultiButtons stacked top to bottom: Home, PageUp, Up, Down, PageDown and
 * End. Every StateChanged from a button is turned into one ButtonClicked event that carries a
 * NavScrollButton value. Setting a theme loads three background images for each button by name. A
 * resize splits the height into sixths, and for focus the control records which child has focus,
 * passes the tick and cross keys to it, and gives all six buttons one shared FocusLink.
 */
namespace Torrimex.Navsuite.Common.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Torrimex.Navsuite.UI;

	/// <summary>
	/// Column of themed scroll buttons.
	/// </summary>
	public class NavScrollButtons : System.Windows.Forms.UserControl, IHasFocusableChildren
	{
        /// <summary>
        /// The child that last reported gaining focus, or null when none has. While it is null the
        /// tick and cross keys are reported as not handled.
        /// </summary>
        private MultiButton _focus = null;
        private MultiButton _buttonEnd;
        private MultiButton _buttonDown;
        private MultiButton _buttonPageDown;
        private MultiButton _buttonUp;
        private MultiButton _buttonPageUp;
        private MultiButton _buttonHome;
        /// <summary>
        /// Null until a theme is assigned, and RefreshTheme does nothing while it stays null.
        /// </summary>
        private Theme _currentTheme;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public event NavScrollButtonClickedDelegate ButtonClicked;

        /// <summary>
        /// Constructor of NavScrollButtons.
        /// </summary>
        public NavScrollButtons()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // All six buttons share one handler, which tells them apart by control Name. The Name
            // strings set in InitializeComponent must therefore match the cases in button_Click.
            _buttonHome.StateChanged += new MultiChangedEventHandler(this.button_Click);
            _buttonPageUp.StateChanged += new MultiChangedEventHandler(this.button_Click);
            _buttonUp.StateChanged += new MultiChangedEventHandler(this.button_Click);
            _buttonDown.StateChanged += new MultiChangedEventHandler(this.button_Click);
            _buttonPageDown.StateChanged += new MultiChangedEventHandler(this.button_Click);
            _buttonEnd.StateChanged += new MultiChangedEventHandler(this.button_Click);
        }

        /// <summary>
        /// Current theme
        /// </summary>
        public Theme CurrentTheme {
            get {
                return _currentTheme;
            }
            set {
                _currentTheme = value;
                // A new theme is applied to the buttons at once; assigning null leaves the images
                // they already have.
                this.RefreshTheme();
            }
        }

        /// <summary>
        /// Refreshes the theme
        /// </summary>
        private void RefreshTheme() {
            if (_currentTheme == null) {
                return;
            }
            // Each button gets three images from one prefix: the bare name for normal, a Down
            // suffix for pressed and a Selected suffix for hover.
            _buttonHome.NormalBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnHome");
            _buttonHome.MouseDownBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnHomeDown");
            _buttonHome.MouseHoverBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnHomeSelected");

            _buttonPageUp.NormalBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnPageUp");
            _buttonPageUp.MouseDownBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnPageUpDown");
            _buttonPageUp.MouseHoverBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnPageUpSelected");

            _buttonUp.NormalBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnRowUp");
            _buttonUp.MouseDownBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnRowUpDown");
            _buttonUp.MouseHoverBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnRowUpSelected");

            _buttonDown.NormalBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnRowDown");
            _buttonDown.MouseDownBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnRowDownDown");
            _buttonDown.MouseHoverBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnRowDownSelected");

            _buttonPageDown.NormalBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnPageDown");
            _buttonPageDown.MouseDownBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnPageDownDown");
            _buttonPageDown.MouseHoverBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnPageDownSelected");

            _buttonEnd.NormalBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnEnd");
            _buttonEnd.MouseDownBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnEndDown");
            _buttonEnd.MouseHoverBackgroundImage = _currentTheme.GetImage("ScrollButtonsBtnEndSelected");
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

		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._buttonEnd = new MultiButton();
            this._buttonDown = new MultiButton();
            this._buttonPageDown = new MultiButton();
            this._buttonUp = new MultiButton();
            this._buttonPageUp = new MultiButton();
            this._buttonHome = new MultiButton();
            this.SuspendLayout();
            // 
            // buttonEnd
            // 
            this._buttonEnd.BackColor = System.Drawing.Color.DimGray;
            this._buttonEnd.ForeColor = System.Drawing.Color.White;
            this._buttonEnd.Location = new System.Drawing.Point(0, 360);
            this._buttonEnd.Name = "buttonEnd";
            this._buttonEnd.Size = new System.Drawing.Size(56, 72);
            this._buttonEnd.TabIndex = 14;
            // 
            // buttonDown
            // 
            this._buttonDown.BackColor = System.Drawing.Color.DimGray;
            this._buttonDown.ForeColor = System.Drawing.Color.White;
            this._buttonDown.Location = new System.Drawing.Point(0, 216);
            this._buttonDown.Name = "buttonDown";
            this._buttonDown.Size = new System.Drawing.Size(56, 72);
            this._buttonDown.TabIndex = 13;
            // 
            // buttonPageDown
            // 
            this._buttonPageDown.BackColor = System.Drawing.Color.DimGray;
            this._buttonPageDown.ForeColor = System.Drawing.Color.White;
            this._buttonPageDown.Location = new System.Drawing.Point(0, 288);
            this._buttonPageDown.Name = "buttonPageDown";
            this._buttonPageDown.Size = new System.Drawing.Size(56, 72);
            this._buttonPageDown.TabIndex = 12;
            // 
            // buttonUp
            // 
            this._buttonUp.BackColor = System.Drawing.Color.DimGray;
            this._buttonUp.ForeColor = System.Drawing.Color.White;
            this._buttonUp.Location = new System.Drawing.Point(0, 144);
            this._buttonUp.Name = "buttonUp";
            this._buttonUp.Size = new System.Drawing.Size(56, 72);
            this._buttonUp.TabIndex = 11;
            // 
            // buttonPageUp
            // 
            this._buttonPageUp.BackColor = System.Drawing.Color.DimGray;
            this._buttonPageUp.ForeColor = System.Drawing.Color.White;
            this._buttonPageUp.Location = new System.Drawing.Point(0, 72);
            this._buttonPageUp.Name = "buttonPageUp";
            this._buttonPageUp.Size = new System.Drawing.Size(56, 72);
            this._buttonPageUp.TabIndex = 10;
            // 
            // buttonHome
            // 
            this._buttonHome.BackColor = System.Drawing.Color.DimGray;
            this._buttonHome.ForeColor = System.Drawing.Color.White;
            this._buttonHome.Location = new System.Drawing.Point(0, 0);
            this._buttonHome.Name = "buttonHome";
            this._buttonHome.Size = new System.Drawing.Size(56, 72);
            this._buttonHome.TabIndex = 9;
            // 
            // NavScrollButtons
            // 
            this.Controls.Add(this._buttonEnd);
            this.Controls.Add(this._buttonDown);
            this.Controls.Add(this._buttonPageDown);
            this.Controls.Add(this._buttonUp);
            this.Controls.Add(this._buttonPageUp);
            this.Controls.Add(this._buttonHome);
            this.Name = "NavScrollButtons";
            this.Size = new System.Drawing.Size(56, 432);
            this.ResumeLayout(false);

        }
		#endregion

        private void button_Click(object sender, MultiChangedEventArgs e) {
            // With no subscribers the handler returns without mapping the name.
            if (this.ButtonClicked != null) {
                NavScrollButton b;
                switch (((MultiButton)sender).Name) {
                    case "buttonEnd":
                        b = NavScrollButton.End;
                        break;
                    case "buttonDown":
                        b = NavScrollButton.Down;
                        break;
                    case "buttonPageDown":
                        b = NavScrollButton.PageDown;
                        break;
                    case "buttonUp":
                        b = NavScrollButton.Up;
                        break;
                    case "buttonPageUp":
                        b = NavScrollButton.PageUp;
                        break;
                    // Any name not listed above, including buttonHome, maps to Home.
                    default:
                        b = NavScrollButton.Home;
                        break;
                }
                // The sender passed on is the MultiButton that changed state, not this control.
                ButtonClicked(sender, new NavScrollButtonClickedEventArgs(b));
            }
        }

        /// <summary>
        /// Handles resize event
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);

            // The first five buttons each get one sixth of the height, rounded down by integer
            // division, and End takes what is left so the column fills exactly. E.g. a height of
            // 432 gives 72 each and 72 for End, while a height of 100 gives 16 each and 20 for
            // End.
            Size newButtonSize = new Size(this.Width, this.Height / 6);
            _buttonHome.Size = newButtonSize;
            _buttonPageUp.Size = newButtonSize;
            _buttonUp.Size = newButtonSize;
            _buttonDown.Size = newButtonSize;
            _buttonPageDown.Size = newButtonSize;
            _buttonEnd.Size = new Size(this.Width, this.Height - (_buttonHome.Height + _buttonPageUp.Height + _buttonUp.Height + _buttonDown.Height + _buttonPageDown.Height));

            // Each button is placed at the Bottom of the one above it, so the positions follow the
            // sizes just set.
            _buttonHome.Location = new Point(0, 0);
            _buttonPageUp.Location = new Point(0, _buttonHome.Bottom);
            _buttonUp.Location = new Point(0, _buttonPageUp.Bottom);
            _buttonDown.Location = new Point(0, _buttonUp.Bottom);
            _buttonPageDown.Location = new Point(0, _buttonDown.Bottom);
            _buttonEnd.Location = new Point(0, _buttonPageDown.Bottom);
        }

        public void NotifyFocus(IFocusable focusChild, bool gotFocus) {
            // focusChild must be a MultiButton or the cast throws. Any child reporting a loss of
            // focus clears the record, even if it is not the recorded one.
            if (gotFocus) _focus = (MultiButton)focusChild;
            else _focus = null;
        }

        public bool HandleTickKey() {
            // Returns false when no child has focus; otherwise the focused button's own result is
            // returned.
            return _focus != null && _focus.HandleTickKey();
        }

        public bool HandleCrossKey() {
            return _focus != null && _focus.HandleCrossKey();
        }

        /// <summary>
        /// All six buttons are given the same link object.
        /// </summary>
        public void SetFocusLink(FocusLink link) {
            _buttonHome.FocusLink = link;
            _buttonPageUp.FocusLink = link;
            _buttonUp.FocusLink = link;
            _buttonDown.FocusLink = link;
            _buttonPageDown.FocusLink = link;
            _buttonEnd.FocusLink = link;
        }
	}

    /// <summary>
    /// Carries which of the six scroll buttons raised ButtonClicked.
    /// </summary>
    public class NavScrollButtonClickedEventArgs : EventArgs {
        private NavScrollButton _button;

        public NavScrollButton Button {
            get {
                return _button;
            }
            set {
                _button = value;
            }
        }

        public NavScrollButtonClickedEventArgs(NavScrollButton button) {
            _button = button;
        }
    }
}
