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
	///		Summary description for AddAssetValuationGroup.
	/// </summary>
	public class AddAssetValuationGroup : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBAddAssetValuationGroup;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationGroupID;
		protected Welririx.UI.Web.Controls.Grid gridAssets;
		protected Welririx.UI.Web.Controls.GridColumn gcValuationKey;
		protected Welririx.UI.Web.Controls.GridColumn gcUnitDescription;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The header title is a fixed English string set on every load, postbacks included.
			this.HeaderTitle = "Add Asset Valuation Group";

		}

		#region Web Form Designer generated code
		/// <summary>
		/// The Load handler is attached before base.OnInit runs, so Page_Load takes part in this
		/// request's life cycle.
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
