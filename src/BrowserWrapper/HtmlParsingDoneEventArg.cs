/*
 * Event data for a finished HTML parse: the constructor stores the original URL, a caller-supplied
 * identifier object and the parsed MSHTML document in private fields.
 */
using System;
using System.Reflection;

namespace Torrimex.Navsuite.Common.UI.BrowserWrapper
{
	[Obfuscation(Feature = "renaming")]
	public class HtmlParsingDoneEventArg : EventArgs
	{
		private IHTMLDocument2		MSHTMDocument			= null;
		private object				ID						= null;
		private string				oriURL					= string.Empty;

		public HtmlParsingDoneEventArg(string originalURL, object UniqueID, IHTMLDocument2 DocumentObject)
		{
			// Save parameters
			this.oriURL		= originalURL;
			this.ID			= UniqueID;
			this.MSHTMDocument		= DocumentObject;
		}
	}
}
