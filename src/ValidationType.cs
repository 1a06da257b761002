namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// How an edited text is checked. Each name is an LT key whose translation is the regular
	/// expression the text must match; None means no check.
	/// </summary>
	public enum ValidationType
	{
		None = 0,
		PanelName,
	}
}
