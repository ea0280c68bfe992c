// Stand-in for the web search server that Globals.GetCompetition asks, which can't be reached here.
// Started with a port and a folder, it listens on 127.0.0.1 at that port and answers /search?q=QUERY with a
// page whose result-stats element reads "About N results": N is the number of files in the folder whose text
// holds the query as a phrase (surrounding double quotes dropped, case ignored).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

static class SearchServer
{
	static void Main(string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/search/");
		listener.Start();
		while(true)
		{
			HttpListenerContext context = listener.GetContext();
			string phrase = (context.Request.QueryString["q"] ?? "").Trim('"');
			int count = Directory.GetFiles(args[1]).Count(f => File.ReadAllText(f).IndexOf(phrase, StringComparison.OrdinalIgnoreCase) >= 0);
			byte[] page = Encoding.UTF8.GetBytes("<html><body><div id='result-stats'>About " + count + " results</div></body></html>");
			context.Response.OutputStream.Write(page, 0, page.Length);
			context.Response.Close();
		}
	}
}
