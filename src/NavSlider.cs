/*
 * Provides a vertical slider control: a title and value label, a tick scale, and a draggable thumb
 * panel, plus OK and Cancel buttons that can be hidden. Values are stored as integers scaled by
 * _multiplier (10 to the power of NumDecimalPlaces) and divided back for display and events.
 * Layout runs once in the dialog constructor or in OnResize for the embedded form. Both place the
 * scale line from the thumb height, build ticks and labels in CreateScaleGraphics, and position
 * the thumb in ResetControls. Dragging, clicks, keys, the wheel and focus requests change the
 * value and raise the slide events; OK and Cancel raise the closing events.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Implements the focus interfaces so a focus handler can step the value with Up and Down
	/// requests, and confirm or cancel with the tick and cross keys.
	/// </summary>
	public class NavSlider : System.Windows.Forms.UserControl, IFocusableOpaque, IFocusLinked
	{
		/// <summary>
		/// Outline that follows the mouse while dragging; it is 2 px smaller than the thumb and
		/// sits 1 px inside it.
		/// </summary>
		private System.Drawing.Rectangle _slideFrame = Rectangle.Empty;
		/// <summary>
		/// Range and step defaults are in stored integer units and are rescaled by
		/// RecalculateIntegerValues when NumDecimalPlaces changes.
		/// </summary>
		private int _maximum = 100;
		private int _largeChange = 10;
		private int _smallChange = 1;
		private int _smallTickFrequency = 10;
		/// <summary>
		/// Tick length as a share of thumb width: with the 64 px designer thumb, 64 × 0.1 gives 6
		/// px ticks.
		/// </summary>
		private float _smallTickWidthProportion = 0.1f;
		private Point _scaleLineStart = Point.Empty;
		private Point _scaleLineEnd = Point.Empty;
		private string _labelFormat = string.Empty;
		private Rectangle _sliderAreaRect = Rectangle.Empty;
        /// <summary>
        /// Format for the value label, widened by NumDecimalPlaces, for example to "0.00" for two
        /// places.
        /// </summary>
        private string _format = "0";
        /// <summary>
        /// Factor between public float values and stored integers: with 2 decimal places it is 100,
        /// so 1.25 is stored as 125.
        /// </summary>
        private float _multiplier = 1.0F;

        #region Control declarations

        private Label lblValue;
		private Panel pnlThumb;
		private System.ComponentModel.Container components;

        private bool   _sliding = false;
		/// <summary>
		/// Distance between the pointer and the thumb top at mouse down, used to keep the grab
		/// point fixed while dragging.
		/// </summary>
		private int _clickOffset = 0;
		private bool _cancelSlide = false;
		private int _minimum = 0;
		private int _value = 0;
		/// <summary>
		/// Half the thumb height; the scale is inset by this much at each end so the thumb's centre
		/// line can reach both the minimum and the maximum.
		/// </summary>
		private int _scaleOffset = 0;
		private int _scaleHeight = 0;
		private Pen _scalePen;
		private Pen _valueIndicatorPen;
		private PointF[] _scaleTickLabelPositions = null;
		private string[] _scaleTickLabelText = null;
		/// <summary>
		/// One path holding every tick segment, so each paint draws all ticks in a single call.
		/// </summary>
		private GraphicsPath _scaleTickLines = null;
		private int _numSmallTicks = 0;
		private Font _scaleFont = null;
		private int _tickWidth = 0;
		private int _numDecimalPlaces = 0;
		private string _smallTickSuffix = string.Empty;
		private System.Windows.Forms.Label lblTitle;
		private MultiButton btnOK;
		private MultiButton btnCancel;

		#endregion

		/// <summary>
		/// Dialog form: the slider area runs from below the value label down to just above the OK
		/// button, and the layout is computed once here.
		/// </summary>
		public NavSlider(
			float initialValue,
			float minimumValue,
			float maximumValue,
			int numDecimalPlaces,
			float largeChange,
			float smallChange,
			float smallTickFrequency,
			string smallTickSuffix,
			Torrimex.Navsuite.UI.Theme currentTheme,
			bool reverse)
		{
			InitializeComponent();
			_reverse = reverse;
			
			this.ResizeRedraw = true;

			this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.CurrentTheme = currentTheme;

			lblTitle.Location = new Point(0, 0);
			lblValue.Location = new Point(0, lblTitle.Bottom);

			btnOK.IsDirectOK = true;
			btnOK.Text = LT.Get("Ok");
			
			btnCancel.IsReturn = true;
			btnCancel.Text = LT.Get("Cancel");
			
			// Height ends 1 px above the OK button, whose location RefreshTheme has just taken
			// from the theme.
			_sliderAreaRect = new Rectangle(0, lblValue.Height + lblTitle.Height, this.Width, btnOK.Top - lblValue.Bottom - 1);

            // NumDecimalPlaces must be set before Value, Minimum etc.
            NumDecimalPlaces = numDecimalPlaces;
			Value = initialValue;
			Minimum = minimumValue;
			Maximum = maximumValue;
			SmallTickFrequency = smallTickFrequency;
			LargeChange = largeChange;
			SmallChange = smallChange;
			SmallTickSuffix = smallTickSuffix;

			// Fixed-point format such as "f2", used for tick labels and for measuring the widest
			// label.
			_labelFormat = "f" + _numDecimalPlaces.ToString();

            _scaleFont = new Font("Arial", 8);
			_slideFrame.Size = new Size(pnlThumb.Width - 2, pnlThumb.Height - 2);

			_scaleOffset = pnlThumb.Height / 2;
			// Example: a 400 px slider area with a 56 px thumb gives an offset of 28 and a usable
			// scale of 400 − 56 = 344 px.
			_scaleHeight = _sliderAreaRect.Height - (_scaleOffset * 2);
			ResetControls();

			_tickWidth = (int)(pnlThumb.Width * _smallTickWidthProportion);
			_scalePen = new Pen(Color.White);
			_valueIndicatorPen = new Pen(Color.Yellow);
			using (Graphics grfx = this.CreateGraphics())
			{
				// The scale line sits just right of the wider of the min and max labels plus a
				// tick, with a 4 px gap.
				int scaleX = GetScaleX(grfx) + 4;
				_scaleLineStart = new Point(scaleX, _scaleOffset + _sliderAreaRect.Y);
				_scaleLineEnd = new Point(scaleX, _scaleLineStart.Y + (_sliderAreaRect.Height - (_scaleOffset * 2)));

                CreateScaleGraphics(grfx);
			}

			// Seeds the acceleration state read by HandleScroll.
			_LastMove = DateTime.Now;
			_Step = 1;
			
			MouseWheel += new MouseEventHandler(NavSlider_MouseWheel);
			_MouseWheelTimer = new System.Windows.Forms.Timer();
			// HandleScroll counts events between ticks of this 500 ms timer to tell a continuing
			// scroll from one that has stopped.
			_MouseWheelTimer.Interval = 500;
			_MouseWheelTimer.Tick += new EventHandler(_MouseWheelTimer_Tick);
		}

		/// <summary>
		/// This form is for embedding the slider in a form. OK and Cancel are hidden, and the
		/// layout is done by OnResize (_resize = true), which is run again once the range and
		/// value are set, so the scale and thumb are built from them.
		/// </summary>
		public NavSlider(
			float initialValue,
			float minimumValue,
			float maximumValue,
			int numDecimalPlaces,
			float largeChange,
			float smallChange,
			float smallTickFrequency,
			string smallTickSuffix,
			Torrimex.Navsuite.UI.Theme currentTheme,
			bool isOnForm,
			bool reverse)
		{
			_reverse = reverse;
			// Makes OnResize do the layout; InitializeComponent and theme sizing resize the
			// control, so OnResize may run before the range is set.
			_resize = true;
			// The pens come first too: hiding the buttons below may paint the slider at once.
			_scalePen = new Pen(Color.White);
			_valueIndicatorPen = new Pen(Color.Yellow);
            
			InitializeComponent();
			btnOK.Visible = false;
			btnCancel.Visible = false;

			this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.CurrentTheme = currentTheme;
			
			// NumDecimalPlaces must be set before Value, Minimum etc.
            NumDecimalPlaces = numDecimalPlaces;
			Value = initialValue;
			Minimum = minimumValue;
			Maximum = maximumValue;
			SmallTickFrequency = smallTickFrequency;
			LargeChange = largeChange;
			SmallChange = smallChange;
			SmallTickSuffix = smallTickSuffix;

			_labelFormat = "f" + _numDecimalPlaces.ToString();
			OnResize(EventArgs.Empty);

			
			MouseWheel += new MouseEventHandler(NavSlider_MouseWheel);
			_MouseWheelTimer = new System.Windows.Forms.Timer();
			_MouseWheelTimer.Interval = 500;
			_MouseWheelTimer.Tick += new EventHandler(_MouseWheelTimer_Tick);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			if (_resize)
			{
				// Title and value labels each take 10% of the height and the slider area the
				// remaining 80%: at 500 px that is 50, 50 and 400 px, with the area starting at Y
				// = 100.
				lblTitle.Size = new Size(this.Width, (int)(this.Height * 0.1));
				lblTitle.Location = new Point(0, 0);
				lblValue.Size = new Size(this.Width, (int)(this.Height * 0.1));
				lblValue.Location = new Point(0, lblTitle.Bottom);
				_sliderAreaRect = new Rectangle(0, lblValue.Height + lblTitle.Height, this.Width, (int)(this.Height * 0.8));
                
                // A new scale font is created on every resize.
                _scaleFont = new Font("Arial", 8);
				_slideFrame.Size = new Size(pnlThumb.Width - 2, pnlThumb.Height - 2);

				_scaleOffset = pnlThumb.Height / 2;
				_scaleHeight = _sliderAreaRect.Height - (_scaleOffset * 2);
				ResetControls();
			
				_tickWidth = (int)(pnlThumb.Width * _smallTickWidthProportion);

				using (Graphics grfx = this.CreateGraphics())
				{
					// Same scale-line placement as the dialog constructor, recomputed for the new
					// size before the tick path is rebuilt.
					int scaleX = GetScaleX(grfx) + 4;
					_scaleLineStart = new Point(scaleX, _scaleOffset + _sliderAreaRect.Y);
					_scaleLineEnd = new Point(scaleX, _scaleLineStart.Y + (_sliderAreaRect.Height - (_scaleOffset * 2)));

                    CreateScaleGraphics(grfx);
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code

		/// <summary>
		/// Besides laying out the controls, this wires the drag handlers to the thumb panel, the
		/// click, paint and key handlers to the slider itself, and the buttons' StateChanged to
		/// DoOk and DoCancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblValue = new Label();
			this.pnlThumb = new Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnOK = new MultiButton();
			this.btnCancel = new MultiButton();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			this.lblValue.BackColor = System.Drawing.Color.Black;
			this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblValue.ForeColor = System.Drawing.Color.White;
			this.lblValue.Location = new System.Drawing.Point(0, 32);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(112, 32);
			this.lblValue.TabIndex = 1;
			this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pnlThumb
			// 
			this.pnlThumb.BackColor = System.Drawing.Color.DimGray;
			this.pnlThumb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pnlThumb.Location = new System.Drawing.Point(40, 232);
			this.pnlThumb.Name = "pnlThumb";
			this.pnlThumb.Size = new System.Drawing.Size(64, 56);
			this.pnlThumb.TabIndex = 0;
			this.pnlThumb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlThumb_MouseUp);
			this.pnlThumb.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlThumb_Paint);
			this.pnlThumb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlThumb_MouseMove);
			this.pnlThumb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlThumb_MouseDown);
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.Black;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(112, 32);
			this.lblTitle.TabIndex = 7;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
			this.btnOK.Location = new System.Drawing.Point(24, 408);
			this.btnOK.Text = LT.Get("Action|Button");
			this.btnOK.MouseDownBackgroundImage = null;
			this.btnOK.MouseHoverBackgroundImage = null;
			this.btnOK.MySize = ButtonSize.Sizeable;
			this.btnOK.Name = "btnOK";
			this.btnOK.NormalBackgroundImage = null;
			this.btnOK.PopupTitle = "";
			this.btnOK.Selected = false;
			this.btnOK.Size = new System.Drawing.Size(80, 30);
			this.btnOK.SliderLargeChange = 0F;
			this.btnOK.SliderMaximum = 0F;
			this.btnOK.SliderMinimum = 0F;
			this.btnOK.SliderNumDecimalPlaces = 0;
			this.btnOK.SliderSmallChange = 0F;
			this.btnOK.SliderSmallTickFrequency = 0F;
			this.btnOK.SliderSmallTickSuffix = "";
			this.btnOK.State = ButtonState.Enabled;
			this.btnOK.TabIndex = 8;
			this.btnOK.Type = ButtonType.Button;
			this.btnOK.UpDownButtonTextDown = "";
			this.btnOK.UpDownButtonTextUp = "";
			this.btnOK.UpDownValue = "";
			this.btnOK.UseBackgroundImageOnly = true;
			this.btnOK.StateChanged += new MultiChangedEventHandler(this.btnOK_StateChanged);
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
			this.btnCancel.Location = new System.Drawing.Point(40, 472);
			this.btnCancel.Text = LT.Get("Action|Button");
			this.btnCancel.MouseDownBackgroundImage = null;
			this.btnCancel.MouseHoverBackgroundImage = null;
			this.btnCancel.MySize = ButtonSize.Sizeable;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NormalBackgroundImage = null;
			this.btnCancel.PopupTitle = "";
			this.btnCancel.Selected = false;
			this.btnCancel.Size = new System.Drawing.Size(180, 30);
			this.btnCancel.SliderLargeChange = 0F;
			this.btnCancel.SliderMaximum = 0F;
			this.btnCancel.SliderMinimum = 0F;
			this.btnCancel.SliderNumDecimalPlaces = 0;
			this.btnCancel.SliderSmallChange = 0F;
			this.btnCancel.SliderSmallTickFrequency = 0F;
			this.btnCancel.SliderSmallTickSuffix = "";
			this.btnCancel.SliderValue = 0F;
			this.btnCancel.State = ButtonState.Enabled;
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Type = ButtonType.Button;
			this.btnCancel.UpDownButtonTextDown = "";
			this.btnCancel.UpDownButtonTextUp = "";
			this.btnCancel.UpDownValue = "";
			this.btnCancel.UseBackgroundImageOnly = true;
			this.btnCancel.StateChanged += new MultiChangedEventHandler(this.btnCancel_StateChanged);
			// 
			// NavSlider
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.pnlThumb);
			this.Name = "NavSlider";
			this.Size = new System.Drawing.Size(112, 523);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.NavSlider_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.NavSlider_Paint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NavSlider_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		private void pnlThumb_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_sliding = true;
			// e.Y is in panel coordinates and Top in slider coordinates; the panel stays put
			// during the drag, so e.Y − _clickOffset equals Top plus the distance dragged.
			// Example: press at panel Y 20 with Top 200 and move to panel Y 50, and the frame goes
			// to 230.
			_clickOffset = e.Y - pnlThumb.Top;
			_cancelSlide = false;
		}

		private void pnlThumb_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!_cancelSlide)
			{
				// The thumb panel jumps to where the frame was dropped; it is not snapped to the
				// value's exact scale position. With no drag, _slideFrame.Y is still Top + 1 from
				// ResetControls, so the thumb stays put.
				pnlThumb.Top = _slideFrame.Y - 1;
			}
			_cancelSlide = false;
			_sliding = false;
			this.Invalidate(_sliderAreaRect);

			if (ValueChangedSlideMouseUp != null) 
			{
				// Reports the value in public units, stored integer divided by _multiplier.
				ValueChangedSlideMouseUp(this, new ValueChangedEventArgs(_value / _multiplier));
			}
		}

		private void pnlThumb_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (_sliding)
			{
				_slideFrame.Y = e.Y - _clickOffset;
				if (_slideFrame.Y < _sliderAreaRect.Y)
				{
					// Clamps the frame to 1 px inside the slider area at the top and, below, at
					// the bottom.
					_slideFrame.Y = _sliderAreaRect.Y + 1;
				}
				if (_slideFrame.Y + _slideFrame.Height > _sliderAreaRect.Y + _sliderAreaRect.Height)
				{
					_slideFrame.Y = _sliderAreaRect.Y + _sliderAreaRect.Height - _slideFrame.Height - 1;
				}
				int slideFrameMidY = _slideFrame.Y + _slideFrame.Height / 2;
				// Proportion is 0 at the bottom of the scale and 1 at the top, measured from the
				// frame's centre. Example: scale 344 px, range 100, centre 172 px above the bottom
				// end gives 0.5, so the value is minimum + 50.
				float proportion = ((float)_scaleLineEnd.Y - (float)slideFrameMidY) / (float)_scaleHeight;
				// The cast truncates, so the value moves in whole stored units.
				_value = _minimum + (int)(proportion * Range());
				if(_reverse)
				{
					// On a reversed scale the minimum is at the top. This mirroring matches
					// ResetControls, which uses _value - _minimum as the offset from the top when
					// reversed.
					_value = _maximum + _minimum - _value; 
				}
				float actualValue = _value / _multiplier;
                lblValue.Text = Math.Round(actualValue, _numDecimalPlaces).ToString(_format, LT.NumberFmt);
				
				this.Invalidate(_sliderAreaRect);
				if (ValueChangedSlide != null) 
				{
					ValueChangedSlide(this, new ValueChangedEventArgs(_value / _multiplier));
				}
			}
		}

		private void DrawTicks(Graphics grfx)
		{
			// The tick path and label arrays come from CreateScaleGraphics, so it must have run
			// before the first paint.
			grfx.DrawPath(_scalePen, _scaleTickLines);

			for (int tickIndex = 0; tickIndex < _scaleTickLabelPositions.Length; tickIndex++)
			{
				grfx.DrawString(_scaleTickLabelText[tickIndex], _scaleFont, Brushes.White, _scaleTickLabelPositions[tickIndex].X, _scaleTickLabelPositions[tickIndex].Y);
			}
		}

		private void CreateScaleGraphics(Graphics grfx)
		{
			// Integer division: range 100 with frequency 10 gives 10 intervals, hence 11 ticks and
			// labels.
			_numSmallTicks = Range() / _smallTickFrequency;
			_scaleTickLabelPositions = new PointF[_numSmallTicks + 1];
			_scaleTickLabelText = new string[_numSmallTicks + 1];
			// Example: 344 px over 10 intervals puts ticks 34.4 px apart, and each Y is truncated
			// to a whole pixel.
			float tickFrequencyPixels = (float)_scaleHeight / (float)_numSmallTicks;
			_scaleTickLines = new System.Drawing.Drawing2D.GraphicsPath();
			
			float tickValue = 0;
			int tickY = 0;
			PointF scaleTickStart = PointF.Empty;
			PointF scaleTickEnd = PointF.Empty;
			for (int tickIndex = 0; tickIndex < _scaleTickLabelPositions.Length; tickIndex++)
			{
				tickY = _scaleOffset + _sliderAreaRect.Y + (int)(tickIndex * tickFrequencyPixels);
				scaleTickStart = new PointF(_scaleLineStart.X - _tickWidth, tickY);
				scaleTickEnd = new PointF(_scaleLineStart.X, tickY);
				_scaleTickLines.AddLine(scaleTickStart, scaleTickEnd);
				// Closing each figure keeps the separate tick segments from being joined into one
				// polyline.
				_scaleTickLines.CloseFigure();
				if(_reverse)
				{
					// Labels are numbered from the top of the scale: from the minimum when
					// reversed, otherwise from the maximum. With decimal places the fraction is
					// kept, so a tick at 2.5 reads 2.5.
					tickValue = (_minimum + (tickIndex * _smallTickFrequency)) / _multiplier;
				}
				else
				{
					tickValue = (_maximum - (tickIndex * _smallTickFrequency)) / _multiplier;
				}
				
				// With no decimal places the label uses the default float ToString and not
				// LT.NumberFmt.
				if (_numDecimalPlaces == 0)
				{
					_scaleTickLabelText[tickIndex] = tickValue.ToString() + _smallTickSuffix;
				}
				else
				{
					_scaleTickLabelText[tickIndex] = tickValue.ToString(_labelFormat, LT.NumberFmt) + _smallTickSuffix;
				}
				// Labels are right-aligned to the left end of the tick and vertically centred on
				// it.
				_scaleTickLabelPositions[tickIndex] = GetScaleValuePosition(grfx, scaleTickStart, _scaleTickLabelText[tickIndex]);
			}
		}

		private void ChangeValue(int change)
		{
			// Flipping the sign on a reversed scale means a positive change always moves the thumb
			// up, toward the top of the scale, whichever end that is.
			if(_reverse)
				_value += -1 * change;
			else
				_value += change;

			// Clamps to the range: maximum 100, value 95 and change +10 give 105, stored as 100.
			if (_value < _minimum)
			{
				_value = _minimum;
			}

			if (_value > _maximum)
			{
				_value = _maximum;
			}

			ResetControls();
		}

		private void ResetControls()
		{
			float actualValue = _value / _multiplier;
            // Math.Round trims float noise before formatting to the set number of decimals.
            lblValue.Text = Math.Round(actualValue, _numDecimalPlaces).ToString(_format, LT.NumberFmt);

			int scaleValue = 0;
			if(_reverse)
			{
				scaleValue = _value - _minimum;
			}
			else
			{
				scaleValue = _maximum - _value;
			}

			// Subtracting half the thumb height centres the thumb on the value. Example: area Y
			// 100, offset 28, scale 344, range 100, value 25 not reversed gives scaleValue 75,
			// 0.75 × 344 = 258, so Top = 100 + 28 + 258 − 28 = 358.
			int thumbPos = _scaleOffset + _sliderAreaRect.Y + (int)(((float)(scaleValue) / Range()) * _scaleHeight) - (pnlThumb.Height / 2) ;
			pnlThumb.Location = new Point(pnlThumb.Location.X, thumbPos);
			// Keeps the drag frame 1 px inside the thumb, so the next drag and mouse up start from
			// the thumb's real position.
			_slideFrame.Location = new Point(pnlThumb.Location.X + 1, pnlThumb.Location.Y + 1);
			this.Invalidate(_sliderAreaRect);
		}

		private int Range()
		{
			return _maximum - _minimum;
		}

		private void pnlThumb_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Yellow line across the middle of the thumb marks the exact value point against the
			// scale.
			e.Graphics.DrawLine(_valueIndicatorPen, new Point(0, pnlThumb.Height / 2), new Point(pnlThumb.Width, pnlThumb.Height / 2));
		}

		public Torrimex.Navsuite.UI.Theme CurrentTheme 
		{
			get { return _currentTheme; }
			set 
			{
				_currentTheme = value;
				// A null theme is stored, but the images, sizes and button styling are left as
				// they were.
				if (value != null)
				{
					RefreshTheme();
				}
			}
		}

		public  bool UseThemeSize
		{
			get { return _useThemeSize; }
			set { _useThemeSize = value; }
		}

		private void RefreshTheme()
		{
            this.BackgroundImage = _currentTheme.GetImage("RightMenuBkg");

            if (_useThemeSize)
            {
                // Setting Size raises OnResize, which in the embedded form redoes the whole
                // layout.
                this.Size = _currentTheme.GetSize(ThemeSize.RightMenuSliderSizeable);
            }

			lblTitle.Size = _currentTheme.GetSize(Torrimex.Navsuite.UI.ThemeSize.RightMenuSliderLabelSizeable);
			lblValue.Size = _currentTheme.GetSize(Torrimex.Navsuite.UI.ThemeSize.RightMenuSliderLabelSizeable);

            btnOK.Size = _currentTheme.GetSize(ThemeSize.RightMenuButtonDefault);
            btnOK.Location = _currentTheme.GetLocation(ThemeLocation.RightMenuButtonDefault);
            btnOK.NormalBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
            btnOK.MouseDownBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
            btnOK.MouseHoverBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultSelected");
            btnOK.ButtonTextEnabledColor = _currentTheme.GetColor("BtnTextColorDefaultActive");
            btnOK.ButtonTextDisabledColor = _currentTheme.GetColor("BtnTextColorDefaultInactive");
            btnOK.ButtonTextOverrideFont = _currentTheme.GetFont("BtnTextFontMainDefault");

            btnCancel.Size = _currentTheme.GetSize(ThemeSize.RightMenuButtonDefault);
            btnCancel.Location = _currentTheme.GetLocation(ThemeLocation.RightMenuButtonReturn);
            btnCancel.NormalBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
            btnCancel.MouseDownBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
            btnCancel.MouseHoverBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultSelected");
            btnCancel.ButtonTextEnabledColor = _currentTheme.GetColor("BtnTextColorDefaultActive");
            btnCancel.ButtonTextDisabledColor = _currentTheme.GetColor("BtnTextColorDefaultInactive");
            btnCancel.ButtonTextOverrideFont = _currentTheme.GetFont("BtnTextFontMainDefault");
        }

		private void NavSlider_MouseWheel(object sender, MouseEventArgs e)
		{
			// Delta is 120 per wheel notch, and multiplying first keeps partial deltas: large
			// change 10 and Delta −60 give −5.
			ChangeValue(_largeChange * e.Delta / 120);
			if (this.ValueChangedSlide != null)
			{
				this.ValueChangedSlide(this, new ValueChangedEventArgs(_value / _multiplier));
			}
		}

		private int GetScaleX(Graphics grfx)
		{
			// Only the max and min labels are measured, as the widest label is expected at one of
			// the two ends.
			SizeF lblMaxSize = grfx.MeasureString((_maximum / _multiplier).ToString(_labelFormat) + SmallTickSuffix, _scaleFont);
			SizeF lblMinSize = grfx.MeasureString((_minimum / _multiplier).ToString(_labelFormat) + SmallTickSuffix, _scaleFont);
			if (lblMaxSize.Width > lblMinSize.Width)
			{
				return (int)lblMaxSize.Width + _tickWidth;
			}
			else
			{
				return (int)lblMinSize.Width + _tickWidth;
			}
		}

		private PointF GetScaleValuePosition(Graphics grfx, PointF tickMarkEndPoint, string scaleValue)
		{
			SizeF labelSize = grfx.MeasureString(scaleValue, _scaleFont);
			return new System.Drawing.PointF(tickMarkEndPoint.X - labelSize.Width, tickMarkEndPoint.Y - (labelSize.Height / 2));
		}

		protected override bool IsInputKey(Keys key)
		{
			// Marking Up and Down as input keys makes them reach NavSlider_KeyDown instead of
			// moving focus.
			switch (key)
			{
				case Keys.Up:
				case Keys.Down:
					return true;
				default:
					return base.IsInputKey(key);
			}
		}

		private void NavSlider_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
				{
					ChangeValue(_largeChange);
					
					// Each key press reports at once through the release event, as there is no
					// drag to finish.
					if (ValueChangedSlideMouseUp != null)
						ValueChangedSlideMouseUp(this, new ValueChangedEventArgs((_value / _multiplier)));

					break;
				}
				case Keys.Down:
				{
					ChangeValue(-_largeChange);
					
					if (ValueChangedSlideMouseUp != null)
						ValueChangedSlideMouseUp(this, new ValueChangedEventArgs((_value / _multiplier)));

					break;
				}
			}
		}

		private void NavSlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A click on the slider itself, above or below the thumb, pages the value by one large
			// change; a click level with the thumb changes nothing but still raises the event.
			if (e.Y < pnlThumb.Location.Y)
			{
				ChangeValue(_largeChange);
			}
			else if (e.Y > pnlThumb.Location.Y + pnlThumb.Height)
			{
				ChangeValue(-_largeChange);
			}
			if (this.ValueChangedSlide != null)
			{
				this.ValueChangedSlide(this, new ValueChangedEventArgs(_value / _multiplier));
			}
		}

		private void NavSlider_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics grfx = e.Graphics;
			grfx.DrawLine(_scalePen, _scaleLineStart, _scaleLineEnd);
			DrawTicks(grfx);

			if (_sliding)
			{
				// While dragging, the frame outline and its own yellow centre line show the drop
				// position; the thumb panel has not moved yet.
				grfx.DrawRectangle(Pens.White, _slideFrame);
				int midSlideY = _slideFrame.Top + _slideFrame.Height / 2;
				grfx.DrawLine(_valueIndicatorPen, new Point(_slideFrame.Left + _slideFrame.Width, midSlideY), new Point(_slideFrame.Left - _slideFrame.Width, midSlideY));
			}

			int midThumbY = pnlThumb.Top + pnlThumb.Height / 2;
			// The value line starts at the thumb's right edge and reaches one thumb width to its
			// left, across the scale line.
			grfx.DrawLine(_valueIndicatorPen, new Point(pnlThumb.Left + pnlThumb.Width - 1, midThumbY), new Point(pnlThumb.Left - pnlThumb.Width, midThumbY));
		}

        private void RecalculateIntegerValues(float oldMultiplier)
        {
            // Converts stored integers from the old multiplier to the new one, truncating: 5 at
            // multiplier 1 becomes 500 at 100, while 25 at 10 becomes 2 at 1.
            _value = (int)(_value / oldMultiplier * _multiplier);
            _maximum = (int)(_maximum / oldMultiplier * _multiplier);
            _minimum = (int)(_minimum / oldMultiplier * _multiplier);
            _largeChange = (int)(_largeChange / oldMultiplier * _multiplier);
            _smallChange = (int)(_smallChange / oldMultiplier * _multiplier);
            _smallTickFrequency = (int)(_smallTickFrequency / oldMultiplier * _multiplier);
        }

		public float Value
		{
			get { return _value / _multiplier; }
			set 
			{ 
				// Convert.ToInt32 rounds to the nearest integer, ties to even, whereas the range
				// and step setters truncate: 0.25 with one decimal gives 2.5, stored as 2.
				_value = Convert.ToInt32(value * _multiplier); 
				ResetControls();
			}
		}

		public float Maximum
		{
			get { return _maximum / _multiplier; }
			set 
			{ 
				// Only the stored limit changes; the thumb and tick scale are not rebuilt here,
				// which the constructors and OnResize do later.
				_maximum = (int) (value * _multiplier);
			}
		}

		public float Minimum
		{
			get { return _minimum / _multiplier; }
			set 
			{ 
				_minimum = (int) (value * _multiplier);
			}
		}

		public float LargeChange
		{
			get { return _largeChange / _multiplier; }
			set { _largeChange = (int) (value * _multiplier); }
		}

		public float SmallChange
		{
			get { return _smallChange / _multiplier; }
			set 
			{ 
				_smallChange = Convert.ToInt32(value * _multiplier);
			}
		}

		public float SmallTickFrequency
		{
			get { return _smallTickFrequency / _multiplier; }
			set 
			{ 
				_smallTickFrequency = (int) (value * _multiplier);
			}
		}

		public string SmallTickSuffix
		{
			get { return _smallTickSuffix; }
			set { _smallTickSuffix = value; }
		}

		public int NumDecimalPlaces
		{
			get { return _numDecimalPlaces; }
			set 
            {
                // The old multiplier is kept so the stored values can be rescaled after the new
                // one is set.
                float oldMultiplier = _multiplier;
				_numDecimalPlaces = value;
                if (_numDecimalPlaces > 0)
                {
                    _format = "0." + new string('0', _numDecimalPlaces);
                }
                _multiplier = (float)Math.Pow(10, _numDecimalPlaces);

                RecalculateIntegerValues(oldMultiplier);
            }
		}


		public string Title
		{
			get { return this.lblTitle.Text; }
			// Separators '|' become spaces and trailing blanks are trimmed, so "Speed|" shows as
			// "Speed".
			set { this.lblTitle.Text = value.Replace('|',' ').TrimEnd(); }
		}

        public int MaxAccelerationFactor
        {
            get { return maxAccelerationFactor; }
            set
            {
                // Values of zero or less are ignored and the previous factor is kept.
                if (value > 0)
                    maxAccelerationFactor = value;
            }
        }

        private DateTime lastEventTime = DateTime.MinValue;
        private TimeSpan eventDifference = TimeSpan.MinValue;
        private int maxAccelerationFactor = 10;

        public bool Reverse 
        {
            get
            {
                return _reverse;
            }
            set
            {
                // Only the flag changes; the scale labels and thumb position follow it the next
                // time they are rebuilt.
                _reverse = value;
            }
        }

        /// <summary>
        /// Close carries the confirmed value; Slide fires during drags, clicks and ongoing
        /// scrolling; SlideMouseUp fires when a change settles (release, arrow keys, end of
        /// scrolling); CancelClicked has no value.
        /// </summary>
        public event ValueChangedEventHandler ValueChangedCloseSlider;
        public event ValueChangedEventHandler ValueChangedSlide;
        public event ValueChangedEventHandler ValueChangedSlideMouseUp;
        public event EventHandler CancelClicked;

		private Torrimex.Navsuite.UI.Theme _currentTheme;
		private bool _useThemeSize = true;
		private bool _resize = false;
		/// <summary>
		/// Field initializers run before either constructor body, which then overwrites this with
		/// the reverse argument.
		/// </summary>
		private bool _reverse = false;


		private void _MouseWheelTimer_Tick(object sender, EventArgs e) 
		{
			// With no scroll steps during the last 500 ms the scroll is over, so the timer stops
			// and the settled value is reported once.
			if (_MouseWheelEvents == 0)
			{
				_MouseWheelTimer.Stop();
				if (ValueChangedSlideMouseUp != null) 
				{
					ValueChangedSlideMouseUp(this, new ValueChangedEventArgs(_value / _multiplier));
				}
			}
			else
			{
				if (ValueChangedSlide != null) 
				{
					ValueChangedSlide(this, new ValueChangedEventArgs(_value / _multiplier));
				}
			}
			// Resets the count so the next tick measures only the events since this one.
			_MouseWheelEvents = 0;
		}

		private void btnOK_StateChanged(object sender, MultiChangedEventArgs e)
		{
			// Any state change of the OK button is taken as a confirm.
			DoOk();
		}

		private void btnCancel_StateChanged(object sender, MultiChangedEventArgs e)
		{
            DoCancel();
		}

		private System.Windows.Forms.Timer _MouseWheelTimer;
		private int _MouseWheelEvents = 0;

		private void HandleScroll(int direction)
		{
			// The step restarts at ±1 after a 750 ms pause or a change of direction. A fresh
			// second constructor still starts at 1, as _LastMove is at its minimum default.
			if (DateTime.Now > _LastMove.AddMilliseconds(750) || Math.Sign(_Step) != direction)
				_Step = direction;
			int val = (int)Math.Floor(_Step);
			ChangeValue(val);
			_LastMove = DateTime.Now;
			if(_MouseWheelEvents == 0)
				_MouseWheelTimer.Start();

			_MouseWheelEvents++;

			// Doubles the step after each move, capped at the large change: with large change 10,
			// successive steps are 1, 2, 4, 8, 10, 10.
			if (Math.Abs(_Step = _Step * 2) >= _largeChange)
				_Step = _largeChange * Math.Sign(_Step);
		}

		private DateTime _LastMove;
		private double _Step;

		private void DoOk()
		{
			if (ValueChangedCloseSlider != null)
			{
				ValueChangedEventArgs e = new ValueChangedEventArgs(_value / _multiplier);
				ValueChangedCloseSlider(this, e);
			}
		}

		private void DoCancel()
		{
			if (CancelClicked != null)
			{
				// Handlers receive null instead of an EventArgs instance.
				CancelClicked(this, null);
			}
		}

		#region IFocusableOpaque Members

		public Size FocusSize
		{
			get { return pnlThumb.Size; }
		}

		public Point FocusCenter
		{
			get
			{
				Point loc = this.Location;
				// Offsets the slider's location by the thumb centre to get the centre in the
				// parent's coordinates, then converts to screen; with no parent it returns
				// Point.Empty.
				loc.Offset(pnlThumb.Location.X + pnlThumb.Width/2, pnlThumb.Location.Y + pnlThumb.Height/2);
				if (this.Parent != null)
					return this.Parent.PointToScreen(loc);
				else
					return Point.Empty;
			}
		}

		public bool CanGetFocus
		{
			get { return this.Visible; }
		}

		public bool HandleFocusRequest(FocusRequest req)
		{
			// Up and Down step through HandleScroll with acceleration; any other request returns
			// false, so the caller can handle it.
			if (req == FocusRequest.Up)
				HandleScroll(1);
			else if (req == FocusRequest.Down)
				HandleScroll(-1);
			else return false;
			return true;
		}

		public bool ShowFocus
		{
			get { return pnlThumb.BackColor == Color.CornflowerBlue; }
			// Focus state lives only in the thumb colour, and the getter reads it back from there.
			set { pnlThumb.BackColor = (value == true) ? Color.CornflowerBlue : Color.DimGray; }
		}

		public bool HandleTickKey()
		{
			DoOk();
			return true;
		}

		public bool HandleCrossKey()
		{
			if (CloseOnCrossKey)
			{
				DoCancel();
				return true;
			}
			// Returning false when CloseOnCrossKey is off leaves the cross key for the caller.
			return false;
		}

		public bool CloseOnCrossKey = true;

		public void ReceiveFocusFrom(IFocusable previous)
		{}

		private FocusLink _FocusLink = null;

		public FocusLink FocusLink
		{
			get { return _FocusLink; }
			set
			{
				_FocusLink = value;
			}
		}

		System.Windows.Forms.Control IFocusable.Parent
		{
			get { return this.Parent; }
		}

		#endregion
	}
}
