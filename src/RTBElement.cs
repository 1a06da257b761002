namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// One paragraph of an <see cref="RTBPage"/>: a text segment, an image or a table.
	/// </summary>
	public class RTBElement
	{
		private readonly ElementType _type;
		private readonly object _content;

		public RTBElement(RTBTextSegment text)
		{
			_type = ElementType.Text;
			_content = text;
		}

		public RTBElement(RTBImage image)
		{
			_type = ElementType.Image;
			_content = image;
		}

		public RTBElement(RTBTable table)
		{
			_type = ElementType.Table;
			_content = table;
		}

		/// <summary>
		/// The rich text of the element; images and tables are sized to <paramref name="richTextBox"/>.
		/// </summary>
		public string GetRichText(NavRichTextEditBox richTextBox)
		{
			switch (_type)
			{
				case ElementType.Image:
					return ((RTBImage)_content).GetRichText(richTextBox);
				case ElementType.Table:
					return ((RTBTable)_content).ConvertTableToRT(richTextBox, richTextBox.Font);
				default:
					return ((RTBTextSegment)_content).GetRichText();
			}
		}
	}
}
