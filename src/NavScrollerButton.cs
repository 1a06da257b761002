namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Signature for scroller button click handlers.
	/// </summary>
	public delegate void ButtonClickedDelegate(object sender, NavScrollerButtonEventArgs e);
}
