/*
 * A vertical scroller control: a position label at the top, an optional column of six step
 * buttons, a draggable thumb on a track, and a return button at the bottom. Its integer Value runs
 * from 1 to Maximum. The Value setter, the step buttons and HandleScroll all change it through
 * that setter, which moves the thumb, rewrites the "value/maximum" label and raises
 * ScrollerChanged. Dragging the thumb maps its top edge back to a Value through GetRecord and
 * raises ScrollerChanged only on mouse up. Setting CurrentTheme sizes the control and lays out the
 * return button and label first, because the buttons and the track are measured between them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Event handler delegate for the NavScroller OnScrollerChanged event.
	/// </summary>
	public delegate void ScrollerValueChangedDelegate(object sender, NavScrollerEventArgs e);

	/// <summary>
	/// Event handler delegate for the NavScroller OnScrollerClosed event.	
	/// The sender object is the Return button click occurs  
	/// </summary>
	public delegate void ScrollerValueChangedCloseDelegate(object sender, NavScrollerEventArgs e);

	/// <summary>
	/// Event handler delegate for the NavScroller control NavScrollerButtonClicked event.	
	/// The sender object is the Return button click occurs  
	/// </summary>
	public delegate void ButtonClickedDelegate(object sender, NavScrollerButtonEventArgs e);

	/// <summary> 
	/// Summary description for NavScroller.
	/// </summary>
	public class NavScroller : System.Windows.Forms.UserControl
	{
		#region Defines
		/// <summary>
		/// OnScrollerChanged event when raised will call all the functions that 
		/// have "hooked on" to the event.
		/// </summary>
		private ScrollerValueChangedDelegate _ScrollerChangedEvents;
		/// <summary>
		/// Raises the NavScroller OnScrollerChanged event. 
		/// </summary>		   
		public event ScrollerValueChangedDelegate ScrollerChanged
		{
			// Handlers are combined into the private delegate field, so OnScrollerChanged can
			// check it for null before invoking.
			add {_ScrollerChangedEvents += value;}
			remove {_ScrollerChangedEvents -= value;}
		}
		/// <summary>
		/// Invokes every attached handler with this control as sender; with no handlers attached
		/// the field is null and nothing happens.
		/// </summary>
		public virtual void OnScrollerChanged(NavScrollerEventArgs e)
		{
			if (_ScrollerChangedEvents != null)
			{
				_ScrollerChangedEvents(this, e);
			}
		}

		/// <summary>
		/// OnScrollerClosed event when raised will call all the functions that 
		/// have "hooked on" to the event.
		/// </summary>
		private ScrollerValueChangedCloseDelegate _ScrollerClosedEvents;
		/// <summary>
		/// Raises the NavScroller OnScrollerClosed event. 
		/// </summary>		   
		public event ScrollerValueChangedCloseDelegate ScrollerClosed
		{
			add {_ScrollerClosedEvents += value;}
			remove {_ScrollerClosedEvents -= value;}
		}
		/// <summary>
		/// Raised from btnReturn_StateChanged with the Value current at that moment.
		/// </summary>
		public virtual void OnScrollerClosed(NavScrollerEventArgs e)
		{
			if (_ScrollerClosedEvents != null)
			{
				_ScrollerClosedEvents(this, e);
			} // if
		}

		/// <summary>
		/// OnButtonClicked event when raised will call all the functions that 
		/// have "hooked on" to the event.
		/// </summary>
		private ButtonClickedDelegate _ButtonClickedEvents;
		/// <summary>
		/// Raises the NavScroller OnButtonClicked event. 
		/// </summary>		   
		public event ButtonClickedDelegate ButtonClicked
		{
			add {_ButtonClickedEvents += value;}
			remove {_ButtonClickedEvents -= value;}
		}
		/// <summary>
		/// Raised when clicked on the return button.		
		/// </summary>
		/// <param name="e"> Event Argument </param>
		public virtual void OnButtonClicked(NavScrollerButtonEventArgs e)
		{
			// Check if any functions are registered to the event. Any function
			// that may used to update the UI is registered here
			if (_ButtonClickedEvents != null)
			{
				_ButtonClickedEvents(this, e);
			} // if
		}
		#endregion

		private System.Windows.Forms.Label labelPosition;
		private MultiButton btnReturn;


		/// <summary>
		/// Copy of the thumb rectangle, retaken whenever the thumb geometry is rebuilt; its Y is
		/// refreshed when a drag starts.
		/// </summary>
		private Rectangle _slideFrame=Rectangle.Empty;
		/// <summary>
		/// Track the thumb travels in, from the label's bottom down to the return button's top. It
		/// sits in the right column when the buttons are shown and spans the full width when they
		/// are hidden.
		/// </summary>
		private Rectangle _sliderAreaRect=Rectangle.Empty;
		private SolidBrush _thumbBrush=new SolidBrush(Color.DimGray);
		private Rectangle _thumbRectangle=Rectangle.Empty;
		/// <summary>
		/// True only between a mouse down inside the thumb and the next mouse up; move and up
		/// events are ignored otherwise.
		/// </summary>
		bool _sliding=false;
		/// <summary>
		/// Distance from the thumb top to the grab point, so the thumb does not jump under the
		/// cursor. Example: a thumb at Y 234 clicked at Y 250 gives 16.
		/// </summary>
		int _clickOffset=0;
		int _thumbHeight=0;
		/// <summary>
		/// 2 splits the width into a button column and the track; 1 gives the whole width to the
		/// track. Every layout and paint routine divides the width by this value.
		/// </summary>
		int _thumbDivider = 2;

		/// <summary>
		/// Default maximum Acceleration factor. Should be 10. This is used to calculat the increment or decrement on
		/// each tick. Maximum increment/ decrement per tick will be Maximum acceleration.
		/// </summary>
		///  
		private DateTime lastEventTime = DateTime.MinValue;
		/// <summary>
		/// Gap between the previous two scroll events; MinValue means no gap has been measured yet
		/// since the last reset.
		/// </summary>
		private TimeSpan eventDifference = System.TimeSpan.MinValue;
		int _upAccelerationFactor = 1;
		int _downAccelerationFactor = 1;
		/// <summary>
		/// Starts true, so the first negative-direction call to HandleScroll takes the
		/// same-direction branch.
		/// </summary>
		bool _currentDirectionUp = true;
		int maxAccelerationFactor = 10;

		/// <summary>
		/// Gets or sets the Maximum Acceleration factor.
		/// </summary>
		public int MaxAccelerationFactor
		{
			get
			{
				return maxAccelerationFactor;
			}
			set
			{
				// Zero and negative values are ignored, which keeps the acceleration cap at 1 or
				// more.
				if (value > 0)
				{
					this.maxAccelerationFactor = value;
				} // if
			}
		}

		/// <summary>
		/// Stores whether to show buttons on this Scroller.
		/// </summary>
		private bool _ShowButtons;

		/// <summary>
		/// Gets and sets whether to show buttons on this scroller.
		/// </summary>
		public bool ShowButtons
		{
			get
			{
				return _ShowButtons;
			}
			set
			{
				if (value == true)
				{
					// Example: with the designer width of 112, a divider of 2 gives a 56-pixel
					// button column at the left and a 56-pixel track starting at X 56.
					_thumbDivider = 2;
					this.buttonDownLine.Visible = true;
					this.buttonDownPage.Visible = true;
					this.buttonEnd.Visible = true;
					this.buttonTop.Visible = true;
					this.buttonUpLine.Visible = true;
					this.buttonUpPage.Visible = true;
				}
				else
				{
					_thumbDivider = 1;
					this.buttonDownLine.Visible = false;
					this.buttonDownPage.Visible = false;
					this.buttonEnd.Visible = false;
					this.buttonTop.Visible = false;
					this.buttonUpLine.Visible = false;
					this.buttonUpPage.Visible = false;
				}

				int width = this.Width / _thumbDivider;
				int left = 0;

				if (_thumbDivider == 1)
				{
					left = 0;
				}
				else
				{
					left = width;
				}
				// The track must be rebuilt before GetThumbHeight runs, because the thumb height
				// is a share of the track height.
				_sliderAreaRect = new Rectangle(left, labelPosition.Bottom,width,this.btnReturn.Top - (labelPosition.Bottom));
				_thumbHeight = this.GetThumbHeight();
				// The thumb is placed back at the top of the track; it returns to the position
				// matching Value only when SetScrollPosition next runs.
				_thumbRectangle = new Rectangle(left,labelPosition.Height, width, _thumbHeight);
				_slideFrame = this._thumbRectangle;
				_ShowButtons = value;
			}
		}

		/// <summary>
		/// Gets and sets the Maximum.
		/// </summary>
		private int _Maximum = 20;
		public int Maximum
		{
			get
			{
				return _Maximum;
			}
			// Only the thumb geometry is rebuilt here. Value and the label text are left as they
			// are, and the thumb sits at the top until Value is next set.
			set
			{
				int left = 0;
				if (_thumbDivider == 1)
				{
					left = 0;
				}
				else
				{
					left = this.Width / _thumbDivider;
				}
				_Maximum = value;
				// Uses the existing track height; the track itself is not recomputed here.
				_thumbHeight = this.GetThumbHeight();
				_thumbRectangle = new Rectangle(left,labelPosition.Height,this.Width / _thumbDivider,_thumbHeight);
				_slideFrame = this._thumbRectangle;
			}
		}

		private int _Value = 1;
		/// <summary>
		/// Gets and sets the Value.
		/// </summary>
		public int Value
		{
			get
			{
				return _Value;
			}
			set
			{
				// Values outside 1..Maximum are dropped silently, with no event. Step callers
				// therefore clamp before assigning.
				if (value >= 1 && value <= _Maximum)
				{
					_Value = value;
					// Runs before the label and the event, so handlers of ScrollerChanged already
					// see the thumb in its new place.
					SetScrollPosition();
					this.labelPosition.Text = _Value.ToString()+"/"+this._Maximum.ToString();
					// Raised on every accepted assignment, even when the value is unchanged.
					OnScrollerChanged(new NavScrollerEventArgs(_Value));
				}
			}
		}
		private int _LargeChange = 4;

		/// <summary>
		/// Gets and sets the LargeChange.
		/// </summary>
		public int LargeChange
		{
			get
			{
				return _LargeChange;
			}
			set
			{
				// Used directly by the page buttons. The thumb is resized only when the geometry
				// is next rebuilt by Maximum, ShowButtons or the theme.
				_LargeChange = value;
			}
		}
		private int _MinThumbHeight = 50;

		/// <summary>
		/// Gets and sets the MinimumThumbHeight.
		/// </summary>
		public int MinimumThumbHeight
		{
			get
			{
				return _MinThumbHeight;
			}
			set
			{
				// Like LargeChange, this takes effect on the thumb only at the next geometry
				// rebuild.
				_MinThumbHeight = value;
			}
		}

		private void buttonDownLine_Paint(object sender, PaintEventArgs e)
		{
			// Draws a downward chevron. SetButtonLayout puts every button at X 0, so a 56 by 73
			// button gives X 5 and 51 at height 24, meeting at X 28 at height 48.
			int height = buttonDownLine.Height / 3;
			int left = buttonDownLine.Left + 5;
			int right = buttonDownLine.Right - 5;
			int center = buttonDownLine.Width / _thumbDivider;

			Point leftPoint = new Point(left, height);
			Point rightPoint = new Point(right, height);
			Point centerPoint = new Point(center, 2* height);

			Pen penWhite = new Pen(Color.White,2.0f);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawLine(penWhite, leftPoint, centerPoint);
			e.Graphics.DrawLine(penWhite, rightPoint, centerPoint);
			penWhite.Dispose();
		}

		/// <summary>
		/// Two downward chevrons, the second drawn 10 pixels below the first.
		/// </summary>
		private void buttonDownPage_Paint(object sender, PaintEventArgs e)
		{
			int height = buttonDownPage.Height / 3;
			int left = buttonDownPage.Left + 5;
			int right = buttonDownPage.Right - 5;
			int center = buttonDownPage.Width / _thumbDivider;
			int offset = 10;
			
			Point leftPoint = new Point(left, height);
			Point rightPoint = new Point(right, height);
			Point centerPoint = new Point(center, 2 * height);

			Point leftPoint2 = new Point(left, height + offset);
			Point rightPoint2 = new Point(right, height + offset);
			Point centerPoint2 = new Point(center, 2*height + offset);

			Pen penWhite = new Pen(Color.White,2.0f);


			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawLine(penWhite, leftPoint, centerPoint);
			e.Graphics.DrawLine(penWhite, rightPoint, centerPoint);

			e.Graphics.DrawLine(penWhite, leftPoint2, centerPoint2);
			e.Graphics.DrawLine(penWhite, rightPoint2, centerPoint2);
			penWhite.Dispose();
		}

		/// <summary>
		/// Two upward chevrons: the ends sit at two thirds of the height and the apex at one third,
		/// with a second copy 10 pixels lower.
		/// </summary>
		private void buttonUpPage_Paint(object sender, PaintEventArgs e)
		{
			int height = buttonUpPage.Height / 3;
			int left = buttonUpPage.Left + 5;
			int right = buttonUpPage.Right - 5;
			int center = buttonUpPage.Width / _thumbDivider;
			int offset = 10;
			
			Point leftPoint = new Point(left, 2 * height);
			Point rightPoint = new Point(right, 2 * height);
			Point centerPoint = new Point(center, height);

			Point leftPoint2 = new Point(left, 2*height + offset);
			Point rightPoint2 = new Point(right, 2*height + offset);
			Point centerPoint2 = new Point(center, height + offset);

			Pen penWhite = new Pen(Color.White,2.0f);


			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawLine(penWhite, leftPoint, centerPoint);
			e.Graphics.DrawLine(penWhite, rightPoint, centerPoint);

			e.Graphics.DrawLine(penWhite, leftPoint2, centerPoint2);
			e.Graphics.DrawLine(penWhite, rightPoint2, centerPoint2);
			penWhite.Dispose();
		}

		/// <summary>
		/// Single upward chevron, the mirror of the down-line arrow.
		/// </summary>
		private void buttonUpLine_Paint(object sender, PaintEventArgs e)
		{
			int height = buttonUpLine.Height / 3;
			int left = buttonUpLine.Left + 5;
			int right = buttonUpLine.Right - 5;
			int center = buttonUpLine.Width / _thumbDivider;

			Point leftPoint = new Point(left, 2*height);
			Point rightPoint = new Point(right, 2*height);
			Point centerPoint = new Point(center, height);

			Pen penWhite = new Pen(Color.White,2.0f);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawLine(penWhite, leftPoint, centerPoint);
			e.Graphics.DrawLine(penWhite, rightPoint, centerPoint);


		}

		/// <summary>
		/// A bar at one third of the height, with an upward chevron whose apex touches the middle
		/// of that bar.
		/// </summary>
		private void buttonTop_Paint(object sender, PaintEventArgs e)
		{
			int height = buttonTop.Height / 3;
			int left = buttonTop.Left + 5;
			int right = buttonTop.Right - 5;
			int center = buttonTop.Width / _thumbDivider;

			Point leftPoint = new Point(left, height);
			Point rightPoint = new Point(right, height);
			Point leftPoint2 = new Point(left, 2 * height);
			Point rightPoint2 = new Point(right, 2 * height);
			Point centerPoint = new Point(center, height);

			Pen penWhite = new Pen(Color.White,2.0f);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawLine(penWhite, leftPoint, rightPoint);
			e.Graphics.DrawLine(penWhite, leftPoint2, centerPoint);
			e.Graphics.DrawLine(penWhite, rightPoint2, centerPoint);


		}

		/// <summary>
		/// A bar at two thirds of the height, with a downward chevron whose apex touches that bar.
		/// </summary>
		private void buttonEnd_Paint(object sender, PaintEventArgs e)
		{
			int height = buttonEnd.Height / 3;
			int left = buttonEnd.Left + 5;
			int right = buttonEnd.Right - 5;
			int center = buttonEnd.Width / _thumbDivider;

			Point leftPoint = new Point(left, height);
			Point rightPoint = new Point(right, height);
			Point leftPoint2 = new Point(left, 2 * height);
			Point rightPoint2 = new Point(right, 2 * height);
			Point centerPoint = new Point(center, 2 * height);

			Pen penWhite = new Pen(Color.White,2.0f);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.DrawLine(penWhite, leftPoint2, rightPoint2);
			e.Graphics.DrawLine(penWhite, leftPoint, centerPoint);
			e.Graphics.DrawLine(penWhite, rightPoint, centerPoint);
			penWhite.Dispose();
		}

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public NavScroller(Theme currentTheme)
		{
			// Must run first: the theme setter below lays out the child controls that
			// InitializeComponent creates.
			InitializeComponent();

			// Together these flags let the control do all its own painting in WM_PAINT through an
			// off-screen buffer, which limits flicker while the thumb is dragged.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

            CurrentTheme = currentTheme;
        }

		private void SetComponentLayout()
		{
            // Set background image 
			BackgroundImage = _currentTheme.GetImage("RightMenuBkg");

            // Set size and position for cancel button
            btnReturn.Size = _currentTheme.GetSize(ThemeSize.StandardButton);
            // The return button and the label are placed before anything else, because the step
            // buttons and the track are sized from btnReturn.Top and labelPosition.Bottom.
            btnReturn.Location = _currentTheme.GetLocation(ThemeLocation.Bottom);
            btnReturn.NormalBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveUp");
            btnReturn.MouseDownBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultActiveDown");
            btnReturn.MouseHoverBackgroundImage = _currentTheme.GetImage("RightMenuBtnDefaultSelected");
            btnReturn.ButtonTextEnabledColor = _currentTheme.GetColor("BtnTextColorDefaultActive");
            btnReturn.ButtonTextDisabledColor = _currentTheme.GetColor("BtnTextColorDefaultInactive");
            btnReturn.ButtonTextOverrideFont = _currentTheme.GetFont("BtnTextFontMainDefault");
            btnReturn.Text = Torrimex.Toolkit.LanguageTranslation.LT.Get("Return");

            labelPosition.Size = _currentTheme.GetSize(ThemeSize.ScrollerLabel);
            labelPosition.Location = new Point(0,0);

			// Slots run top to bottom: top, page up, line up, line down, page down, end.
			SetButtonLayout(buttonTop, 0);
			SetButtonLayout(buttonUpPage, 1);
			SetButtonLayout(buttonUpLine, 2);
			SetButtonLayout(buttonDownLine, 3);
			SetButtonLayout(buttonDownPage, 4);
			SetButtonLayout(buttonEnd, 5);

			int width = this.Width / _thumbDivider;
			int left = 0;

			if (_thumbDivider == 1)
			{
				left = 0;
			}
			else
			{
				left = width;
			}
			// Example with the designer sizes: label bottom 50 and return button top 488 give a
			// track 438 high from Y 50.
			_sliderAreaRect = new Rectangle(left, labelPosition.Bottom, width, this.btnReturn.Top - (labelPosition.Bottom));
			_thumbHeight = this.GetThumbHeight();
			_thumbRectangle = new Rectangle(left, labelPosition.Height, width, _thumbHeight);
			_slideFrame = this._thumbRectangle;
		}

		/// <summary>
		/// Places a scroll button in the given slot between the position label and the return button.
		/// </summary>
		/// <param name="button">The button to place.</param>
		/// <param name="buttonPosition">Zero based slot index.</param>
		private void SetButtonLayout(System.Windows.Forms.Button button, int buttonPosition)
		{
			// Six equal slots share the height between the label and the return button. With 438
			// pixels each slot is 73 high after integer division, so slot 3 starts at Y 50 + 219 =
			// 269.
			System.Drawing.Size buttonSize = new System.Drawing.Size(this.Width / _thumbDivider, (btnReturn.Top - labelPosition.Bottom) / 6);
			button.Size = buttonSize;
			button.Location = new Point(0, labelPosition.Bottom + buttonPosition * buttonSize.Height);
		}
		

		

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child controls are disposed by the base class; components is only the designer's
			// container.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private System.Windows.Forms.Button buttonTop;
		private System.Windows.Forms.Button buttonUpPage;
		private System.Windows.Forms.Button buttonUpLine;
		private System.Windows.Forms.Button buttonDownPage;
		private System.Windows.Forms.Button buttonDownLine;
		private System.Windows.Forms.Button buttonEnd;
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The sizes and positions set here are placeholders that SetComponentLayout overwrites
		/// once a theme is assigned.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelPosition = new System.Windows.Forms.Label();
			this.buttonTop = new System.Windows.Forms.Button();
			this.buttonUpPage = new System.Windows.Forms.Button();
			this.buttonUpLine = new System.Windows.Forms.Button();
			this.buttonDownPage = new System.Windows.Forms.Button();
			this.buttonDownLine = new System.Windows.Forms.Button();
			this.buttonEnd = new System.Windows.Forms.Button();
			this.btnReturn = new MultiButton();
			this.SuspendLayout();
			// 
			// labelPosition
			// 
			this.labelPosition.BackColor = System.Drawing.Color.Black;
			this.labelPosition.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.labelPosition.ForeColor = System.Drawing.Color.White;
			this.labelPosition.Location = new System.Drawing.Point(0, 0);
			this.labelPosition.Name = "labelPosition";
			this.labelPosition.Size = new System.Drawing.Size(112, 50);
			this.labelPosition.TabIndex = 1;
			// 
			// buttonTop
			// 
			this.buttonTop.BackColor = System.Drawing.Color.DimGray;
			this.buttonTop.Location = new System.Drawing.Point(0, 51);
			this.buttonTop.Name = "buttonTop";
			this.buttonTop.Size = new System.Drawing.Size(56, 72);
			this.buttonTop.TabIndex = 2;
			this.buttonTop.Click += new System.EventHandler(this.buttonTop_Click);
			this.buttonTop.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonTop_Paint);
			// 
			// buttonUpPage
			// 
			this.buttonUpPage.BackColor = System.Drawing.Color.DimGray;
			this.buttonUpPage.Location = new System.Drawing.Point(0, 123);
			this.buttonUpPage.Name = "buttonUpPage";
			this.buttonUpPage.Size = new System.Drawing.Size(56, 72);
			this.buttonUpPage.TabIndex = 3;
			this.buttonUpPage.Click += new System.EventHandler(this.buttonUpPage_Click);
			this.buttonUpPage.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonUpPage_Paint);
			// 
			// buttonUpLine
			// 
			this.buttonUpLine.BackColor = System.Drawing.Color.DimGray;
			this.buttonUpLine.Location = new System.Drawing.Point(0, 195);
			this.buttonUpLine.Name = "buttonUpLine";
			this.buttonUpLine.Size = new System.Drawing.Size(56, 72);
			this.buttonUpLine.TabIndex = 4;
			this.buttonUpLine.Click += new System.EventHandler(this.buttonUpLine_Click);
			this.buttonUpLine.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonUpLine_Paint);
			// 
			// buttonDownPage
			// 
			this.buttonDownPage.BackColor = System.Drawing.Color.DimGray;
			this.buttonDownPage.Location = new System.Drawing.Point(0, 339);
			this.buttonDownPage.Name = "buttonDownPage";
			this.buttonDownPage.Size = new System.Drawing.Size(56, 72);
			this.buttonDownPage.TabIndex = 6;
			this.buttonDownPage.Click += new System.EventHandler(this.buttonDownPage_Click);
			this.buttonDownPage.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonDownPage_Paint);
			// 
			// buttonDownLine
			// 
			this.buttonDownLine.BackColor = System.Drawing.Color.DimGray;
			this.buttonDownLine.Location = new System.Drawing.Point(0, 267);
			this.buttonDownLine.Name = "buttonDownLine";
			this.buttonDownLine.Size = new System.Drawing.Size(56, 72);
			this.buttonDownLine.TabIndex = 7;
			this.buttonDownLine.Click += new System.EventHandler(this.buttonDownLine_Click);
			this.buttonDownLine.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonDownLine_Paint);
			// 
			// buttonEnd
			// 
			this.buttonEnd.BackColor = System.Drawing.Color.DimGray;
			this.buttonEnd.Location = new System.Drawing.Point(0, 411);
			this.buttonEnd.Name = "buttonEnd";
			this.buttonEnd.Size = new System.Drawing.Size(56, 72);
			this.buttonEnd.TabIndex = 8;
			this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
			this.buttonEnd.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonEnd_Paint);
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
			this.btnReturn.Location = new System.Drawing.Point(0, 488);
			this.btnReturn.Text =  Torrimex.Toolkit.LanguageTranslation.LT.Get("Action|Button");
			this.btnReturn.MouseDownBackgroundImage = null;
			this.btnReturn.MouseHoverBackgroundImage = null;
			this.btnReturn.MySize = ButtonSize.Sizeable;
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.NormalBackgroundImage = null;
			this.btnReturn.PopupTitle = "";
			this.btnReturn.Selected = false;
			this.btnReturn.Size = new System.Drawing.Size(104, 30);
			this.btnReturn.SliderLargeChange = 0F;
			this.btnReturn.SliderMaximum = 0F;
			this.btnReturn.SliderMinimum = 0F;
			this.btnReturn.SliderNumDecimalPlaces = 0;
			this.btnReturn.SliderSmallChange = 0F;
			this.btnReturn.SliderSmallTickFrequency = 0F;
			this.btnReturn.SliderSmallTickSuffix = "";
			this.btnReturn.SliderValue = 0F;
			this.btnReturn.State = ButtonState.Enabled;
			this.btnReturn.TabIndex = 9;
			this.btnReturn.Type = ButtonType.Button;
			this.btnReturn.UpDownButtonTextDown = "";
			this.btnReturn.UpDownButtonTextUp = "";
			this.btnReturn.UpDownValue = "";
			this.btnReturn.UseBackgroundImageOnly = true;
			this.btnReturn.StateChanged += new MultiChangedEventHandler(this.btnReturn_StateChanged);
			// 
			// NavScroller
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.btnReturn);
			this.Controls.Add(this.buttonEnd);
			this.Controls.Add(this.buttonDownLine);
			this.Controls.Add(this.buttonDownPage);
			this.Controls.Add(this.buttonUpLine);
			this.Controls.Add(this.buttonUpPage);
			this.Controls.Add(this.buttonTop);
			this.Controls.Add(this.labelPosition);
			this.Name = "NavScroller";
			this.Size = new System.Drawing.Size(112, 523);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Scroller_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Scroller_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Scroller_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Scroller_MouseDown);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only the thumb is drawn here; the background image and the child controls paint
		/// themselves.
		/// </summary>
		private void Scroller_Paint(object sender, PaintEventArgs e)
		{

			Graphics g=e.Graphics;
			g.FillRectangle(_thumbBrush,_thumbRectangle);
		}

		/// <summary>
		/// Hit test for starting a drag. X must lie right of the button column when buttons are
		/// shown, and Y strictly inside the thumb's vertical span.
		/// </summary>
		private void Scroller_MouseDown(object sender, MouseEventArgs e)
		{
			int left = 0;
			if (_thumbDivider > 1)
			{
				left = this.Width / _thumbDivider;
			}
			else
			{
				left = 0;
			}
			if (((e.X>left)&&(e.Y>_thumbRectangle.Y))&&
				(e.Y<(_thumbRectangle.Y+_thumbRectangle.Height)))
			{
				_clickOffset=e.Y-_thumbRectangle.Y;
				_slideFrame.Y=_thumbRectangle.Top;
				_sliding=true;
			}
		}

		private void Scroller_MouseUp(object sender, MouseEventArgs e)
		{
			if (_sliding)
			{
				_sliding=false;
				// The same clamp as in MouseMove is applied to the release point before the final
				// value is read.
				_thumbRectangle.Y=e.Y-_clickOffset;
				if (_thumbRectangle.Top>(_sliderAreaRect.Y+_sliderAreaRect.Height)-_thumbRectangle.Height)
				{
					_thumbRectangle.Y=(_sliderAreaRect.Y+_sliderAreaRect.Height)-_thumbRectangle.Height;
				}
				if (_thumbRectangle.Y<_sliderAreaRect.Y)
				{
					_thumbRectangle.Y=_sliderAreaRect.Y;
				}
				// GetRecord returns -1 when the thumb fills the track, and then the previous Value
				// is kept.
				int pos=GetRecord(_thumbRectangle.Top);
				if (pos!=-1)
				{
					_Value=pos;
				}
				this.labelPosition.Text = _Value.ToString()+"/"+this._Maximum.ToString();
				// During a drag _Value is written directly and no event fires; this single
				// ScrollerChanged reports the final position.
				OnScrollerChanged(new NavScrollerEventArgs(_Value));
				this.Invalidate(_sliderAreaRect);
			}
		}

		private void Scroller_MouseMove(object sender, MouseEventArgs e)
		{
			if (_sliding)
			{
				// Bottom limit is track top plus track height minus thumb height. Example: 50 +
				// 438 - 88 = 400, so the thumb's top stays within 50..400.
				_thumbRectangle.Y=e.Y-_clickOffset;
				if (_thumbRectangle.Top>(_sliderAreaRect.Y+_sliderAreaRect.Height)-_thumbRectangle.Height)
				{
					_thumbRectangle.Y=(_sliderAreaRect.Y+_sliderAreaRect.Height)-_thumbRectangle.Height;
				}
				if (_thumbRectangle.Y<_sliderAreaRect.Y)
				{
					_thumbRectangle.Y=_sliderAreaRect.Y;
				}
				int pos=GetRecord(_thumbRectangle.Top);
				if (pos!=-1)
				{
					// Assigned to the field rather than through Value, so dragging updates the
					// label without raising ScrollerChanged on each move.
					_Value=pos;
				}
				this.labelPosition.Text = _Value.ToString()+"/"+this._Maximum.ToString();
				this.Invalidate(_sliderAreaRect);
			}
		}

		/// <summary>
		/// Maps a thumb top to a value in 1..Maximum by its share of the free travel. Example: top
		/// 225, travel 438 - 88 = 350, Maximum 20 gives 175/350*19 = 9.5. Convert.ToInt32 rounds
		/// half to even, giving 10, plus 1 is 11.
		/// </summary>
		private int GetRecord(int position)
		{
			decimal y=position-(labelPosition.Height);
			decimal h=_sliderAreaRect.Height-_thumbRectangle.Height;
			decimal record=_Maximum-1;
			decimal res=0;
			// With no free travel the position cannot be mapped, and -1 tells the caller to keep
			// its value.
			if (h>0)
			{
				res=(y/h)*record;
				return Convert.ToInt32(res)+1;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Thumb height is the track height times LargeChange over Maximum, but never less than the
		/// minimum. Example: 438 * 4 / 20 = 87.6, which rounds to 88.
		/// </summary>
		private int GetThumbHeight()
		{
			try
			{
				decimal _SlideHeight=_sliderAreaRect.Height;
				decimal _PropMax=_Maximum;
				decimal _PropLarge=_LargeChange;
				decimal _pfH=(_SlideHeight*_PropLarge)/_PropMax;
				if (_pfH<_MinThumbHeight)
					return _MinThumbHeight;
				return Convert.ToInt32(_pfH);
			}
			catch
			{
				return _MinThumbHeight;
			}
		}

		/// <summary>
		/// The inverse of GetRecord. Example: Value 11, travel 350 and Maximum 20 give 10 * 350 /
		/// 19 = 184.2, rounded to 184, so the thumb top lands at 50 + 184 = 234.
		/// </summary>
		private void SetScrollPosition()
		{
			decimal h=_sliderAreaRect.Height-_thumbRectangle.Height;
			decimal _max=_Maximum-1;
			decimal _val=_Value-1;
			int pos=0;
			// With Maximum 1 there is only one position, and the thumb stays at the top.
			if (_max>0)
			{
				pos=Convert.ToInt32((_val*h)/_max);
			}
			_thumbRectangle.Y=pos+labelPosition.Height;
			this.Invalidate(_sliderAreaRect);
		}


		private void buttonTop_Click(object sender, EventArgs e)
		{
			this.Value = 1;
		}

		private void buttonUpPage_Click(object sender, EventArgs e)
		{
			// Clamps to the first value rather than letting the setter drop an out-of-range
			// result. Example: Value 3 with LargeChange 4 goes to 1.
			if ((Value-LargeChange)<1)
			{
				Value = 1;				
			}
			else
			{
				Value = Value-LargeChange;
			}
		}

		private void buttonUpLine_Click(object sender, EventArgs e)
		{
			if (Value > 1)
			{
				Value = Value-1;
			}
			else
			{
				// Reassigning still runs the setter, so the thumb and label are refreshed and
				// ScrollerChanged fires even at the first value.
				Value = Value;
			}
		}

		private void buttonDownLine_Click(object sender, EventArgs e)
		{
			if (Value < Maximum)
			{
				Value = Value+1;
			}
			else
			{
				Value = Value;
			}
		}

		private void buttonDownPage_Click(object sender, EventArgs e)
		{
			// Example: Maximum 20, Value 18, LargeChange 4 gives 2 < 4, so Value goes straight to
			// 20.
			if (((this.Maximum - this.Value) < this.LargeChange) || ((this.Value + LargeChange) > this.Maximum))
			{
				Value = Maximum;               
			}
			else
			{
				Value = Value + LargeChange;
			}            
		}

		private void buttonEnd_Click(object sender, EventArgs e)
		{
			Value = Maximum;
		}

		/// <summary>
		/// The theme controlling the look and feel of this control.
		/// </summary>
		private Theme _currentTheme;

		/// <summary>
		/// Gets or sets the current theme and refresh accordingly.
		/// </summary>
		public Theme CurrentTheme
        {
            get 
            { 
                return _currentTheme; 
            }
            set 
            { 
                _currentTheme = value;

                // A null theme is stored without relaying out, so the control keeps its previous
                // layout.
                if (_currentTheme != null)
                {
                    RefreshTheme();
                }
            }
        }

		/// <summary>
		/// Call when theme is changed
		/// </summary>
		private void RefreshTheme()
		{
            this.SuspendLayout();
            if (_currentTheme == null)
            {
                return;
            }

            // The control is sized before SetComponentLayout, because that layout divides
            // this.Width and depends on the themed child sizes.
            Location = new Point(0, 0);
            Size = _currentTheme.GetSize(ThemeSize.RightMenuSize);
           
		    SetComponentLayout();

			
            this.ResumeLayout();
		}

		/// <summary>
		/// EventHandler for StateChanged event of CancelButton 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnReturn_StateChanged(object sender, MultiChangedEventArgs e)
		{
			// Any state change of the return button closes the scroller, reporting the Value
			// current at that moment.
			NavScrollerEventArgs args = new NavScrollerEventArgs(this.Value);
			OnScrollerClosed(args);
		}

		/// <summary>
		/// A negative direction adds to Value and any other direction subtracts from it.
		/// Consecutive events in one direction change the step size. Steps go through the Value
		/// setter, so a step that would leave 1..Maximum is dropped instead of being clamped.
		/// </summary>
		public void HandleScroll(int direction)
		{
			DateTime arrivalTime = DateTime.Now;
			if (direction < 0)
			{
				// While scrolling keeps the same direction the acceleration factor is adjusted
				// to the rate at which the events arrive.
				if (_currentDirectionUp)
				{
					_downAccelerationFactor = 1;		// Reset the acceleration factor.

					// Calculate time difference to increment or decrement the interval
					if ( lastEventTime != DateTime.MinValue )
					{
						// The gap between this event and the previous one, in ticks.
						TimeSpan tsDiff = new TimeSpan(arrivalTime.Ticks - lastEventTime.Ticks);

						// Client does not scroll continuously.
						if (lastEventTime.AddMilliseconds(750) < arrivalTime)
						{
							// A pause of more than 750 ms restarts the acceleration at a step of 1
							// and discards the measured gap.
							_upAccelerationFactor = 1;
							eventDifference = System.TimeSpan.MinValue;
						}
						else
						{
							// check for accelerating the scroll factor
							if (eventDifference != System.TimeSpan.MinValue)
							{
								// Event arrival reduced.
								if(eventDifference.Ticks > tsDiff.Ticks)
								{
									//reduce the acceleration factor
									if (_upAccelerationFactor > 1)
									{
										_upAccelerationFactor--;
									}
								}
									// The difference is still more we accelerate the scroll
								else 
								{
									//Increase the acceleration factor
									if (_upAccelerationFactor < maxAccelerationFactor)
									{
										_upAccelerationFactor++;
									}
								}
							} // if
							// Example: gaps of 200 ms and then 300 ms raise the factor from 1 to
							// 2; a following gap of 100 ms lowers it back to 1.
							eventDifference = tsDiff;
						} // else
					}
				}
				else
				{
					// A change of direction resets both step sizes to 1; the stored gap is kept.
					_upAccelerationFactor = 1;	// Increment 1 unit at a time.
					_downAccelerationFactor = 1;
				}
				this.Value += _upAccelerationFactor;
				_currentDirectionUp = true;
			}
			else
			{
				// While scrolling keeps the same direction the acceleration factor is adjusted
				// to the rate at which the events arrive.
				if (!_currentDirectionUp)
				{
					_upAccelerationFactor = 1;		// Reset the acceleration factor.

					if ( lastEventTime != DateTime.MinValue )
					{
						// Mirror of the negative-direction branch, using the down factor.
						TimeSpan tsDiff = new TimeSpan(arrivalTime.Ticks - lastEventTime.Ticks);

						// Client does not scroll continuously.
						if (lastEventTime.AddMilliseconds(750) < arrivalTime)
						{
							_downAccelerationFactor = 1;
							eventDifference = System.TimeSpan.MinValue;
						}
						else
						{
							// check for accelerating the scroll factor
							if (eventDifference != System.TimeSpan.MinValue)
							{
								// Event arrival reduced.
								if(eventDifference.Ticks > tsDiff.Ticks)
								{
									//reduce the acceleration factor
									if (_downAccelerationFactor > 1)
									{
										_downAccelerationFactor--;
									}
								}
									// The difference is still more we accelerate the scroll
								else 
								{
									//Increase the acceleration factor
									if (_downAccelerationFactor < maxAccelerationFactor)
									{
										_downAccelerationFactor++;
									}
								}
							} // if
							eventDifference = tsDiff;
						} // else
					}
				}
				else
				{
					_upAccelerationFactor = 1;	// Increment 1 unit at a time.
					_downAccelerationFactor = 1;
				}
				this.Value -= _downAccelerationFactor;
				_currentDirectionUp = false;
			}
			// Recorded on every call so the next call can measure its gap and apply the 750 ms
			// pause rule.
			lastEventTime = arrivalTime;
		}
	}


	/// <summary>
	/// Event argument for the NavScroller NavScrollerClosed event.
	/// </summary>
	public class NavScrollerEventArgs : EventArgs
	{
		private int _Value;

		/// <summary>
		/// Gets and sets the Value.
		/// </summary>
		public int Value
		{
			get
			{
				return _Value;
			}
			set
			{
				_Value = value;
			}
		}
		/// <summary>
		/// Carries the scroller Value at the moment the event was raised.
		/// </summary>
		public NavScrollerEventArgs(int currentValue)
		{
			this._Value = currentValue;
		}
	}

	/// <summary>
	/// Event argument for the NavScroller Return button event.
	/// </summary>
	public class NavScrollerButtonEventArgs : EventArgs
	{
		private NavScrollButtonClicked _Button;

		/// <summary>
		/// Gets and sets the Button.
		/// </summary>
		public NavScrollButtonClicked Button
		{
			get
			{
				return _Button;
			}
			set
			{
				_Button = value;
			}
		}

		/// <summary>
		/// Button keeps its default until a caller sets it.
		/// </summary>
		public NavScrollerButtonEventArgs()
		{
		}
	}
}
