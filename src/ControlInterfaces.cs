/*
 * Declares the contracts the UI uses for dialogs, keyboard focus, theming and cleanup. Focusable
 * controls report their size, centre and readiness and answer directional requests. A transfer
 * policy picks the next control from an array, given the current index and a FocusRequest.
 * Containers are told when a child gains or loses focus, and tick and cross key handling appears
 * on focusables, focus containers and INavInput alike.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	public interface IDialogManager
	{
		void RegisterDialog(NavDialog newDialog);
		NavDialog GetNavDialog(string key);
		bool HasOpenDialogs { get; }
		NavDialog TopDialog { get; }
		void OpenDialog(string key);
		NavDialog CloseDialog();
		void CloseAllDialogs();
		void CloseSubdialogs(string key, bool inclusive);
		void ShowMessageReturn(string message, string title);
		void ShowMessageOkCancel(string message, string title, NavMessageResponseDelegate responseMethod);
		void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText);
		void ShowMessage(string message, string title, string buttonTopText, string buttonBottomText, NavMessageResponseDelegate responseMethod);
		void ShowReport(string report, string title);
		void SetDialogMenuPanel(string panelName);
	}

	public interface IFocusLinked
	{
		FocusLink FocusLink { get; set; }
	}

	public interface IFocusTransferPolicy
	{
		/// <summary>
		/// Given the candidate controls, the index of the one holding focus and the requested
		/// direction, returns the control that should receive focus next.
		/// </summary>
		IFocusable GetFocus(IFocusable[] controls, int current, FocusRequest req);
	}

	public interface IFocusable
	{
		Control Parent { get; }
		Size FocusSize { get; }
		Point FocusCenter { get; }
		bool CanGetFocus { get; }
		bool HandleFocusRequest(FocusRequest req);
		void ReceiveFocusFrom(IFocusable previous);
		bool ShowFocus { get; set; }
		bool HandleTickKey();
		bool HandleCrossKey();
	}

	/// <summary>
	/// Internal, unlike the public INavModalEditor that declares the same CloseEditor method.
	/// </summary>
	internal interface IFormContainer
	{
		void CloseEditor();
	}

	public interface IHasFocusManager
	{
		FocusManager GetFocusManager();
	}

	public interface IHasFocusableChildren
	{
		void NotifyFocus(IFocusable focusChild, bool gotFocus);
		bool HandleTickKey();
		bool HandleCrossKey();
	}

	public interface IHasTheme
	{
		Torrimex.Navsuite.UI.Theme CurrentTheme { set; }
	}

	public interface INavInput
	{
		void HandleTickKey();
		void HandleCrossKey();
		bool HandleFocusKey(FocusRequest req);
	}

	public interface INavModalEditor
	{
		void CloseEditor();
	}

	public interface INeedsCleanup
	{
		void CleanUp();
	}

	public interface ISelectableLeaf
	{
		bool Selected { get; set; }
		string Code { get; set; }
		event EventHandler LeafClicked;
	}
}
