/*
 * A family of Windows Forms field controls, each showing a title and a value and editing that
 * value in a dialog. NavEditorBase finds a dialog manager by walking up the parent chain, opens
 * the dialog through it and keeps it in _OpenDialog until CloseEditor releases it. NavTextBoxBase
 * lays out a title label, a content label and an edit button from width fractions, and routes the
 * button to a virtual click handler. NavPositionBox uses that handler to build a position edit
 * form, then writes the edited position back and raises PositionEditComplete. ConfirmToEdit has an
 * event-handler signature and opens the form only for a confirmed response.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// _OpenDialog is set by OpenEditor and cleared only by a successful CloseEditor, and
	/// HasOpenEditor reports it.
	/// </summary>
	public abstract class NavEditorBase : UserControl, IFormContainer, IHasTheme, INeedsCleanup
	{
		protected NavEditDialog _OpenDialog;
		protected Theme _currentTheme;
		protected Point _editFormLocation = Point.Empty;

		protected abstract void RefreshTheme();

		/// <summary>
		/// The control must sit under an ancestor that is an IDialogManager or NavDialog, or
		/// manager is null here. Launcher is set before registering, and the dialog is then opened
		/// by its Key.
		/// </summary>
		public void OpenEditor(NavEditDialog dlg)
		{
			_OpenDialog = dlg;
			dlg.Launcher = this;
			IDialogManager manager = FindDialogManager();
			manager.RegisterDialog(dlg);
			manager.OpenDialog(dlg.Key);
		}

		/// <summary>
		/// Closes only when this control's dialog is the manager's top dialog. Otherwise
		/// _OpenDialog stays set, so HasOpenEditor remains true and a later call can try again.
		/// </summary>
		public virtual void CloseEditor()
		{
			if (_OpenDialog != null)
			{
				IDialogManager manager = FindDialogManager();

				if (manager.TopDialog == _OpenDialog)
				{
					manager.CloseDialog();
					_OpenDialog.Launcher = null;
					_OpenDialog = null;
				}
			}
		}

		/// <summary>
		/// Returns at the first ancestor that is either an IDialogManager or a NavDialog, whichever
		/// comes first, and null after the top-level control.
		/// </summary>
		protected IDialogManager FindDialogManager()
		{
			for (Control c = this.Parent; c != null; c = c.Parent)
			{
				if (c is IDialogManager)
					return (IDialogManager)c;
				else if (c is NavDialog)
					return ((NavDialog)c).DialogManager;
			}
			return null;
		}

		/// <summary>
		/// Key hooks report "not handled" by default, so derived controls override only the keys
		/// they use.
		/// </summary>
		public virtual bool HandleTickKey() { return false; }
		public virtual bool HandleCrossKey() { return false; }
		public virtual void HandleZoomKeys(Keys keyCode) { }

		public bool HasOpenEditor
		{
			get
			{
				return (_OpenDialog != null);
			}
		}

		public Point EditFormLocation
		{
			set
			{
				_editFormLocation = value;
			}
			get
			{
				return (_editFormLocation);
			}
		}

		public Theme CurrentTheme
		{
			get
			{
				return _currentTheme;
			}
			set
			{
				_currentTheme = value;
				// RefreshTheme runs on every assignment, including null, and NavTextBoxBase's
				// version returns early on null.
				RefreshTheme();
			}
		}

		#region INeedsCleanup Members

		/// <summary>
		/// Closes an open editor, subject to the same top-dialog rule as CloseEditor.
		/// </summary>
		public virtual void CleanUp()
		{
			CloseEditor();
		}

		#endregion
	}

	public class NavTextBoxBase : NavEditorBase, IFocusable
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Fractions of the control's width; the edit button takes what is left, so 0.7 and 0.2
		/// leave it 0.1.
		/// </summary>
		protected float _titleWidth = 0.7f;
		protected float _contentWidth = 0.2f;
		protected Label lblTitle;
		protected Label lblContent;
		protected MultiButton btnEdit;

		/// <summary>
		/// -1 means the button takes the full control height.
		/// </summary>
		private int _MaximumButtonHeight = -1;
		protected int _maxLength;
		protected bool _readOnly;

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblContent = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			//  
			this.lblTitle.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(72, 40);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblContent
			// 
			this.lblContent.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
			this.lblContent.BackColor = System.Drawing.Color.White;
			this.lblContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblContent.ForeColor = System.Drawing.Color.Black;
			this.lblContent.Location = new System.Drawing.Point(72, 0);
			this.lblContent.Name = "lblContent";
			this.lblContent.Size = new System.Drawing.Size(144, 40);
			this.lblContent.TabIndex = 1;
			this.lblContent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblContent.Enabled = false;
			// 
			// NavTextBox
			//  
			this.BackColor = System.Drawing.Color.Silver;
			this.Controls.Add(this.lblContent);
			this.Controls.Add(this.lblTitle);
			this.Name = "NavTextBox";
			this.Size = new System.Drawing.Size(288, 40);
			this.ResumeLayout(false);
		}

		#region Properties

		public string Title
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				lblTitle.Text = value;
			}
		}

		public string Content
		{
			get
			{
				return lblContent.Text;
			}
			set
			{
				lblContent.Text = value;
			}
		}

		public string ButtonText
		{
			get
			{
				return btnEdit.Text;
			}
			set
			{
				btnEdit.Text = value;
			}
		}

		public MultiButton GetEditButton()
		{
			return btnEdit;
		}

		public float TitleWidth
		{
			get
			{
				return _titleWidth;
			}
			set
			{
				_titleWidth = value;
			}
		}

		public float ContentWidth
		{
			get
			{
				return _contentWidth;
			}
			set
			{
				_contentWidth = value;
			}
		}

		public int MaxLength
		{
			get
			{
				return _maxLength;
			}
			set
			{
				_maxLength = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				_readOnly = value;
				// Enabled and State are both set, so the button's drawn look follows the read-only
				// flag.
				lblContent.Enabled = !_readOnly;
				btnEdit.Enabled = !_readOnly;
				btnEdit.State = _readOnly ? ButtonState.Disabled : ButtonState.Enabled;
				Invalidate();
			}
		}

		public ContentAlignment TitleAlignment
		{
			get
			{
				return lblTitle.TextAlign;
			}
			set
			{
				lblTitle.TextAlign = value;
			}
		}

		public ContentAlignment ContentAlignment
		{
			get
			{
				return lblContent.TextAlign;
			}
			set
			{
				lblContent.TextAlign = value;
			}
		}
		
		/// <summary>
		/// Define the maximum button height. Default -1 is no maximum.
		/// </summary>
		public int MaximumButtonHeight
		{
			get
			{
				return _MaximumButtonHeight;
			}
			set
			{
				_MaximumButtonHeight = value;
			}
		}
		#endregion

		public NavTextBoxBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			// Add Edit Button
			btnEdit = new MultiButton();
			btnEdit.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			btnEdit.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			btnEdit.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			btnEdit.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
			btnEdit.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			btnEdit.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			btnEdit.KeyFontMain = "BtnTextFontMainDefault";
			btnEdit.Name = "btnEdit";
			btnEdit.Text = (Toolkit.LanguageTranslation.LT.Get("EDIT"));
			btnEdit.DomainData = "";
			// Button state changes reach the virtual btnEdit_Click, which derived classes
			// override.
			btnEdit.StateChanged += new MultiChangedEventHandler(btnEdit_Click);
			btnEdit.Visible = true;
			Controls.Add(btnEdit);
		}

		/// <summary>
		/// With Width 288 and fractions 0.25 and 0.5, the title is 72 wide, the content is 144 wide
		/// at x 72, and the button sits at x 216 with width 72. Fractions changed after
		/// construction take effect only at the next resize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			lblTitle.Size = new Size((int)(Width * _titleWidth), Height);
			lblContent.Width = (int)(Width * _contentWidth);
			lblTitle.Location = new Point(0, 0);
			lblContent.Location = new Point(lblTitle.Width, 0);

			if (btnEdit != null)
			{
				btnEdit.Location = new Point(lblContent.Right, lblContent.Top);
				btnEdit.Width = this.Width - (lblTitle.Width + lblContent.Width);
				// Height is capped only when a maximum is set and is smaller than the control's
				// height.
				if (this._MaximumButtonHeight != -1 && this.Height > this._MaximumButtonHeight)
					btnEdit.Height = this._MaximumButtonHeight;
				else
					btnEdit.Height = this.Height;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Does nothing without a theme; otherwise it themes the button and forces it visible.
		/// </summary>
		protected override void RefreshTheme()
		{
			if (_currentTheme == null)
				return;

			if (btnEdit != null)
			{
				btnEdit.CurrentTheme = _currentTheme;
				btnEdit.Visible = true;
			}
			lblTitle.ForeColor = _currentTheme.GetColor("DialogFieldTitleForeColor");
			lblTitle.BackColor = _currentTheme.GetColor("DialogFieldTitleBackColor");
			lblTitle.Font = _currentTheme.GetFont("DialogFieldTitleFont");

			lblContent.ForeColor = _currentTheme.GetColor("DialogFieldValueForeColor");
			lblContent.BackColor = _currentTheme.GetColor("DialogFieldValueBackColor");
			lblContent.Font = _currentTheme.GetFont("DialogFieldValueFont");
		}

		protected virtual void btnEdit_Click(object sender, MultiChangedEventArgs e)
		{
		}

		#region IFocusable Members
		public virtual Size FocusSize
		{
			get
			{
				return Size;
			}
		}

		/// <summary>
		/// Centre of the control in screen coordinates, found through the parent; Point.Empty when
		/// the control has no parent.
		/// </summary>
		public virtual Point FocusCenter
		{
			get
			{
				Point pt = Location;
				pt.Offset(Width >> 1, Height >> 1);

				if (Parent != null)
					return Parent.PointToScreen(pt);
				else
					return Point.Empty;
			}
		}

		/// <summary>
		/// This control can't take focus, and it ignores focus requests and ShowFocus.
		/// </summary>
		public virtual bool CanGetFocus
		{
			get { return false; }
		}

		public virtual bool HandleFocusRequest(FocusRequest req)
		{
			return false;
		}

		public virtual bool ShowFocus
		{
			get
			{	return false; }
			set { }
		}

		public void ReceiveFocusFrom(IFocusable previous)
		{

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

	public class NavPositionBox : NavTextBoxBase
	{
		private GlobePoint _currentPosition = GlobePoint.Zero;
		private string _formatChangeText;
		
		/// <summary>
		/// This event fires before a Position Edit, which is an event that could change TD's. This event gives a way for the main form to allow cancellation by showing a dialog before this occurs.
		/// </summary>
		public NavMessageResponseDelegate ConfirmationToEditNeeded;

		/// <summary>
		/// This event is fired when the position has been changed by the editor.
		/// </summary>
		public event PositionChangedEventHandler PositionEditComplete;

		/// <summary>
		/// A narrower title and wider content leave room for the two-line latitude and longitude
		/// text.
		/// </summary>
		public NavPositionBox()
		{
			_formatChangeText = Toolkit.LanguageTranslation.LT.Get("_formatChangeText");
			_titleWidth = 0.25f;
			_contentWidth = 0.5f;
		}

		/// <summary>
		/// Both EditFormClosed and PositionEditComplete lead to CloseEditor, so the dialog is
		/// released either way.
		/// </summary>
		public void ConfirmToEdit(object sender, NavMessageResponseEventArgs e)
		{
			if (e.Confirmed)
			{
				NavPositionEditForm dlg = new NavPositionEditForm(_currentPosition,
					PositionFormat, _formatChangeText);
				dlg.DialogMenu = new SoftKeyMenu();
				dlg.PositionEditComplete +=new PositionChangedEventHandler(_editForm_PositionEditComplete);
				dlg.EditFormClosed +=new EditFormClosedDelegate(_editForm_EditFormClosed);
				dlg.Cursor = Cursor;
				dlg.Size = Parent.ClientSize;
				// Inside a NavTree grandparent the form covers the tree's visible window.
				// Otherwise it fills the parent's client size at EditFormLocation, or at the
				// grandparent's client origin on screen while that is Point.Empty.
				NavTree parentTree = this.Parent.Parent as NavTree;
				if (parentTree != null)
				{
					dlg.Location = parentTree.VisibleWindowLocation;
					dlg.Size = new Size(parentTree.Width, parentTree.VisibleWindowHeight);
				}
				else
				{
					dlg.Size = Parent.ClientSize;
					if (_editFormLocation == Point.Empty)						
						dlg.Location = Parent.Parent.PointToScreen(Parent.Parent.ClientRectangle.Location);
					else
						dlg.Location = _editFormLocation;
				}
				dlg.CurrentTheme = _currentTheme;
				dlg.SetupSoftKeyMenu();

				if (AppSettingsHelper.Product == ProductCode.g525)
					dlg.UseButtons(false);

				OpenEditor(dlg);
				FocusManager manager = FocusManager.FindFocusManager(dlg);

				// Focuses the first latitude entry, falling back to entryLat2 when SetFocusName
				// returns null for entryLat1.
				if(manager.SetFocusName("entryLat1") == null)
					manager.SetFocusName("entryLat2");
			}
		}

		/// <summary>
		/// With a listener attached, editing waits on the listener's response; with none, it
		/// proceeds as if confirmed.
		/// </summary>
		protected override void btnEdit_Click(object sender, MultiChangedEventArgs e)
		{
			if (ConfirmationToEditNeeded != null)
				ConfirmationToEditNeeded.Invoke(this, new NavMessageResponseEventArgs("_TDsWouldBeChanged"));
			else
				ConfirmToEdit(this, NavMessageResponseEventArgs.Confirmation);
		}

		#region Properties

		public GlobePoint CurrentPosition
		{
			get
			{
				return _currentPosition;
			}
			set
			{
				_currentPosition = value;
				UpdateContent();
			}
		}

		public PositionFormat PositionFormat
		{
			get { return DetermineCurrentPositionFormat(); }
		}

		#endregion

		/// <summary>
		/// Formats a latitude of 0.0 with the current provider and looks for the seconds symbol;
		/// without it the format is decimal minutes. The result is recomputed on every
		/// PositionFormat read.
		/// </summary>
		private PositionFormat DetermineCurrentPositionFormat()
		{
			string formattedLat = string.Format(Common.UnitConversion.NauticalFormatProvider.Instance,
				"{0:ns.Latitude}", 0.0);

			if (!formattedLat.Contains(Toolkit.LanguageTranslation.LT.Get("_secondsSymbol")))
				return PositionFormat.DecimalMinutes;
			else
				return PositionFormat.DecimalSeconds;
		}

		/// <summary>
		/// Latitude and longitude go on two lines, with leading spaces before the latitude.
		/// </summary>
		void UpdateContent()
		{
			this.Content = string.Format(Common.UnitConversion.NauticalFormatProvider.Instance,
					"  {0:ns.Latitude}{1}{2:ns.Longitude}",
					_currentPosition.Position.LatDeg,
					Environment.NewLine,
					_currentPosition.Position.LonDeg);
		}

		private void _editForm_EditFormClosed(object sender, EventArgs e)
		{
			CloseEditor();
		}

		private void _editForm_PositionEditComplete(object sender, PositionEditEventArgs e)
		{
			// The field is written directly and Content refreshed before the editor is closed and
			// PositionEditComplete is raised, so handlers see the new text.
			this._currentPosition = e.Position;
			UpdateContent();
			CloseEditor();
			if (PositionEditComplete != null)
				PositionEditComplete(this, e);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// NavPositionBox
			// 
			this.Name = "NavPositionBox";
			this.ResumeLayout(false);

		}

		protected override void RefreshTheme()
		{
			base.RefreshTheme();
		}
	}

	/// <summary>
	/// A black, double-buffered panel.
	/// </summary>
	public class NavPanel : Panel
	{
		public NavPanel()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		private void InitializeComponent()
		{
			this.BackColor = Color.Black;
		}
	}
}
