using System;
using System.Text.RegularExpressions;

namespace Functions
{
	public static class StringFunctions
	{
		/// <summary>
		/// Lower case, each run of other characters than letters and digits as one '-', none at either end.
		/// </summary>
		public static string ToURLTxt(this string text)
		{
			return Regex.Replace(text.ToLowerInvariant(), @"[^\p{L}\p{N}]+", "-").Trim('-');
		}
		
		public static string URLEncode(this string text)
		{
			return Uri.EscapeDataString(text);
		}
	}
}
