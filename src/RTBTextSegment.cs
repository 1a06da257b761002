/*
 * Wraps text in RTF control words by style code: "24" gives bold plus colour table entry 2, "92"
 * bold, "7" italic; other codes return the text unchanged, and closing words reset formatting.
 */
using System;

namespace Torrimex.Navsuite.Common.UI
{
	public class RTBTextSegment
	{
		private string _text = String.Empty;
		private string _style = String.Empty;
		
		public RTBTextSegment(string text, string style)
		{
			_text = text;
			_style = style;
		}

		public string GetRichText()
		{
			string s = string.Empty;

			switch (_style)
			{
				case "24":
					s += @"\b \cf2 ";
					break;
				case "92":
					s += @"\b ";
					break;

				case "7":
					s += @"\i ";
					break;
			}
			
			s += _text;
			
			switch (_style)
			{
				case "24":
					s += @"\b0 \cf0 ";
					break;
				case "92":
					s += @"\b0 ";
					break;

				case "7":
					s += @"\i0 ";
					break;
			}
			
			return s;
		}
	}
}
