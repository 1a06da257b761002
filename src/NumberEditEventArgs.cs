/*
 * Event data carrying a nullable decimal, where null stands for no number.
 */
using System;

namespace Torrimex.Navsuite.Common.UI
{
	public class NumberEditEventArgs : System.EventArgs
	{
		private readonly decimal? _number;
		
		public decimal? Number
		{
			get { return _number; }
		}

		public NumberEditEventArgs(decimal? number) 
		{
			_number = number;
		}
	}
}
