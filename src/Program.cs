using System;
using System.Linq;
using System.Windows.Forms;

namespace Keywords_Jeet
{
	public static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(CreateForm(args));
		}
		
		/// <summary>
		/// The harvest of the first argument with the rest as its keywords; About when there is none.
		/// </summary>
		public static Form CreateForm(string[] args)
		{
			if(args.Length == 0)
				return new About();
			return new HarvestResult(new Globals.Keyword { KWord = args[0] }, args.Skip(1).Select(k => new Globals.Keyword { KWord = k }).ToList());
		}
	}
}
