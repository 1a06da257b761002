/*
 * Shows a numeric keypad dialog for editing one decimal value in a NavNumericPanel, then reports
 * the accepted number through NumberEditComplete. The constructor builds the editor, ten digit
 * buttons and a sign button, then creates OK and Cancel and wires each button's StateChanged to a
 * handler. The digit and sign handlers write into the focused NavEnumBox and move focus right, so
 * digits fill the boxes from left to right. OnResize lays the buttons out as a keypad inside the
 * inherited available region. RefreshTheme and SetupSoftKeyMenu style the buttons and put OK and
 * Cancel on the dialog menu.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavNumberEditForm : NavEditDialog
	{
		#region Fields

		private System.ComponentModel.IContainer components;
		private MultiButton button0;
		private MultiButton button1;
		private MultiButton button2;
		private MultiButton button3;
		private MultiButton button4;
		private MultiButton button5;
		private MultiButton button6;
		private MultiButton button7;
		private MultiButton button8;
		private MultiButton button9;
		private MultiButton btnSign;
		private System.Windows.Forms.Panel numberPanel;
		/// <summary>
		/// Holds the number being edited; its LeftMost box decides whether the sign button works,
		/// and its Number is what OK reports.
		/// </summary>
		private NavNumericPanel numEditor;
		/// <summary>
		/// Readonly, so both are created in the constructor after InitializeComponent; until then
		/// they are null, which OnResize checks for.
		/// </summary>
		private readonly MultiButton _btnOK;
		private readonly MultiButton _btnCancel;

		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// NavNumberEditForm constuctor
		/// </summary>
		/// <param name="number"></param>
		/// <param name="format"></param>
		/// <param name="unit"></param>
		public NavNumberEditForm(decimal number, string format, string unit) 
		{
			// Must run first: the sign check and the event wiring below use numEditor and the
			// buttons this creates.
			InitializeComponent(number, format, unit);

            _btnOK = new MultiButton();
            _btnOK.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            _btnOK.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            _btnOK.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            _btnOK.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            _btnOK.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            _btnOK.KeyFontMain = "BtnTextFontMainDefault";
            // HandleTickKey finds this button by this exact name, "btnOk", to move focus to it.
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
            _btnCancel.IsReturn = true;
            _btnCancel.Visible = true;

            // The leftmost box is cast to NavEnumBox, so the panel is expected to start with one;
            // the sign button is wired only when that box is a sign box, and is hidden otherwise.
            if (((NavEnumBox)numEditor.LeftMost).IsSign)
            {
                btnSign.StateChanged += new MultiChangedEventHandler(SignButton_StateChanged);
            }
            else
            {
                btnSign.Visible = false;
            }

            // All ten digits share one handler, which reads the digit from the pressed button's
            // Text, set to "0" through "9" in InitializeComponent.
            button0.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button1.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button2.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button3.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button4.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button5.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button6.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button7.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button8.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
            button9.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
		}
		#endregion

		#region Events
		/// <summary>
		/// NumberEditComplete: Event which will be fired when the number has been accepted
		/// </summary>
        public event NumberChangedEventHandler NumberEditComplete
        {
            // Handlers are added and removed under a lock on the form, so concurrent subscriptions
            // are applied one at a time.
            add
            {
                lock (this)
                {
                    this.choiceUpdated += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.choiceUpdated -= value;
                }
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public virtual void OnNumberEditComplete(NumberEditEventArgs e)
        {
            if (this.choiceUpdated != null)
            {
                this.choiceUpdated(this, e);
            }
        }
		#endregion

		#region Methods

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(decimal number, string format, string unit)
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.numberPanel = new System.Windows.Forms.Panel();

            System.Drawing.Font numberFont = new System.Drawing.Font("Arial Narrow", 32, System.Drawing.FontStyle.Bold);
            numEditor = new NavNumericPanel(numberFont, number, format, unit);
            this.button1 = new MultiButton();
            this.button2 = new MultiButton();
            this.button3 = new MultiButton();
            this.button4 = new MultiButton();
            this.button5 = new MultiButton();
            this.button6 = new MultiButton();
            this.button7 = new MultiButton();
            this.button8 = new MultiButton();
            this.button9 = new MultiButton();
            this.button0 = new MultiButton();
            this.btnSign = new MultiButton();

            this.numberPanel.BackColor = System.Drawing.Color.Silver;
            this.numberPanel.VisibleChanged += new EventHandler(numberPanel_VisibleChanged);

            this.numEditor.BackColor = System.Drawing.Color.Silver;
            this.numEditor.Name = "numEditor";
            this.numEditor.Padding = new System.Windows.Forms.Padding(5);

            MultiButton[] buttons = new MultiButton[] { this.button0, this.button1, this.button2, this.button3, this.button4, this.button5, this.button6, this.button7, this.button8, this.button9 };

            this.SuspendLayout();

            this.numberPanel.Controls.Add(this.numEditor);

            this.numEditor.SetTickKeyHandler(new NavEnumGroupKeyHandler(HandleTickKey));
			
            for (int i = 0; i < buttons.Length; i++)
            {
                MultiButton btn = buttons[i];
                btn.Text = i.ToString();
                btn.Name = "button" + i;
                btn.IsFocusable = false;
                this.numberPanel.Controls.Add(btn);
            }

            this.btnSign.Text = "+/-";
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(75, 44);
            this.btnSign.IsFocusable = false;
            this.numberPanel.Controls.Add(this.btnSign);

            this._backPanel.Controls.Add(this.numberPanel);
            this.Name = "NavNumberEditForm";

            this.BackColor = System.Drawing.Color.Silver;
            this.Padding = new System.Windows.Forms.Padding(5);

            this.Text = "NavNumberEditForm";

            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// Given to numEditor as its tick-key handler: the tick key moves focus to the OK button by
        /// name, and the result is true only when SetFocusName returns a control.
        /// </summary>
        bool HandleTickKey()
        {
            FocusManager fm = FocusManager.FindFocusManager(this);
            return (null != fm.SetFocusName("btnOk"));
        }

        /// <summary>
        /// Repaints the number editor each time the panel is shown or hidden.
        /// </summary>
        private void numberPanel_VisibleChanged(object sender, EventArgs e)
        {
            numEditor.Invalidate();
        }

		#endregion

		#region Members

        internal NavNumericPanel NumericPanel
        {
            get { return numEditor; }
        }

		/// <summary>
		/// Event fired when the number has been accepted
		/// </summary>
        private NumberChangedEventHandler choiceUpdated;

		#endregion
        
		#region Event Handlers
		private void _editForm_Ok_Clicked(object sender, MultiChangedEventArgs e)
		{
            OK();
		}

        private void OK()
        {
            // The number is read at the moment OK is pressed, so the event carries whatever the
            // boxes hold then.
            NumberEditEventArgs ne = new NumberEditEventArgs(numEditor.Number);
            OnNumberEditComplete(ne);
            Close();
        }

		private void _editForm_CancelClicked(object sender, MultiChangedEventArgs e)
		{
            Cancel();
		}

        private void Cancel()
        {
            // Cancel raises the inherited closed notification instead of NumberEditComplete, so
            // subscribers to NumberEditComplete hear nothing on cancel.
            OnEditFormClosed(EventArgs.Empty);
            Close();
        }

        private void SignButton_StateChanged(object sender, MultiChangedEventArgs args)
        {
            NavEnumBox box = this.NumericPanel.LeftMost as NavEnumBox;
            if (box != null)
            {
                FocusManager fm = FocusManagerProvider.GetFocusManager();
                // Treats the sign box as holding two entries and flips between them: Index 0
                // becomes 1 and 1 becomes 0. Focus then moves one step right.
                box.Index = 1 - box.Index;
                fm.GoFocus(FocusRequest.Right);
            }
        }

        private void NumberButton_StateChanged(object sender, MultiChangedEventArgs args)
        {
            MultiButton btn = (MultiButton)sender;
            FocusManager fm = FocusManagerProvider.GetFocusManager();
            // The target is the focused box; when no NavEnumBox has focus, entry starts at the
            // leftmost box.
            NavEnumBox box = fm.GetFocus() as NavEnumBox;
            if (box == null)
            {
                box = (NavEnumBox)fm.SetFocus(this.numEditor.LeftMost);
            }
            // The sign box takes no digits, so a digit pressed there goes to the box to its right.
            if (box.IsSign) box = fm.GoFocus(FocusRequest.Right) as NavEnumBox;

            if (box != null)
            {
                // Focus advances only when the box reads back the digit just assigned; if the box
                // does not take that value, focus stays on it.
                box.SelectedValue = btn.Text;
                if (box.SelectedValue == btn.Text)
                    fm.GoFocus(FocusRequest.Right);
            }
        }
		#endregion

		#region Overrides

		/// <summary>
		///   Raises the <see cref="SystemForm.Resize" /> event.
		/// </summary>
		/// <param name="e">
		///   An <see cref="EventArgs" /> that contains the event data.
		/// </param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Returns early while the keypad does not exist yet, as when a resize arrives from the
			// base constructor before InitializeComponent has run.
			if (button1 == null)
				return;

            numberPanel.Location = this._availableRegion.Location;
            numberPanel.Size = this._availableRegion.Size;

            // Each key is a sixth of the panel in each direction; a 600 by 480 panel gives 100 by
            // 80 keys.
            Size btnSize = new Size(numberPanel.Width / 6, numberPanel.Height / 6);
            button1.Size = btnSize;
            button2.Size = btnSize;
            button3.Size = btnSize;
            button4.Size = btnSize;
            button5.Size = btnSize;
            button6.Size = btnSize;
            button7.Size = btnSize;
            button8.Size = btnSize;
            button9.Size = btnSize;
            button0.Size = btnSize;
            btnSign.Size = btnSize;


            // Horizontal gap, counted as if five keys sat in a row: for 600 wide, (600 - 500) / 4
            // = 25, so the three columns start at x = 25, 150 and 275.
            int margin = (numberPanel.Width - button1.Width * 5) / 4;
            // Vertical gap below the editor for four rows: with the editor ending at y = 100 and
            // 80-high keys, (480 - 100 - 320) / 4 = 15, giving rows at y = 100, 195, 290 and 385.
            int vmargin = (numberPanel.Height - numEditor.Bottom - button1.Height * 4) / 4;
            int top = numEditor.Bottom;

            // Keypad order: 7 8 9 on top, then 4 5 6, then 1 2 3, with 0 under 1 and the sign key
            // under 2; each key is placed from a neighbour already placed, so the order of these
            // lines matters.
            button7.Location = new Point( margin, top );
            button4.Location = new Point( button7.Left, button7.Bottom + vmargin);
            button1.Location = new Point( button4.Left, button4.Bottom + vmargin);
            button0.Location = new Point( button1.Left, button1.Bottom + vmargin );

            button8.Location = new Point(button7.Right + margin, button7.Top);
            button5.Location = new Point(button8.Left, button8.Bottom + vmargin);
            button2.Location = new Point(button5.Left, button5.Bottom + vmargin);
            button9.Location = new Point(button8.Right + margin, button8.Top);
            button6.Location = new Point(button9.Left, button9.Bottom + vmargin);
            button3.Location = new Point(button6.Left, button6.Bottom + vmargin);
            btnSign.Location = new Point(button2.Left, button2.Bottom + vmargin);

            // OK and Cancel take the theme's small button size only when a theme is set; without
            // one they keep their current size.
            if (_btnOK != null && _btnCancel != null)
			{
                if (null != _currentTheme)
                {
                    btnSize = _currentTheme.GetSize(ThemeSize.ButtonSmall);
                    _btnOK.CurrentTheme = _currentTheme;
                    _btnOK.Size = btnSize;
                    _btnCancel.CurrentTheme = _currentTheme;
                    _btnCancel.Size = btnSize;
                }
            }
        }

        /// <summary>
        /// RefreshTheme
        /// </summary>
        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            MultiButton btn;
                // Restyles every MultiButton on the keypad, that is the ten digits and the sign
                // key, with a heading font for their labels; OK and Cancel are not in this panel
                // and are handled below.
                foreach (Control ctrl in numberPanel.Controls)
                {
                    btn = ctrl as MultiButton;
                    if (null != btn)
                    {
                        btn.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
                        btn.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
                        btn.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
                        btn.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
                        btn.KeyFontMain = "DialogTextHeadingFont";
                        btn.KeyFontValue = "BtnTextFontValueDefault";
                        btn.KeyTextColorEnabled = "BtnTextColorDefaultActive";
                        btn.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
                        btn.KeyAdditionalTextColorEnabled = "BtnAddTextColorDefaultActive";

                        btn.CurrentTheme = _currentTheme;
                    }
                }

            // Needs a theme, since _currentTheme is read directly here; the two buttons sit at the
            // theme's left and right yes/no positions.
            _btnOK.CurrentTheme = _currentTheme;
            _btnOK.Location = _currentTheme.GetLocation(ThemeLocation.RightButtonYesNoLeft);
            _btnCancel.CurrentTheme = _currentTheme;
            _btnCancel.Location = _currentTheme.GetLocation(ThemeLocation.RightButtonYesNoRight);
            numEditor.CurrentTheme = _currentTheme;
        }

		/// <summary>
		/// SetupSoftKeyMenu
		/// </summary>
        public override void SetupSoftKeyMenu()
        {
            base.SetupSoftKeyMenu();

            // Builds one menu panel holding OK then Cancel and makes it current, so both appear on
            // the dialog's soft-key menu.
            DialogMenu.AddPanel("MainPanel");
            DialogMenu.CurrentTheme = _currentTheme;
            DialogMenu.AddButton("MainPanel", _btnOK);
            DialogMenu.AddButton("MainPanel", _btnCancel);
            DialogMenu.SetCurrentPanel("MainPanel");
        }
		#endregion
    }
}
