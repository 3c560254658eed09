using System;

namespace ChromManager
{
	/// <summary>
	/// Text checks on raw input strings.
	/// </summary>
	public class StringHelper
	{
		public StringHelper()
		{
		}

		/// <summary>
		/// Only digits pass, so a sign or decimal point fails; an empty string returns true.
		/// </summary>
		public static bool IsNumber(string sourceString)
		{
			// check to see if no decimal - i.e. it is a number than string
			for (int i=0;i<sourceString.Length;i++)
			{ 
				char c = sourceString[i];
				if (!Char.IsDigit(c))
					return false;
			}
			return true;
		}
	}
}
