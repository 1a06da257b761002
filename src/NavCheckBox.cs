using System;
using Torrimex.Navsuite.Common.ImageLoader;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavCheckBox.
	/// </summary>
	public class NavCheckBox : System.Windows.Forms.UserControl, IFocusable, IHasTheme
	{
		/// title displayed by the control
		private System.Windows.Forms.Label lblTitle;

		/// tick box displayed by the control
		private System.Windows.Forms.PictureBox pbTick;

		private NavCheckBoxStateChangedEventHandler _stateChanged;

		public event NavCheckBoxStateChangedEventHandler StateChanged
		{
			// The add and remove accessors lock the instance so concurrent subscriptions do not
			// lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ 
				_stateChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_stateChanged -= value;
			}
		}

		/// bitmap of a 'checked' state
		private Bitmap _checkedImage;

		/// bitmap of an unchecked state
		private Bitmap _unCheckedImage;

		/// whether the box is checked or not
		bool _checked;

		private System.ComponentModel.Container components;


		/// <summary>
		/// Get/set title of the control
		/// </summary>
		public string Title
		{
			get
			{ 
				return this.lblTitle.Text;
			}

			set 
			{
				this.lblTitle.Text = value;
			}
		}

		/// <summary>
		/// Get/set checked state of the box
		/// </summary>
		public bool Checked
		{
			get 
			{ 
				return _checked;
			}

			set
			{
				// Any active editor is closed before the state changes, even when the value does
				// not change.
				NavEditorSingleton.Instance.CurrentEditor = null;
				
				// The event fires only on an actual change, so setting the same value twice raises
				// it once.
				if (_checked != value)
				{
					_checked = value;
					this.SetImage();
					if(_stateChanged != null) 
					{
						_stateChanged(this, new NavCheckBoxStateChangedArgs(_checked));
					}
				}
			}
		}

		/// <summary>
		/// Get as Checked, but dont send and event notification
		/// </summary>
		public bool CheckedNoEvent
		{
			set
			{
				// Same update as Checked, but no editor is closed and no event is raised, for
				// loading a state without side effects.
				if (_checked != value)
				{
					_checked = value;
					this.SetImage();
				}
			}
		}

		/// <summary>
		/// Create navcheckbox
		/// </summary>
		public NavCheckBox() : base()
		{
			this.InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			string pathBase = AppSettingsHelper.ImageResourceBasePath;
			_checkedImage = IL.GetBitmap(pathBase+".Setup.Checked.jpg");
			_unCheckedImage = IL.GetBitmap(pathBase+".Setup.Unchecked.jpg");
			this.pbTick.Image = _unCheckedImage;
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// The tick box stays square at the control height and the title takes the rest of the
			// width on its left.
			pbTick.Size = new Size(this.Height, this.Height);
			lblTitle.Width = this.Width - this.pbTick.Width;

			lblTitle.Location = new Point(0,0);
			pbTick.Location = new Point(lblTitle.Right, 0);
		}



		/// <summary>
		/// Basic clean up for the component
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbTick = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbTick)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
			this.lblTitle.BackColor = System.Drawing.Color.Silver;
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(232, 64);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTitle.Click += new System.EventHandler(this.pbTick_Click);
			// 
			// pbTick
			// 
			this.pbTick.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
			this.pbTick.BackColor = System.Drawing.Color.Black;
			this.pbTick.Location = new System.Drawing.Point(240, 0);
			this.pbTick.Name = "pbTick";
			this.pbTick.Size = new System.Drawing.Size(57, 65);
			this.pbTick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbTick.TabIndex = 1;
			this.pbTick.TabStop = false;
			this.pbTick.Click += new System.EventHandler(this.pbTick_Click);
			// 
			// NavCheckBox
			// 
			this.Controls.Add(this.pbTick);
			this.Controls.Add(this.lblTitle);
			this.Name = "NavCheckBox";
			this.Size = new System.Drawing.Size(296, 64);
			((System.ComponentModel.ISupportInitialize)(this.pbTick)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Set tick image
		/// </summary>
		private void SetImage()
		{
			if (_checked) 
				pbTick.Image = _checkedImage;
			else
				pbTick.Image = _unCheckedImage;
		}

		/// <summary>
		/// Toggle the checked state on click.
		/// </summary>
		private void pbTick_Click(object sender, System.EventArgs e)
		{
			this.Checked = !_checked;
		}

		#region IHasTheme Members

		/// <summary>
		/// set and refresh display of box to the given theme
		/// </summary>
		public Torrimex.Navsuite.UI.Theme CurrentTheme
		{
			get
			{
				return _currentTheme;
			}

			set
			{
				_currentTheme = value;
				// RefreshTheme ignores a null theme, so clearing the theme keeps the current look.
				RefreshTheme();
			}
		}
		
		/// <summary>
		/// holds current Theme instance
		/// </summary>
		protected Torrimex.Navsuite.UI.Theme _currentTheme;
		#endregion

		/// <summary>
		/// Refresh the control's view to the now current theme
		/// </summary>
		protected virtual void RefreshTheme()
		{
			if (_currentTheme == null)
				return;

			this.lblTitle.ForeColor = _currentTheme.GetColor("DialogFieldTitleForeColor");
			this.lblTitle.BackColor = _currentTheme.GetColor("DialogFieldTitleBackColor");
			this.lblTitle.Font = _currentTheme.GetFont("DialogFieldTitleFont");
		}

		#region IFocusable Members

		/// <summary>
		/// return size of focusable object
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
				ret.Offset(Width >> 1, Height >> 1);
				if (this.Parent != null)
				{
					return Parent.PointToScreen(ret);
				}
				else
				{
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
				// The box can always take focus while visible.
				return this.Visible;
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

		/// <summary>
		/// show or hide focus
		/// </summary>
		public bool ShowFocus
		{
			get
			{
				// Focus is read back from the highlight colour, so a theme whose title back colour
				// is this same blue reports focus always.
				return lblTitle.BackColor == Color.CornflowerBlue;
			}
			set
			{
				// Without a theme the highlight cannot be restored, so showing or hiding focus
				// does nothing.
				if (_currentTheme != null)
				{
					lblTitle.BackColor = value ? Color.CornflowerBlue: _currentTheme.GetColor("DialogFieldTitleBackColor");
					this.Invalidate();
				}
			}
		}


		/// <summary>
		/// (check/uncheck this)
		/// </summary>
		/// <returns>true</returns>
		public bool HandleTickKey ()
		{
			// The tick key toggles through Checked, so it raises the event and is always reported
			// as handled.
			Checked = !_checked;
			return true;
		}

		/// <summary>
		/// handled cross key
		/// </summary>
		/// <returns>false</returns>
		public bool HandleCrossKey ()
		{
			// The cross key is never handled here and is left to the caller.
			return false;
		}
		
		public void ReceiveFocusFrom(IFocusable previous)		{}

		Control IFocusable.Parent
		{
			get
			{
				return this.Parent;
			}
		}

		#endregion
	
	}


	/// <summary>
	/// Used to pass event args for NavCheckBox StateChanged events
	/// </summary>
	public class NavCheckBoxStateChangedArgs : EventArgs
	{
		private bool _newState;

		/// <summary>
		/// The new state
		/// </summary>
		public bool NewState
		{
			get { return this._newState; }
		}

		/// <summary>
		/// Create a NavCheckboxStateChangedArgs
		/// </summary>
		public NavCheckBoxStateChangedArgs(bool newState)
		{
			this._newState = newState;
		}
	}
}
