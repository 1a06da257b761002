/*
 * Shows a single message as a centered label placed on the NavDialog back panel. OnResize sizes
 * the label to a fixed share of the available region, and RefreshTheme applies the theme's title
 * colors plus either a monospaced or a title font. The dialog offers no focusable controls. It
 * also holds an optional direct-OK button and a response delegate for other code to read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Torrimex.Navsuite.Common.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Displays message dialog.
	/// </summary>
	public class NavMessageDialog : NavDialog
	{
		private System.ComponentModel.Container components = null;
		private NavLabel _lblMessage;
		private NavMessageResponseDelegate _ResponseMethod = null;
		private MultiButton _DirectOK = null;
		private bool _useMonospacedFont = false;

		public NavMessageDialog(string key) : base(key)
		{
			// Initialise components.
			InitializeComponent();

			// add the controls
			_lblMessage = new NavLabel();
			_lblMessage.TextAlign = ContentAlignment.MiddleCenter;
			_backPanel.Controls.Add(this._lblMessage);
		}

		public string MessageText
		{
			get
			{
				return this._lblMessage.Text;
			}
			set
			{
				this._lblMessage.Text=value;
			}
		}

		public MultiButton DirectOKButton
		{
			get
			{
				return this._DirectOK;
			}
			set
			{
				// Assigning null only clears the reference; a button assigned earlier keeps its
				// IsDirectOK flag.
				this._DirectOK = value;
				if (value != null)
				{
					value.IsDirectOK = true;
				}
			}
		}

		public int MessageWidth { get { return  _lblMessage.Width;} }

		public System.Drawing.Font MessageFont { get { return _lblMessage.Font;} }

		public ContentAlignment MessageAlign
		{
			get
			{
				return _lblMessage.TextAlign;
			}
			set
			{
				_lblMessage.TextAlign = value;
			}

		}

		/// <summary>
		/// The setter only stores the flag; the label font changes at the next RefreshTheme.
		/// </summary>
		public bool UseMonospacedFont
		{
			get
			{
				return _useMonospacedFont;
			}
			set
			{
				_useMonospacedFont = value;
			}
		}

		/// <summary>
		/// The message label is display-only, so the dialog returns an empty array and no control
		/// takes focus.
		/// </summary>
		public override Control[] GetFocusableControls()
		{
			return new Control[0];
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);

			// OnResize can run before the constructor body assigns the label, for example if the
			// base constructor resizes the form, so layout is skipped until then.
			if (this._lblMessage != null)
			{
				// For a 500x300 region the label is 400x240 at (50,60): a 10% margin on each side,
				// 20% above and none below. The offsets come from the region's size only, not from
				// its Location.
				_lblMessage.Size = new Size(_availableRegion.Width * 4 / 5, _availableRegion.Height * 4 / 5);
				_lblMessage.Location = new Point(_availableRegion.Width / 10, _availableRegion.Height / 5);
			}
		}

		#region IMessageResponsiveComponent
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void RefreshTheme()
		{
			base.RefreshTheme ();
			_lblMessage.BackColor = _currentTheme.GetColor("DialogTitleBackColor");
			_lblMessage.ForeColor = _currentTheme.GetColor("DialogTitleForeColor");

			// The font choice depends on UseMonospacedFont as it stands when the theme is applied.
			if(this._useMonospacedFont)
				_lblMessage.Font = _currentTheme.GetFont("DialogTextMonospacedFont");
			else
				_lblMessage.Font = _currentTheme.GetFont("DialogTitleFont");
		}

		/// <summary>
		/// The delegate is only stored here; this class never invokes it.
		/// </summary>
		public NavMessageResponseDelegate ResponseMethod
		{
			get{return this._ResponseMethod;}
			set{this._ResponseMethod = value;}
		}
		#endregion

		private void InitializeComponent()
		{
			// 
			// _NavAppDialogBox
			// 
			this.Name = "NavAppDialogMessage";
			this.Text = "NavAppDialogMessage";
		}
	}
}
