/*
 * Declares the delegate types that the UI controls in this namespace use for their events and
 * callbacks. Most follow the sender-plus-arguments event pattern, while a few take the control
 * itself or nothing at all and return a bool that the caller can act on.
 */
using System;

namespace Torrimex.Navsuite.Common.UI
{
	public delegate void ActivateEventHandler(object sender, EventArgs e);

	/// <summary>
	/// Unlike the event handlers here, this one receives the NavEnumBox directly and an integer
	/// carry, with no sender object.
	/// </summary>
	public delegate void CarryBorrowHandler(NavEnumBox box, int carry);

	public delegate void DateSelectedDelegate(object sender, DateSelectedEventArgs e);

	public delegate void EditFormClosedDelegate(object sender, EventArgs e);

	public delegate void ExternalFocusHandler(FocusExternalHandlingArgs args);

	public delegate void GridRowClickedEventHandler(object sender, GridRowSelectedEventArgs e);

	public delegate void ImageSelectedDelegate(object sender, ImageSelectedEventArgs e);

	public delegate void MultiChangedEventHandler(object sender, MultiChangedEventArgs e);

	public delegate void MultiClickedEventHandler(object sender, EventArgs e);

	public delegate void NavCheckBoxStateChangedEventHandler(object sender, NavCheckBoxStateChangedArgs e);

	/// <summary>
	/// The validators return a bool verdict about the box or group passed in, instead of the void
	/// return of the event handlers.
	/// </summary>
	public delegate bool NavEnumBoxValidator(NavEnumBox box);

	public delegate bool NavEnumGroupKeyHandler();

	public delegate bool NavEnumGroupValidator(NavEnumGroup grp);

	public delegate void NavListboxItemSelectedEventHandler(object sender, NavListboxItemSelectedArgs e);

	public delegate void NavMessageResponseDelegate(object sender, NavMessageResponseEventArgs e);

	public delegate void NavScrollButtonClickedDelegate(object sender, NavScrollButtonClickedEventArgs e);

	public delegate void NavTextboxContentChangedEventHandler(object sender, NavTextboxContentChangedArgs e);

	public delegate void NavTreeConfigurationChangedEventHandler(object sender, NavTreeConfigurationChangedArgs e);

	public delegate void NodeClicked(object sender, NodeClickedEventArgs e);

	public delegate void NodeExpanded(object sender, NodeExpandedEventArgs e);
}
