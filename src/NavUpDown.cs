/*
 * Shows a themed title and value, and turns up and down input into ValueChanged events whose
 * payload is a string such as "UP|1" or "DOWN|4" in a button template's DomainData. Input comes
 * from the Up and Down buttons (press or hold), the arrow keys and focus requests. Only focus
 * requests go through HandleScroll, which doubles the step on quick repeats. Value only displays
 * text, shrinking the font until it fits the label. OK, Cancel and Return raise their own events,
 * and the focus members map the tick and cross keys to OK and Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Up/down control which displays a value and reports up and down steps, with OK/Cancel or Return buttons.
	/// </summary>
	public class NavUpDown : UserControl, IFocusableOpaque
	{
		public event MultiChangedEventHandler ValueChanged; // fired when up or down button is pressed
		/// <summary>
		/// Raised only by RaiseButtonHeldOrMouseWheel, with the same "DIRECTION|count" payload as
		/// ValueChanged.
		/// </summary>
		public event MultiChangedEventHandler ButtonHeldOrWheelTurning;

		/// <summary>
		/// The three click events are raised with null EventArgs, so handlers must not read e.
		/// </summary>
		public event EventHandler CancelClicked;
		public event EventHandler OKClicked;
		public event EventHandler ReturnClicked;
        private Label lblValue;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Full-size baseline for every size search; lblValue's designer font is a separate
        /// instance, so the first Value assignment disposes that one.
        /// </summary>
        private Font _labelFont = new Font("Microsoft Sans Serif", 20F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

		private string _value = String.Empty;

		/// <summary>
		/// Multiplier of 1 or -1 applied to focus requests; it becomes -1 only when the mobile
		/// product code is active and reverse is requested.
		/// </summary>
		private int _reverse = 1;

		private DateTime _lastEventTime = DateTime.MinValue;

		private TimeSpan _eventDifference = TimeSpan.MinValue;

		/// <summary>
		/// With both at 1, each button event or arrow key sends "UP|1" or "DOWN|1".
		/// </summary>
		private int _upAccelerationFactor = 1;
		private int _downAccelerationFactor = 1;
		private int _maxAccelerationFactor = 10;
	


		/// <summary>
		/// Specifies the maximum speed of the up/down buttons.
		/// </summary>
		public int MaxAccelerationFactor
		{
			get						
			{ 
				return _maxAccelerationFactor; 
			}
			set						
			{ 
				// Zero or negative values are ignored and the previous maximum is kept.
				if (value > 0 )
				{
					_maxAccelerationFactor = value; 
				}
			}
		}

		/// <summary>
		/// The main value to be displayed by this dialog
		/// </summary>
		public string Value
        {
			get						
			{ 
				return _value; 
			}
			set	
			{
				_value = value;
                // The font is chosen before the text is assigned. The search always starts from
                // the 20 pt _labelFont, so a shorter value grows back to full size instead of
                // keeping an earlier reduced size. The font it replaces is released, unless it is
                // _labelFont itself.
                Font oldFont = lblValue.Font;
                lblValue.Font = GetFontForLabel(_value, _labelFont, lblValue.Width);
                if (oldFont != _labelFont && oldFont != lblValue.Font)
                    oldFont.Dispose();
				lblValue.Text = _value;
			}
		}

        /// <summary>
        /// Shrinks one point at a time from currentFont until MeasureString reports a width no
        /// greater than width, and returns the first font that fits. Example: a value measuring 130
        /// px at 20 pt in a 112 px label is measured again at 19, 18 and so on until it fits. If
        /// the control is disposing or graphics fail, the font reached so far is returned, which is
        /// currentFont if nothing shrank.
        /// </summary>
        private Font GetFontForLabel(string labelText, Font currentFont, float width)
        {
            Font newFont = currentFont;
            try
            {
                // Measuring is skipped once disposal has begun, leaving currentFont as the result.
                if (!IsDisposed && !Disposing)
                {
                    using (Graphics g = CreateGraphics())
                    {
                        SizeF size = SizeF.Empty;
                        bool done = false;

                        while (!done)
                        {
                            size = g.MeasureString(labelText, newFont);
                            if (size.Width > width)
                            {
                                Font largerFont = newFont;
                                // If the text still does not fit at 1 point, the Font constructor
                                // rejects a size of 0 and the catch below returns the 1 point
                                // font.
                                newFont = new Font(largerFont.FontFamily, largerFont.Size - 1, largerFont.Style);
                                // Only fonts made here are released; the caller's font is kept.
                                if (largerFont != currentFont)
                                    largerFont.Dispose();
                            }
                            else
                            {
                                done = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // sometimes CreateGraphics fails... can't reproduce
            }

            return newFont;
        }

        MultiButton btnUp;

        /// <summary>
        /// Text on the up button on the dialog
        /// </summary>
        public string ButtonTextUp
        {
            get { return btnUp.Text; }
            set { btnUp.Text = value; }

        }

        MultiButton btnDown;

        /// <summary>
        /// Text on the down button on the dialog
        /// </summary>
        public string ButtonTextDown
        {
            get { return btnDown.Text; }
            set { btnDown.Text = value; }
        }

        MultiButton btnOK;

        MultiButton btnCancel;

        MultiButton btnReturn;

        private Label lblTitle;

        /// <summary>
        /// Text which should appear on the title bar - specified from client
        /// </summary>
        public string Title
        {
            get { return lblTitle.Text; }
            set
            {
                // A '|' marks a line break, and TrimEnd with an empty array strips trailing white
                // space, so "Speed|Limit " becomes two lines ending in "Limit".
                lblTitle.Text = value.Replace('|', '\n').TrimEnd(new char[0]);
            }
        }

		/// <summary>
		/// Constructor - creates all widgets on the canvas
		/// </summary>
		public NavUpDown(string initialValue, UpDownButtons buttons, Theme currentTheme, bool reverse, bool enableButtonHold, bool enableUPDownAcceleration)
		{
            // Must run first, because every label and button used below is created there.
            InitializeComponent();
			
			
            // The reverse argument takes effect only for the mobile product code; elsewhere
            // _reverse stays 1.
            if (AppSettingsHelper.Product == ProductCode.mobile)
            {
                _reverse = reverse ? -1 : 1;
            }

			this.ResizeRedraw				= true;
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			// Theme sizes and positions replace the designer values, and lblValue is placed
			// directly under lblTitle.
			Size = currentTheme.GetSize(ThemeSize.NavigateSubMenuCenter);

			lblTitle.Size = currentTheme.GetSize(ThemeSize.NavigateSubMenuTop); 
			lblTitle.Location = new Point(0, 0); 

			lblValue.Size = currentTheme.GetSize(ThemeSize.NavigateSubMenuTop);
			lblValue.Location = new Point(0,lblTitle.Bottom); 

			btnOK.Size		 = currentTheme.GetSize(ThemeSize.MenuButtonDefault);
			btnOK.Location   = currentTheme.GetLocation(ThemeLocation.NavigateZoomIn);
			btnOK.NormalBackgroundImage				= currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
			btnOK.MouseDownBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
			btnOK.MouseHoverBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultSelected");
			btnOK.ButtonTextEnabledColor			= currentTheme.GetColor("BtnTextColorDefaultActive");
			btnOK.ButtonTextDisabledColor			= currentTheme.GetColor("BtnTextColorDefaultInactive");
			btnOK.ButtonTextOverrideFont			= currentTheme.GetFont("BtnTextFontMainDefault");    
			btnOK.Text								= LT.Get("Ok");
            btnOK.IsDirectOK = true;
            btnOK.SymbolColor = currentTheme.GetColor("ButtonSymbolColor");

			btnCancel.Size   = currentTheme.GetSize(ThemeSize.MenuButtonDefault);
			btnCancel.Location = currentTheme.GetLocation(ThemeLocation.NavigateZoomOut);
			btnCancel.NormalBackgroundImage				= currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
			btnCancel.MouseDownBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
			btnCancel.MouseHoverBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultSelected");
			btnCancel.ButtonTextEnabledColor			= currentTheme.GetColor("BtnTextColorDefaultActive");
			btnCancel.ButtonTextDisabledColor			= currentTheme.GetColor("BtnTextColorDefaultInactive");  
			btnCancel.ButtonTextOverrideFont			= currentTheme.GetFont("BtnTextFontMainDefault");
			btnCancel.Text								= LT.Get("Cancel");
            btnCancel.SymbolColor = currentTheme.GetColor("ButtonSymbolColor");

			btnReturn.Size = currentTheme.GetSize(ThemeSize.MenuButtonDefault);
			// Return shares Cancel's theme location; only one of the two is made visible.
			btnReturn.Location = currentTheme.GetLocation(ThemeLocation.NavigateZoomOut);
			btnReturn.NormalBackgroundImage = currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
			btnReturn.MouseDownBackgroundImage = currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
			btnReturn.MouseHoverBackgroundImage = currentTheme.GetImage("RightMenuBtnDefaultSelected");
			btnReturn.ButtonTextEnabledColor = currentTheme.GetColor("BtnTextColorDefaultActive");
			btnReturn.ButtonTextDisabledColor = currentTheme.GetColor("BtnTextColorDefaultInactive");
			btnReturn.ButtonTextOverrideFont = currentTheme.GetFont("BtnTextFontMainDefault");
			btnReturn.Text = LT.Get("Return");
            btnReturn.SymbolColor = currentTheme.GetColor("ButtonSymbolColor");

			btnUp.Size = currentTheme.GetSize(ThemeSize.MenuButtonDefault);
			btnUp.Location = currentTheme.GetLocation(ThemeLocation.NavigateMainKeyboardClr);
			btnUp.NormalBackgroundImage				= currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
			btnUp.MouseDownBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
			btnUp.MouseHoverBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultSelected");
			btnUp.ButtonTextEnabledColor			= currentTheme.GetColor("BtnTextColorDefaultActive");
			btnUp.ButtonTextDisabledColor			= currentTheme.GetColor("BtnTextColorDefaultInactive");    
			btnUp.ButtonTextOverrideFont			= currentTheme.GetFont("BtnTextFontMainDefault");
			btnUp.Text								= LT.Get("Up");
			// Each ButtonHeld event the button raises while held becomes one DoUp step here.
			btnUp.ButtonHold						= enableButtonHold;
			btnUp.ButtonAccelerate					= enableUPDownAcceleration;
			btnUp.UseHighlightTimer(1);
			btnUp.IsUp								= true;
            btnUp.SymbolColor = currentTheme.GetColor("ButtonSymbolColor");


			btnDown.Size = currentTheme.GetSize(ThemeSize.MenuButtonDefault);
			btnDown.Location = currentTheme.GetLocation(ThemeLocation.NavigateMainKeyboardBksp);
			btnDown.NormalBackgroundImage				= currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
			btnDown.MouseDownBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
			btnDown.MouseHoverBackgroundImage			= currentTheme.GetImage("RightMenuBtnDefaultSelected");
			btnDown.ButtonTextEnabledColor			= currentTheme.GetColor("BtnTextColorDefaultActive");
			btnDown.ButtonTextDisabledColor			= currentTheme.GetColor("BtnTextColorDefaultInactive");   
			btnDown.ButtonTextOverrideFont			= currentTheme.GetFont("BtnTextFontMainDefault");
			btnDown.Text							= LT.Get("Down");
			btnDown.ButtonHold						= enableButtonHold;
			btnDown.ButtonAccelerate				= enableUPDownAcceleration;
			btnDown.UseHighlightTimer(1);			
			btnDown.IsDown							= true;
            btnDown.SymbolColor = currentTheme.GetColor("ButtonSymbolColor");


			BackgroundImage							= currentTheme.GetImage("RightMenuBkg");

			// Any value other than OkCancel gives the Return layout. Whichever closing button is
			// visible, Cancel or Return, is the one flagged IsReturn.
			if (buttons == UpDownButtons.OkCancel)
			{
				this.btnCancel.Visible	= true;
				this.btnCancel.IsReturn = true;
				this.btnOK.Visible		= true;
				this.btnReturn.Visible	= false;
			}
			else
			{
				this.btnReturn.Visible	= true;
				this.btnReturn.IsReturn = true;
				this.btnOK.Visible		= false;
				
				this.btnCancel.Visible	= false;
			}

			// Assigned after the labels are sized, so the font fit is measured against lblValue's
			// theme width and not its designer width.
			Value						= initialValue;

			// For holding down buttons to behave like being pressed repeatedly
			_LastMove = DateTime.Now;
			// The first HandleScroll call always sends a single step: a direction of 1 matches
			// this _Step, and -1 resets it.
			_Step = 1;	
		}

		/// <summary>
		/// Detaches the up and down button handlers and disposes the component container, then lets
		/// the base class dispose the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (this.btnUp != null)
				{
					btnUp.ButtonHeld -= new MultiChangedEventHandler(btnUp_Held);
					btnUp.StateChanged -= new MultiChangedEventHandler(btnUp_StateChanged);
				}
				if (this.btnDown != null)
				{
					btnDown.ButtonHeld         -= new MultiChangedEventHandler(btnDown_Held);
					btnDown.StateChanged -= new MultiChangedEventHandler(btnDown_StateChanged);
				}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Creates the two labels and five buttons with fixed defaults. It wires each button's
        /// StateChanged, ButtonHeld for Up and Down, and the control's KeyDown to this class's
        /// handlers. The constructor then overrides sizes, positions, images and texts from the
        /// theme.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblValue = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnUp = new Torrimex.Navsuite.Common.UI.MultiButton();
            this.btnDown = new Torrimex.Navsuite.Common.UI.MultiButton();
            this.btnOK = new Torrimex.Navsuite.Common.UI.MultiButton();
            this.btnCancel = new Torrimex.Navsuite.Common.UI.MultiButton();
            this.btnReturn = new Torrimex.Navsuite.Common.UI.MultiButton();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.BackColor = System.Drawing.Color.Black;
            this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.ForeColor = System.Drawing.Color.White;
            this.lblValue.Location = new System.Drawing.Point(0, 32);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(112, 32);
            this.lblValue.TabIndex = 1;
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Black;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(112, 32);
            this.lblTitle.TabIndex = 9;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnUp
            // 
            this.btnUp.AdditionalButtonText = "";
            this.btnUp.AdditionalButtonTextColor = System.Drawing.Color.Empty;
            this.btnUp.AdditionalButtonTextFont = null;
            this.btnUp.AdditionalButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnUp.AdditionalImage = null;
            this.btnUp.AdditionalImageSize = new System.Drawing.Size(0, 0);
            this.btnUp.AdditionalImageTopLeft = new System.Drawing.Point(0, 0);
            this.btnUp.ButtonTextDisabledColor = System.Drawing.Color.Empty;
            this.btnUp.ButtonTextEnabledColor = System.Drawing.Color.Empty;
            this.btnUp.ButtonTextOverrideFont = null;
            this.btnUp.ButtonTextOverrideProportion = 0F;
            this.btnUp.ButtonTextOverrideSector = ButtonSector.Null;
            this.btnUp.ButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnUp.ButtonTextVerticalSpacing = 0;
            this.btnUp.ChildBackGroundImage = null;
            this.btnUp.ChildMouseDownImage = null;
            this.btnUp.ChildrenButtonSize = new System.Drawing.Size(0, 0);
            this.btnUp.ChildrenPosition = MenuPosition.Null;
            this.btnUp.ChildrenPositionOffset = new System.Drawing.Point(0, 0);
            this.btnUp.CurrentSelectedChildIndex = -1;
            this.btnUp.CurrentTheme = null;
            this.btnUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnUp.DomainData = "";
            this.btnUp.Font = new System.Drawing.Font("Verdana", 13F, System.Drawing.FontStyle.Bold);
            this.btnUp.ForeColor = System.Drawing.Color.Khaki;
            this.btnUp.InactiveBackgroundImage = null;
            this.btnUp.KeyButtonSize = "";
            this.btnUp.KeyFontMain = "";
            this.btnUp.KeyFontValue = "";
            this.btnUp.KeyInactiveBackgroundImage = "";
            this.btnUp.KeyMouseDownBackgroundImage = "";
            this.btnUp.KeyMouseHoverBackgroundImage = "";
            this.btnUp.KeyNormalBackgroundImage = "";
            this.btnUp.KeyTextColorDisabled = "";
            this.btnUp.KeyTextColorEnabled = "";
            this.btnUp.Location = new System.Drawing.Point(16, 200);
            this.btnUp.Text = LT.Get("Action|Button");
            this.btnUp.MouseDownBackgroundImage = null;
            this.btnUp.MouseHoverBackgroundImage = null;
            this.btnUp.MySize = ButtonSize.Sizeable;
            this.btnUp.Name = "btnUp";
            this.btnUp.NormalBackgroundImage = null;
            this.btnUp.PopupTitle = "";
            this.btnUp.Selected = false;
            this.btnUp.Size = new System.Drawing.Size(72, 30);
            this.btnUp.SliderLargeChange = 0F;
            this.btnUp.SliderMaximum = 0F;
            this.btnUp.SliderMinimum = 0F;
            this.btnUp.SliderNumDecimalPlaces = 0;
            this.btnUp.SliderSmallChange = 0F;
            this.btnUp.SliderSmallTickFrequency = 0F;
            this.btnUp.SliderSmallTickSuffix = "";
            this.btnUp.SliderValue = 0F;
            this.btnUp.State = ButtonState.Enabled;
            this.btnUp.TabIndex = 10;
            this.btnUp.Type = ButtonType.Button;
            this.btnUp.UpDownButtonTextDown = "";
            this.btnUp.UpDownButtonTextUp = "";
            this.btnUp.UpDownValue = "";
            this.btnUp.UseBackgroundImageOnly = true;
            this.btnUp.StateChanged += new MultiChangedEventHandler(btnUp_StateChanged);
            this.btnUp.ButtonHeld += new MultiChangedEventHandler(this.btnUp_Held);
            // 
            // btnDown
            // 
            this.btnDown.AdditionalButtonText = "";
            this.btnDown.AdditionalButtonTextColor = System.Drawing.Color.Empty;
            this.btnDown.AdditionalButtonTextFont = null;
            this.btnDown.AdditionalButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnDown.AdditionalImage = null;
            this.btnDown.AdditionalImageSize = new System.Drawing.Size(0, 0);
            this.btnDown.AdditionalImageTopLeft = new System.Drawing.Point(0, 0);
            this.btnDown.ButtonTextDisabledColor = System.Drawing.Color.Empty;
            this.btnDown.ButtonTextEnabledColor = System.Drawing.Color.Empty;
            this.btnDown.ButtonTextOverrideFont = null;
            this.btnDown.ButtonTextOverrideProportion = 0F;
            this.btnDown.ButtonTextOverrideSector = ButtonSector.Null;
            this.btnDown.ButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnDown.ButtonTextVerticalSpacing = 0;
            this.btnDown.ChildBackGroundImage = null;
            this.btnDown.ChildMouseDownImage = null;
            this.btnDown.ChildrenButtonSize = new System.Drawing.Size(0, 0);
            this.btnDown.ChildrenPosition = MenuPosition.Null;
            this.btnDown.ChildrenPositionOffset = new System.Drawing.Point(0, 0);
            this.btnDown.CurrentSelectedChildIndex = -1;
            this.btnDown.CurrentTheme = null;
            this.btnDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDown.DomainData = "";
            this.btnDown.Font = new System.Drawing.Font("Verdana", 13F, System.Drawing.FontStyle.Bold);
            this.btnDown.ForeColor = System.Drawing.Color.Khaki;
            this.btnDown.InactiveBackgroundImage = null;
            this.btnDown.KeyButtonSize = "";
            this.btnDown.KeyFontMain = "";
            this.btnDown.KeyFontValue = "";
            this.btnDown.KeyInactiveBackgroundImage = "";
            this.btnDown.KeyMouseDownBackgroundImage = "";
            this.btnDown.KeyMouseHoverBackgroundImage = "";
            this.btnDown.KeyNormalBackgroundImage = "";
            this.btnDown.KeyTextColorDisabled = "";
            this.btnDown.KeyTextColorEnabled = "";
            this.btnDown.Location = new System.Drawing.Point(16, 264);
            this.btnDown.Text = LT.Get("Action|Button");
            this.btnDown.MouseDownBackgroundImage = null;
            this.btnDown.MouseHoverBackgroundImage = null;
            this.btnDown.MySize = ButtonSize.Sizeable;
            this.btnDown.Name = "btnDown";
            this.btnDown.NormalBackgroundImage = null;
            this.btnDown.PopupTitle = "";
            this.btnDown.Selected = false;
            this.btnDown.Size = new System.Drawing.Size(88, 30);
            this.btnDown.SliderLargeChange = 0F;
            this.btnDown.SliderMaximum = 0F;
            this.btnDown.SliderMinimum = 0F;
            this.btnDown.SliderNumDecimalPlaces = 0;
            this.btnDown.SliderSmallChange = 0F;
            this.btnDown.SliderSmallTickFrequency = 0F;
            this.btnDown.SliderSmallTickSuffix = "";
            this.btnDown.SliderValue = 0F;
            this.btnDown.State = ButtonState.Enabled;
            this.btnDown.TabIndex = 11;
            this.btnDown.Type = ButtonType.Button;
            this.btnDown.UpDownButtonTextDown = "";
            this.btnDown.UpDownButtonTextUp = "";
            this.btnDown.UpDownValue = "";
            this.btnDown.UseBackgroundImageOnly = true;
            this.btnDown.StateChanged += new MultiChangedEventHandler(btnDown_StateChanged);
            this.btnDown.ButtonHeld += new MultiChangedEventHandler(this.btnDown_Held);
            // 
            // btnOK
            // 
            this.btnOK.AdditionalButtonText = "";
            this.btnOK.AdditionalButtonTextColor = System.Drawing.Color.Empty;
            this.btnOK.AdditionalButtonTextFont = null;
            this.btnOK.AdditionalButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnOK.AdditionalImage = null;
            this.btnOK.AdditionalImageSize = new System.Drawing.Size(0, 0);
            this.btnOK.AdditionalImageTopLeft = new System.Drawing.Point(0, 0);
            this.btnOK.ButtonTextDisabledColor = System.Drawing.Color.Empty;
            this.btnOK.ButtonTextEnabledColor = System.Drawing.Color.Empty;
            this.btnOK.ButtonTextOverrideFont = null;
            this.btnOK.ButtonTextOverrideProportion = 0F;
            this.btnOK.ButtonTextOverrideSector = ButtonSector.Null;
            this.btnOK.ButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnOK.ButtonTextVerticalSpacing = 0;
            this.btnOK.ChildBackGroundImage = null;
            this.btnOK.ChildMouseDownImage = null;
            this.btnOK.ChildrenButtonSize = new System.Drawing.Size(0, 0);
            this.btnOK.ChildrenPosition = MenuPosition.Null;
            this.btnOK.ChildrenPositionOffset = new System.Drawing.Point(0, 0);
            this.btnOK.CurrentSelectedChildIndex = -1;
            this.btnOK.CurrentTheme = null;
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOK.DomainData = "";
            this.btnOK.Font = new System.Drawing.Font("Verdana", 13F, System.Drawing.FontStyle.Bold);
            this.btnOK.ForeColor = System.Drawing.Color.Khaki;
            this.btnOK.InactiveBackgroundImage = null;
            this.btnOK.KeyButtonSize = "";
            this.btnOK.KeyFontMain = "";
            this.btnOK.KeyFontValue = "";
            this.btnOK.KeyInactiveBackgroundImage = "";
            this.btnOK.KeyMouseDownBackgroundImage = "";
            this.btnOK.KeyMouseHoverBackgroundImage = "";
            this.btnOK.KeyNormalBackgroundImage = "";
            this.btnOK.KeyTextColorDisabled = "";
            this.btnOK.KeyTextColorEnabled = "";
            this.btnOK.Location = new System.Drawing.Point(12, 320);
            this.btnOK.Text = LT.Get("Action|Button");
            this.btnOK.MouseDownBackgroundImage = null;
            this.btnOK.MouseHoverBackgroundImage = null;
            this.btnOK.MySize = ButtonSize.Sizeable;
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalBackgroundImage = null;
            this.btnOK.PopupTitle = "";
            this.btnOK.Selected = false;
            this.btnOK.Size = new System.Drawing.Size(88, 30);
            this.btnOK.SliderLargeChange = 0F;
            this.btnOK.SliderMaximum = 0F;
            this.btnOK.SliderMinimum = 0F;
            this.btnOK.SliderNumDecimalPlaces = 0;
            this.btnOK.SliderSmallChange = 0F;
            this.btnOK.SliderSmallTickFrequency = 0F;
            this.btnOK.SliderSmallTickSuffix = "";
            this.btnOK.SliderValue = 0F;
            this.btnOK.State = ButtonState.Enabled;
            this.btnOK.TabIndex = 12;
            this.btnOK.Type = ButtonType.Button;
            this.btnOK.UpDownButtonTextDown = "";
            this.btnOK.UpDownButtonTextUp = "";
            this.btnOK.UpDownValue = "";
            this.btnOK.UseBackgroundImageOnly = true;
            this.btnOK.StateChanged += new MultiChangedEventHandler(btnOK_StateChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.AdditionalButtonText = "";
            this.btnCancel.AdditionalButtonTextColor = System.Drawing.Color.Empty;
            this.btnCancel.AdditionalButtonTextFont = null;
            this.btnCancel.AdditionalButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnCancel.AdditionalImage = null;
            this.btnCancel.AdditionalImageSize = new System.Drawing.Size(0, 0);
            this.btnCancel.AdditionalImageTopLeft = new System.Drawing.Point(0, 0);
            this.btnCancel.ButtonTextDisabledColor = System.Drawing.Color.Empty;
            this.btnCancel.ButtonTextEnabledColor = System.Drawing.Color.Empty;
            this.btnCancel.ButtonTextOverrideFont = null;
            this.btnCancel.ButtonTextOverrideProportion = 0F;
            this.btnCancel.ButtonTextOverrideSector = ButtonSector.Null;
            this.btnCancel.ButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnCancel.ButtonTextVerticalSpacing = 0;
            this.btnCancel.ChildBackGroundImage = null;
            this.btnCancel.ChildMouseDownImage = null;
            this.btnCancel.ChildrenButtonSize = new System.Drawing.Size(0, 0);
            this.btnCancel.ChildrenPosition = MenuPosition.Null;
            this.btnCancel.ChildrenPositionOffset = new System.Drawing.Point(0, 0);
            this.btnCancel.CurrentSelectedChildIndex = -1;
            this.btnCancel.CurrentTheme = null;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DomainData = "";
            this.btnCancel.Font = new System.Drawing.Font("Verdana", 13F, System.Drawing.FontStyle.Bold);
            this.btnCancel.ForeColor = System.Drawing.Color.Khaki;
            this.btnCancel.InactiveBackgroundImage = null;
            this.btnCancel.KeyButtonSize = "";
            this.btnCancel.KeyFontMain = "";
            this.btnCancel.KeyFontValue = "";
            this.btnCancel.KeyInactiveBackgroundImage = "";
            this.btnCancel.KeyMouseDownBackgroundImage = "";
            this.btnCancel.KeyMouseHoverBackgroundImage = "";
            this.btnCancel.KeyNormalBackgroundImage = "";
            this.btnCancel.KeyTextColorDisabled = "";
            this.btnCancel.KeyTextColorEnabled = "";
            this.btnCancel.Location = new System.Drawing.Point(12, 384);
            this.btnCancel.Text = LT.Get("Action|Button");
            this.btnCancel.MouseDownBackgroundImage = null;
            this.btnCancel.MouseHoverBackgroundImage = null;
            this.btnCancel.MySize = ButtonSize.Sizeable;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalBackgroundImage = null;
            this.btnCancel.PopupTitle = "";
            this.btnCancel.Selected = false;
            this.btnCancel.Size = new System.Drawing.Size(88, 30);
            this.btnCancel.SliderLargeChange = 0F;
            this.btnCancel.SliderMaximum = 0F;
            this.btnCancel.SliderMinimum = 0F;
            this.btnCancel.SliderNumDecimalPlaces = 0;
            this.btnCancel.SliderSmallChange = 0F;
            this.btnCancel.SliderSmallTickFrequency = 0F;
            this.btnCancel.SliderSmallTickSuffix = "";
            this.btnCancel.SliderValue = 0F;
            this.btnCancel.State = ButtonState.Enabled;
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Type = ButtonType.Button;
            this.btnCancel.UpDownButtonTextDown = "";
            this.btnCancel.UpDownButtonTextUp = "";
            this.btnCancel.UpDownValue = "";
            this.btnCancel.UseBackgroundImageOnly = true;
            this.btnCancel.StateChanged += new MultiChangedEventHandler(btnCancel_StateChanged);
            // 
            // btnReturn
            // 
            this.btnReturn.AdditionalButtonText = "";
            this.btnReturn.AdditionalButtonTextColor = System.Drawing.Color.Empty;
            this.btnReturn.AdditionalButtonTextFont = null;
            this.btnReturn.AdditionalButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnReturn.AdditionalImage = null;
            this.btnReturn.AdditionalImageSize = new System.Drawing.Size(0, 0);
            this.btnReturn.AdditionalImageTopLeft = new System.Drawing.Point(0, 0);
            this.btnReturn.ButtonTextDisabledColor = System.Drawing.Color.Empty;
            this.btnReturn.ButtonTextEnabledColor = System.Drawing.Color.Empty;
            this.btnReturn.ButtonTextOverrideFont = null;
            this.btnReturn.ButtonTextOverrideProportion = 0F;
            this.btnReturn.ButtonTextOverrideSector = ButtonSector.Null;
            this.btnReturn.ButtonTextPosition = new System.Drawing.Point(-1, -1);
            this.btnReturn.ButtonTextVerticalSpacing = 0;
            this.btnReturn.ChildBackGroundImage = null;
            this.btnReturn.ChildMouseDownImage = null;
            this.btnReturn.ChildrenButtonSize = new System.Drawing.Size(0, 0);
            this.btnReturn.ChildrenPosition = MenuPosition.Null;
            this.btnReturn.ChildrenPositionOffset = new System.Drawing.Point(0, 0);
            this.btnReturn.CurrentSelectedChildIndex = -1;
            this.btnReturn.CurrentTheme = null;
            this.btnReturn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReturn.DomainData = "";
            this.btnReturn.Font = new System.Drawing.Font("Verdana", 13F, System.Drawing.FontStyle.Bold);
            this.btnReturn.ForeColor = System.Drawing.Color.Khaki;
            this.btnReturn.InactiveBackgroundImage = null;
            this.btnReturn.KeyButtonSize = "";
            this.btnReturn.KeyFontMain = "";
            this.btnReturn.KeyFontValue = "";
            this.btnReturn.KeyInactiveBackgroundImage = "";
            this.btnReturn.KeyMouseDownBackgroundImage = "";
            this.btnReturn.KeyMouseHoverBackgroundImage = "";
            this.btnReturn.KeyNormalBackgroundImage = "";
            this.btnReturn.KeyTextColorDisabled = "";
            this.btnReturn.KeyTextColorEnabled = "";
            this.btnReturn.Location = new System.Drawing.Point(12, 320);
            this.btnReturn.Text = LT.Get("Action|Button");
            this.btnReturn.MouseDownBackgroundImage = null;
            this.btnReturn.MouseHoverBackgroundImage = null;
            this.btnReturn.MySize = ButtonSize.Sizeable;
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.NormalBackgroundImage = null;
            this.btnReturn.PopupTitle = "";
            this.btnReturn.Selected = false;
            this.btnReturn.Size = new System.Drawing.Size(88, 30);
            this.btnReturn.SliderLargeChange = 0F;
            this.btnReturn.SliderMaximum = 0F;
            this.btnReturn.SliderMinimum = 0F;
            this.btnReturn.SliderNumDecimalPlaces = 0;
            this.btnReturn.SliderSmallChange = 0F;
            this.btnReturn.SliderSmallTickFrequency = 0F;
            this.btnReturn.SliderSmallTickSuffix = "";
            this.btnReturn.SliderValue = 0F;
            this.btnReturn.State = ButtonState.Enabled;
            this.btnReturn.TabIndex = 12;
            this.btnReturn.Type = ButtonType.Button;
            this.btnReturn.UpDownButtonTextDown = "";
            this.btnReturn.UpDownButtonTextUp = "";
            this.btnReturn.UpDownValue = "";
            this.btnReturn.UseBackgroundImageOnly = true;
            this.btnReturn.StateChanged += new MultiChangedEventHandler(btnReturn_StateChanged);
            // 
            // NavUpDown
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnReturn);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblValue);
            this.Name = "NavUpDown";
            this.Size = new System.Drawing.Size(112, 523);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NavUpDown_KeyDown);
            this.ResumeLayout(false);

        }


		

		/// <summary>
		/// Fires a ValueChanged event for the up direction
		/// </summary>
		private void DoUp()
		{
			ChangeValue("UP|" + _upAccelerationFactor.ToString());			
		}

		/// <summary>
		/// Fires a ValueChanged event for the down direction
		/// </summary>
		private void DoDown()
		{
			ChangeValue("DOWN|" + _downAccelerationFactor.ToString());	
		}

		/// <summary>
		/// Wraps the payload in a new MultiButtonTemplate's DomainData, so subscribers read it from
		/// the event args; with no subscriber nothing is built or raised.
		/// </summary>
		private void ChangeValue(string direction)
		{
			if(ValueChanged!=null)
			{
				MultiButtonTemplate btnTemplate = new MultiButtonTemplate();
				btnTemplate.DomainData = direction;
				MultiChangedEventArgs evArgs = new MultiChangedEventArgs(btnTemplate);

				ValueChanged(this, evArgs);
			}
		}

		private void RaiseButtonHeldOrMouseWheel(string direction)
		{
			if ( ButtonHeldOrWheelTurning != null )
			{
				MultiButtonTemplate btnTemplate = new MultiButtonTemplate();
				btnTemplate.DomainData = direction;
				MultiChangedEventArgs evArgs = new MultiChangedEventArgs(btnTemplate);

				ButtonHeldOrWheelTurning(this,evArgs);
			}
		}

	

		/// <summary>
		/// Handles some nav buttons, for inherited classes.  This has been overriden to include up and down function keys
		/// </summary>
		protected override bool IsInputKey(Keys key)
		{
			// Reporting Up and Down as input keys stops WinForms from using them to move focus, so
			// they reach NavUpDown_KeyDown.
			switch(key)
			{
				case Keys.Down:
				case Keys.Up:
					return true;

				default:
					return base.IsInputKey(key);
			}
		}

		/// <summary>
		/// Response to function key presses, for navigation using function keys.
		/// </summary>
		private void NavUpDown_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Arrow keys call DoUp and DoDown directly, so, unlike focus requests, they ignore
			// _reverse and never accelerate.
			switch(e.KeyCode)
			{
				case Keys.Up:
					DoUp();
                    break;

				case Keys.Down:
	                DoDown();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Both a state change and each hold repeat call DoUp, so every event from the button is
		/// one step.
		/// </summary>
		private void btnUp_StateChanged(object sender, MultiChangedEventArgs e)
		{
           DoUp();
		}

		private void btnUp_Held(object sender, MultiChangedEventArgs e)
		{
			DoUp();
		}

		private void btnDown_StateChanged(object sender, MultiChangedEventArgs e)
		{
			DoDown();
		}

		private void btnDown_Held(object sender, MultiChangedEventArgs e)
		{
			DoDown();
		}

		private void btnOK_StateChanged(object sender, MultiChangedEventArgs e)
		{
			this.DoOk();
		}

		private void btnCancel_StateChanged(object sender, MultiChangedEventArgs e)
		{
			this.DoCancel();
		}

		private void btnReturn_StateChanged(object sender, MultiChangedEventArgs e)
		{
			this.DoReturn();
		}

		/// <summary>
		/// Signed step size for HandleScroll: its sign is the direction and its magnitude doubles
		/// on quick repeats, capped at 10. _LastMove records when HandleScroll last sent a step.
		/// </summary>
		private double _Step;
		private DateTime _LastMove;

		private void HandleScroll(int direction)
		{
			// A pause of more than 750 ms since the last step, or a change of sign, restarts at
			// one step in the new direction.
			if ((DateTime.Now > _LastMove.AddMilliseconds(750)) || 
				(Math.Sign(_Step) != direction))
			{
				// Start at single-step
				_Step = direction;
			}
			// A negative step is reported as UP and a positive one as DOWN, with its magnitude
			// after the bar.
			int step = (int)Math.Floor(_Step);
            ChangeValue((step < 0 ? "UP|" : "DOWN|") + Math.Abs(step));

			_LastMove = DateTime.Now;
			// Repeats within 750 ms in direction 1 send DOWN|1, DOWN|2, DOWN|4 and DOWN|8, then
			// DOWN|10 from then on, because 16 and every later 20 are cut back to 10.
			if (Math.Abs(_Step *= 2) >= 10)
			{
				_Step = 10 * Math.Sign(_Step);
			}
		}

		private void DoOk()
		{
			if (OKClicked != null)
			{
				OKClicked(this, null);
			}
		}

		private void DoCancel()
		{
			if (CancelClicked != null)
			{
				CancelClicked(this, null);
			}
		}

		private void DoReturn()
		{
			if (ReturnClicked != null)
			{
				ReturnClicked(this, null);
			}
			
		}
		#region IFocusable Members

		public Size FocusSize
		{
			get { return this.ClientSize; }
		}

		public Point FocusCenter
		{
			get
			{
				// Location is in the parent's client coordinates, so the centre is offset by half
				// the size and then converted through the parent. A 112 by 523 control at (10, 20)
				// gives (66, 281) before conversion. Without a parent the result is Point.Empty.
				Point pt = this.Location;
				pt.Offset(this.Width >> 1, this.Height >> 1);
				if (this.Parent != null)
				{
					return this.Parent.PointToScreen(pt);
				}
				return Point.Empty;
			}
		}

		public bool CanGetFocus
		{
			// Focus depends on visibility alone.
			get { return Visible; }
		}

		private bool _highlight;

		/// <summary>
		/// Any request other than Up or Down is ignored but still reported as handled by returning
		/// true.
		/// </summary>
		public bool HandleFocusRequest(FocusRequest req)
		{
			// Focus Up and Down requests go through the accelerating path rather than DoUp or
			// DoDown, in the opposite direction on a reversed scale. The highlight is moved to
			// match the request.
			if ( req == FocusRequest.Up )
			{
				// With _reverse at 1 this sends UP steps; on a reversed mobile setup it sends DOWN
				// steps.
				HandleScroll(-1 * _reverse);
                btnDown.SetHighlightOff();
                btnUp.SetHighlightOn();
			}
			else if ( req == FocusRequest.Down )
			{
				HandleScroll(_reverse);
                btnUp.SetHighlightOff();
                btnDown.SetHighlightOn();
			}

			return true;
		}

		public bool ShowFocus
		{
			get
			{
				return _highlight;
			}
			set
			{
				_highlight = value;
			}
		}

		/// <summary>
		/// The tick and cross keys map to OK and Cancel whichever buttons are visible, so in the
		/// Return layout the cross key raises CancelClicked and not ReturnClicked.
		/// </summary>
		public bool HandleTickKey()
		{
			DoOk();
			return true;
		}

		public bool HandleCrossKey()
		{
			DoCancel();
			return true;
		}

		public void ReceiveFocusFrom(IFocusable previous)
		{
		}

		/// <summary>
		/// Explicit interface member that returns the control's own Parent.
		/// </summary>
		Control IFocusable.Parent
		{
			get
			{
				return this.Parent;
			}
		}
		#endregion
	}

}
