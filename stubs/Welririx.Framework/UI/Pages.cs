// Stand-in for the framework's page base classes (Welririx.UI.Web.Controls): the code-behind bases of the views.
using System;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page
	{
		public string HeaderTitle { get; set; }
		/// <summary>The bare file name of the view.</summary>
		public string ViewPage { get; set; }
		/// <summary>The applet the page shows.</summary>
		internal VisualApplet Owner;

		/// <summary>Carries out a command on the applet's views.</summary>
		public Result AddCommand(ClientCommand command)
		{
			command.Apply(Owner.Host, Owner);
			return Result.Success;
		}
	}

	public class InfoViewerPage : Page
	{
		/// <summary>The moniker of the applet that drives this view.</summary>
		public string Applet { get; set; }
	}
}
