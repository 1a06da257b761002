using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavLabel.
	/// </summary>
	public class NavLabel : Label, IFocusable
	{
		/// <summary>
		/// holds current Theme instance
		/// </summary>
		protected Torrimex.Navsuite.UI.Theme _currentTheme;
		private Color _colorStart;
		private Color _colorEnd;
		private bool _gradientBackground;
		private bool _canGetFocus;
		private bool _highlight;

		/// <summary>
		/// The CurrentTheme to apply to this control
		/// </summary>
		public Torrimex.Navsuite.UI.Theme CurrentTheme
		{
			set
			{
				_currentTheme = value;
				// A null theme is stored but not applied, so the current colours stay.
				if (_currentTheme != null)
					RefreshTheme();
			}
			get
			{ return _currentTheme; }
		}

		public Color ColorStart
		{
			get { return _colorStart; }
			set { _colorStart = value; }
		}

		public Color ColorEnd
		{
			get { return _colorEnd; }
			set { _colorEnd = value; }
		}

		public bool GradientBackground
		{
			get { return _gradientBackground; }
			set { _gradientBackground = value; }
		}

		private void InitializeComponent()
		{
			this.TextAlign = ContentAlignment.MiddleLeft;
			this.BackColor = Color.White;
			this.ForeColor = Color.Black;
			this.BorderStyle = BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Refresh the theme
		/// </summary>
		protected virtual void RefreshTheme()
		{
			this.BackColor = _currentTheme.GetColor("PageTitleBackColor");
			this.ForeColor = _currentTheme.GetColor("PageTitleForeColor");
			// The theme sets colours only; the font is fixed here and replaces any font set
			// earlier.
			this.Font = new Font("Microsoft Sans Serif", 12, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
		}

		public NavLabel():base()
		{
			this.InitializeComponent();
			this.AutoEllipsis = true;
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The gradient, when on, is painted first so the label's text is drawn over it.
			if (this._gradientBackground)
			{
				
				// Any failure building the brush, for example a zero width giving coincident
				// points, is swallowed so painting the label never throws.
				try 
				{
					// The gradient runs horizontally from the left edge to the right edge, so
					// ColorStart is the left colour and ColorEnd the right.
					LinearGradientBrush lb = new LinearGradientBrush(new Point(0, 0), new Point(this.Width, 0), _colorStart, this._colorEnd);

					Rectangle r = new Rectangle(0, 0, this.Width, this.Height);

					e.Graphics.FillRectangle(lb, r);
					lb.Dispose();
				}
				catch
				{
				}
			}
			base.OnPaint (e);
		}

		#region IFocusable Members

		/// <summary>
		/// return size of focusitem
		/// </summary>
		public System.Drawing.Size FocusSize
		{
			get
			{
				return this.Size;
			}
		}

		/// <summary>
		/// return center of focus item
		/// </summary>
		public System.Drawing.Point FocusCenter
		{
			get
			{
				Point ret = this.Location;
				// Halving by shift gives the centre within the parent, for example a 200 by 40
				// label at (10, 20) gives (110, 40) before conversion to screen coordinates.
				ret.Offset(Width >> 1, Height >> 1);
				if (this.Parent != null)
				{
					return Parent.PointToScreen(ret);
				}
				else
				{
					// Without a parent there is no screen position, so the empty point is
					// returned.
					return Point.Empty;
				}
			}
		}

		/// <summary>
		/// item's ability to receive focus
		/// </summary>
		public bool CanGetFocus
		{
			get
			{
				// A hidden label never reports itself focusable, whatever was set.
				return _canGetFocus && this.Visible;
			}
			set
			{
				_canGetFocus = value;
			}
		}

		/// <summary>
		/// handle a focus request
		/// </summary>
		/// <param name="req">focus request</param>
		/// <returns>whether or not a request is handled</returns>
		public bool HandleFocusRequest(FocusRequest req)
		{
			return false;//handling of focus requests is left to 
						//the parent container of that focusitem.
		}

		public void ReceiveFocusFrom(IFocusable previous)
		{
		}

		/// <summary>
		/// show or hide focus
		/// </summary>
		public bool ShowFocus
		{
			get
			{
				return _highlight;
			}
			set
			{
				_highlight = value;
				// Only a parent that tracks focusable children is told about the highlight change;
				// otherwise only the flag changes.
				if (this.Parent is IHasFocusableChildren)
					((IHasFocusableChildren)this.Parent).NotifyFocus(this, _highlight);
			}
		}

		/// <summary>
		/// pass tick key request to parent if possible
		/// </summary>
		/// <returns>whether or not tick is handled</returns>
		public bool HandleTickKey ()
		{
			// Returns false when there is no such parent or the parent does not handle the key.
			return ( (this.Parent is IHasFocusableChildren) && ( ((IHasFocusableChildren)this.Parent).HandleTickKey() ) );			
		}

		/// <summary>
		/// pass cross key request to parent if possible
		/// </summary>
		/// <returns>whether or not cross is handled</returns>
		public bool HandleCrossKey ()
		{
			return ( (this.Parent is IHasFocusableChildren) && ( ((IHasFocusableChildren)this.Parent).HandleCrossKey() ) );			
		}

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
