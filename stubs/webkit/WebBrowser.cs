// Stand-in for a browser engine, which is not rebuilt here: Mono's WebBrowser control takes this class
// when MONO_BROWSER_ENGINE=webkit. It draws nothing and runs no script: it loads the local page into an
// HtmlAgilityPack document, serves its elements by id, and writes the page, after each load and change,
// and each script it is given to standard output.
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using HtmlAgilityPack;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	/// <summary>
	/// Members not handled below return zero, false or null in this stub, whatever a real document
	/// or navigation would give.
	/// </summary>
	public class WebBrowser : IWebBrowser
	{
		HtmlDocument page = new HtmlDocument();
		
		public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
		public event EventHandler Focus;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event AlertEventHandler Alert;
		public event LoadStartedEventHandler LoadStarted;
		public event LoadCommitedEventHandler LoadCommited;
		public event ProgressChangedEventHandler ProgressChanged;
		public event LoadFinishedEventHandler LoadFinished;
		public event StatusChangedEventHandler StatusChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event ContextMenuEventHandler ContextMenuShown;
		public event NavigationRequestedEventHandler NavigationRequested;
		
		public bool Initialized { get { return true; } }
		public IWindow Window { get { return null; } }
		public IDocument Document { get { return (IDocument)new Dom(typeof(IDocument), this, null).GetTransparentProxy(); } }
		public INavigation Navigation { get { return (INavigation)new Dom(typeof(INavigation), this, null).GetTransparentProxy(); } }
		public bool Offline { get; set; }
		
		public bool Load(IntPtr handle, int width, int height) { return true; }
		public void Shutdown() { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }
		public void Activate() { }
		public void Deactivate() { }
		public void Resize(int width, int height) { }
		public void Render(byte[] data) { }
		public void Render(string html) { }
		public void Render(string html, string uri, string contentType) { }
		
		public void ExecuteScript(string script)
		{
			Console.WriteLine(script);
		}
		
		class Dom : RealProxy
		{
			WebBrowser browser;
			HtmlNode node;
			
			public Dom(Type type, WebBrowser browser, HtmlNode node) : base(type)
			{
				this.browser = browser;
				this.node = node;
			}
			
			public override IMessage Invoke(IMessage message)
			{
				IMethodCallMessage call = (IMethodCallMessage)message;
				Type type = ((MethodInfo)call.MethodBase).ReturnType;
				object result = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
				object arg = call.ArgCount > 0 ? call.Args[0] : null;
				switch(call.MethodName)
				{
					case "Go":
						if(!(arg is string))
							break;
						// Go only reads a local file here: a file: URI becomes its path and any
						// other string is opened as a path, where a real browser would fetch web
						// addresses.
						browser.page.Load(((string)arg).StartsWith("file:") ? new Uri((string)arg).LocalPath : (string)arg);
						Console.WriteLine(browser.page.DocumentNode.OuterHtml);
						browser.LoadFinished?.Invoke(browser, new LoadFinishedEventArgs((string)arg));
						break;
					case "GetElementById":
						HtmlNode found = browser.page.GetElementbyId((string)arg);
						result = found == null ? null : new Dom(typeof(IElement), browser, found).GetTransparentProxy();
						break;
					case "get_InnerHTML":
						result = node.InnerHtml;
						break;
					case "set_InnerHTML":
						node.InnerHtml = (string)arg;
						Console.WriteLine(browser.page.DocumentNode.OuterHtml);
						break;
					case "InvokeScript":
						Console.WriteLine(arg);
						break;
				}
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
		}
	}
}
