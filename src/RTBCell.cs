namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A table cell for <see cref="RTBTable"/>: an optional image, shrunk to the cell width,
	/// followed by optional text.
	/// </summary>
	public class RTBCell
	{
		public readonly bool isImage;
		public readonly RTBImage cellImage;
		public readonly string textValue;

		public RTBCell(string text)
			: this(null, text)
		{
		}

		public RTBCell(RTBImage image, string text)
		{
			isImage = image != null;
			cellImage = image;
			textValue = text;
		}
	}
}
