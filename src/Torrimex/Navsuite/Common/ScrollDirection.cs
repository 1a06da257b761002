namespace Torrimex.Navsuite.Common
{
	/// <summary>
	/// Direction in which a grid or list scrolls.
	/// </summary>
	public enum ScrollDirection
	{
		Up,
		Down,
		Left,
		Right,
	}
}
