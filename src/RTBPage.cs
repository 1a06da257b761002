/*
 * Keeps RTBElement objects in insertion order and turns them into one RTF string. The string is a
 * fixed opening block, then each element's GetRichText output for the given box, then a closing
 * paragraph mark and brace.
 */
using System.Collections;

namespace Torrimex.Navsuite.Common.UI
{
	public class RTBPage
	{
		#region Consts

		private const string _richTextStart = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n{\\colortbl ;\\red255\\green0\\blue0;\\red0\\green0\\blue255;}\r\n{\\*\\generator Msftedit 5.41.15.1507;}\\viewkind4\\uc1\\pard";

		private const string _richTextEnd = "\\par\r\n}\r\n";
		#endregion Consts

		#region Declarations
		private ArrayList _elements = new ArrayList();
		#endregion Declarations

		#region Constructors
		public RTBPage()
		{
		}
		#endregion Constructors

		#region Methods
		public void AddParagraph(RTBElement newParagraph)
		{
			_elements.Add(newParagraph);
		}

		public void RemoveParagraph(RTBElement paragraph)
		{
			// ArrayList.Remove drops only the first matching entry and does nothing when none
			// matches.
			_elements.Remove(paragraph);
		}

		public void ClearParagraphs()
		{
			_elements.Clear();
		}
		
		public string GenerateRichText(Torrimex.Navsuite.Common.UI.NavRichTextEditBox richTextBox)
		{
			string richText;

			richText = _richTextStart;

			// With no elements, the result is just the start and end constants joined together.
			foreach (RTBElement element in _elements)
			{
				richText += element.GetRichText(richTextBox);
			}

			richText += _richTextEnd;

			return richText;
		}
		#endregion Methods
	}
}
