/*
 * Runs a web info viewer for one asset valuation. InitView loads the valuation by key, registers
 * it and its revenue, depreciation and revaluation collections in CompList, and opens the page.
 * Each Rule_swp method fills one tab and reloads that tab's grids. Components are shared through
 * CompList under the string IDs below. Values that must last between requests go through
 * SaveStateValue and are cleared in CleanUpStateSettings. Saving starts in DefaultUpdateRule,
 * which either finishes through CompleteDefaultUpdateRule or first builds new depreciations, shows
 * them on a modal confirm page, and completes when that page's rule closes it.
 */
using System;
using System.Web;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Core.Business;

using Welririx.AssetManagement.AssetValuation;
using Welririx.AssetManagement;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement.AssetValuationServices;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement.AssetValuation
{
    public class AssetValuationInfoViewerApplet:InfoViewerApplet
    {
        #region Properties

        /// <summary>
        /// CompList ID of the main valuation component. Every handler that needs the current
        /// valuation looks it up under this name, and InitView passes it to InitInfoViewer as the
        /// component the viewer is built around.
        /// </summary>
        const string m_ASSETVALUATION          = "AssetValuation";
        /// <summary>
        /// CompList IDs under which InitView registers the loaded valuation's revenue, depreciation
        /// and revaluation collections. They are added only after LoadByKey succeeds, so anything
        /// that reads them by ID sees the rows of the loaded valuation.
        /// </summary>
        const string m_REVENUE                 = "ValuationRevenue";
        /// <summary>
        /// Control name that SetDepreciationOption writes the valuation's depreciation method into,
        /// as the method's numeric value converted to text.
        /// </summary>
        const string m_DEPRECTYPE_CONTROL      = "DBdepreciationMethod";
        const string m_DEPRECIATION            = "ValuationDepreciation";
        const string m_REVALUATION             = "Revaluation";
        /// <summary>
        /// CompList ID for the set of depreciations built by RecalculateDepreciation or
        /// PerformDepreciationForDisposal. DefaultUpdateRule removes any earlier set under this ID
        /// before a save. CompleteDefaultUpdateRule reads it back when asked to add new
        /// depreciations, and PerformDepreciationForDisposal builds on it when it is already
        /// present.
        /// </summary>
        const string m_RECALC_DEPREC           = "RecalculatedDepreciations";
        const string m_DEPRECTYPE_DROPDOWN     = "DBdepreciationMethod";
        /// <summary>
        /// IDs of the collections that SetDefaultValues creates. The refresh methods load them with
        /// filters, and the grids on the related records, financial summary and history tabs show
        /// their contents.
        /// </summary>
        const string m_VALUATIONHISTORYCOLLECTION = "ValuationHistoryCollection";
        const string m_ASSETOTHERVALUATIONS    = "AssetOtherValuations";
        const string m_ASSETVALGRPCOLRELATED   = "RelatedValuationGroups";
        const string m_ASSETVALGRPCOLASSOCIATED   = "AssociatedValuationGroups";
        const string m_LINKEDVALUATIONSCOLLECTION = "LinkedValuationsCollection";
        /// <summary>
        /// Code carried by errors this class builds itself: a duplicate revenue row, a duplicate
        /// record on save, a missing valuation history and an exception during disposal
        /// depreciation.
        /// </summary>
        const long m_CODE_ASSETVALUATION_ERROR = 21;
        /// <summary>
        /// Result codes that CompleteDefaultUpdateRule compares against a failed save. Either one
        /// makes it roll back and replace the raw error with the localized record-exists message.
        /// </summary>
        const long m_CODE_UNIQUE_CONSTRAINT = 6011;
        const long m_CODE_RECORD_ALREADY_EXISTS = 6007;
        /// <summary>
        /// Code attached to the result built when CompleteDefaultUpdateRule catches an exception.
        /// </summary>
        const long m_CODE_APPLET_UPDATE_ERROR = 30161;
        /// <summary>
        /// Code attached to the result built when ExpireAsset catches an exception.
        /// </summary>
        const long m_CODE_EXPIRE_ASSET_ERROR = 1;
        /// <summary>
        /// Failure codes compared in AddLinkedAssetValuation and UpdateLinkedAssetValuation. Each
        /// picks a localized validation message and the grid cell it is shown on. Any other code
        /// leaves the result as the save returned it.
        /// </summary>
        const long m_CODE_VALUATION_DOES_NOT_EXIST = 323311180023481;
        const long m_CODE_VALUATION_DOES_NOT_EXIST_VERSION = 323311180023482;
        const long m_CODE_INVALID_VALUATION_LINK = 323311180023999;
        const long m_CODE_VALUATION_LINK_DATES_INVALID = 323311180023998;
        protected const string BO_Asset        = "Asset";
        /// <summary>
        /// Appended to ServerApplication.Path in InitialLoad to read the financials tab settings.
        /// </summary>
        protected const string CONFIGFILENAME  = "/AssetValuation.config";
        /// <summary>
        /// Key of the valuation being viewed. It is set in InitView and during next/previous
        /// navigation, carried between requests by SaveStateSettings and RetrieveStateSettings, and
        /// used by IsRevenueRecordExist to limit its duplicate search to this valuation.
        /// </summary>
        private int AssetValuationKey;

        #endregion

        // Constructor
        public AssetValuationInfoViewerApplet()
            : base() { }

        /// <summary>
        /// The session key under which the popup sources (Categories and Tabs) are cached.
        /// </summary>
        protected string SessionPopupSource
        {
            // Prefixing the instance ID keeps the key separate for each viewer instance. For
            // example, an instance ID of X gives the key "X_SOURCE".
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        /// <summary>
        /// Builds the viewer page address from PagePath. InitView opens this URL as the viewer
        /// window.
        /// </summary>
        protected override string PageUrl
        {
            get { return this.PagePath + "/AssetValuationInfoViewer.aspx"; }
        }

        #region InitView Methods

        public override Result InitView(object objKey)
        {
            Result result = Result.Success;

            // The key, an integer or the string or array parsed below, is stored in
            // AssetValuationKey, which IsRevenueRecordExist uses to scope its duplicate check.
            if (objKey is Int32)
            {
                AssetValuationKey = Converter.CastToInt(objKey);
            }
            int intKey   = 0;
            // The key may arrive wrapped in an array, so it is unwrapped before InitInfoViewer and
            // before the key is read as a string or an int below.
            objKey = this.UnwrapArray(objKey);
            // InitInfoViewer receives the ID of the main component. The key is parsed and the
            // valuation loaded only if this step succeeds.
            result += this.InitInfoViewer(objKey, m_ASSETVALUATION);
            if (result.IsSuccess)
            {
                if (objKey is string)
                {
                    // A string key such as "1234" is parsed to 1234, and int.Parse throws on text
                    // that is not a whole number. A key of any type other than string must be a
                    // boxed int for the cast below to succeed.
                    intKey = int.Parse(objKey.ToString());
                }
                else
                {
                    intKey = (int)objKey;
                }
                AssetValuationKey = intKey;
                // Retrieve details for the valuation asset.
                AssetValuation oAssetValuation = this.CompList.GetByID(m_ASSETVALUATION) as AssetValuation;
                if (oAssetValuation != null)
                {
                    oAssetValuation.ValuationKey = intKey;
                    // LoadByKey replaces the accumulated result, so from here on only the outcome
                    // of the load decides whether the child collections are registered and the
                    // window opens.
                    result = oAssetValuation.LoadByKey();
                    if(result.IsSuccess)
                    {
                        // The three child collections are registered only after a successful load.
                        // The tabs and grids that read them by ID therefore see the loaded
                        // valuation's own revenues, depreciations and revaluations.
                        this.CompList.Add(oAssetValuation.ValuationRevenues, m_REVENUE);
 
                        this.CompList.Add(oAssetValuation.ValuationDepreciations, m_DEPRECIATION);

                        this.CompList.Add(oAssetValuation.Revaluations, m_REVALUATION);
                    }
                }
            }

            // Open the viewer window.
            if (result.IsSuccess)
            {
                // The window is opened at 1050 by 695 pixels, and only when every earlier step
                // succeeded.
                result += this.OpenWindow(this.PageUrl, 1050, 695);
            }
            return (result);
        }

        /// <summary>
        /// Hides the base two-argument overload. The action text is ignored, and only the key is
        /// passed on to the single-argument InitView.
        /// </summary>
        public new Result InitView(string sAction, object objKey)
        {
            return this.InitView(objKey);
        }

        #endregion

        #region Control

        /// <summary>
        /// Two confirm pages share this applet with the main viewer. The depreciation confirm page
        /// skips all setup here, the disposal confirm page only fills its counts, and every other
        /// page gets the full viewer setup: dropdowns, field rules, title and the financials tab.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            if (!Page.ViewPage.Equals("AssetDepreciationsConfirmApplet.aspx"))
            {
                if (!Page.ViewPage.Equals("DisposeValuationConfirm.aspx"))
                {   // Load dropdowns in InfoViewer mainpage
                    result = base.InitialLoad();

                    // SETUP INITIAL VIEWING MODE.
                    if (result.IsSuccess)
                    {
                        // Marks the Details tab as not yet filled. Rule_swpDetails sets the flag
                        // to true, and OnSelectDepreciationMethod2 does nothing until then,
                        // because the Details controls would not exist yet.
                        this.SaveStateValue("DetailsTabFilled", false);

                        AssetValuation oAssetValuation = this.CompList.GetByID(m_ASSETVALUATION) as AssetValuation;
                        if (oAssetValuation != null)
                        {
                            // Set Required and Visible attributes for the Details tab fields.
                            result += this.SetRequiredFields(oAssetValuation);

                            // Set valuation number in page title.	
                            result += this.SetValuationNumber(oAssetValuation.ValuationKey.ToString());            
                        }

                        bool finTabEnabled = false;
                        XmlDocument xmlConfig = null;
                        // Reads the config file under the server path. The FINANCIALSTABPANE
                        // node's Enabled attribute decides whether the financials tab shows, and
                        // its URL is kept in state for FillFinancialsTabGrid to call the web
                        // service.
                        result += XmlUtils.LoadXMLDomFromFile(ServerApplication.Path + CONFIGFILENAME, out xmlConfig);
                        if (result.IsSuccess)
                        {
                            XmlNode finNode = xmlConfig.SelectSingleNode("//INFOVIEWER/FINANCIALSTABPANE");                            
                            // The comparison is exact and case-sensitive. Only the text "True"
                            // enables the tab, so a value such as "true" leaves it hidden.
                            finTabEnabled = (finNode.Attributes["Enabled"].Value == "True");
                            string finUrl = finNode.Attributes["URL"].Value;
                            
                            SaveStateValue("FinancialsURL", finUrl);
                        }                       
  
                        // This assignment replaces the result that came before, so a config load
                        // failure is not returned; the tab command is added either way.
                        result = Page.AddCommand(new CmdShowTab("Tpviewer", "tpFinancials", finTabEnabled));
                    }
                }
                else
                {
                    result += this.SetupDisposalPage();
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the disposal confirm page with four counts for the current valuation: books, open
        /// work orders, open inspections and open service requests. Each lookup takes a list that
        /// holds just this valuation's key and returns its count through an out parameter. Labels
        /// that are not on the page are skipped.
        /// </summary>
        protected Result SetupDisposalPage()
        {
            Result result = Result.Success;

            int bookCount = 0;
            int woCount = 0;
            int inspCount = 0;
            int srCount = 0;

            AssetValuation oAssetValuation = this.CompList.GetById<AssetValuation>(m_ASSETVALUATION);
            ArrayList keyList = new ArrayList();
            keyList.Add(oAssetValuation.ValuationKey);
            AssetValuationFunctions oFunctions = new AssetValuationFunctions(this.CurrentUser);
            result += oFunctions.GetValuationBooks(keyList, this.CurrentUser.GetProvider(), out bookCount);
            result += oFunctions.GetOpenWorkOrders(keyList, this.CurrentUser.GetProvider(), out woCount);
            result += oFunctions.GetOpenInspections(keyList, this.CurrentUser.GetProvider(), out inspCount);
            result += oFunctions.GetOpenServiceRequests(keyList, this.CurrentUser.GetProvider(), out srCount);

            // Counts are written as plain numbers into their labels. For example, three open work
            // orders show as "3".
            Label label = FindControl<Label>("lblBooks");
            if (label != null)
            {
                label.Text = bookCount.ToString();
            }
            label = FindControl<Label>("lblWorkOrders");
            if (label != null)
            {
                label.Text = woCount.ToString();
            }
            label = FindControl<Label>("lblInspections");
            if (label != null)
            {
                label.Text = inspCount.ToString();
            }
            label = FindControl<Label>("lblServiceRequests");
            if (label != null)
            {
                label.Text = srCount.ToString();
            }

            return result;
        }

        /// <summary>
        /// Puts the valuation number into the localized title. When the group box is in the current
        /// control tree, its title is set directly. Otherwise a client command sets the title on
        /// the rendered page.
        /// </summary>
        private Result SetValuationNumber(string valuationKey)
        {
            Result result = Result.Success;

            string sTitle = base.LoadLocalString("ValuationNumTitle", new string[] { valuationKey });
            // Set the value of groupbox 
            GroupBox gpBox = this.FindControl<GroupBox>("gbTitle");
            if (gpBox != null)
            {
                gpBox.GroupBoxTitle = sTitle;
            }
            else
            {
                result += this.Page.AddCommand(new CmdSetGroupTitle("gbTitle", sTitle));
            }

            return (result);
        }
        #endregion

        #region CleanupState Methods

        /// <summary>
        /// Removes every state value this class saves before the base cleanup runs, so a later
        /// viewer instance starts without leftover flags, calculation parameters, cached periods or
        /// key.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            this.ClearStateValue("RecalculateDepreciation");
            this.ClearStateValue("PerformDepreciationForDisposal");
            this.ClearStateValue("AssValCalcParams");
            this.ClearStateValue("DetailsTabFilled");
            this.ClearStateValue("FinancialsURL");
            this.ClearStateValue("Periods");
            this.ClearStateValue("AssetValuationKey");
            base.CleanUpStateSettings();
        }

        #endregion

        #region DefaultRules

        /// <summary>
        /// Empties CompList after the base defaults run, then creates fresh components under each
        /// ID. The main valuation stays unloaded until InitView or navigation loads it by key.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result += base.SetDefaultValues();
            if (result.IsSuccess)
            {
                // Clear replaces the result, so the new components are added only if both the base
                // defaults and the clear succeeded.
                result = this.CompList.Clear();
            }
            if (result.IsSuccess)
            {
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", this.CurrentUser), m_ASSETVALUATION);
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationHistoryCollection", this.CurrentUser), m_VALUATIONHISTORYCOLLECTION);
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationCollection", this.CurrentUser), m_ASSETOTHERVALUATIONS);
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection", this.CurrentUser), m_ASSETVALGRPCOLRELATED);
                // Two separate instances of the same group collection type are registered, one for
                // related groups and one for associated groups. Two valuation collections are also
                // registered, one for the asset's other valuations and one for linked valuations.
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection", this.CurrentUser), m_ASSETVALGRPCOLASSOCIATED);
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationCollection", this.CurrentUser), m_LINKEDVALUATIONSCOLLECTION);
            }
            return (result);
        }

        /// <summary>
        /// The base handler moves to the next record. When it yields a value, the Details tab,
        /// title, financials grid, expenditure grid and all refreshable tab data are reloaded for
        /// that record.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            if (result.IsSuccess)
            {
                result = base.InfoNextButtonClicked(val, windowClosed);
            }

            // AssetValuationKey is updated only for an int value, and only after the base call.
            if (val is Int32)
            {
                AssetValuationKey = Converter.CastToInt(val);
            }

            // A null or empty value skips every refresh below.
            if(val != null && val.ToString() != "")
            {
                if (result.IsSuccess)
                {
                    result = this.OnSelectDepreciationMethod2(true);
                }
                // The title is set even when the Details refresh failed, because its result is
                // added rather than gated on success.
                result += SetValuationNumber(val.ToString());

                if (result.IsSuccess)
                {
                    // The financials grid is refilled only when its grid state exists, so the web
                    // service is not called for a grid that is not on the page.
                    GridState gsFinancials = this.GetControlValueContaining("grFinancials") as GridState;

                    if (gsFinancials != null)
                    {
                        result = this.FillFinancialsTabGrid();
                    }
                }

                if (result.IsSuccess)
                {
                    result = this.OnExpenditureLoadGrid();
                }

                // RefreshTabs runs whatever the earlier steps returned, and its results are added
                // to the outcome.
                result += this.RefreshTabs();
            }

            return result;
        }

        /// <summary>
        /// Works like InfoNextButtonClicked, except that the key is stored before the base call
        /// rather than after it.
        /// </summary>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            if (val is Int32)
            {
                AssetValuationKey = Converter.CastToInt(val);
            }

            if (result.IsSuccess)
            {
                result = base.InfoPreviousButtonClicked(val, windowClosed);
            }

            if(val != null && val.ToString() != "")
            {
                if (result.IsSuccess)
                {
                    result = this.OnSelectDepreciationMethod2(true);
                }
                result += SetValuationNumber(val.ToString());

                if (result.IsSuccess)
                {
                    GridState gsFinancials = this.GetControlValueContaining("grFinancials") as GridState;
                    if (gsFinancials != null)
                    {
                        result = this.FillFinancialsTabGrid();
                    }
                }

                if (result.IsSuccess)
                {
                    result = this.OnExpenditureLoadGrid();
                }

                result += this.RefreshTabs();
            }
            return result;
        }

        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();

            // Restores the valuation key saved by SaveStateSettings. The cast needs the state
            // value to be a boxed int.
            AssetValuationKey = (int)this.GetStateValue("AssetValuationKey");

            return result;
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);

            // Saves the key so that RetrieveStateSettings can restore it on the next request.
            this.SaveStateValue("AssetValuationKey", AssetValuationKey);
        }

        protected override Result AddGridRows(GridState grid)
        {
            Result result = Result.Success;

            // The revenue grid is matched by the text in its ID. For this grid, the first added
            // row is checked against existing revenues before the base add runs. Other grids go
            // straight to the base.
            if (grid != null && grid.ID.IndexOf("GDAssetValuationInfoViewer_Revenue0") > -1)
            {
                if (grid.AddedRows.Count > 0)
                {
                    // Only row 0 of the added rows is checked. Its description and charge rate
                    // form the duplicate search.
                    string strDescription = (string)grid.AddedRows[0].Cells["GDColDescription"].Value;
                    decimal dChargeRate = Converter.ConvertToDecimal(grid.AddedRows[0].Cells["GDColChargeRate"].Value);
                    // -1 means no row to exclude, because a new row has no revenue key yet.
                    result += this.IsRevenueRecordExist(strDescription, dChargeRate, -1);
                    // Any outcome other than no-data-found counts as a match. The add is then
                    // refused with a localized message, and the base add is skipped.
                    if (!result.IsNoDataFound)
                    {
                        string strMessage = base.LoadLocalString("ValuationRevenueAlreadyExists");
                        result = new Result(m_CODE_ASSETVALUATION_ERROR, (ResultSeverity)64, strMessage);
                        return result;
                    }
                    result += base.AddGridRows(grid);
                }
            }
            else
            {
                result += base.AddGridRows(grid);
            }
            return result;
        }

        protected override Result  UpdateGridRows(GridState grid)
        {
            Result result = Result.Success;

            // Runs the same duplicate check as AddGridRows, but passes the row's own revenue key
            // so that the row does not match itself. For example, editing revenue 12 searches only
            // for other revenues with the same description and rate whose key is not 12.
            if (grid != null && grid.ID.IndexOf("GDAssetValuationInfoViewer_Revenue0") > -1)
            {
                if (grid.UpdatedRows.Count > 0)
                {
                    int RevenueKey = Converter.CastToInt(grid.UpdatedRows[0].Cells["gcRevenueKey"].Value);
                    string strDescription = (string)grid.UpdatedRows[0].Cells["GDColDescription"].Value;
                    decimal dChargeRate = Converter.ConvertToDecimal(grid.UpdatedRows[0].Cells["GDColChargeRate"].Value);
                    
                    result += this.IsRevenueRecordExist(strDescription, dChargeRate, RevenueKey);
                    if (!result.IsNoDataFound)
                    {
                        string strMessage = base.LoadLocalString("ValuationRevenueAlreadyExists");
                        result = new Result(m_CODE_ASSETVALUATION_ERROR, (ResultSeverity)64, strMessage);
                        return result;
                    }
                      result += base.UpdateGridRows(grid);
                }
            }
            else
            {
                result += base.UpdateGridRows(grid);
            }
            return result;
        }

        public Result Rule_swpDetails(params object[] keys)
        {
            Result result = Result.Success;

            // Tab rules receive the tab ID as keys[0], and FillTab loads the named user control
            // into it. The Details rule also records that the tab has been filled, so that later
            // depreciation method changes can reapply the field rules.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Details.ascx");

            if (result.IsSuccess)
            {
                this.SaveStateValue("DetailsTabFilled", true);
                // false avoids loading the tab a second time. Only the required and visible
                // attributes are set.
                result += this.OnSelectDepreciationMethod2(false);
            }

            return result;
        }

        public Result Rule_swpExpenditure(params object[] keys)
        {
            Result result = Result.Success;

            // Once the control is loaded, the expenditure grid is filled with the asset's
            // completed capital and expense work orders.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Expenditures.ascx");

            if (result.IsSuccess)
            {
                result = this.OnExpenditureLoadGrid();
            }

            return result;
        }

        public Result Rule_swpRevaluations(params object[] keys)
        {
            Result result = Result.Success;

            // Along with the tab, a new revaluation component is created and its journal date set
            // to today.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Revaluations.ascx");

            // Set Default Journal Date
            IRevaluation oRevaluation = NewComponent<IRevaluation>();
            oRevaluation.JournalDate = DateTime.Today;

            return result;
        }

        public Result Rule_swpDepreciation(params object[] keys)
        {
            Result result = Result.Success;

            // The depreciation, revenue, disposal, held-for-sale and comments tabs only load their
            // user control. No further data loading happens in these rules.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Depreciation.ascx");

            return result;
        }

        public Result Rule_swpRevenue(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Revenue.ascx");

            return result;
        }

        public Result Rule_swpDisposal(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Disposal.ascx");

            return result;
        }

        public Result Rule_swpHeldForSale(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_HeldForSale.ascx");

            return result;
        }

        public Result Rule_swpComments(params object[] keys)
        {
            Result result = Result.Success;

            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Comments.ascx");

            return result;
        }

        public Result Rule_swpFinancials(params object[] keys)
        {
            Result result = Result.Success;

            // Once the control is loaded, the grid is filled from the financials web service.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_Financials.ascx");

            if (result.IsSuccess)
            {
                result = this.FillFinancialsTabGrid();
            }

            return result;
        }      

        /// <summary>
        /// Fills the financials grid from the web service at the URL saved during InitialLoad. When
        /// the Grid control exists, it receives columns and data directly. When only its GridState
        /// exists, the state is cleared and refilled. Columns come from the service, so the grid's
        /// shape follows whatever columns the service returns.
        /// </summary>
        private Result FillFinancialsTabGrid()
        {
            Result result = Result.Success;
            
            GridState state = this.GetControlValueContaining("grFinancials") as GridState;            
            Grid grid = this.FindControl(this.GetDecoratedName("grFinancials")) as Grid;

            if (grid != null || state != null)
            {
                AssetValuation oVal = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);

                DataSet ds = null;
                WelririxAssetManagementAssetValuationwsGridColumn[] gridColumns = null;
                AssetValuationServices.AssetValuation svc = new AssetValuationServices.AssetValuation();  
                                   
                // The URL saved by InitialLoad is read from state. The call below depends on
                // InitialLoad having run for this viewer instance.
                string serviceUrl = (string)GetStateValue("FinancialsURL");
                svc.Url = serviceUrl;

                // Transactions are requested by the valuation's asset key and book code. Columns
                // and data come back through the ref parameters.
                WelririxCoreWebServiceWebServiceResult wsResult = svc.GetAssetFinancialTransactions(oVal.Asset.AssetKey, oVal.BookID.Code, ref gridColumns, ref ds);

                // A null result, success or info severity is treated as usable. Any other severity
                // turns into a returned error that carries the service's code and message.
                if (wsResult == null || wsResult.Severity == WelririxCoreResultSeverity.Success || wsResult.Severity == WelririxCoreResultSeverity.Info)
                {
                    if (gridColumns != null && ds != null)
                    {
                        // Each service column is copied into a GridColumn with its display name,
                        // ID and the text form of its data type, and added to whichever grid form
                        // is present.
                        for (int column = 0; column < gridColumns.Length; column++)
                        {
                            WelririxAssetManagementAssetValuationwsGridColumn wsColumn = gridColumns[column];
                            GridColumn newColumn = new GridColumn();
                            newColumn.DisplayName = wsColumn.DisplayName;
                            newColumn.ID = wsColumn.ID;
                            newColumn.DataType = wsColumn.DataType.ToString();

                            if (grid != null)
                            {
                                grid.Columns.Add(newColumn);
                            }
                            else if (state != null)
                            {
                                state.Columns.Add(newColumn);
                            }
                        }

                        if (grid != null)
                        {
                            // Only the first table of the returned DataSet is shown. Grid states
                            // are pushed back only when the add succeeds.
                            result = grid.AddData(ds.Tables[0], false);
                        }
                        else if (state != null)
                        {
                            // ClearData's result is overwritten by AddData, so only the outcome of
                            // the add is kept.
                            result = state.ClearData();
                            result = state.AddData(ds.Tables[0], false);
                        }

                        if (result.IsSuccess)
                        {
                            base.UpdateGridStates();
                        }
                    }
                    else
                    {
                        // When the service sent no columns or no data, an empty table is bound so
                        // the grid shows no rows. Grid states are updated whatever the add
                        // returns.
                        DataTable dt = new DataTable();
                        if (grid != null)
                        {
                            result = grid.AddData(dt, false);
                        }
                        else if (state != null)
                        {
                            result = state.ClearData();
                            result = state.AddData(dt, false);
                        }
                        base.UpdateGridStates();
                    }
                }
                else
                {
                    result = new Result((long)wsResult.Code, (ResultSeverity)32, wsResult.Message);
                }
            }


            return result;
        }

        public Result Rule_swpRelatedRecords(params object[] keys)
        {
            Result result = Result.Success;

            // The related records tab shows links to other valuations and the groups that contain
            // this valuation. Both are loaded once the control is in place.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_RelatedRecords.ascx");

            if (result.IsSuccess)
            {
                result += RefreshLinkedValuationsGrid();
                result += RefreshValuationGroups();
            }

            return result;
        }

        /// <summary>
        /// Loads into the related-groups collection every group whose member valuations include
        /// this valuation's key. It then refreshes the gAssetValuationGroups grid when its state
        /// exists. The load runs even when the grid is absent.
        /// </summary>
        public Result RefreshValuationGroups()
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            IAssetValuationGroupCollection oValuationGroups = CompList.GetByID(m_ASSETVALGRPCOLRELATED) as IAssetValuationGroupCollection;

            DBOperativeCollection dboAssetValuationGroups = new DBOperativeCollection();
            string DboFamily = "AssetManagement.AssetValuation";
            // The field path runs from the group through its membership rows to the valuation key,
            // so the equality filter selects the groups that contain this valuation.
            string DboField = "AssetValuationGroup.AssetValuationGroupAssetValuations.AssetValuation.ValuationKey";
            dboAssetValuationGroups.Add(new Welririx.Core.Data.IDOperativeByCommonID(DboFamily, DboField, ComparisonOperator.Equal, oCurrentValuation.ValuationKey));
            result += oValuationGroups.Load(dboAssetValuationGroups);

            GridState AssetValuationGroups = this.GetControlValueContaining<GridState>("gAssetValuationGroups");
            if (AssetValuationGroups != null)
            {
                result += AssetValuationGroups.Refresh(true);
            }

            return result;
        }

        /// <summary>
        /// Loads the links in which this valuation is on either side and shows, for each, the
        /// valuation at the other end. All work is skipped when neither the grid control nor its
        /// state is present.
        /// </summary>
        public Result RefreshLinkedValuationsGrid()
        {
            Result result = Result.Success;

            IAssetValuation oAssetValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);

            IAssetValuationLinkCollection oAssetValuationLinkCollection = NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationLinkCollection") as IAssetValuationLinkCollection;

            DBOperativeCollection dboAssetValuationLink = new DBOperativeCollection();

            GridState AssetValuationLinkGrid = this.GetControlValueContaining<GridState>("gLinkedAssetValuations");
            Grid Grid = this.FindControl<Grid>("gLinkedAssetValuations");
            if ((AssetValuationLinkGrid != null) || Grid != null)
            {
                // The filter matches links where the current valuation is the source or the
                // target.
                dboAssetValuationLink.Add<IAssetValuationLink>((oAssetValuationLink) => (oAssetValuationLink.Valuation.ValuationKey == oAssetValuation.ValuationKey || (oAssetValuationLink.LinkedValuation.ValuationKey == oAssetValuation.ValuationKey)));
                result += oAssetValuationLinkCollection.Load(dboAssetValuationLink);

                System.Data.DataTable dtLinkedAssetVals = new System.Data.DataTable();
                dtLinkedAssetVals.Columns.Add("gcValuationLinkKey", typeof(int));
                dtLinkedAssetVals.Columns.Add("gcValuationNum", typeof(int));
                dtLinkedAssetVals.Columns.Add("gcCapacity", typeof(string));
                dtLinkedAssetVals.Columns.Add("gcFromDate", typeof(DateTime));
                dtLinkedAssetVals.Columns.Add("gcToDate", typeof(DateTime));

                int iLinkedValuationKey = 0;
                foreach (IAssetValuationLink oLink in oAssetValuationLinkCollection)
                {
                    // Picks the other end of each link. For example, with current valuation 10, a
                    // link 10→25 shows 25, and a link 25→10 also shows 25.
                    if(oLink.Valuation.ValuationKey == oAssetValuation.ValuationKey)
                    {
                        iLinkedValuationKey = oLink.LinkedValuation.ValuationKey;
                    }
                    else
                    {
                        iLinkedValuationKey = oLink.Valuation.ValuationKey;
                    }
                    // Each row holds the link key, the other valuation's number, the capacity code
                    // and the two dates, in the order of the five columns defined above.
                    dtLinkedAssetVals.Rows.Add(oLink.ValuationLinkKey, iLinkedValuationKey, oLink.Capacity.Code, oLink.FromDate, oLink.ToDate);
                }
                //Refresh all the tab grid.
                if (AssetValuationLinkGrid != null)
                {
                    // The state is cleared before the add so that rows from an earlier load are
                    // not kept, then refreshed so the page shows the new rows.
                    result += AssetValuationLinkGrid.ClearData();
                    result += AssetValuationLinkGrid.AddData(dtLinkedAssetVals, false);
                    result += AssetValuationLinkGrid.Refresh(true);
                }
                else if (Grid != null)
                {
                    // A grid control present in this request takes the table directly.
                    Grid.AddData(dtLinkedAssetVals);
                }
            }

            return result;
        }

        public Result Rule_swpFinancialSummary(params object[] keys)
        {
            Result result = Result.Success;

            // The financial summary tab shows the asset's other valuations, associated groups and
            // currently linked valuations. All three are reloaded once the control is in place.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_FinancialSummary.ascx");
            if (result.IsSuccess)
            {
                result += RefreshOtherValuations();
                result += RefreshAssociatedValuationGroups();
                result += RefreshFinancialsLinkedValuations();
            }

            return result;
        }

        /// <summary>
        /// Loads every other valuation of the same asset, leaving out the current one by key. For
        /// example, for an asset with valuations 10, 11 and 12, viewing 11 loads 10 and 12. No grid
        /// refresh is requested here.
        /// </summary>
        public Result RefreshOtherValuations()
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            IAssetValuationCollection assetValuations = CompList.GetByID(m_ASSETOTHERVALUATIONS) as IAssetValuationCollection;

            DBOperativeCollection dboCollection = new DBOperativeCollection();
            dboCollection.Add<IAssetValuation>(oValuation =>
                                                 oValuation.Asset.AssetKey == oCurrentValuation.Asset.AssetKey
                                                 && oValuation.ValuationKey != oCurrentValuation.ValuationKey);

            result += assetValuations.Load(dboCollection);

            return result;
        }

        /// <summary>
        /// The data set comes from the valuation itself, and only its first table is bound. The
        /// query runs only when the grid control or its state exists, preferring the control when
        /// both are present.
        /// </summary>
        public Result RefreshAssociatedValuationGroups()
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            System.Data.DataSet dsAssociatedVal;
            Grid grAssociatedValuationGroups = this.FindControl<Grid>("gAssociatedValuationGroups");
            if (grAssociatedValuationGroups != null)
            {
                result += oCurrentValuation.GetAssociatedValuationGroups(out dsAssociatedVal);               
                result += grAssociatedValuationGroups.AddData(dsAssociatedVal.Tables[0], false);
            }
            else
            {
                GridState AssociatedValuationGroups = this.GetControlValueContaining<GridState>("gAssociatedValuationGroups"); 
                if (AssociatedValuationGroups != null)
                {
                    result += oCurrentValuation.GetAssociatedValuationGroups(out dsAssociatedVal);                   
                    AssociatedValuationGroups.ClearData();
                    AssociatedValuationGroups.AddData(dsAssociatedVal.Tables[0], false);
                }
            }

            return result;
        }

        /// <summary>
        /// Loads into the linked-valuations collection the valuations joined to this one by a link
        /// that is active today, in either direction. It then refreshes gLinkedValuations when its
        /// state exists.
        /// </summary>
        public Result RefreshFinancialsLinkedValuations()
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            IAssetValuationCollection oLinkedValuations = CompList.GetByID(m_LINKEDVALUATIONSCOLLECTION) as IAssetValuationCollection;

            DBOperativeCollection dboBase = new DBOperativeCollection();
            DBOperativeCollection oLinkCollection = new DBOperativeCollection();

            DBSubQuery subQueryLinkedTo = new DBSubQuery();
            DBSubQuery subQueryLinkedFrom = new DBSubQuery();

            string familyName = "AssetManagement.AssetValuation";
            // First subquery: links whose target is this valuation, selecting their source keys.
            subQueryLinkedTo.AddSelect(new Welririx.Core.Data.IDOperativeByCommonID(familyName, "AssetValuationLink.Valuation.ValuationKey"));
            subQueryLinkedTo.AddWhere(new Welririx.Core.Data.IDOperativeByCommonID(familyName, "AssetValuationLink.LinkedValuation.ValuationKey", ComparisonOperator.Equal, oCurrentValuation.ValuationKey));

            result += AddExpireFilter(ref subQueryLinkedTo, familyName, "AssetValuationLink", "FromDate", "ToDate");

            // Second subquery: links whose source is this valuation, selecting their target keys.
            subQueryLinkedFrom.AddSelect(new Welririx.Core.Data.IDOperativeByCommonID(familyName, "AssetValuationLink.LinkedValuation.ValuationKey"));
            subQueryLinkedFrom.AddWhere(new Welririx.Core.Data.IDOperativeByCommonID(familyName, "AssetValuationLink.Valuation.ValuationKey", ComparisonOperator.Equal, oCurrentValuation.ValuationKey));

            result += AddExpireFilter(ref subQueryLinkedFrom, familyName, "AssetValuationLink", "FromDate", "ToDate");

            // The subqueries pick up currently active links in both directions. The In filters,
            // joined by Or, list the valuations linked to this one either way.
            oLinkCollection.Add(new Welririx.Core.Data.IDOperativeByCommonID(familyName, "AssetValuation.ValuationKey", ComparisonOperator.In, subQueryLinkedTo));
            oLinkCollection.Add(new Welririx.Core.Data.IDOperativeByCommonID(familyName, "AssetValuation.ValuationKey", ComparisonOperator.In, subQueryLinkedFrom));

            // The two In filters are nested as one Or group, so a valuation qualifies through
            // either subquery.
            dboBase.Add(new Welririx.Core.Data.IDOpNestCollection(oLinkCollection, Concatinator.Or, Concatinator.None));

            result += oLinkedValuations.Load(dboBase);

            GridState grdLinkedValuations = this.GetControlValueContaining<GridState>("gLinkedValuations");
            if (grdLinkedValuations != null)
            {
                result += grdLinkedValuations.Refresh(true);
            }

            return result;
        }

        /// <summary>
        /// Adds two date conditions to the subquery's where clause, each an Or group. The from date
        /// must be on or before today or be null, and the to date must be on or after today or be
        /// null. For example, if today is day 10, a link from day 1 to day 20 passes both groups, a
        /// link ending on day 9 fails the to-date group, and a link with no dates passes both.
        /// Success is always returned.
        /// </summary>
        private Result AddExpireFilter(ref DBSubQuery subQuery, string family, string tableName, string fromDate, string toDate)
        {
            Result result = Result.Success;
            DBOperativeCollection dboFrom = new DBOperativeCollection();
            DBOperativeCollection dboTo = new DBOperativeCollection();
            dboFrom.Add(new Welririx.Core.Data.IDOperativeByCommonID(family, tableName + "." + fromDate, ComparisonOperator.LessEqual, Welririx.Core.ServerApplication.GetDateToday()));
            dboFrom.Add(new Welririx.Core.Data.IDOperativeByCommonID(family, tableName + "." + fromDate, ComparisonOperator.IsNull, (string)null));
            dboTo.Add(new Welririx.Core.Data.IDOperativeByCommonID(family, tableName + "." + toDate, ComparisonOperator.GreaterEqual, Welririx.Core.ServerApplication.GetDateToday()));
            dboTo.Add(new Welririx.Core.Data.IDOperativeByCommonID(family, tableName + "." + toDate, ComparisonOperator.IsNull, (string)null));
            subQuery.AddWhere(new Welririx.Core.Data.IDOpNestCollection(dboFrom, Concatinator.Or, Concatinator.None));
            subQuery.AddWhere(new Welririx.Core.Data.IDOpNestCollection(dboTo, Concatinator.Or, Concatinator.None));
            return result;
        }

        public Result Rule_swpHistory(params object[] keys)
        {
            Result result = Result.Success;

            // The history is refreshed even when FillTab failed, because its result is added
            // rather than gated.
            result = this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/AssetValuationInfoViewer_History.ascx");
            result += RefreshValuationHistory();
 
            return result;
        }

        /// <summary>
        /// Loads the history rows for this valuation's key into the shared history collection, then
        /// refreshes gHistory when its state exists. CompleteDefaultUpdateRule also calls this
        /// after a successful save.
        /// </summary>
        private Result RefreshValuationHistory()
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);

            IValuationHistoryCollection oValuationHistory = CompList.GetByID(m_VALUATIONHISTORYCOLLECTION) as IValuationHistoryCollection;

            DBOperativeCollection dboValuationHistory = new DBOperativeCollection();
            dboValuationHistory.Add<IValuationHistory>((oVH) => oVH.ValuationKey == oCurrentValuation.ValuationKey);

            result += oValuationHistory.Load(dboValuationHistory);

            GridState historyGrid = this.GetControlValueContaining<GridState>("gHistory");
            if (historyGrid != null)
            {
                result += historyGrid.Refresh(true);
            }

            return result;
        }

        /// <summary>
        /// Reloads all six related data sets after navigation. The linked-valuation and
        /// associated-group refreshes do nothing without their grid. The group, other-valuation,
        /// financial-link and history loads always run.
        /// </summary>
        private Result RefreshTabs()
        {
            Result result = Result.Success;

            result += RefreshLinkedValuationsGrid();
            result += RefreshValuationGroups();
            result += RefreshOtherValuations();
            result += RefreshAssociatedValuationGroups();
            result += RefreshFinancialsLinkedValuations();
            result += RefreshValuationHistory();

            return result;
        }

        #endregion
        #region Details Tab
        /// <summary>
        /// Parameterless entry point that refills the Details tab before reapplying the field
        /// rules.
        /// </summary>
        public Result OnSelectDepreciationMethod()
        {
            return OnSelectDepreciationMethod2(true);
        }

        /// <summary>
        /// Does nothing until state records that the Details tab has been filled. With
        /// refreshDetailsTab set to true, it reloads the tab's control first. The required and
        /// visible attributes then follow the valuation's current depreciation method.
        /// </summary>
        public Result OnSelectDepreciationMethod2(bool refreshDetailsTab)
        {
            Result result = Result.Success;

            AssetValuation oAssetValuation = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);
            if ((oAssetValuation != null) && ((bool)GetStateValue("DetailsTabFilled")))
            {
                if (refreshDetailsTab)
                {
                    result = this.FillTab("Tpviewer", "tpDetails", PagePath + "/AssetValuationInfoViewer_Details.ascx");
                }
                if (result.IsSuccess)
                {
                    result += this.SetRequiredFields(oAssetValuation);
                }

            }
            return result;
        }

        /// <summary>
        /// Straight and Prime require expected life and hide the rate. Diminish and Reducing
        /// require a visible rate instead. None and NoDepreciation require neither and hide the
        /// rate. Any other value leaves the attributes unchanged. Expected life is never hidden
        /// here, only made required or not.
        /// </summary>
        private Result SetRequiredFields(AssetValuation oAssetValuation)
        {
            Result result = Result.Success;

            switch (oAssetValuation.DepreciationType)
            {
                case DepreciationMethod.Straight:
                    result += this.SetControlAttribute("EBExpectedLife", "Required", "True");
                    result += this.SetControlAttribute("EBDeprecRate", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Visible", false);
                    break;

                case DepreciationMethod.Prime:
                    result += this.SetControlAttribute("EBExpectedLife", "Required", "True");
                    result += this.SetControlAttribute("EBDeprecRate", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Visible", false);
                    break;

                case DepreciationMethod.Diminish:
                    result += this.SetControlAttribute("EBExpectedLife", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Required", "True");
                    result += this.SetControlAttribute("EBDeprecRate", "Visible", true);
                    break;
                    
                case DepreciationMethod.Reducing:
                    result += this.SetControlAttribute("EBExpectedLife", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Required", "True");
                    result += this.SetControlAttribute("EBDeprecRate", "Visible", true);
                    break;
                    
                case DepreciationMethod.None:
                    result += this.SetControlAttribute("EBExpectedLife", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Visible", false);
                    break;
                case DepreciationMethod.NoDepreciation:
                    result += this.SetControlAttribute("EBExpectedLife", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Required", "False");
                    result += this.SetControlAttribute("EBDeprecRate", "Visible", false);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Opens the book lookup with the current book code. The chosen value comes back through
        /// AssetValuationBookSelected.
        /// </summary>
        public Result BookIDPopupRule()
        {
            Result result = Result.Success;
            AssetValuation oAssetValuation = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);
            if(oAssetValuation != null)
            {
                result += this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationBookLookupApplet", new EventDelegate(AssetValuationBookSelected), oAssetValuation.BookID.Code);
            }
            return result;
        }

        /// <summary>
        /// Only the first returned item is used, and it is written into the book ID field. An empty
        /// return leaves the field unchanged.
        /// </summary>
        public Result AssetValuationBookSelected(params object[] items)
        {
            Result result = Result.Success;

            if (items.Length > 0)
            {
                SetControlValue(GetDecoratedName("EBBookID"), items[0]);
            }

            return result;
        }
        #endregion

        #region Update Rule

        public override Result DefaultUpdateRule()
        {
            Result result = Result.Success;

            // Both flags are reset first, so a true left from an earlier save cannot send this
            // save down the wrong path.
            SaveStateValue("RecalculateDepreciation", false);
            SaveStateValue("PerformDepreciationForDisposal", false);

            // Page controls are validated first, then child applets. A warning from the children
            // also stops the save.
            if (this.ValidatePageControls())
            {
                if(result.IsSuccess)
                {
                    result = ValidateChildApplets();
                    if ((result.IsSuccess) && (result.Severity != Welririx.Core.ResultSeverity.Warning))
                    {
                        AssetValuation oOrgValuation = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);
                        if (oOrgValuation != null)
                        {
                            // Depreciations left from an earlier recalculation are removed, so
                            // later steps only see a set built during this save.
                            ValuationDepreciationCollection oOrgRecalcVal = (ValuationDepreciationCollection)CompList.GetByID(m_RECALC_DEPREC);
                            if (oOrgRecalcVal != null)
                            {
                                result = this.CompList.Remove(oOrgRecalcVal, m_RECALC_DEPREC);
                            }

                            // A second instance loaded from the database provides the stored
                            // values to compare the edited ones against.
                            AssetValuation oStoredValuation = (AssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                            oStoredValuation.ValuationKey = oOrgValuation.ValuationKey;
                            result = oStoredValuation.LoadByKey();

                            // Create AssetValuationFunctions object.
                            AssetValuationFunctions oFunctions = new AssetValuationFunctions(CurrentUser);

                            // Validate valuation details.
                            result = oFunctions.Validation.ValidateAssetValuation(oOrgValuation, oStoredValuation, false);

                            if (result.IsSuccess)
                            {
                                // The stored cost is rounded to two places before the comparison.
                                // For example, an edited 1000.00 against a stored 999.996 rounds
                                // to 1000.00, gives 0, and counts as unchanged.
                                decimal dInitialCostDifference = oOrgValuation.InitialCost - Math.Round(oStoredValuation.InitialCost, 2);

                                // Check if dates or initial costs have changed.
                                if ((oOrgValuation.AcquisitionDate.Date != oStoredValuation.AcquisitionDate.Date) || dInitialCostDifference != 0)
                                {
                                    // Dates have changed, does the valuation have any depreciations to recalculate?
                                    if (oOrgValuation.ValuationDepreciations.Count > 0)
                                    {
                                        // A recalculation is requested only when a date or cost
                                        // changed and there are depreciations to redo.
                                        SaveStateValue("RecalculateDepreciation", true);
                                    }
                                }

                                // The disposal path is flagged only when the stored record has no
                                // disposal date and the edited one differs, that is, when a
                                // disposal date is being set on a valuation that had none.
                                if (oStoredValuation.DisposalDate != oOrgValuation.DisposalDate)
                                {
                                    // DateTime.MinValue is the marker for a missing disposal date
                                    // throughout this class.
                                    if (oStoredValuation.DisposalDate == DateTime.MinValue)
                                        SaveStateValue("PerformDepreciationForDisposal", true);
                                }

                                // Have calculation parameters been changed, if so run recalculation routine
                                if ((bool)GetStateValue("RecalculateDepreciation"))
                                {
                                    // Reset original Revalued Amount to Initial Cost before recalculating.
                                    if (dInitialCostDifference != 0)
                                    {
                                        // With a changed cost, the revalued amount is reset to the
                                        // new initial cost. RecalculateDepreciation reads it as
                                        // its starting revalued amount.
                                        oOrgValuation.RevaluedAmount = oOrgValuation.InitialCost;
                                    }

                                    // Call Recalculate Depreciations
                                    result = RecalculateDepreciation(oOrgValuation);
                                }
                                else if ((bool)GetStateValue("PerformDepreciationForDisposal"))
                                {
                                    // Recalculation takes priority, so when both flags are set
                                    // only recalculation runs here. The disposal flag stays set,
                                    // and RecalcDeprecConfirmOKRule then continues with
                                    // PerformDepreciationForDisposal after the confirm page.
                                    result = PerformDepreciationForDisposal(oOrgValuation, false, false);
                                }
                                else
                                {
                                    // run normal update.
                                    result = CompleteDefaultUpdateRule(false, false, false);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the valuation inside one transaction. Child applets save first, an initial cost
        /// change gets a journal entry, and with AddNewDepreciations the built depreciations are
        /// added under a new valuation run. After the transaction ends, movements are rebuilt for
        /// each added depreciation and the grids are refreshed. For a disposed valuation, the asset
        /// may also be expired and the valuation removed from its groups.
        /// </summary>
        public Result CompleteDefaultUpdateRule(bool AddNewDepreciations, bool expireValuationAsset, bool removeValuationFromGroups)
        {
            Result result = Result.Success;
            AssetValuationCalculationParametersCollection AssValCalcParams = null;
            AssetValuationFunctions functions = null;
            IAssetValuationRun  AssetValuationRun = null;
            IValuationDepreciationCollection ValDepreciations = null;
            int iDeprecCount = 0;
            IAssetValuationMovement originalLastMovement = null;
            bool jumpToNextYear = false;
            AssetValuation oOrgValuation = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);

            if (oOrgValuation != null)
            {
                // The transaction is opened on the main valuation. The commit and both rollback
                // paths below go through the same object.
                result = oOrgValuation.BeginTransaction();
                try
                {
                    AssetValuation oStoredValuation = (AssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                    oStoredValuation.ValuationKey = oOrgValuation.ValuationKey;
                    result = oStoredValuation.LoadByKey();

                    // Pass information to IInfoViewerSaveable components (i.e. Revaluation tabs).
                    if (result.IsSuccess)
                    {
                        List<VisualDelegate>.Enumerator iter;
                        // Each child delegate runs its DefaultUpdateRule inside this transaction,
                        // and the first failure stops the loop.
                        iter = this.ChildDelegates.GetEnumerator();
                        while (iter.MoveNext())
                        {
                            result = CallChildApplet(iter.Current, "DefaultUpdateRule");
                            if (result.HasFailed)
                                break;
                        }
                    }

                    // write journal entry initial cost
                    decimal dInitialCostDifference = oOrgValuation.InitialCost - Math.Round(oStoredValuation.InitialCost, 2);
                    // The cost difference is journaled as a revaluation. Without new
                    // depreciations, the revalued amount and written-down value are reset to the
                    // new cost. For example, a cost raised from 800 to 1000 journals 200 and sets
                    // both to 1000.
                    if (result.IsSuccess && dInitialCostDifference != 0)
                    {
                        result = oOrgValuation.AddJournalDetails(dInitialCostDifference, AssetValuationJournalTranType.Revalued);
                        if (!AddNewDepreciations && result.IsSuccess)
                        {
                            oOrgValuation.RevaluedAmount = oOrgValuation.InitialCost;
                            oOrgValuation.WrittenDownValue = oOrgValuation.InitialCost;
                        }
                    }

                    // Update DepreciationResidualLife - ExpectedLife has been updated in grid banding. 
                    if (oOrgValuation.ExpectedLife != oStoredValuation.ExpectedLife)
                    {
                        // Residual life moves by the same amount as expected life. For example,
                        // expected life changed from 10 to 12 with a residual of 6 gives a
                        // residual of 8.
                        oOrgValuation.DepreciationResidualLife = oOrgValuation.DepreciationResidualLife + (oOrgValuation.ExpectedLife - oStoredValuation.ExpectedLife);
                    }

                    if (!AddNewDepreciations && result.IsSuccess)
                    {
                        // For a valuation with a disposal date, SetProfitLossWdvOnDisposal is
                        // applied before the save when no new depreciations are being added.
                        if (oOrgValuation.DisposalDate > DateTime.MinValue)
                        {
                            functions = new AssetValuationFunctions(this.CurrentUser);
                            functions.AssetValuation.SetProfitLossWdvOnDisposal(oOrgValuation);
                        }
                    }
                    if (AddNewDepreciations && result.IsSuccess)
                    {
                        ValDepreciations = (ValuationDepreciationCollection)CompList.GetByID(m_RECALC_DEPREC);
                        if ((ValDepreciations != null) && (ValDepreciations.Count > 0))
                        {
                            // Parameters saved by RecalculateDepreciation or
                            // PerformDepreciationForDisposal, in the same order as the
                            // depreciations. The last entry's calculated-through date becomes the
                            // date of the valuation run.
                            AssValCalcParams = (AssetValuationCalculationParametersCollection)GetStateValue("AssValCalcParams");

                            // setup AssetValuationRun
                            AssetValuationGroupItem oGroupItem = (AssetValuationGroupItem)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupItem");
                            DBOperativeCollection dboWhere = new DBOperativeCollection();
                            // Finds the group item that holds this valuation, so that a batch run
                            // can be tied to that group.
                            dboWhere.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuation", ComparisonOperator.Equal, oStoredValuation.ValuationKey));
                            oGroupItem.Load(dboWhere);
                            IAssetValuationGroup oAssetValuationGroup = oGroupItem.AssetValuationGroup;
                            functions = new AssetValuationFunctions(this.CurrentUser);
                            // A disposed valuation starts a disposal run with no group. Any other
                            // valuation starts a batch run for the group found above.
                            if (oOrgValuation.DisposalDate > DateTime.MinValue)
                            {
                                AssetValuationRun = functions.Run.StartValuationRun(AssValCalcParams.Item(AssValCalcParams.Count - 1).ADBC.CalculatedThroughDate, null, AssValRunType.Disposal, DateTime.Now, DateTime.Now);
                            }
                            else
                            {
                                AssetValuationRun = functions.Run.StartValuationRun(AssValCalcParams.Item(AssValCalcParams.Count - 1).ADBC.CalculatedThroughDate, oAssetValuationGroup, AssValRunType.BatchRun, DateTime.Now, DateTime.Now);
                            }

                            result = AssetValuationRun.Add();
                            if (result.IsSuccess)
                            {
                                // The group records this run as its last run once the run has been
                                // added.
                                oAssetValuationGroup.LastAssetValuationRun = AssetValuationRun.AssetValuationRunNumberKey;
                                oAssetValuationGroup.Update();
                            }
                            // iDeprecCount counts depreciations as they are added, and it
                            // also indexes the matching parameter set in AssValCalcParams. Both
                            // lists are filled in the same order, so each depreciation is paired
                            // with the parameters it was built from.
                            foreach (ValuationDepreciation d in ValDepreciations)
                            {
                                d.Valuation = oOrgValuation;
                                d.AssetValuationRun = AssetValuationRun;
                                result = d.Add();
                                if (!result.IsSuccess)
                                {
                                    iDeprecCount = 0;
                                    break;
                                }
                                functions.AssetValuation.SetAssetValuationValues(AssValCalcParams.Item(iDeprecCount), oOrgValuation);
                                // The valuation is updated with the run number after each
                                // depreciation except the last, which is saved by the final update
                                // below. For example, with three depreciations, updates run after
                                // the first and the second.
                                if (iDeprecCount < (ValDepreciations.Count - 1))
                                {
                                    result = oOrgValuation.Update(AssetValuationRun.AssetValuationRunNumberKey);
                                    if (!result.IsSuccess)
                                        break;
                                }
                                iDeprecCount += 1;
                            }
                            if (result.IsSuccess)
                            {
                                // Marks that the depreciation grid must be reloaded once the
                                // transaction has ended.
                                jumpToNextYear = true;
                                if (oOrgValuation.DisposalDate > DateTime.MinValue)
                                {
                                    functions.AssetValuation.SetProfitLossWdvOnDisposal(oOrgValuation);

                                    // With a single depreciation, the last movement is read now
                                    // and becomes the previous movement for the first rebuilt
                                    // movement after the commit.
                                    if (ValDepreciations.Count == 1)
                                    {
                                        originalLastMovement = functions.Movement.GetLastMovement(oOrgValuation);
                                    }
                                }
                            }
                            if (result.IsSuccess)
                            {
                                // The run is completed with the number of depreciations added.
                                result = functions.Run.CompleteValuationRun(AssetValuationRun, iDeprecCount, 1);
                            }
                            if (result.IsSuccess)
                            {
                                result = AssetValuationRun.Update();
                            }
                        }
                    }
                    if (result.IsSuccess)
                    {
                        // When a run exists, the update carries its number. Otherwise a plain
                        // update is done.
                        if (AssetValuationRun == null)
                            result = oOrgValuation.Update();
                        else
                            result = oOrgValuation.Update(AssetValuationRun.AssetValuationRunNumberKey);
                    }
                    // Any failure rolls the transaction back. When it is a unique-constraint or
                    // record-exists code, the raw error is swapped for a localized message; other
                    // failures are returned as they stand.
                    if (result.IsSuccess)
                    {
                        result = oOrgValuation.CommitTransaction();
                    }
                    else if (result.Code == m_CODE_UNIQUE_CONSTRAINT || result.Code == m_CODE_RECORD_ALREADY_EXISTS)
                    {
                        result += oOrgValuation.RollBackTransaction();
                        string strMessage = base.LoadLocalString("AssetValuationRecordAlreadyExists");

                        result = new Result(m_CODE_ASSETVALUATION_ERROR, (ResultSeverity)64, strMessage);
                    }
                    else
                    {
                        result += oOrgValuation.RollBackTransaction();
                    }
                    // call further Asset Valuation Update to update Asset Movements
                    if (AddNewDepreciations && result.IsSuccess)
                    {
                        // Runs after the transaction has ended. Accounting periods are fetched
                        // once and cached in state under Periods. For each depreciation, the
                        // movement for the period of its effective date, or of its
                        // calculated-through date when no effective date is set, is deleted and
                        // rebuilt. Each new movement becomes the previous one for the next.
                        foreach (ValuationDepreciation val in ValDepreciations)
                        {
                            IAccountingPeriodCollection oAccountPeriods = (IAccountingPeriodCollection)this.GetStateValue("Periods");
                            if (oAccountPeriods == null)
                            {
                                oAccountPeriods = functions.Period.GetAllAccountingPeriods();
                                this.SaveStateValue("Periods", oAccountPeriods);
                            }

                            // update the movement table to ensure correct dates are set after revaluation and recalculation of depreciation is entered.
                            DateTime effectiveDate = (val.EffectiveDate > NullDefault.DateTimeDefault) ? val.EffectiveDate : val.CalculatedThroughDate;

                            IAccountingPeriod originalPeriod = functions.Period.GetAccountPeriodByDate(effectiveDate, oAccountPeriods, false);
                            functions.Movement.DeleteMovementForPeriod(val.Valuation, originalPeriod);

                            AssetValuationMovement movement = (AssetValuationMovement)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationMovement", CurrentUser);
                            IAssetValuationMovement movementToUpdate = movement.CreateMovementDataByPeriod(oAccountPeriods, originalPeriod, oOrgValuation, null, null, originalLastMovement);
                            
                            movementToUpdate.Add().Assert();
                            originalLastMovement = movementToUpdate;
                        }
                    }
                    if (jumpToNextYear)
                    {
                        // Reloads the valuation so that the depreciation grid shows the rows just
                        // added.
                        UpdateDepreciationsGrid();
                    }
                    if (result.IsSuccess)
                    {
                        // The success command and the history refresh are sent only after a
                        // successful save.
                        result = this.Page.AddCommand(new CmdUpdateRecordSuccess());
                        result += RefreshValuationHistory();
                    }

                    // Asset expiry and group removal apply only when the save succeeded and the
                    // valuation has a disposal date. Both options come from the disposal confirm
                    // page's check boxes.
                    if (result.IsSuccess == true && oOrgValuation.DisposalDate > DateTime.MinValue)
                    {
                        if (expireValuationAsset)
                        {
                            // ExpireAsset reads true as the first argument, which makes it go
                            // ahead with the expiry.
                            result += this.ExpireAsset(true);
                        }

                        if (removeValuationFromGroups)
                        {
                            result += oOrgValuation.RemoveFromValuationGroups();
                            result += this.RefreshValuationGroups();
                            result += this.RefreshAssociatedValuationGroups();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the transaction and adds an update error that names
                    // the component type.
                    result = oOrgValuation.RollBackTransaction();
                    result += new Result(this, m_CODE_APPLET_UPDATE_ERROR, (ResultSeverity)32, String.Format("Exception attempting to update {0}", oOrgValuation.GetType().FullName), ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Also serves as the message box callback. The first argument is converted to a boolean,
        /// and only when it is true is the valuation's asset detail loaded. An asset with no expire
        /// date is stamped with the current employee and today, then saved in its own transaction.
        /// An already expired asset produces a localized message instead.
        /// </summary>
        public Result ExpireAsset(params object[] buttonPressed)
        {
            Result result = Result.Success;

            if (buttonPressed != null)
            {
                Welririx.Core.Business.IComponent oAsset = null;
                try
                {
                    bool expireAssetPrompt = Converter.StringToBoolean(Converter.CastToString(buttonPressed[0]));
                    if (expireAssetPrompt)
                    {
                        AssetValuation oVal = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);

                        if ((oVal != null) && (oVal.Asset != null) && (oVal.Asset.Detail != null))
                        {
                            oAsset = oVal.Asset.Detail;
                            result = oAsset.LoadByKey();
                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                // A null expire date is treated as the default value, which marks
                                // an asset that has not expired.
                                DateTime expireTime = (DateTime)(oAsset.GetProperty("ExpireDate") ?? NullDefault.DateTimeDefault);
                                if (expireTime == NullDefault.DateTimeDefault)
                                {
                                    oAsset.SetProperty("ExpiredBy", this.CurrentUser.Employee);
                                    oAsset.SetProperty("ExpireDate", DateTime.Today);

                                    // transaction block to stop lock table error when updating asset expired data.
                                    result = oAsset.BeginTransaction();
                                    if (result.IsSuccess)
                                    {
                                        result = oAsset.Update();
                                    }
                                    if (result.IsSuccess)
                                    {
                                        oAsset.CommitTransaction();
                                    }
                                    else
                                    {
                                        oAsset.RollBackTransaction();
                                    }
                                }
                                else
                                {
                                    string message = this.LoadLocalString("AssetExpired");
                                    // The message box reports back to this method with a Yes
                                    // button.
                                    this.OpenMessageBox(message, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.OK, new EventDelegate(ExpireAsset), Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Yes);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error message is formatted with the asset component, which is still null
                    // if the failure happened before it was assigned.
                    result += new Result(m_CODE_EXPIRE_ASSET_ERROR, (ResultSeverity)32, string.Format(LoadLocalString("AssetValuationInfoViewerApplet_AssetExpireError"), oAsset), ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Saves each newly added grid row as a link from the current valuation to the valuation
        /// number entered in the row. After each successful add, the grid edits are accepted and
        /// both link views reloaded. A failure code known here becomes a validation message on the
        /// valuation number or from-date cell and replaces the result.
        /// </summary>
        public Result AddLinkedAssetValuation(params object[] parameters)
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            
            GridState gsLinkedAssetValuations = this.GetControlValueContaining<GridState>("gLinkedAssetValuations");

            if (gsLinkedAssetValuations != null)
            {
                IAssetValuationLink oNewLink;
                string message;
                foreach (GridState.GridRow row in gsLinkedAssetValuations.AddedRows)
                {
                    oNewLink = NewComponent<IAssetValuationLink>();
                    oNewLink.Valuation.ValuationKey = oCurrentValuation.ValuationKey;
                    // The row's valuation number becomes the target of the link, and the current
                    // valuation is always the source of a new link.
                    oNewLink.LinkedValuation.ValuationKey = Converter.CastToInt(row.Cells["gcValuationNum"].Value);
                    oNewLink.Capacity.Code = row.Cells["gcCapacity"].Value.ToString();
                    oNewLink.FromDate = (DateTime)row.Cells["gcFromDate"].Value;
                    oNewLink.ToDate = (DateTime)row.Cells["gcToDate"].Value;
                    result += oNewLink.Add();
                    if (result.IsSuccess)
                    {
                        result += gsLinkedAssetValuations.AcceptEdits();
                        result += this.RefreshLinkedValuationsGrid();
                        result += this.RefreshFinancialsLinkedValuations();
                    }
                    else
                    {
                        message = result.Description;

                        // Maps the save's failure code to a message and cell. For example, a
                        // link-dates failure marks the from-date column, while a missing valuation
                        // marks the valuation number column.
                        switch(result.Code)
                        {
                            case m_CODE_VALUATION_DOES_NOT_EXIST:
                            case m_CODE_VALUATION_DOES_NOT_EXIST_VERSION:
                                message = LoadLocalString("InvalidValuation");
                                result = SetValidationMessage("gLinkedAssetValuations!gcValuationNum", message);
                                break;
                            case m_CODE_INVALID_VALUATION_LINK:
                                message = LoadLocalString("InvalidValuationLink");
                                result = SetValidationMessage("gLinkedAssetValuations!gcValuationNum", message);
                                break;
                            case m_CODE_VALUATION_LINK_DATES_INVALID:
                                message = LoadLocalString("InvalidValuationLinkDates");
                                result = SetValidationMessage("gLinkedAssetValuations!gcFromDate", message);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes the links whose keys the grid reports as deleted. Only string keys are handled.
        /// Each one is converted, loaded and deleted, and the financial summary's linked list is
        /// reloaded. One component instance is reused, cleared after each key.
        /// </summary>
        public Result DeleteLinkedAssetValuation(params object[] parameters)
        {
            Result result = Result.Success;

            IAssetValuationLink oReadLink = NewComponent<IAssetValuationLink>();

            GridState gsLinkedAssetValuations = this.GetControlValueContaining<GridState>("gLinkedAssetValuations");

            if ((gsLinkedAssetValuations != null) && (gsLinkedAssetValuations.DeletedKeys.Count > 0))
            {
                foreach (object objKey in gsLinkedAssetValuations.DeletedKeys)
                {
                    if (objKey != null && objKey is string)
                    {
                        oReadLink.ValuationLinkKey = Converter.CastToInt(objKey);
                        result += oReadLink.LoadByKey();
                        if (result.IsSuccess)
                        {
                            result += oReadLink.Delete();
                            result += this.RefreshFinancialsLinkedValuations();
                        }
                        oReadLink.Clear();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Saves each edited grid row onto its existing link, loaded by the link key held in the
        /// row. Only rows that load are changed.
        /// </summary>
        public Result UpdateLinkedAssetValuation(params object[] parameters)
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            IAssetValuationLink oUpdatedLink = NewComponent<IAssetValuationLink>();

            GridState gsLinkedAssetValuations = this.GetControlValueContaining<GridState>("gLinkedAssetValuations");

            if (gsLinkedAssetValuations != null)
            {
                if (gsLinkedAssetValuations.UpdatedRows.Count > 0)
                {
                    string message;
                    foreach (GridState.GridRow row in gsLinkedAssetValuations.UpdatedRows)
                    {
                        oUpdatedLink.ValuationLinkKey = Converter.CastToInt(row.Cells["gcValuationLinkKey"].Value);
                        result += oUpdatedLink.LoadByKey();
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            // The edited valuation number replaces whichever side of the link is
                            // not the current valuation, matching how RefreshLinkedValuationsGrid
                            // displays it. For example, with current valuation 10, editing a 25→10
                            // row to 30 sets the source to 30.
                            if (oUpdatedLink.Valuation.ValuationKey == oCurrentValuation.ValuationKey)
                            {
                                oUpdatedLink.LinkedValuation.ValuationKey = Converter.CastToInt(row.Cells["gcValuationNum"].Value);
                            }
                            else
                            {
                                oUpdatedLink.Valuation.ValuationKey = Converter.CastToInt(row.Cells["gcValuationNum"].Value);
                            }
                            oUpdatedLink.Capacity.Code = row.Cells["gcCapacity"].Value.ToString();
                            oUpdatedLink.FromDate = (DateTime)row.Cells["gcFromDate"].Value;
                            oUpdatedLink.ToDate = (DateTime)row.Cells["gcToDate"].Value;
                            result += oUpdatedLink.Update();
                            if (result.IsSuccess)
                            {
                                result += gsLinkedAssetValuations.AcceptEdits();
                                result += this.RefreshLinkedValuationsGrid();
                            }
                            else
                            {
                                message = result.Description;

                                // Uses the same code-to-message mapping as
                                // AddLinkedAssetValuation, so an update failure is reported on the
                                // same cells.
                                switch (result.Code)
                                {
                                    case m_CODE_VALUATION_DOES_NOT_EXIST:
                                    case m_CODE_VALUATION_DOES_NOT_EXIST_VERSION:
                                        message = LoadLocalString("InvalidValuation");
                                        result = SetValidationMessage("gLinkedAssetValuations!gcValuationNum", message);
                                        break;
                                    case m_CODE_INVALID_VALUATION_LINK:
                                        message = LoadLocalString("InvalidValuationLink");
                                        result = SetValidationMessage("gLinkedAssetValuations!gcValuationNum", message);
                                        break;
                                    case m_CODE_VALUATION_LINK_DATES_INVALID:
                                        message = LoadLocalString("InvalidValuationLinkDates");
                                        result = SetValidationMessage("gLinkedAssetValuations!gcFromDate", message);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public Result OpenValuationLookup()
        {
            Result result = Result.Success;

            // Opens the valuation lookup with fixed arguments and an empty table. The selection
            // comes back through ReturnFromValuationLookup.
            result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationLookupApplet", new EventDelegate(ReturnFromValuationLookup), 1, true, false, new DataTable());

            return result;
        }

        public Result ReturnFromValuationLookup(params object[] parameters)
        {
            Result result = Result.Success;

            // Only an int first parameter is written into the valuation number cell of the link
            // grid. Anything else is ignored.
            if((parameters != null) && (parameters.Length > 0) && (parameters[0] is int))
            {
                result += this.SetControlValueContaining("gLinkedAssetValuations!gcValuationNum", parameters[0]);
            }

            return result;
        }

        public Result AddToValuationGroup()
        {
            // Searches groups by group ID. The selection's grid state is handed to
            // ReturnAddValuationToGroup.
            return SystemPopupSearch("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", "AssetValuationGroup.AssetValuationGroupID", new EventDelegate(ReturnAddValuationToGroup));
        }

        /// <summary>
        /// Adds the current valuation to every selected group that loads, reusing one group
        /// component by changing its key. Both group views are refreshed once after the loop. A
        /// first parameter that is not a grid state does nothing.
        /// </summary>
        public Result ReturnAddValuationToGroup(params object[] parameters)
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);
            IAssetValuationGroup oValuationGroup = NewComponent<IAssetValuationGroup>();

            if ((parameters != null) && (parameters.Length > 0) && (parameters[0] is Welririx.UI.Web.Controls.GridState))
            {
                GridState gsValuationGroups = (GridState)parameters[0];

                foreach (object objKey in gsValuationGroups.SelectedKeys)
                {
                    oValuationGroup.AssetValuationGroupKey = Converter.CastToInt(objKey);
                    result += oValuationGroup.LoadByKey();
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {

                        result += oValuationGroup.AddValuationToGroup(oCurrentValuation.ValuationKey);
                    }
                }
                result += this.RefreshValuationGroups();
                result += this.RefreshAssociatedValuationGroups();
            }
            return result;
        }

        /// <summary>
        /// For each deleted string key, finds the membership row for that group and the current
        /// valuation and deletes it. The filter is cleared for each key, so conditions from earlier
        /// keys do not pile up. A failed or empty load ends the loop, but both group views are
        /// still refreshed.
        /// </summary>
        public Result RemoveFromValuationGroup()
        {
            Result result = Result.Success;

            IAssetValuation oCurrentValuation = CompList.GetById<IAssetValuation>(m_ASSETVALUATION);

            IAssetValuationGroupItem oAssetValGrpItem = NewComponent<IAssetValuationGroupItem>();

            DBOperativeCollection dboAssetValGrpItem = new DBOperativeCollection();
            string DboFamily = "AssetManagement.AssetValuation";

            GridState AssetValuationGroups = this.GetControlValueContaining<GridState>("gAssetValuationGroups");
            if (AssetValuationGroups != null)
            {
                foreach (object objKey in AssetValuationGroups.DeletedKeys)
                {
                    if (objKey is string)
                    {
                        dboAssetValGrpItem.Clear();
                        dboAssetValGrpItem.Add(new Welririx.Core.Data.IDOperativeByCommonID(DboFamily, "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupKey", ComparisonOperator.Equal, Converter.CastToInt(objKey)));
                        dboAssetValGrpItem.Add(new Welririx.Core.Data.IDOperativeByCommonID(DboFamily, "AssetValuationGroupItem.AssetValuation.ValuationKey", ComparisonOperator.Equal, oCurrentValuation.ValuationKey));

                        result += oAssetValGrpItem.Load(dboAssetValGrpItem);
                        if (!result.IsSuccess || result.IsNoDataFound)
                            break;

                        result += oAssetValGrpItem.Delete();
                    }
                }
                result += this.RefreshValuationGroups();
                result += this.RefreshAssociatedValuationGroups();
            }
            return result;
        }
        #endregion

        #region Depreciation Methods

        /// <summary>
        /// Rebuilds depreciations after the acquisition date or the cost changed. The earliest
        /// history record restores the prior valuation, which supplies the capital expense and
        /// residual life. These seed a base parameter set that starts at the acquisition date with
        /// the new cost as written-down value. Each stored depreciation on or after the acquisition
        /// date is recreated from these parameters. The new rows and parameter copies are kept for
        /// the confirm page and for CompleteDefaultUpdateRule.
        /// </summary>
        private Result RecalculateDepreciation(AssetValuation oAV)
        {
            Result result = Result.Success;
            AssetValuationFunctions oFunction = new AssetValuationFunctions(this.CurrentUser);

            DBOperativeCollection dboCriteria = new DBOperativeCollection();
            dboCriteria.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationHistory.ValuationKey", ComparisonOperator.Equal, oAV.ValuationKey));

            DBOperativeCollection dboOrderBy = new DBOperativeCollection();
            // Ascending history key order puts the first history record at index 0.
            dboOrderBy.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationHistory.AssetValuationHistoryKey", OrderByDirection.Ascending));

            ValuationHistory oHistory = null;
            ValuationHistoryCollection oHistoryCollection = (ValuationHistoryCollection)NewComponent("Welririx.AssetManagement.AssetValuation.ValuationHistoryCollection");
            result = oHistoryCollection.Load(null, dboCriteria, dboOrderBy);
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                oHistory = (ValuationHistory)oHistoryCollection[0];
                IAssetValuation oPriorValuation = oFunction.History.RestoreAssetValuationHistory(oHistory, false);
                ValuationDepreciationCollection oDepreciations = (ValuationDepreciationCollection)NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", CurrentUser);

                AssetValuationCalculationParameters oBase = new AssetValuationCalculationParameters();
                oBase.AssetValuation = oAV;
                oBase.nextTempDepreciationKey = 0;

                oBase.ADBC = new AssetDepreciationBatchConfig();

                oBase.CapitalExpenseRunningTotal = oPriorValuation.CapitalExpense;

                oBase.RevaluedAmount = oAV.RevaluedAmount;
                oBase.PeriodStart = oAV.AcquisitionDate.Date;
                oBase.ResidualLife = oFunction.AssetValuation.GetResidualLife(false, oPriorValuation);
                oBase.AccumulatedDepreciation = 0;
                oBase.WrittenDownValue = oAV.InitialCost;
            
                oBase.MaintExpenditure = oAV.MaintenanceExpense;

                AssetValuationCalculationParametersCollection col = new AssetValuationCalculationParametersCollection();
                IValuationDepreciationCollection curDepreciations = NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection") as IValuationDepreciationCollection;

                // get original depreciations for this asset.
                string whereClauseMax = "ASSDEPRE.RECLNO in ( ";
                // The free-form condition keeps, for each valuation and depreciation date, only
                // the row with the highest RECLNO. Each date is therefore rebuilt from one row.
                whereClauseMax += "SELECT MAX( ad.RECLNO ) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE ad";
                whereClauseMax += " WHERE ad.ASSVALKEY = ASSDEPRE.ASSVALKEY";
                whereClauseMax += " AND ad.DEPRECDATE = ASSDEPRE.DEPRECDATE )";

                DBOperativeCollection dboDepre = new DBOperativeCollection();
                dboDepre.Add(new Welririx.Core.Data.IDOpFreeForm(whereClauseMax));
                dboDepre.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationDepreciation.Valuation.ValuationKey", ComparisonOperator.Equal, oAV.ValuationKey));
                result += curDepreciations.Load(dboDepre);

                foreach (ValuationDepreciation oCurDep in curDepreciations)
                {
                    // Depreciations calculated through a date before the new acquisition date are
                    // not rebuilt.
                    if (oCurDep.CalculatedThroughDate >= oAV.AcquisitionDate)
                    {
                        // The recalculation number counts the existing depreciations that share
                        // this calculated-through date. For example, two earlier rows for the date
                        // give 2.
                        short iRecalculationNumber = 0;
                        foreach (ValuationDepreciation existDepre in oAV.ValuationDepreciations)
                        {
                            if (existDepre.CalculatedThroughDate == oCurDep.CalculatedThroughDate)
                                iRecalculationNumber++;
                        }

                        oBase.RecalculationNumber = iRecalculationNumber;
                        oBase.ADBC.CalculatedThroughDate = oCurDep.CalculatedThroughDate;

                        oBase.ADBC.DepreciationRate = (double)oCurDep.DepreciationRate;
                        oBase.CalculatedThroughDate = oCurDep.CalculatedThroughDate;
                        oBase.DepreciationRate = oCurDep.DepreciationRate;
                        oBase.WasRevaluationValueApplied = false;
                        oBase.CapitalExpense = oCurDep.CapitalExpense;
                        oBase.IsDepreciationForDisposal = oCurDep.IsDisposalDateCalculation;
                        oBase.IsDepreciationHeldForSale = oCurDep.IsToBeSoldDateCalculation;
                        oBase.EffectiveDate = oCurDep.EffectiveDate;
   
                        // Prime is recalculated as Straight and Reducing as Diminish. Straight and
                        // Diminish stay as they are, and every other type becomes NoDepreciation.
                        if(oCurDep.DepreciationType == DepreciationMethod.Prime)
                        {
                            oBase.DepreciationType = DepreciationMethod.Straight;
                        }
                        else if(oCurDep.DepreciationType == DepreciationMethod.Reducing)
                        {
                            oBase.DepreciationType = DepreciationMethod.Diminish;
                        }
                        else if((oCurDep.DepreciationType == DepreciationMethod.Straight) || (oCurDep.DepreciationType == DepreciationMethod.Diminish))
                        {
                            oBase.DepreciationType = oCurDep.DepreciationType;
                        }
                        else
                        {
                            oBase.DepreciationType = DepreciationMethod.NoDepreciation;
                        }

                        // Used to determine comment code/text for new depreciations.
                        oBase.originalDeprecKey = oCurDep.DepreciationKey;

                        // A capital expense row adds the expense to the revalued amount. Because
                        // oBase is reused, the raised amount carries into later rows. For example,
                        // a revalued amount of 1000 with an expense of 200 gives 1200.
                        if (oCurDep.CapitalExpense > 0)
                        {
                            oBase.AssValTransType = AssetValuationTransactionType.Expense;
                            oBase.CapitalExpense = oCurDep.CapitalExpense;
                            oBase.RevaluedAmount = oBase.RevaluedAmount + oBase.CapitalExpense;
                            IValuationDepreciation recalcDepreciation = oFunction.Depreciation.CreateDepreciation(oBase);
                            oDepreciations.Add(recalcDepreciation);
                        }
                        else if (oCurDep.WasRevaluationValueApplied == "Y")
                        {
                            // A revaluation row takes its stored written-down value as both market
                            // value and new revalued amount, and that amount carries forward.
                            oBase.AssValTransType = AssetValuationTransactionType.Revaluation;
                            oBase.WasRevaluationValueApplied = true;
                            oBase.MarketValue = oCurDep.WrittenDownValue;
                            oBase.RevaluedAmount = oCurDep.WrittenDownValue;
                            IValuationDepreciation recalcDepreciation = oFunction.Depreciation.CreateDepreciation(oBase);
                            oDepreciations.Add(recalcDepreciation);
                        }
                        else
                        {
                            oBase.AssValTransType = AssetValuationTransactionType.Depreciation;
                            var recalcDepreciation = oFunction.Depreciation.CreateDepreciation(oBase);
                            oDepreciations.Add(recalcDepreciation);
                        }

                        // A clone is stored because oBase keeps changing for the next row. The
                        // clones stay in the same order as the depreciations they belong to.
                        col.Add((AssetValuationCalculationParameters)oBase.Clone());
                    }
                }

                if (oDepreciations.Count > 0)
                {
                    // The parameters and depreciations are saved before the confirm page opens.
                    // Its OK rule then reaches CompleteDefaultUpdateRule, which reads both back.
                    SaveStateValue("AssValCalcParams", col);
                    this.CompList.Add(oDepreciations, m_RECALC_DEPREC);
                    OpenModalWindow(PagePath + "/Depreciation/AssetDepreciationsConfirmApplet.aspx", 800, 236, "As a result of the recalculation the following depreciations will be added:");
                }
            }
            else
            {
                // Without any history record the recalculation cannot start, so the save ends with
                // this error.
                result = new Result(m_CODE_ASSETVALUATION_ERROR, ResultSeverity.Abort, "No history for valuation found? Cannot recalculate depreciation and complete update.");
            }

            return result;
        }

        /// <summary>
        /// Builds depreciations up to the disposal date, or up to an earlier to-be-sold date, on
        /// top of any recalculated set already in CompList. When some are built, they are shown on
        /// the disposal confirm page. Otherwise the update completes at once with the given
        /// options.
        /// </summary>
        public Result PerformDepreciationForDisposal(IAssetValuation oAV, bool expireValuationAsset, bool removeValuationFromGroups)
        {
            Result result = Result.Success;
            // The flag is cleared first, so the confirm page rules complete the update instead of
            // coming back here.
            this.SaveStateValue("PerformDepreciationForDisposal", false);
            try
            {
                AssetValuationFunctions oFunction = new AssetValuationFunctions(this.CurrentUser);
                AssetDepreciationBatchConfig adbc = new AssetDepreciationBatchConfig();
                adbc.CalculatedThroughDate = oAV.DisposalDate;
                // The earlier of the two dates is used only when a to-be-sold date is set. For
                // example, to-be-sold on day 5 and disposal on day 20 calculate through day 5.
                if (oAV.ToBeSoldDate > DateTime.MinValue && oAV.ToBeSoldDate < oAV.DisposalDate)
                {
                    // ToBeSold date is earlier than disposal date.  Use this date to calculate depreciation through.
                    adbc.CalculatedThroughDate = oAV.ToBeSoldDate;
                }
                adbc.DepreciationRate = oAV.DepreciationRate;
                // The effective date is the end of the accounting period that contains the
                // calculated-through date.
                adbc.EffectiveDate = oFunction.Period.GetAccountPeriodEndDateByDate(adbc.CalculatedThroughDate);

                AssetValuationCalculationParameters oBase = null;
                AssetValuationCalculationParametersCollection col = null;
                IValuationDepreciationCollection ValDepreciations = (ValuationDepreciationCollection)CompList.GetByID(m_RECALC_DEPREC);
                if (ValDepreciations == null)
                {
                    ValDepreciations = (ValuationDepreciationCollection)NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", CurrentUser);
                    oBase = new AssetValuationCalculationParameters();
                }
                else
                {
                    // When a recalculated set exists, its saved parameters are reused, so new
                    // parameters are appended after the existing ones.
                    col = (AssetValuationCalculationParametersCollection)this.GetStateValue("AssValCalcParams");
                    oBase = new AssetValuationCalculationParameters();
                }

                IValuationDepreciationCollection depreCol = null;
                if (ValDepreciations == null || ValDepreciations.Count <= 0)
                {
                    // Without a built set, the last depreciation is looked for among the
                    // valuation's stored depreciations.
                    depreCol = oFunction.Depreciation.GetDepreciationsByAssetValuation(oAV);
                }
                else
                {
                    depreCol = ValDepreciations;
                }
                IValuationDepreciation lastDepre = oFunction.Depreciation.GetLastDepreciation(depreCol);

                if (col == null)
                {
                    col = new AssetValuationCalculationParametersCollection();
                }
                oBase.DepreciationType = oAV.DepreciationType;

                // When the last depreciation already ends on the calculated-through date, nothing
                // new is calculated.
                if (lastDepre == null || lastDepre.CalculatedThroughDate != adbc.CalculatedThroughDate)
                {
                    result = result + oFunction.Depreciation.GetCalculatedDepreciations(oAV, adbc, ValDepreciations, oBase, ref col);
                }
                if (ValDepreciations.Count > 0)
                {
                    this.SaveStateValue("AssValCalcParams", col);
                    this.CompList.Add(ValDepreciations, m_RECALC_DEPREC);
                    this.OpenModalWindow(PagePath + "/DisposeValuationConfirm.aspx", 350, 250, "Disposal Options");
                }
                else if (result.IsSuccess)
                {
                    result = this.CompleteDefaultUpdateRule(false, expireValuationAsset, removeValuationFromGroups);
                }
            }
            catch (DepreciationCriticalException bd)
            {
                // Depreciation exceptions return the result they carry. Any other exception
                // becomes an abort result.
                result = bd.InnerResult;
            }
            catch (DepreciationException bd)
            {
                result = bd.InnerResult;
            }
            catch (Exception ex)
            {
                result = new Result(this, m_CODE_ASSETVALUATION_ERROR,
                    ResultSeverity.Abort, "Error raised from AssetValuationInfoViewerApplet:PerformDepreciationForDisposal()", ex);
            }

            return result;
        }

        /// <summary>
        /// OK on a confirm page. When the disposal flag is still set, the modal view is closed
        /// naming PerformDepreciationForDisposal with the valuation. Otherwise it names
        /// CompleteDefaultUpdateRule with true for adding the new depreciations. Expiry and group
        /// removal are false from this page.
        /// </summary>
        public Result RecalcDeprecConfirmOKRule()
        {
            Result result = Result.Success;

            if ((bool)GetStateValue("PerformDepreciationForDisposal"))
            {
                IAssetValuation val = (IAssetValuation)this.CompList.GetByID(m_ASSETVALUATION);
                result = this.CloseModalView("PerformDepreciationForDisposal", val, false, false);
            }
            else
            {
                result = this.CloseModalView("CompleteDefaultUpdateRule", true, false, false);
            }

            return result;
        }

        /// <summary>
        /// Cancel only closes the view. No update rule is named, so the save does not continue.
        /// </summary>
        public Result RecalcDeprecConfirmCancelRule()
        {
            Result result = Result.Success;
            result = this.CloseView(false);
            return result;
        }

        /// <summary>
        /// Works like the OK rule, but expiry and group removal come from the page's two check
        /// boxes.
        /// </summary>
        public Result DisposalConfirmRule()
        {
            Result result = Result.Success;

            bool removeValuationFromGroups = base.GetControlValueContaining<bool>("cbRemoveValuation");
            bool expireValuationAsset = base.GetControlValueContaining<bool>("cbExpireAsset");


            if ((bool)GetStateValue("PerformDepreciationForDisposal"))
            {
                IAssetValuation val = (IAssetValuation)this.CompList.GetByID(m_ASSETVALUATION);
                result = this.CloseModalView("PerformDepreciationForDisposal", val, expireValuationAsset, removeValuationFromGroups);
            }
            else
            {
                result = this.CloseModalView("CompleteDefaultUpdateRule", true, expireValuationAsset, removeValuationFromGroups);
            }

            return result;
        }

        #endregion

        #region Revaluation Rules

        public Result OnAddRevaluation()
        {
            Result result = Result.Success;

            // The component whose valuation key is read is named by the InfoViewerComponentName
            // state value. This page opens the revaluation applet with -1 and true, where
            // OnChgRevaluation passes the revaluation key and false. Both return to
            // OnRevaluationLoadGrid.
            String sIV = this.GetStateValue("InfoViewerComponentName").ToString();
            IComponent oIv = this.CompList.GetByID(sIV);
            if (oIv != null)
            {
                int iValuationKey = (int)oIv.GetProperty("ValuationKey");
                result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetRevaluationApplet", new EventDelegate(OnRevaluationLoadGrid), "AssetRevaluationSingleApplet.aspx", iValuationKey, -1, true);
            }
            return result;
        }

        public Result OnChgRevaluation(int RevaluationKey)
        {
            Result result = Result.Success;

            String sIV = this.GetStateValue("InfoViewerComponentName").ToString();
            IComponent oIv = this.CompList.GetByID(sIV);
            if (oIv != null)
            {
                int iValuationKey = (int)oIv.GetProperty("ValuationKey");
                result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetRevaluationApplet", new EventDelegate(OnRevaluationLoadGrid), "AssetRevaluationSingleApplet.aspx", iValuationKey, RevaluationKey, false);
            }
            return result;
        }

        /// <summary>
        /// Reloads the named component from the database, then refreshes Grid1 when its state
        /// exists. The load's own result is not checked.
        /// </summary>
        public Result OnRevaluationLoadGrid(params object[] val)
        {
            Result result = Result.Success;

            String sIV = this.GetStateValue("InfoViewerComponentName").ToString();
            GridState gsRevaluationInfo = (GridState) this.GetControlValueContaining("Grid1");
            if (gsRevaluationInfo != null)
            {
                IComponent oIv = this.CompList.GetByID(sIV);
                if (oIv != null)
                {
                    oIv.LoadByKey();
                    result += gsRevaluationInfo.Refresh(true);
                }
            }
            return result;
        }

        #endregion

        #region Financial Tab

        /// <summary>
        /// Reloads the valuation when the depreciation grid state exists, then updates the grid
        /// states so the rows just added appear.
        /// </summary>
        private Result UpdateDepreciationsGrid()
        {
            Result result = Result.Success;

            GridState depreciationGrid = (GridState)GetControlValueContaining("GDAssetValuationInfoViewer_Depreciation0");
            if (depreciationGrid != null)
            {
                AssetValuation oAV = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);
                if (oAV != null)
                {
                    result = oAV.LoadByKey();
                    if (result.IsSuccess)
                    {
                        base.UpdateGridStates();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the expenditure grid from GetExpenditure. A control present in this request takes
        /// the table directly, while a state alone is cleared and refilled.
        /// </summary>
        private Result OnExpenditureLoadGrid()
        {
            Result result = Result.Success;

            AssetValuation oAV = (AssetValuation)CompList.GetByID(m_ASSETVALUATION);
            if (oAV != null)
            {
                Grid expenditureGrid = (Grid)FindControl("GDAssetValuationInfoViewer_Expenditures0");
                GridState expenditureGridState = (GridState)GetControlValueContaining("GDAssetValuationInfoViewer_Expenditures0");
                if ((expenditureGridState != null) || (expenditureGrid != null))
                {
                    DataTable dtExpenditure = GetExpenditure(oAV);
                    if (expenditureGrid != null)
                    {
                        expenditureGrid.AddData(dtExpenditure, false);
                    }
                    else if (expenditureGridState != null)
                    {
                        expenditureGridState.ClearData();
                        expenditureGridState.AddData(dtExpenditure, false);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the completed work orders on the asset whose valuation type is CAPITA or EXPENS,
        /// with the cost of each order calculated. Other orders are left out. The column names
        /// match the expenditure grid's column IDs.
        /// </summary>
        private DataTable GetExpenditure(AssetValuation oAssetValuation)
        {
            DataTable dtExpenditure = new DataTable();
            dtExpenditure.Columns.Add("gcWorkNum", typeof(string));
            dtExpenditure.Columns.Add("gcCompDate", typeof(DateTime));
            dtExpenditure.Columns.Add("gcMainDesc", typeof(string));
            dtExpenditure.Columns.Add("gcWOComments", typeof(string));
            dtExpenditure.Columns.Add("gcTotalCost", typeof(decimal));
            dtExpenditure.Columns.Add("gcActCode", typeof(string));
            dtExpenditure.Columns.Add("gcActDesc", typeof(string));
            dtExpenditure.Columns.Add("gcAssValType", typeof(string));
            AssetValuationFunctions functions = new AssetValuationFunctions(this.CurrentUser);
            decimal totalCosts;
            foreach (IWorkOrder wo in oAssetValuation.Asset.WorkOrders)
            {
                if (wo.IsCompleted)
                {
                    if ((wo.AssetValuationType == "CAPITA") || (wo.AssetValuationType == "EXPENS"))
                    {
                        totalCosts = functions.WOCost.CalculateWorkOrderCosts(wo);
                        dtExpenditure.Rows.Add(wo.WorkOrderNumber, wo.CompletedDateTime, wo.MaintenanceType.Description, wo.Comments, totalCosts, wo.Activity.ActivityCode, wo.Activity.Description, wo.AssetValuationType);
                    }
                }
            }
            return dtExpenditure;
        }

        /// <summary>
        /// Loads a revenue of this valuation with the same description and charge rate, excluding
        /// RevenueKey when it is 0 or more. Callers read no-data-found as no duplicate. If
        /// NewComponent yields null, Success is returned.
        /// </summary>
        private Result IsRevenueRecordExist(String Description, decimal ChargeRate, int RevenueKey)
        {
            Result result = Result.Success;
            
            ValuationRevenue oRevenue = (ValuationRevenue)base.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationRevenue");
            if (oRevenue != null)
            {
                DBOperativeCollection dboWhere = new DBOperativeCollection();
                dboWhere.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationRevenue.Valuation", ComparisonOperator.Equal, AssetValuationKey));
                dboWhere.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationRevenue.Description", ComparisonOperator.Equal, Description));
                dboWhere.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationRevenue.ChargeRate", ComparisonOperator.Equal, ChargeRate));
                
                if (RevenueKey > -1)
                {
                    dboWhere.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationRevenue.RevenueKey", ComparisonOperator.NotEqual, RevenueKey));    
                }

                result += oRevenue.Load(dboWhere);
            }

            return result;
        }
        #endregion

        #region Loading Method

        /// <summary>
        /// Clears and reloads the main valuation for the given key. A missing component is handled
        /// as an expired session.
        /// </summary>
        public Result LoadAssetValuationByKey(int key)
        {
            Result result = Result.Success;
            IAssetValuation component = (IAssetValuation)CompList.GetByID(m_ASSETVALUATION);
            if (component != null)
            {
                result = component.Clear();
                if (result.IsSuccess)
                {
                    component.ValuationKey = key;
                    result = component.LoadByKey();
                }
            }
            else
            {
                result = this.HandleSessionExpiration();
            }

            return result;
        }

        public Result SetDepreciationOption()
        {
            Result result = Result.Success;

            IAssetValuation component = (IAssetValuation)CompList.GetByID(m_ASSETVALUATION);
            if (component != null)
            {
                // Writes the method as its numeric value. For example, an enum value of 2 becomes
                // "2".
                base.SetControlValue(m_DEPRECTYPE_CONTROL, ((int)component.DepreciationType).ToString());
            }
            else
            {
                result = this.HandleSessionExpiration();
            }
            return result;
        }

        /// <summary>
        /// A new valuation component serves only as the context for looking up the localized
        /// message. The view closes only when the message box opened successfully.
        /// </summary>
        protected Result HandleSessionExpiration()
        {
            Result result = Result.Success;
            IAssetValuation component = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
            string message = "";
            ServerApplication.Strings.LoadLocalString(ref message, component, "AssetValuationInfoViewerApplet_SessionExpiry");
            result = OpenMessageBox(message);

            if (result.IsSuccess)
            {
                result = CloseView();
            }
            return result;
        }
        #endregion
    }
}
