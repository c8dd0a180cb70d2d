using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	///		Summary description for AssetDepreciationCommitPage.
	/// </summary>
	public class AssetDepreciationCommitPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetDepreciationApplet;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetRevaluationApplet;
		protected Welririx.UI.Web.Controls.Label lbAssetValuationRunKey;
		protected Welririx.UI.Web.Controls.Label lbPartMessage1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The header title is a fixed English string, not a localized resource, so it shows
			// the same in every language.
			this.HeaderTitle = "Asset Depreciation";

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Load handler is attached before
		/// the base class starts the page life cycle; reversing the order could let Load fire
		/// without Page_Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
