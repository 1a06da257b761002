namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Raised when a position editor accepts a new position.
	/// </summary>
	public delegate void PositionChangedEventHandler(object sender, PositionEditEventArgs e);

	/// <summary>
	/// Raised when a TDs editor accepts a new pair of time differences.
	/// </summary>
	public delegate void TDsChangedEventHandler(object sender, TDsEditEventArgs e);

	/// <summary>
	/// Raised when a number editor accepts a number.
	/// </summary>
	public delegate void NumberChangedEventHandler(object sender, NumberEditEventArgs e);
}
