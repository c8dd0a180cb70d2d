// Stand-in for the framework's page base classes (Welririx.UI.Web.Controls): the code-behind bases of the views.
using System;

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page
	{
		public string HeaderTitle { get; set; }
		/// <summary>The bare file name of the view.</summary>
		public string ViewPage { get; set; }
	}

	public class InfoViewerPage : Page
	{
		/// <summary>The moniker of the applet that drives this view.</summary>
		public string Applet { get; set; }
	}
}
