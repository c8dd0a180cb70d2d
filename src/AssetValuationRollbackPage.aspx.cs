using System;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Code-behind for the rollback view page; it only sets the title, and the rollback logic runs
	/// in the applet that shows this page.
	/// </summary>
	public class AssetValuationRollbackPage : InfoViewerPage 
	{
		#region Web Form Designer generated code

		protected NavigationBar NBAssetDepreciationApplet;
		protected UI.Web.Controls.GroupBox GroupBox1;
		protected NavigationBar NBAssetRevaluationApplet;
		protected Grid gridAssets;
		protected GridColumn gcValuationExists;
		protected GridColumn gcAssetTypeKey;
		protected UI.Web.Controls.GroupBox GroupBox3;
		protected UI.Web.Controls.GroupBox GroupBox5;
		protected RadioButtonArray rbProcessingMethod;
		protected EditBox ebScheduledDate;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledTime;
		protected Welririx.UI.Web.Controls.TextTemplate ttRunNumber;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox6;

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so Page_Load is already attached when
			// the load event fires.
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set on every load, postbacks included, so the header is always present.
			this.HeaderTitle = "Asset Valuation Rollback";
		}
	}
}
