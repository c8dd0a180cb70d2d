using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Code-behind for the depreciation history grid. The fields are bound by ID to the grid and
	/// its columns in the markup, so their names must match those IDs.
	/// </summary>
	public class AssetValuationInfoViewer_Depreciation : System.Web.UI.UserControl
	{
		#region page level controls
		protected GridColumn GDColWrittenDownValue;
		protected GridColumn GDColResidualValue;
		protected GridColumn GDColResidualLife;
		protected GridColumn GDColDepreciationType;
		protected GridColumn GDColDepreciationRate;
		protected GridColumn GDColCalculatedThroughDate;
		protected GridColumn GDColCalculatedDepreciationAmount;
		protected GridColumn GDColCapitalExpense;
		protected Grid GDAssetValuationInfoViewer_Depreciation0;
		protected GridColumn gcDepreciationKey;
		protected GridColumn GDColRunNumber;
		protected GridColumn GDColAccumulatedDepreciation;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Wires up Load before the base control initialises so the handler is in place when Load
		/// fires.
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
