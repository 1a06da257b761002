using System;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Carries the new text of an edited field.
	/// </summary>
	public class NavTextboxContentChangedArgs : EventArgs
	{
		private readonly string _newContent;

		public NavTextboxContentChangedArgs(string newContent)
		{
			_newContent = newContent;
		}

		public string NewContent
		{
			get { return _newContent; }
		}
	}
}
