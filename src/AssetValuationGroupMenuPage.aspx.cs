using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core.Business;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.AssetManagement.AssetValuation
{
/// <summary>
/// Page behind the group menu; it only sets the header title, and its controls are declared so the
/// markup can bind to them by name.
/// </summary>
public class AssetValuationGroupMenuPage : Welririx.UI.Web.Controls.InfoViewerPage
{
	protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
	protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
	protected Welririx.UI.Web.Controls.TextTemplate TextTemplate2;
	protected Welririx.UI.Web.Controls.TextTemplate TextTemplate11;
	protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
	protected Welririx.UI.Web.Controls.GroupBox GroupBox4;
	protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

	private void Page_Load(object sender, System.EventArgs e)
	{
		this.HeaderTitle = "Asset Valuation Group Menu";
	}

	#region Web Form Designer generated code
	/// <summary>
	/// InitializeComponent runs before base.OnInit so that Page_Load is already hooked up when the
	/// base class raises its init and load events.
	/// </summary>
	protected override void OnInit(System.EventArgs e)
	{
		//
		// CODEGEN: This call is required by the ASP.NET Web Form Designer.
		//
		InitializeComponent();
		base.OnInit(e);

	}
		
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
	#endregion
}
}
