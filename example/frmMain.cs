/*
 * Hosts the dialog stack for the Navsuite controls: dialogs are registered by key, opened onto a
 * stack whose last entry is the top dialog, and closed from the top down. One FocusManager is
 * shared by all open dialogs and is reloaded by ActivateDialog whenever a dialog comes to the top,
 * so the arrow keys only reach the top dialog's controls and menu. A dialog must be registered
 * before it is opened. ProcessCmdKey turns keyboard keys into keypad actions on the top dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Example
{
	/// <summary>
	/// The host's part: the main form that holds the dialog stack and the keypad focus manager,
	/// and routes the keypad keys (arrows, Enter = tick, Escape = cross, Tab = menu toggle).
	/// </summary>
	public class frmMain : Form, IDialogManager, IHasFocusManager
	{
		private readonly FocusManager _focusManager = new FocusManager();
		/// <summary>
		/// Re-registering a key replaces the dialog stored under it.
		/// </summary>
		private readonly Dictionary<string, NavDialog> _dialogs = new Dictionary<string, NavDialog>();
		private readonly List<NavDialog> _stack = new List<NavDialog>();
		/// <summary>
		/// Numbers the message dialogs (Message1, Message2, ...), so a message shown over another
		/// gets its own key and does not replace it.
		/// </summary>
		private int _messageCount;

		public frmMain()
		{
			Name = "frmMain";
			Text = "Navsuite controls";
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Location = new System.Drawing.Point(0, 0);
			ClientSize = ThemeController.Instance.CurrentTheme.GetSize(ThemeSize.FullClientSize);
		}

		public FocusManager GetFocusManager()
		{
			return _focusManager;
		}

		public void RegisterDialog(NavDialog newDialog)
		{
			_dialogs[newDialog.Key] = newDialog;
		}

		public NavDialog GetNavDialog(string key)
		{
			NavDialog dlg;
			return _dialogs.TryGetValue(key, out dlg) ? dlg : null;
		}

		public bool HasOpenDialogs
		{
			get { return _stack.Count > 0; }
		}

		public NavDialog TopDialog
		{
			get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
		}

		public void OpenDialog(string key)
		{
			// A key that was never registered throws KeyNotFoundException here.
			NavDialog dlg = _dialogs[key];
			_stack.Add(dlg);
			dlg.DialogManager = this;
			Controls.Add(dlg);
			dlg.BringToFront();
			// FindFocusManager reaches this form through these providers, so they are set before
			// ActivateDialog hands out focus.
			dlg.FocusManagerProvider = this;
			dlg.DialogMenu.FocusManagerProvider = this;
			ActivateDialog(dlg);
		}

		private void ActivateDialog(NavDialog dlg)
		{
			_focusManager.SetPolicy(dlg.GetFocusPolicy());
			List<object> items = new List<object>(dlg.GetFocusableControls());
			// The menu is added only when it is neither a child of the dialog nor already listed,
			// so it appears once in the focus set.
			if (!dlg.Contains(dlg.DialogMenu) && !items.Contains(dlg.DialogMenu))
			{
				items.Add(dlg.DialogMenu);
			}
			// A menu that is not itself focusable contributes its focusable descendants here.
			_focusManager.SetFocusableControls(false, items.ToArray());
			dlg.DialogMenu.InitFocus();
			dlg.InitFocus(_focusManager);
			if (_focusManager.GetFocus() == null)
			{
				// a dialog with nothing to focus in its content starts on its menu
				dlg.DialogMenu.InitFocus();
			}
		}

		public NavDialog CloseDialog()
		{
			NavDialog dlg = TopDialog;
			if (dlg == null)
			{
				return null;
			}
			// Popped first, so TopDialog already names the dialog below while AfterClosed and
			// Cleanup run on the closed one.
			_stack.RemoveAt(_stack.Count - 1);
			dlg.CloseEditors();
			Controls.Remove(dlg);
			Focus();
			Refresh();
			dlg.AfterClosed();
			dlg.Cleanup();
			// The shared manager still holds the closed dialog's controls until the dialog below
			// is activated again.
			if (_stack.Count > 0)
			{
				ActivateDialog(TopDialog);
			}
			return dlg;
		}

		public void CloseAllDialogs()
		{
			while (_stack.Count > 0)
			{
				CloseDialog();
			}
		}

		public void CloseSubdialogs(string key, bool inclusive)
		{
			NavDialog dlg = GetNavDialog(key);
			// Does nothing when the key is unregistered or its dialog is not open. With a stack
			// Main, Grid, Message1, CloseSubdialogs("Main", false) closes Message1, then Grid, and
			// leaves Main; with inclusive true it closes Main as well.
			while (_stack.Contains(dlg) && (TopDialog != dlg || inclusive))
			{
				CloseDialog();
			}
		}

		public void ShowMessageReturn(string message, string title)
		{
			ShowMessage(message, title, LT.Get("Ok"), null, null);
		}

		public void ShowMessageOkCancel(string message, string title, NavMessageResponseDelegate responseMethod)
		{
			ShowMessage(message, title, LT.Get("Ok"), LT.Get("Cancel"), responseMethod);
		}

		public void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText)
		{
			ShowMessage(message, title, buttonTopText, buttonBottomText, null);
		}

		/// <summary>
		/// Opens a message dialog; a menu key closes it first, then answers through the response method.
		/// </summary>
		public void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText, NavMessageResponseDelegate responseMethod)
		{
			NavMessageDialog dlg = new NavMessageDialog("Message" + (++_messageCount));
			dlg.DialogMenu = CreateMenu();
			dlg.DialogMenu.AddPanel("MessagePanel");
			dlg.MessageText = message;
			dlg.DialogTitle = title;
			dlg.ResponseMethod = responseMethod;
			foreach (string text in new string[] { buttonTopText, buttonBottomText })
			{
				// ShowMessageReturn and ShowReport pass no bottom text, so their messages get a
				// single button.
				if (text == null)
				{
					continue;
				}
				dlg.DialogMenu.AddButton("MessagePanel", "btn" + text, text, delegate(object sender, MultiChangedEventArgs e)
				{
					// The message is closed before the response runs, so the response sees the
					// dialog below as TopDialog and may open a new dialog on top.
					CloseDialog();
					if (responseMethod != null)
					{
						responseMethod(sender, new NavMessageResponseEventArgs(text));
					}
				}, System.Drawing.Point.Empty);
				MultiButton button = dlg.DialogMenu.GetLastButton();
				if (text == buttonTopText)
				{
					dlg.DirectOKButton = button;
				}
				// With one button it is the return button; with two, only the bottom one is, e.g.
				// Cancel in ShowMessageOkCancel.
				button.IsReturn = buttonBottomText == null || text == buttonBottomText;
			}
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			dlg.DialogMenu.SetCurrentPanel("MessagePanel");
			RegisterDialog(dlg);
			OpenDialog(dlg.Key);
		}

		public void ShowReport(string report, string title)
		{
			ShowMessage(report, title, LT.Get("Ok"), null, null);
		}

		/// <summary>
		/// A right-hand soft-key menu with the theme keys and sizes of the library's own editor menus;
		/// set before panels and buttons are added, as they are copied then.
		/// </summary>
		public SoftKeyMenu CreateMenu()
		{
			Theme theme = ThemeController.Instance.CurrentTheme;
			SoftKeyMenu menu = new SoftKeyMenu();
			menu.KeyDefaultButtonFontMain = "BtnTextFontMainDefault";
			menu.KeyDefaultButtonFontValue = "BtnTextFontValueDefault";
			menu.KeyDefaultButtonTextColorActive = "BtnTextColorDefaultActive";
			menu.KeyDefaultButtonTextColorInactive = "BtnTextColorDefaultInactive";
			menu.KeyDefaultAdditionalTextColorActive = "BtnAddTextColorDefaultActive";
			menu.KeyDefaultButtonNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			menu.KeyDefaultButtonMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			menu.KeyDefaultButtonMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			menu.KeyDefaultPanelBackgroundImage = "RightMenuBkg";
			menu.MenuOrientation = MenuOrientation.Vertical;
			menu.MenuSpacer = theme.GetDimension(ThemeDimension.PageBorderSize);
			menu.ButtonSize = theme.GetSize(ThemeSize.SoftKeyButton);
			menu.ButtonSpacing = theme.GetDimension(ThemeDimension.SoftkeyButtonSpacing);
			return menu;
		}

		public void SetDialogMenuPanel(string panelName)
		{
			// Needs an open dialog: with an empty stack, TopDialog is null.
			TopDialog.DialogMenu.SetCurrentPanel(panelName);
		}

		/// <summary>
		/// Routes the keypad keys to the top dialog: arrows move the focus, Enter is the tick key,
		/// Escape the cross key and Tab toggles between content and menu.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			NavDialog dlg = TopDialog;
			if (dlg == null)
			{
				// With no dialog open, every key gets the form's default handling.
				return base.ProcessCmdKey(ref msg, keyData);
			}
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					dlg.DialogFocusTransfer(keyData);
					// Returning true marks the key as handled, so the form does not use it for its
					// own navigation.
					return true;
				case Keys.Enter:
					// A focused control that does not use the tick key passes it to a parent that
					// implements IHasFocusableChildren.
					IFocusable focus = _focusManager.GetFocus();
					NavMessageDialog message = dlg as NavMessageDialog;
					if (focus == null && message != null && message.DirectOKButton != null)
					{
						// a message's OK key never takes the focus: the tick key presses it
						message.DirectOKButton.HandleTickKey();
					}
					else if (focus != null && !focus.HandleTickKey() && focus.Parent is IHasFocusableChildren)
					{
						((IHasFocusableChildren)focus.Parent).HandleTickKey();
					}
					return true;
				case Keys.Escape:
					dlg.HandleCrossKey();
					return true;
				case Keys.Tab:
					dlg.ToggleFocus();
					return true;
			}
			// The remaining keys go to pan, zoom and application keys in that order; the first
			// handler that returns true stops the chain.
			return dlg.HandlePanButton(keyData) || dlg.HandleZoomButton(keyData) || dlg.HandleAppKeys(keyData)
				|| base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
