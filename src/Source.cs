/*
 * Two borderless WinForms windows that each fill themselves with a WebBrowser, load a local HTML
 * page whose path comes from Globals.GetFilePath, and register themselves as the page's
 * ObjectForScripting. About only displays its page. HarvestResult takes a keyword list, waits for
 * its page to finish loading, then writes a generated HTML table into a placeholder element.
 * Script on that page can call the form's public methods to export the list as CSV or XLSX, copy
 * it to the clipboard, open a Google search, or fetch a competition value that is sent back
 * through the page's SetCompetition function.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Net;
using System.Xml.Serialization;
using HtmlAgilityPack;
using Functions;
using Keywords_Jeet;

namespace Keywords_Jeet 
{
	/// <summary>
	/// ComVisible lets the WebBrowser expose this form to page script as ObjectForScripting.
	/// </summary>
	[ComVisible(true)]
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.WebBrowser content;
		private System.ComponentModel.IContainer components = null;

		public About()
		{
			InitializeComponent();
		}
		
		private void About_Load(object sender, EventArgs e)
		{
			// The scripting object is assigned before Navigate so it is already in place when the
			// page's script first runs.
			content.ObjectForScripting = this;
			content.Navigate(Globals.GetFilePath(@"about\about.htm"));
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.content = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// content
			// 
			this.content.Dock = System.Windows.Forms.DockStyle.Fill;
			this.content.IsWebBrowserContextMenuEnabled = false;
			this.content.Location = new System.Drawing.Point(0, 0);
			this.content.MinimumSize = new System.Drawing.Size(20, 20);
			this.content.Name = "content";
			this.content.ScriptErrorsSuppressed = true;
			this.content.Size = new System.Drawing.Size(782, 499);
			this.content.TabIndex = 4;
			// 
			// About
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(782, 499);
			this.Controls.Add(this.content);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.Text = "About";
			this.Load += new System.EventHandler(this.About_Load);
			this.ResumeLayout(false);

		}
	}
	
	[ComVisible(true)]
	public class HarvestResult : Form
	{
		
		public Globals.Keyword Harvest;
		public List<Globals.Keyword> Keywords;
		private WebBrowser content;
		/// <summary>
		/// GetHarvest stores its result back into this field, so the [keyws] marker is used up by
		/// the first call.
		/// </summary>
		private string harvestTable = @"<table id='tblkeyws'>
                        <thead>
                            <tr>
                                <th>
                                    Sr.
                                </th>
                                <th style='text-align:left'>
                                    Keyword
                                </th>
                                <th style='text-align:right'>
                                    Competition
                                </th>
                            </tr>
                        </thead>
                        <tbody>
                            [keyws]
                        </tbody>
                    </table>";
		private System.ComponentModel.IContainer components = null;
		
		
		/// <summary>
		/// This constructor leaves Keywords null, so the list must be assigned before the form
		/// loads.
		/// </summary>
		public HarvestResult()
		{
			InitializeComponent();
		}
		
		public HarvestResult(Globals.Keyword harvest, List<Globals.Keyword> keywords)
		{
			InitializeComponent();
			Harvest = harvest;
			Keywords = keywords;
		}
		
		void HarvestResult_Load(object sender, EventArgs e)
		{
			content.ObjectForScripting = this;
			content.Navigate(Globals.GetFilePath(@"harvest\harvest.htm"));
			// GetHarvest looks up the page's "harvkeyws" element, so the page must have loaded
			// first; this loop pumps window messages until navigation has completed.
			while(content.ReadyState != WebBrowserReadyState.Complete)
				Application.DoEvents();
			GetHarvest();
		}
		
		private void GetHarvest()
		{
			StringBuilder rows = new StringBuilder();
			int inx = 0;
			foreach(Globals.Keyword key in Keywords)
			{
				inx += 1;
				// The encoded keyword fills the link fragments and, prefixed with "cm", the id of
				// the competition link, while keyhtml is the visible text and tooltip.
				string keyx = WebUtility.HtmlEncode(key.KWord.ToURLTxt());
				string keyhtml = WebUtility.HtmlEncode(key.KWord);
				string oddr = "";
				// inx starts at 1, so rows 1, 3, 5 and so on get the odd class; for example, the
				// third keyword gives 3 % 2 == 1.
				if(inx % 2 == 1)
					oddr = " class='odd' ";
				rows.Append("<tr" + oddr + "><td>" + inx.ToString() + ". </td><td><a class='kwclick' href='#" + keyx + "' class='kurl'>" + keyhtml + "</a></td><td class='compyc'><span id=''><a class='compycheck' id='cm" + keyx + "' title='" + keyhtml + "' href='#" + keyx + "'><img src='../img/qbull.png' alt='' /></span></td></tr>");
			}
			harvestTable = harvestTable.Replace("[keyws]", rows.ToString());
			// If the page has no "harvkeyws" element this returns null, and the next line throws.
			HtmlElement harvestKeywords = content.Document.GetElementById("harvkeyws");
			harvestKeywords.InnerHtml = harvestTable;
		}
		
		public void ExportCSV()
		{
			SaveFileDialog spf = new SaveFileDialog();
			spf.Title = "Save Keywords as CSV";
			spf.Filter = "Comma Separated Values (.CSV) | *.CSV";
			spf.AddExtension = true;
			spf.OverwritePrompt = true;
			spf.ShowDialog();
			// A cancelled dialog leaves FileName empty, so nothing is written.
			if(!string.IsNullOrEmpty(spf.FileName))
			{
				StringBuilder keys = new StringBuilder();
				foreach(Globals.Keyword kw in Keywords)
					keys.Append(kw.KWord.ToString() + "," + Environment.NewLine);
				File.WriteAllText(spf.FileName, keys.ToString());
			}
		}
		
		public void CopyToClipboard()
		{
			StringBuilder keys = new StringBuilder();
			foreach(Globals.Keyword kw in Keywords)
				keys.Append(kw.KWord.ToString() + Environment.NewLine);
			// Clipboard.SetText rejects an empty string, so it is skipped for an empty list, yet
			// the message below is still shown.
			if(keys.Length > 0)
				Clipboard.SetText(keys.ToString());
			MessageBox.Show("The Keywords have been copied to the clipboard.", "Keywords copied.", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public void ExportToExcel()
		{
			SaveFileDialog spf = new SaveFileDialog();
			spf.Title = "Save Keywords as XLSX";
			spf.Filter = "Excel format (.XLSX) | *.XLSX";
			spf.AddExtension = true;
			spf.OverwritePrompt = true;
			spf.ShowDialog();
			if(!string.IsNullOrEmpty(spf.FileName))
			{
				// Excel cells are numbered from 1, so the keywords fill A1, A2, and onward in list
				// order.
				int i = 1;
				using(var workbook = new ClosedXML.Excel.XLWorkbook())
				{
					var worksheet = workbook.Worksheets.Add("Keywords");
					foreach(Globals.Keyword kw in Keywords)
					{
						worksheet.Cell("A" + i).Value = kw.KWord;
						i++;
					}
					workbook.SaveAs(spf.FileName);
				}
			}
		}
		
		public void ShowGoogle(string url)
		{
			url = url.URLEncode();
			// Process.Start hands the URL to the system's default handler, normally the web
			// browser.
			Process.Start(@"https://www.google.com/search?q=" + url);
		}
		
		public void CompetitionCheck(string keyword, string id)
		{
			string comp = Globals.GetCompetition(keyword);
			// The id comes from the caller and is passed back unchanged, so the page's
			// SetCompetition can find the element to update.
			content.Document.InvokeScript("SetCompetition", new object[] {comp, id});
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.content = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// content
			// 
			this.content.AllowWebBrowserDrop = false;
			this.content.Dock = System.Windows.Forms.DockStyle.Fill;
			this.content.IsWebBrowserContextMenuEnabled = false;
			this.content.Location = new System.Drawing.Point(0, 0);
			this.content.MinimumSize = new System.Drawing.Size(20, 20);
			this.content.Name = "content";
			this.content.Size = new System.Drawing.Size(997, 427);
			this.content.TabIndex = 1;
			this.content.WebBrowserShortcutsEnabled = false;
			// 
			// HarvestResult
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(997, 427);
			this.Controls.Add(this.content);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "HarvestResult";
			this.Text = "HarvestResult";
			this.Load += new System.EventHandler(this.HarvestResult_Load);
			this.ResumeLayout(false);

		}
	}
}
