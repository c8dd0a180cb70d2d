/*
 * Code-behind for an ASP.NET user control that pairs a search form with a grid of asset valuation
 * results. Its protected fields hold the page controls: edit boxes, a drop-down, date search
 * ranges, grid columns, buttons and a nested asset control. OnInit calls InitializeComponent,
 * which subscribes Page_Load to the control's Load event.
 */
using System;
using System.Web.UI;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
    public class AssetValuationLookup : UserControl
    {
        /// <summary>
        /// ASP.NET fills these protected fields with the markup controls whose IDs match, so
        /// renaming a field or an ID breaks that link.
        /// </summary>
        protected NavigationBar NavigationBar1;
        protected EditBox Editbox2;
        protected EditBox Editbox4;
        protected DropDownBox ddDepreciationMethod;
        protected SearchGridLayout SearchGridLayout1;
        protected SearchRange SearchRangeAcqDates;
        protected SearchRange SearchRangeDispDates;
        protected SearchRange SearchRangeValuedDateTime;
        protected Grid GDAssetValuations;
        /// <summary>
        /// Column fields of GDAssetValuations, one per result column.
        /// </summary>
        protected GridColumn gcValuationKey;
        protected GridColumn gcAssetType;
        protected GridColumn gcBookID;
        protected GridColumn gcAcquisitionDate;
        protected GridColumn gcInitialCost;
        protected GridColumn gcExpectedLife;
        protected GridColumn gcResiduallife;
        protected GridColumn gcWDV;
        protected GridColumn gcCapitialExp;
        protected GridColumn gcMaintExp;
        protected GridColumn gcAccumDeprec;
        protected Button button1;
        protected EditBox Editbox6;
        protected EditBox Editbox7;
        protected EditBox Editbox8;
        protected EditBox Editbox9;
        protected GridColumn gcAssetValuationKey;
        protected GridColumn gcAsset;
        protected Button btnSelect;
        protected EditBox EBValuationKey;
        protected SearchRange SearchRangeHeldForSale;
        protected UserControlContainer uccBudgetNumber;
        protected Label lbBudgetNumber;
        protected AssetControl AssetControl1;

        /// <summary>
        /// Runs on each Load event through the handler that InitializeComponent attaches.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
                      
        }

        // To customise, override this method in your user control.
        protected override void OnInit(EventArgs e)
        {
            // The Load handler is attached here, before base.OnInit, so it is in place before the
            // Load event fires later.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Called only from OnInit, so Page_Load is subscribed once per control instance.
        /// </summary>
        private void InitializeComponent()
        { 
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
