using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Code-behind for the valuation details panel. Each field binds by ID to a markup control, so
	/// a field whose name differs from its control ID stays null.
	/// </summary>
	public class AssetValuationInfoViewer_Details : System.Web.UI.UserControl
	{
		#region page level controls
		protected Welririx.UI.Web.Controls.EditBox EBResidualLife;
		protected Welririx.UI.Web.Controls.EditBox EBAcquisitionDate;
		protected Welririx.UI.Web.Controls.EditBox EBAcquisitionType;
		protected Welririx.UI.Web.Controls.EditBox EBInitialCost;
		protected Welririx.UI.Web.Controls.EditBox EBResidualValue;
		protected Welririx.UI.Web.Controls.EditBox EBExpectedLife;
		protected Welririx.UI.Web.Controls.EditBox EBTaxValuation;
		protected Welririx.UI.Web.Controls.EditBox EBDeprecRate;
		protected Welririx.UI.Web.Controls.Label lbBudgetNumber;
		protected Welririx.UI.Web.Controls.UserControlContainer uccBudgetNumber;
		protected Welririx.UI.Web.Controls.EditBox EBInsuranceValuation;
		#endregion

		/// <summary>
		/// Empty handler; the panel shows only what the markup itself defines.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Registers the Load handler ahead of base.OnInit, keeping the same lifecycle order as the
		/// other viewer controls.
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
