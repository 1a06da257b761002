using System;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{

	/// <summary>
	/// The NavNumericBox control is displayed in two states depending on the product.
	/// In the default state (product Default) it contains
	/// 
	/// - a content display area (a label) 
	/// - edit button 
	/// 
	/// In the other products, the edit button is replaced by ok and cancel buttons, and a number edit
	/// panel provides +, - and 0-9 buttons 
	/// 
	/// When the edit button is pressed, the editing controls (ok/cancel or number edit) are
	/// displayed, until the 'commit' action is triggered (cancel button pressed, escape key
	/// pushed, back pressed or return is pressed on the numeric panel).
	/// 
	/// the Min and Max parameters are used to define the valid range for numbers entered.
	/// In the event that classic hands real time control to NMBSpeedLimit, min and max may be updated.
	/// </summary>
	public class NavNumericBox : NavTextBoxBase, INavModalEditor
	{
		private NavTextboxContentChangedEventHandler _contentChanged;
		private MultiButton _btnOk;
		private MultiButton _btnCancel;
		private NavNumericPanel _pnlNumberEditor;
		private decimal? _min;
		private decimal? _max;
		private string _format;
		private NavNumberEditForm _dlgNumberEditor;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Is generated when something entered into numeric box 
		/// (e.g. in MetricMap there is data driven auto-route calculation that will be triggered)
		/// </summary>
		public event NavTextboxContentChangedEventHandler ContentChanged
		{
			add { _contentChanged += value;  }
			remove { _contentChanged -= value; }
		}

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="min">minimum value allowed, or null to specify no min</param>
        /// <param name="max">maximum value allowed, or null for no max</param>
        /// <param name="decimals">number of decimals to display</param>
        /// <param name="decimalSeparator">used if decimals is greater than zero</param>
        public NavNumericBox(decimal? min, decimal? max, int decimals, String decimalSeparator)
        {
            // The placeholder has as many zero digits as the integer part of max, or one digit
            // when there is no max. For example, max 359.9 with 1 decimal and separator "." gives
            // "000.0".
            int digits = 1;
            if (max.HasValue) digits = decimal.Truncate(max.Value).ToString().Length;
            const char PlaceHolder = '0';
            String placeholder = new string(PlaceHolder, digits);
            if (decimals > 0)
            {
                placeholder = placeholder + decimalSeparator + new string(PlaceHolder, decimals);
            }
            const char Sign = '+';
            // A leading '+' reserves room for a sign only when negative values are allowed. For
            // example, min -90, max 90 and 2 decimals give "+00.00".
            if (min.HasValue && min.Value < 0) placeholder = Sign + placeholder;
            // The placeholder string becomes the display format passed to both number editors.
            Init(min, max, placeholder);
        }

        /// <summary>
        /// Used to update the limits.
        /// </summary>
        /// <param name="min">should be supplied at each call</param>
        /// <param name="max">should be supplied at each call</param>
        public void SetLimits(decimal min, decimal max)
        {
            // New limits are stored for later edits. In the Default product they take effect on
            // the next dialog open, through SetRange on the new dialog.
            this._min = min;
            this._max = max;

            // The products other than Default keep one panel alive, so its range must be pushed
            // now or it keeps the old limits.
            if (AppSettingsHelper.Product != ProductCode.Default)
            {
                //Nullable value type to avoid unwanted type casting 
                //e.g from decimal to decimal?
                _pnlNumberEditor.SetRange(min, max);
            }
        }

        private void Init(decimal? min, decimal? max, string format)
        {
			InitializeComponent();
			SuspendLayout();
            _format = format;
			_min = min;
			_max = max;

			// Every product but Default edits in this inline panel (btnEdit_Click).
			if (AppSettingsHelper.Product != ProductCode.Default)
			{
				Font panelFont = ThemeController.Instance.CurrentTheme.GetFont("BtnTextFontMainDefault");

				// max.Value throws when max is null, so the inline panel needs a max.
				_pnlNumberEditor = new NavNumericPanel(panelFont, max.Value, format, "");
				_pnlNumberEditor.Visible = false;
				_pnlNumberEditor.SetRange(min, max);
				_pnlNumberEditor.SetTickKeyHandler(HandleTickKey);
				_pnlNumberEditor.SetCrossKeyHandler(HandleCrossKey);
				Controls.Add(_pnlNumberEditor);

				_btnCancel = new MultiButton();
				_btnCancel.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
				_btnCancel.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
				_btnCancel.KeyMouseHoverBackgroundImage ="RightMenuBtnDefaultSelected";
				_btnCancel.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
				_btnCancel.KeyTextColorEnabled = "BtnTextColorDefaultActive";
				_btnCancel.KeyTextColorDisabled ="BtnTextColorDefaultInactive";
				_btnCancel.KeyFontMain = "BtnTextFontMainDefault";
				_btnCancel.Name = "btnCancel";
				_btnCancel.Text = "X";
				_btnCancel.DomainData = "";
				_btnCancel.StateChanged += new MultiChangedEventHandler(btnCancel_Click);
				_btnCancel.Visible = false;
				_btnCancel.NoFocusTransfer = FocusRequest.Up | FocusRequest.Down;
				Controls.Add(_btnCancel);

				_btnOk = new MultiButton();
				_btnOk.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
				_btnOk.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
				_btnOk.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
				_btnOk.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
				_btnOk.KeyTextColorEnabled = "BtnTextColorDefaultActive";
				_btnOk.KeyTextColorDisabled ="BtnTextColorDefaultInactive";
				_btnOk.KeyFontMain = "BtnTextFontMainDefault";
				_btnOk.Name = "btnOk";
				_btnOk.Text = LT.Get("Ok");
				_btnOk.DomainData = "";
				_btnOk.StateChanged += new MultiChangedEventHandler(btnOk_Click);
				_btnOk.Visible = false;
				_btnOk.NoFocusTransfer = FocusRequest.Up | FocusRequest.Down | FocusRequest.Right;

				Controls.Add(_btnOk);
			}

			ResumeLayout(false);
        }

		/// <summary>
		/// The tick key on the inline panel accepts the value, like the Ok button.
		/// </summary>
		public override bool HandleTickKey()
		{
			AcceptNumberFromPanel();
			return true;
		}

		/// <summary>
		/// The cross key on the inline panel discards the edit without raising ContentChanged.
		/// </summary>
		public override bool HandleCrossKey()
		{
			SetEditorPanel(false);
			return true;
		}

		protected override void btnEdit_Click(object sender, MultiChangedEventArgs e)
		{
			// The Default product edits in a pop-up dialog, and every other product uses the
			// inline keypad panel.
			if (AppSettingsHelper.Product == ProductCode.Default) SetEditorDialog(true);
			else SetEditorPanel(true);
		}

		private void SetEditorDialog(bool editorOn)
		{
			IFocusTransferPolicy newPolicy = null;
			SuspendLayout();

			IFocusable newFocus = null;

			if (editorOn)
			{
				lblContent.Visible = false;
				btnEdit.Visible = false;
				// A new dialog is built for each edit and dropped on close, so limits set in
				// between always apply. max.Value is required here too.
				_dlgNumberEditor = new NavNumberEditForm ( _max.Value, _format, "" );
				// The label text must parse under LT.NumberFmt, or Convert throws before the
				// editor opens.
				_dlgNumberEditor.NumericPanel.Number = Convert.ToDecimal ( lblContent.Text, LT.NumberFmt );
				_dlgNumberEditor.NumericPanel.SetRange(_min, _max);
				PrepareDialog();
				OpenEditor(_dlgNumberEditor);
                
				newPolicy = new FocusPolicy2D();
				newFocus = _dlgNumberEditor.NumericPanel.RightMost;
				// Registers this box as the active modal editor so that CloseEditor can be routed
				// back to it.
				NavEditorSingleton.Instance.CurrentEditor = this;
			}
			else if(_dlgNumberEditor!=null && _dlgNumberEditor.Visible)
			{
				// The handlers are detached after closing and before the reference is cleared, so
				// a later close event cannot reach a discarded dialog.
				CloseDialog();
				newPolicy = new FocusPolicyParentChild(typeof(NavTreeBranch));
				newFocus = btnEdit;
				_dlgNumberEditor.NumberEditComplete-=NumberEditComplete;
				_dlgNumberEditor.EditFormClosed-=EditFormClosed;
				_dlgNumberEditor=null;
			}

			ResumeLayout(false);
			// Focus moves after layout resumes, so it lands on a control that is already visible.
			SetNewFocus(newPolicy, newFocus);
		}

		private void PrepareDialog()
		{
			NavNumberEditForm dlg=_dlgNumberEditor;
			dlg.DialogMenu = new SoftKeyMenu();
			dlg.NumberEditComplete+=new NumberChangedEventHandler(NumberEditComplete);
			dlg.EditFormClosed+=EditFormClosed;
			dlg.Cursor=this.Cursor;
			// The dialog covers the parent's whole client area.
			dlg.Size = Parent.ClientSize;
			dlg.CurrentTheme=_currentTheme;
			dlg.SetupSoftKeyMenu();
		}

		private void SetEditorPanel(bool editorOn)
		{
			IFocusTransferPolicy newPolicy = null;
			SuspendLayout();

			IFocusable newFocus = null;

			if (editorOn)
			{
				lblContent.Visible = false;
				btnEdit.Visible = false;
				_pnlNumberEditor.Number = Convert.ToDecimal(lblContent.Text, LT.NumberFmt);
				_pnlNumberEditor.Visible = true;
				_btnCancel.Visible = true;
				_btnOk.Visible = true;

				newPolicy = new FocusPolicy2D();
				newFocus = _pnlNumberEditor.RightMost;
				NavEditorSingleton.Instance.CurrentEditor = this;
			}
			else if (_pnlNumberEditor.Visible)
			{
				ClosePanel();
				newPolicy = new FocusPolicyParentChild(typeof(NavTreeBranch));
				newFocus = btnEdit;
			}

			ResumeLayout(false);
			SetNewFocus(newPolicy, newFocus);
		}

		private void SetNewFocus(IFocusTransferPolicy policy, IFocusable newFocus)
		{
			FocusManager fm = FocusManager.FindFocusManager(this);
			// With no focus manager, or when the close branch did not run, focus is left
			// unchanged.
			if (fm != null && newFocus != null)
			{
				fm.SetPolicy(policy);
				fm.SetFocus(newFocus);
			}
		}

		private void btnOk_Click(object sender, MultiChangedEventArgs e)
		{
			AcceptNumberFromPanel();
		}

		private void btnCancel_Click(object sender, MultiChangedEventArgs e)
		{
			SetEditorPanel(false);
		}

		private void AcceptNumberFromPanel()
		{
			// Number is dereferenced with .Value, which assumes the panel always holds a number
			// when accepting.
			decimal? value = _pnlNumberEditor.Number;
			string s = value.Value.ToString(LT.NumberFmt);
			// Content is updated and the editor closed before ContentChanged is raised, so
			// listeners see the new text and the normal layout.
			Content = s;
			SetEditorPanel(false);
			if (_contentChanged!=null)
				_contentChanged(this, new NavTextboxContentChangedArgs(s));
		}

		private void EditFormClosed(object sender, EventArgs e)
		{
			SetEditorDialog ( false );
		}

		private void NumberEditComplete(Object sender, NumberEditEventArgs e)
		{
			decimal? value = _dlgNumberEditor.NumericPanel.Number;
			string s = value.Value.ToString(LT.NumberFmt);
			Content = s;
			SetEditorDialog ( false );
			if (_contentChanged!=null)
				_contentChanged(this, new NavTextboxContentChangedArgs(s));
		}

		/// <summary>
		/// Indicates whether the control gets focus from the focus manager
		/// </summary>
		public override bool CanGetFocus
		{
			// The inner buttons and panels take focus, never the box itself.
			get { return false; }
		}

		/// <summary>
		/// indicates whether the control draws it's own focus highlight
		/// </summary>
		public override bool ShowFocus
		{
			get { return false; }
			set { }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			//
			// NavNumericBox
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			if (_pnlNumberEditor != null)
			{
				_pnlNumberEditor.Location = lblContent.Location;
				_pnlNumberEditor.Size = lblContent.Size;

				_btnCancel.Location = btnEdit.Location;
				// In the inline layout the edit button's area is split in half, with cancel on
				// the left and ok on the right.
				_btnCancel.Size = new Size(btnEdit.Width/2, btnEdit.Height);
				_btnOk.Location = new Point(_btnCancel.Right, btnEdit.Top);
				_btnOk.Size = _btnCancel.Size;
			}
		}

		protected override void RefreshTheme()
		{
			// Theming is skipped until a theme has been assigned.
			if (_currentTheme == null)
				return;
			base.RefreshTheme();

			if (_pnlNumberEditor != null)
			{
				_pnlNumberEditor.ForeColor =  _currentTheme.GetColor("DialogFieldValueForeColor");
				_pnlNumberEditor.BackColor =  _currentTheme.GetColor("DialogFieldValueBackColor");
				_pnlNumberEditor.Font = _currentTheme.GetFont("DialogFieldValueFont");
				_btnOk.CurrentTheme = _currentTheme;
				_btnCancel.CurrentTheme = _currentTheme;
			}
		}

		private void ClosePanel()
		{
			lblContent.Visible = true;
			btnEdit.Visible = true;
			if (_pnlNumberEditor != null)
			{
				_pnlNumberEditor.Visible = false;
				_btnCancel.Visible = false;
				_btnOk.Visible = false;
			}
		}

		private void CloseDialog()
		{
			lblContent.Visible = true;
			btnEdit.Visible = true;
			base.CloseEditor();
		}

		public override void CloseEditor()
		{
			// The Default product closes through the base class's dialog path, and other products
			// hide the inline panel.
			if ( AppSettingsHelper.Product == ProductCode.Default )
				base.CloseEditor();
			else 
				SetEditorPanel ( false );
		}
	}
}
