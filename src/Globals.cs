using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Functions;

namespace Keywords_Jeet
{
	public static class Globals
	{
		public class Keyword
		{
			public string KWord;
		}
		
		/// <summary>
		/// Full path of a file shipped beside the program, given with Windows separators.
		/// </summary>
		public static string GetFilePath(string relative)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative.Replace('\\', Path.DirectorySeparatorChar));
		}
		
		/// <summary>
		/// The number of search results for the keyword as an exact phrase; "0" when the page gives none.
		/// </summary>
		public static string GetCompetition(string keyword)
		{
			string search = ConfigurationManager.AppSettings["SearchUrl"] ?? "https://www.google.com/search?q=";
			HtmlDocument page = new HtmlDocument();
			using(WebClient web = new WebClient())
				page.LoadHtml(web.DownloadString(search + ("\"" + keyword + "\"").URLEncode()));
			HtmlNode stats = page.GetElementbyId("result-stats");
			Match count = Regex.Match(stats == null ? "" : stats.InnerText, @"\d[\d,.]*");
			return count.Success ? count.Value : "0";
		}
	}
}
