using System;

using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// This class is defined to encapsulate the users action on a message box. 
	/// The response can be compared by NavSuite client screens
	/// to the Common.UI.Response
	/// </summary>
	public class NavMessageResponseEventArgs : EventArgs 
	{
		/// <summary>
		/// Ok and Yes are compared as translated strings, so a response built from an untranslated
		/// literal only matches when the translation returns the same text.
		/// </summary>
		private static readonly string _Ok = LT.Get("Ok");
		private static readonly string _Yes = LT.Get("Yes");

		private string _Response;

		/// <summary>
		/// return response value
		/// </summary>
		public string Response 
		{
			get{return _Response;}	
			set{_Response = value;}		
		}

        /// <summary>
        /// Gets a value indicating whether the user confirmed, pressing Yes or Ok.
        /// </summary>
        /// <value><c>true</c> if confirmed; otherwise, <c>false</c>.</value>
        public bool Confirmed
        {
            // Throws when Response is null; any text other than the translated Ok or Yes counts as
            // not confirmed.
            get { return _Response.Equals(_Ok) || _Response.Equals(_Yes); }
        }

        /// <summary>
        /// Return a NavMessageResponseEventArgs with <c>Response = LT.Get("Ok")</c>
        /// </summary>
        public static NavMessageResponseEventArgs Confirmation = new NavMessageResponseEventArgs(_Ok);

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="response">The response value</param>
		public NavMessageResponseEventArgs(string response) 
		{
			_Response = response;
		}
	}	//class NavMessageResponseEventArgs
}
