/*
 * Defines the code-behind for an asset valuation page built on the Welririx page base class. The
 * fields hold the page's edit boxes, drop-downs, group areas and other controls, and one public
 * property hands the depreciation method drop-down to outside code. During initialization
 * InitializeComponent attaches Page_Load to the Load event, and Page_Load then sets the header
 * title the page shows.
 */
using System;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Asset Valuation Page
	/// </summary>
    public class AssetValuationPage : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// ASP.NET assigns each protected field to the markup control with the same ID, so renaming
        /// a field without renaming its control leaves the field null at run time.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuation;
        protected Welririx.UI.Web.Controls.EditBox EBAccumulatedDepreciation;
        protected Welririx.UI.Web.Controls.EditBox EBCapitalExpenditureDate;
        protected Welririx.UI.Web.Controls.EditBox EBCapitalExpense;
        protected Welririx.UI.Web.Controls.EditBox EBDepreciationRate;
        protected Welririx.UI.Web.Controls.EditBox EBDisposalDate;
        protected Welririx.UI.Web.Controls.EditBox EBDisposalValue;
        protected Welririx.UI.Web.Controls.EditBox EBMaintenanceExpense;
        protected Welririx.UI.Web.Controls.EditBox EBProfitLoss;
        protected Welririx.UI.Web.Controls.EditBox EBRevaluedAmount;
        protected Welririx.UI.Web.Controls.EditBox EBValuationDate;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLCComments;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLCDisposalDescription;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA1;
        protected Welririx.UI.Web.Controls.EditBox EBBookID;
        protected Welririx.UI.Web.Controls.GroupArea GROUPAREA2;
        protected Welririx.UI.Web.Controls.EditBox EBResidualLife;
        protected Welririx.UI.Web.Controls.EditBox EBAcquisitionDate;
        protected Welririx.UI.Web.Controls.EditBox EBAcquisitionType;
        protected Welririx.UI.Web.Controls.EditBox EBInitialCost;
        protected Welririx.UI.Web.Controls.EditBox EBResidualValue;
        protected Welririx.UI.Web.Controls.EditBox EBExpectedLife;
        protected Welririx.UI.Web.Controls.EditBox EBTaxValuation;
        protected Welririx.UI.Web.Controls.EditBox EBInsuranceValuation;
        protected Welririx.UI.Web.Controls.EditBox EBDisposalDescription;
        protected Welririx.UI.Web.Controls.GroupArea GroupArea3;
        protected Welririx.UI.Web.Controls.GroupArea GroupArea4;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
        protected Welririx.UI.Web.Controls.DropDownBox DBdepreciationMethod;
        protected Welririx.UI.Web.Controls.EditBox EBDeprecRate;
        protected Welririx.UI.Web.Controls.GroupArea GroupArea5;
        protected Welririx.UI.Web.Controls.EditBox EbHeldForSaleDate;
        protected Welririx.UI.Web.Controls.EditBox EBHeldForSaleDescription;
        protected Welririx.UI.Web.Controls.Label lbBudgetNumber;
        protected Welririx.UI.Web.Controls.UserControlContainer uccBudgetNumber;
        protected Welririx.UI.Web.Controls.Label lbDisposalBudgetNumber;
        protected Welririx.UI.Web.Controls.UserControlContainer uccDisposalBudgetNumber;
        protected Welririx.UI.Web.Controls.AssetControl AssetControl1;

        /// <summary>
        /// Hands out the same DBdepreciationMethod instance rather than a copy, so any change a
        /// caller makes through this property changes the page's own drop-down control.
        /// </summary>
        public DropDownBox dboxDeprecType { get { return this.DBdepreciationMethod; } }
        
        #region Web Form initiation

        /// <summary>
        /// No IsPostBack check is made, so the header title is set again on every request,
        /// postbacks included.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Inform the parent frame with the title  
            this.HeaderTitle = "AssetValuationApplet";
        }

        #region Web Form Designer generated code
        /// <summary>
        /// OnInit
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: Required by ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit raises the Init event, so the Load
            // handler is already attached before any later page stage can fire.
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

        private void BookIDChanged(object sender, System.EventArgs e)
        {
        }

        #endregion
    }
}
