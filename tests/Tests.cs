/*
 * Drives the keyword harvest form under xUnit, and each test checks one of its outputs. Exports
 * and the clipboard copy open modal dialogs, so Answer must be armed before the blocking call; a
 * WinForms timer then fills in or closes the dialog from inside the dialog's own message loop. The
 * harvest view is read back through the browser's DOM. GetCompetition is pointed at a local
 * HttpListener that serves two canned search pages in order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Functions;
using Keywords_Jeet;
using Xunit;

public class Tests
{
	/// <summary>
	/// The first argument is left out of the expected keywords, so the form is expected to list
	/// only the other three, in order.
	/// </summary>
	static readonly string[] Args = { "running shoes", "best running shoes", "running shoes for women", "trail running shoes" };
	static readonly string[] Keywords = Args.Skip(1).ToArray();
	
	static HarvestResult Harvest()
	{
		return (HarvestResult)Program.CreateForm(Args);
	}
	
	/// <summary>
	/// Answers the next dialog that opens, from the dialog's own message loop.
	/// </summary>
	static void Answer(Action<Form> answer)
	{
		Timer timer = new Timer { Interval = 200 };
		timer.Tick += (s, e) =>
		{
			// The first modal form is taken to be the dialog, and polling every 200 ms goes on
			// until one is open.
			Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
			if(dialog != null)
			{
				timer.Stop();
				answer(dialog);
			}
		};
		timer.Start();
	}
	
	static string SaveAs()
	{
		// The name has no extension, and the tests expect each export to append .CSV or .XLSX to
		// it.
		string path = Path.Combine(Path.GetTempPath(), "keywords" + Guid.NewGuid().ToString("N"));
		Answer(dialog =>
		{
			dialog.Controls.OfType<ComboBox>().First(c => c.Text == "").Text = path;
			dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
		});
		return path;
	}
	
	[Fact]
	public void HarvestViewShowsOneNumberedRowPerKeyword()
	{
		using(HarvestResult form = Harvest())
		{
			form.Show();
			HtmlAgilityPack.HtmlDocument page = new HtmlAgilityPack.HtmlDocument();
			// Controls[0] is taken to be the browser, and the harvkeyws markup is parsed again so
			// its rows can be queried with XPath.
			page.LoadHtml(((WebBrowser)form.Controls[0]).Document.GetElementById("harvkeyws").InnerHtml);
			var rows = page.DocumentNode.SelectNodes("//tbody/tr");
			Assert.Equal(Keywords.Length, rows.Count);
			for(int i = 0; i < rows.Count; i++)
			{
				Assert.Equal((i + 1) + ". ", rows[i].SelectSingleNode("td").InnerText);
				Assert.Equal(Keywords[i], rows[i].SelectSingleNode(".//a[@class='kwclick']").InnerText);
				Assert.NotNull(rows[i].SelectSingleNode(".//a[@class='compycheck'][@id='cm" + Keywords[i].ToURLTxt() + "']"));
				// Rows at even indexes must carry class odd and the rest must not, so with three
				// keywords the first and third rows are odd.
				Assert.Equal(i % 2 == 0, rows[i].GetAttributeValue("class", "") == "odd");
			}
		}
	}
	
	[Fact]
	public void ExportCSVWritesEachKeywordAndACommaOnItsOwnLine()
	{
		string path = SaveAs();
		Harvest().ExportCSV();
		// With three keywords the expected text is each keyword, a comma and a newline, three
		// times over.
		Assert.Equal(string.Concat(Keywords.Select(k => k + "," + Environment.NewLine)), File.ReadAllText(path + ".CSV"));
	}
	
	[Fact]
	public void ExportToExcelWritesTheKeywordsDownColumnA()
	{
		string path = SaveAs();
		Harvest().ExportToExcel();
		IXLWorksheet sheet = new XLWorkbook(path + ".XLSX").Worksheet("Keywords");
		Assert.Equal(Keywords, Enumerable.Range(1, Keywords.Length).Select(i => sheet.Cell("A" + i).GetString()));
	}
	
	[Fact]
	public void CopyToClipboardLeavesTheKeywords()
	{
		Answer(dialog => dialog.Close());
		Harvest().CopyToClipboard();
		Assert.Equal(string.Concat(Keywords.Select(k => k + Environment.NewLine)), Clipboard.GetText());
	}
	
	[Fact]
	public void GetCompetitionReadsTheResultCountOfTheExactPhrase()
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(new Uri(ConfigurationManager.AppSettings["SearchUrl"]).GetLeftPart(UriPartial.Authority) + "/");
		listener.Start();
		List<string> queries = new List<string>();
		Task.Run(() =>
		{
			// The first page answers the first query and the second, which has no result count,
			// answers the query for zzz; after that the listener thread ends.
			foreach(string page in new[] { "<div id='result-stats'>About 1,230 results (0.32 seconds)</div>", "<p>No results found.</p>" })
			{
				HttpListenerContext context = listener.GetContext();
				queries.Add(context.Request.Url.PathAndQuery);
				byte[] body = Encoding.UTF8.GetBytes(page);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		Assert.Equal("1,230", Globals.GetCompetition("best running shoes"));
		Assert.Equal("0", Globals.GetCompetition("zzz"));
		listener.Stop();
		Assert.Equal("/search?q=%22best%20running%20shoes%22", queries[0]);
	}
	
	[Fact]
	public void KeywordTextRules()
	{
		// Lower case is expected, with a hyphen for each space and the exclamation mark dropped;
		// URLEncode is expected to give %20 for a space and %26 for an ampersand.
		Assert.Equal("best-running-shoes-2024", "Best Running-Shoes 2024!".ToURLTxt());
		Assert.Equal("running%20shoes%20%26%20socks", "running shoes & socks".URLEncode());
	}
}
