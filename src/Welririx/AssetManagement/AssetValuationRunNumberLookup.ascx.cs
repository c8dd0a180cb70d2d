using System;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
	/// <summary>
	///		Summary description for AssetValuationRunNumberLookup.
	/// </summary>
	public class AssetValuationRunNumberLookup : System.Web.UI.UserControl
	{
		protected NavigationBar navBar;
		protected EditBox ebAssetValuationRunNumberKey;
		protected EditBox ebAssValGrpKey;
		protected Grid GDAssetValuationRunNumber;
		protected GridColumn gcAssetValuationGroupKey;
		protected SearchRange SearchRangeAcqDates;
		protected SearchRange SearchRange1;
		protected SearchRange SearchRange2;
		protected SearchRange SearchRange3;
		protected SearchRange Searchrange4;
		protected SearchRange Searchrange5;
		protected SearchRange ebAddedDateTime;
		protected GridColumn gridColumn1;
		protected DropDownBox ddRunType;
		protected SearchRange Searchrange6;

		/// <summary>
		/// Empty on purpose, since the lookup fields and grid are set up by the markup.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		} 
		#region Web Form Designer generated code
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
