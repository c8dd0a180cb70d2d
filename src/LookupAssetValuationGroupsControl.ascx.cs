using System;
using System.Data.SqlTypes;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Converter = Welririx.Core.Converter;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	///		Lookup control for asset valuation groups.
	/// </summary>
	public abstract class LookupAssetValuationGroupsControl : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GridColumn gcAssetType;
		protected Welririx.UI.Web.Controls.GridColumn gcGroupID;
		protected Welririx.UI.Web.Controls.GridColumn gcDescription;
		protected Welririx.UI.Web.Controls.GridColumn gcBillingRoute;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.Grid SearchGrid1;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationGroupID;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		/// <summary>
		/// Page_Load is empty, so the search grids and edit boxes get their behaviour from the
		/// markup and the control types.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Load is attached before base.OnInit, so Page_Load runs during the user control's normal
		/// life cycle.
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
