/*
 * A dialog for editing a TDPair value. A NavTDsPanel holds the value being edited, and a
 * phone-style keypad of ten MultiButtons below it writes digits into whichever NavEnumBox has
 * focus, then moves focus right. OK and Cancel soft-key buttons go into the base dialog's menu. OK
 * raises PositionEditComplete with the panel's position and closes only when that position has a
 * value, while Cancel raises the base edit-closed event and closes. The constructor must run
 * InitializeComponent before hooking up the keypad, since that is where the ten buttons are
 * created.
 */
namespace Torrimex.Navsuite.Common.UI
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Torrimex.Toolkit.LanguageTranslation;
    using Torrimex.Navsuite.Geo;
    using Torrimex.Navsuite.UI;


    public class NavTDsEditForm : NavEditDialog
    {
        private MultiButton _btnOK;
        private MultiButton _btnCancel;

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
        /// <summary>
        /// A silver container that fills the available region and holds posEditor and the ten
        /// keypad buttons.
        /// </summary>
        private Panel positionPanel;
        private NavTDsPanel posEditor;


        public NavTDsEditForm(Torrimex.Navsuite.Geo.TDPair currentPosition) : base()
        {
            // Runs first because it creates button0 to button9, which the handlers below are
            // attached to.
            InitializeComponent(currentPosition);

            #region Set up form buttons
            // OK and Cancel are built here but are never added to a control collection in this
            // class. SetupSoftKeyMenu places them in DialogMenu, and OnResize and RefreshTheme
            // size and position them.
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
            _btnOK.StateChanged += new MultiChangedEventHandler(this._editForm_Ok_Clicked);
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
            _btnCancel.StateChanged += new MultiChangedEventHandler(this._editForm_CancelClicked);
            _btnCancel.IsReturn = true;
            _btnCancel.Visible = true;
            #endregion

            #region Hook up position editor events
            // All ten digits share one handler, which reads the digit from the sender's Text.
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

            #endregion
        }


        /// <summary>
        /// Writes the pressed button's text into the focused NavEnumBox, if focus is on one;
        /// otherwise the press does nothing. Focus moves right only when the box reads back exactly
        /// that text, so a digit the box does not take leaves focus where it is.
        /// </summary>
        private void NumberButton_StateChanged(object sender, MultiChangedEventArgs args)
        {
            var  button = (MultiButton)sender;
            FocusManager fman = FocusManagerProvider.GetFocusManager();
            NavEnumBox box = fman.GetFocus() as NavEnumBox;

            if (box != null)
            {
                box.SelectedValue = button.Text;
                if(box.SelectedValue == button.Text)
                {
                    fman.GoFocus(FocusRequest.Right);
                }
            }
        }


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // A zero-size region means the base layout has not happened yet, and a null panel that
            // the base constructor's autoscale is resizing the form before its controls exist;
            // placement then waits for a later resize.
            if(_availableRegion.Size == Size.Empty || positionPanel == null)
            {
                return;
            }
            positionPanel.Location = _availableRegion.Location;
            positionPanel.Size = _availableRegion.Size;

            #region Setup position editor placements
            Size buttonSize = new Size(positionPanel.Width / 6, positionPanel.Height / 6);
            button1.Size = buttonSize;
            button2.Size = buttonSize;
            button3.Size = buttonSize;
            button4.Size = buttonSize;
            button5.Size = buttonSize;
            button6.Size = buttonSize;
            button7.Size = buttonSize;
            button8.Size = buttonSize;
            button9.Size = buttonSize;
            button0.Size = buttonSize;

            // The spacing splits the leftover width as if five keys shared a row. Example: a
            // 600x600 panel with posEditor.Bottom at 100 gives 100x100 keys, xSpace (600-500)/4 =
            // 25 and ySpace (600-100-400)/4 = 25. Columns then start at x 25, 150 and 275, and
            // rows at y 100, 225, 350 and 475.
            int xSpace = (positionPanel.Width - (button1.Width*5))/4;
            int ySpace = (positionPanel.Height - posEditor.Bottom - (button1.Height*4))/4;

            // The keypad starts directly under posEditor, with no gap above the first row.
            int topRow = posEditor.Bottom;

            // Keys are chained outward from 7: 7, 4, 1, 0 down the left column, 8, 5, 2 in the
            // middle and 9, 6, 3 on the right. Each key is placed from its neighbour's edge plus
            // the spacing.
            button7.Location = new Point(xSpace, topRow);

            button4.Location = new Point(button7.Left, button7.Bottom + ySpace);
            button1.Location = new Point(button4.Left, button4.Bottom + ySpace);
            button0.Location = new Point(button1.Left, button1.Bottom + ySpace);
            button8.Location = new Point((button7.Right + xSpace), button7.Top);
            button5.Location = new Point(button8.Left, button8.Bottom + ySpace);
            button2.Location = new Point(button5.Left, button5.Bottom + ySpace);
            button9.Location = new Point((button8.Right + xSpace), button8.Top);
            button6.Location = new Point(button9.Left, button9.Bottom + ySpace);
            button3.Location = new Point(button6.Left, button6.Bottom + ySpace);
            #endregion

            #region Size form buttons
            // The soft-key buttons may not exist yet when an early resize arrives, and their size
            // comes from the theme, so this block waits for both.
            if (_btnOK != null && _btnCancel != null && _currentTheme != null)
            {
                Size theSize = _currentTheme.GetSize(ThemeSize.Button);
                _btnOK.CurrentTheme = _currentTheme;
                _btnOK.Size = theSize;
                _btnCancel.CurrentTheme = _currentTheme;
                _btnCancel.Size = theSize;
            }
            #endregion
        }


        protected override void RefreshTheme()
        {
            base.RefreshTheme();

            // Every MultiButton in the panel gets the same image, font and colour keys before its
            // theme is set. Controls that are not MultiButtons fall out of the as-cast and are
            // skipped.
            foreach (Control control in positionPanel.Controls)
            {
                MultiButton button = control as MultiButton;
                if (button != null )
                {
                    button.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
                    button.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
                    button.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
                    button.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
                    button.KeyFontMain = "BtnTextFontMainDefault";
                    button.KeyFontValue = "BtnTextFontValueDefault";
                    button.KeyTextColorEnabled = "BtnTextColorDefaultActive";
                    button.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
                    button.KeyAdditionalTextColorEnabled = "BtnAddTextColorDefaultActive";
                    button.CurrentTheme = _currentTheme;
                }
            }

            // OK and Cancel take the theme's SoftButtonC2 and SoftButtonC3 locations.
            this._btnOK.CurrentTheme = _currentTheme;
            this._btnOK.Location = _currentTheme.GetLocation(ThemeLocation.SoftButtonC2);

            this._btnCancel.CurrentTheme = _currentTheme;
            this._btnCancel.Location = _currentTheme.GetLocation(ThemeLocation.SoftButtonC3);

            posEditor.CurrentTheme = this._currentTheme;
        }

        
        /// <summary>
        /// Both buttons go into a single panel named MainPanel, which is then made current. The
        /// theme is set on the menu before the buttons are added.
        /// </summary>
        public override void SetupSoftKeyMenu()
        {
            base.SetupSoftKeyMenu();
            DialogMenu.AddPanel("MainPanel");
            DialogMenu.CurrentTheme = this._currentTheme;
            DialogMenu.AddButton("MainPanel", _btnOK);
            DialogMenu.AddButton("MainPanel", _btnCancel);
            DialogMenu.SetCurrentPanel("MainPanel");
        }


        #region action handlers
        private void _editForm_Ok_Clicked(object sender, MultiChangedEventArgs e)
        {
            OK();
        }


        /// <summary>
        /// With no position from the editor, OK does nothing and the dialog stays open. Otherwise
        /// PositionEditComplete is raised before Close, so handlers see the value while the form is
        /// still open. OnEditFormClosed is not raised on this path.
        /// </summary>
        private void OK()
        {
            
            TDsEditEventArgs eArgs;

            TDPair? val = posEditor.Position;

            if (val.HasValue)
            {
                eArgs = new TDsEditEventArgs(posEditor.Position.Value);
                OnPositionEditComplete(eArgs);
                this.Close();
            }
        }

        private void _editForm_CancelClicked(object sender, MultiChangedEventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Raises the base edit-closed event before closing and carries no position data.
        /// </summary>
        private void Cancel()
        {
            OnEditFormClosed(EventArgs.Empty);
            this.Close();
        }

        public event TDsChangedEventHandler PositionEditComplete;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public virtual void OnPositionEditComplete(TDsEditEventArgs e)
        {
            if (PositionEditComplete != null)
            {
                PositionEditComplete(this,e);
            }
        }
        #endregion


        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
		
        /// <summary>
        /// Builds the panel, the position editor from pos, and the ten keypad buttons. The null
        /// checks always pass on a new form, since the fields start null. Button i gets the text i,
        /// which is what NumberButton_StateChanged writes into the focused box. It is also marked
        /// not focusable, because the digit handler relies on focus still being on the entry box.
        /// </summary>
        private void InitializeComponent(Torrimex.Navsuite.Geo.TDPair pos)
        {
            this.positionPanel = new Panel();
            this.positionPanel.BackColor = System.Drawing.Color.Silver;

            this.posEditor = new NavTDsPanel(pos);

            this.SuspendLayout();
            this.positionPanel.VisibleChanged += new EventHandler(positionPanel_VisibleChanged);

            //
            // posEditor
            //
            this.posEditor.BackColor = System.Drawing.Color.Silver;
            this.posEditor.Name = "posEditor";
            this.posEditor.Padding = new System.Windows.Forms.Padding(5);

            #region create buttons

            if (button1 == null)
                button1 = new MultiButton();
            if (button2 == null)
                button2 = new MultiButton();
            if (button3 == null)
                button3 = new MultiButton();
            if (button4 == null)
                button4 = new MultiButton();
            if (button5 == null)
                button5 = new MultiButton();
            if (button6 == null)
                button6 = new MultiButton();
            if (button7 == null)
                button7 = new MultiButton();
            if (button8 == null)
                button8 = new MultiButton();
            if (button9 == null)
                button9 = new MultiButton();
            if (button0 == null)
                button0 = new MultiButton();

            var buttons = new[] {button0, button1, button2, button3, button4, button5, button6, button7, button8, button9};
            for (int i = 0; i < buttons.Length; i++)
            {
                MultiButton button = buttons[i];
                button.Text = i.ToString();
                button.Name = "button" + i;
                button.IsFocusable = false;
                positionPanel.Controls.Add(button);
            }

            #endregion


            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this._backPanel.Controls.Add(this.positionPanel);
            this.positionPanel.Controls.Add(this.posEditor);
            this.Name = "NavTDsEditForm";
            this.BackColor = System.Drawing.Color.Silver;
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Text = "NavTDsEditForm";
            this.ResumeLayout(true);
        }
        #endregion

        /// <summary>
        /// Forces posEditor to repaint whenever the panel is shown or hidden.
        /// </summary>
        private void positionPanel_VisibleChanged(object sender, EventArgs e)
        {
            posEditor.Invalidate();
        }
    }
}
