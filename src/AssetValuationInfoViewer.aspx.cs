/*
 * Shows asset valuation data on a viewer page. ASP.NET binds the protected fields below to markup
 * controls with the same IDs, so nothing here creates or fills them. The only logic is setting the
 * header title on load. OnInit subscribes Page_Load to the Load event, so that handler runs as
 * part of the normal page lifecycle.
 */
using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	public class AssetValuationInfoViewer : InfoViewerPage
	{		
		#region page level controls
		/// <summary>
		/// None of these fields is assigned in this code. If a field is renamed without changing
		/// the control ID in the markup, the field stays null.
		/// </summary>
		protected NavigationBar NBAssetValuation;
		protected EditBox EBAcquisitionDate;
		protected EditBox EBAcquisitionType;
		protected EditBox EBAccumulatedDepreciation;
		protected EditBox EBBudgetNumber;
		protected EditBox EBCapitalExpenditureDate;
		protected EditBox EBCapitalExpense;
		protected EditBox EBDepreciationRate;
		protected EditBox EBDisposalBudgetNumber;
		protected EditBox EBDisposalDate;
		protected EditBox EBDisposalValue;
		protected EditBox EBExpectedLife;
		protected EditBox EBInitialCost;
		protected EditBox EBInsuranceValuation;
		protected EditBox EBMaintenanceExpense;
		protected EditBox EBProfitLoss;
		protected EditBox EBResidualLife;
		protected EditBox EBResidualValue;
		protected EditBox EBRevaluedAmount;
		protected EditBox EBTaxValuation;
		protected EditBox EBValuationDate;
		protected HTMLComments HTMLCComments;
		protected HTMLComments HTMLCDisposalDescription;
		protected GroupArea GROUPAREA1;
		protected EditBox EBBookID;
		protected GroupBox GroupBox1;
		protected EditBox EBWrittenDownValue;
		protected GroupBox GroupBox2;
		protected GroupArea GROUPAREA2;
		protected TabPane Tpviewer;
		protected EditBox EBMaintExpenditure;
		protected EditBox EBCapExpense;
		protected EditBox EBCurrentCost;
		protected EditBox EBLastPeriodDeprec;
		protected EditBox EBAccumDeprec;
		protected EditBox EBDeprecResidualLife;
		protected EditBox EBLastRecalculation;
		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected Button button4;
		protected DropDownBox DBdepreciationMethod;
		protected DropDownItem dropDownItem1;
		protected DropDownItem dropDownItem2;
		protected DropDownItem dropDownItem3;
		protected TabPage tpFinancials;
		protected TabPage tbHeldForSale;
		protected AssetControl AssetControl1;
		#endregion

		/// <summary>
		/// Runs on first requests and on postbacks alike, since it is attached to Load with no
		/// postback check.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// HeaderTitle is inherited from InfoViewerPage, as it is not declared in this class.
			HeaderTitle = "Asset Valuation";
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Without the InitializeComponent call, Page_Load is never subscribed and the title stays
		/// unset.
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
