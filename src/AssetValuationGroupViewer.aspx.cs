using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Page behind the group viewer; it ties itself to AssetValuationGroupViewerApplet through the
	/// Applet property.
	/// </summary>
	public class AssetValuationGroupViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.Grid gridAssets;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationGroupID;
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuationGroupViewer;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "Asset Valuation Group InfoViewer";
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must set Applet before base.OnInit runs, so the base page can find
		/// its applet during init.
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
			this.Applet = "Welririx.AssetManagement.AssetValuation.AssetValuationGroupViewerApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
