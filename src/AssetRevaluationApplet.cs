/*
 * Drives asset revaluation in two modes: a selection page bound to a collection of asset valuation
 * groups, and a modal page that revalues one asset valuation. SetDefaultValues registers three
 * components in CompList under fixed IDs. The InitView overloads load those components by key and
 * choose a view page, and InitialLoad then fills grids and sets control states for whichever page
 * is showing. On the selection page, SaveViaFormula adds one valuation run per group inside a
 * single provider transaction, then queues a batch task to run at once or on a scheduled date. On
 * the modal page, SaveSingle recalculates values, checks the revaluation date and saves the
 * revaluation in its own transaction. Keyed state values carry the add flag, formula key and run
 * key between calls.
 */
using System;
using System.Text;
using Welririx.Core;
using Welririx.Core.Business;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Data;
using System.Collections.Generic;

using Welririx.Core.BatchProcessing;
using Welririx.Resources;
using System.Data.SqlClient;
using Welririx.AssetManagement.AssetValuation;


namespace Welririx.AssetManagement.AssetValuation
{

	/// <summary>
	/// Child applet whose public Result-returning methods are called for page events such as save,
	/// recalculate, popup close and radio-button change.
	/// </summary>
	public class AssetRevaluationApplet : ChildVisualApplet 
{

		/// <summary>
		/// State key under which OnFormulaSelect stores the event source ID before it opens the
		/// formula popup.
		/// </summary>
		private	const	string	m_PopupSession				= "PopupSession";
		private const string m_ValuationExistenceState	= "ValuationExistenceState";
		private const string m_MissingValuationAsset		= "MissingValuationAsset";
		/// <summary>
		/// CompList ID of the group collection that the selection and commit pages bind to; both
		/// InitView paths register it, and FillGroupIDGrid and SaveViaFormula read it.
		/// </summary>
		private	const	string	m_BoundAssetGroupCollection	= "AssetValuationGroupCollection";
        /// <summary>
        /// State key for the selected formula's integer key. FormulaPopupClosed writes it and
        /// SaveViaFormula reads it with an int cast.
        /// </summary>
        private const string m_FormulaKeyStateSetting    = "FormulaHandler";

        // Controls
		private	const	string	m_ResultLabel				= "LabelResult";

        // Component bindings and listbox names
        private const string m_ResultAVGroupID = "ResultAVGroupID";
        /// <summary>
        /// State key holding, as a string, the primary key of the last valuation run added by
        /// SaveViaFormula; OpenRunInfoViewer parses it back to an int.
        /// </summary>
        private const string m_ResultAVRunKey = "ResultAVRunKey";
        
		/// <summary>
		/// CompList IDs for the three components that SetDefaultValues creates; every GetByID in
		/// this class uses one of these.
		/// </summary>
		private const string m_REVALUATION    = "Revaluation";
        private const string m_AssetValuationGroup = "AssetValuationGroup";
        private const string m_ASSETVALUATION = "AssetValuation";
        /// <summary>
        /// Chooses Add over Update in SaveSingle. It is set by the four-argument InitView and kept
        /// across requests by SaveStateSettings and RetrieveStateSettings.
        /// </summary>
        protected bool m_IsAdd = false;
        /// <summary>
        /// Set by the four-argument InitView and saved and restored with the state settings.
        /// </summary>
        protected int m_ValuationKey = 0;

        protected override string PageUrl
        {
            // Selection page; InitialLoad recognises it by the file name
            // AssetRevaluationApplet.aspx.
            get { return base.PagePath + "/Revaluation/AssetRevaluationApplet.aspx"; }
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public AssetRevaluationApplet() : base()
        {}

        /// <summary>
        /// Initialize the initial ViewPage
        /// </summary>
        /// <returns></returns>
        public override Result InitView()
        {
            // Default entry point; it shows the selection page without loading any group.
            return base.SetViewPage(this.PageUrl);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result rsltResult = Result.Success;
            try
            {
                // The base defaults run first, and CompList is cleared after them, so only the
                // three components added below are registered.
                rsltResult = base.SetDefaultValues();

                if (this.CompList != null) this.CompList.Clear();

                // Each component is created for the current user and stored under its ID constant
                // so later GetByID calls can find it.
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", this.Context.CurrentUser), m_AssetValuationGroup);
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.Revaluation", this.Context.CurrentUser), m_REVALUATION);
                this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", this.Context.CurrentUser), m_ASSETVALUATION);
            }
            catch (Exception exc)
            {
                // The exception is shown to the user, and the method still returns the base result
                // rather than a failure.
                this.OpenErrorBox(exc);
            }

            return rsltResult;
        }

        /// <summary>
        /// objKey is either an asset valuation group collection, checked by its runtime type name,
        /// or a value convertible to a single group key. For example, objKey 42 loads group 42 and
        /// wraps it in a new one-item collection, while a collection is bound as it stands.
        /// </summary>
        public Result InitView(bool bModal, bool bAddZoom, object objKey, string sBeginMessage, string sZoom, string sZoomMoniker, object objZoomKey)
        {
            Result rsltResult = Result.Success;
            // This is a string comparison on the type's full name, so a derived or differently
            // named collection type takes the key path and goes to Converter.CastToInt.
            if (objKey.GetType().FullName != "Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection")
            {
                try
                {
                    int assetValuationGroupKey = Converter.CastToInt(objKey);
                    IAssetValuationGroup cAssetValuationGroup = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
                    cAssetValuationGroup.AssetValuationGroupKey = assetValuationGroupKey;

                    // The group component registered by SetDefaultValues is reused and loaded by
                    // the converted key.
                    rsltResult = cAssetValuationGroup.LoadByKey();

                    IAssetValuationGroupCollection assetValuationGroupCollection = (IAssetValuationGroupCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupCollection", this.CurrentUser.UserInfo);
                    assetValuationGroupCollection.Add(cAssetValuationGroup);

                    // The one-item collection is registered before the load result is checked, so
                    // it stays bound even when the load failed.
                    this.CompList.Add(m_BoundAssetGroupCollection, assetValuationGroupCollection);

                    this.CompList.Add(cAssetValuationGroup, m_AssetValuationGroup);

                    if (rsltResult.IsSuccess)
                    {
                        SetViewPage(PageUrl);
                    }
                    else
                    {
                        // A failed load becomes an exception so the catch below reports it; the
                        // failed rsltResult is also returned to the caller.
                        throw new Exception(rsltResult.Description);
                    }
                }
                catch (Exception exc)
                {
                    this.OpenErrorBox(exc);
                }
            }
            else
            {
                // The caller's collection is bound directly without loading anything, and the
                // group component keeps the empty instance from SetDefaultValues.
                IAssetValuationGroupCollection cAssetValuationGroupCollection = (IAssetValuationGroupCollection)objKey;

                this.CompList.Add(m_BoundAssetGroupCollection, cAssetValuationGroupCollection);

                SetViewPage(PageUrl);
            }
            return rsltResult;
            
        }

        /// <summary>
        /// Opens the single-asset modal page. RevalKey selects the revaluation record, ValuationKey
        /// selects the asset valuation, and isadd tells SaveSingle whether to insert or update.
        /// </summary>
        public Result InitView(string sPageName, int ValuationKey, int RevalKey, bool isadd)
        {
            Result rsltResult = Result.Success;
            try
            {
                this.m_IsAdd = isadd;
                this.m_ValuationKey = ValuationKey;

                IRevaluation cRevaluation = (IRevaluation)this.CompList.GetByID(m_REVALUATION);
                if (cRevaluation != null)
                {
                    cRevaluation.AssetRevaluationKey = RevalKey;
                    // When both components exist, this result is overwritten by the valuation load
                    // below, so only the second load decides whether the modal opens.
                    rsltResult = cRevaluation.LoadByKey();
                }

                IAssetValuation cAssetValuation = (IAssetValuation)this.CompList.GetByID(m_ASSETVALUATION);
                if (cAssetValuation != null)
                {
                    cAssetValuation.ValuationKey = ValuationKey;
                    rsltResult = cAssetValuation.LoadByKey();
                }

                if (rsltResult.IsSuccess)
                {
                    // The modal is sized 650 by 565 and keyed by the revaluation ID. sPageName
                    // must name a page in the Revaluation folder, and InitialLoad expects
                    // AssetRevaluationSingleApplet.aspx.
                    rsltResult = this.OpenModalWindow(this.PagePath + "/Revaluation/" + sPageName, 650, 565, m_REVALUATION);
                }
                else
                {
                    throw new Exception(rsltResult.Description);
                }
            }
            catch (Exception exc)
            {
                this.OpenErrorBox(exc);
            }
            
            return rsltResult;
        }
        #region Methods

        /// <summary>
        /// Perform initial load.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            // Branches on the current view page: the selection page, the single-asset modal, or
            // any other page, which is treated as the commit page.
            Result result = Result.Success;
            
            // On selection screen?
            if (this.Page.ViewPage.Equals("AssetRevaluationApplet.aspx"))
            {
                // Has LoadComponents actually selected anything in the grid?
                result += this.FillGroupIDGrid();

                // Builds the books grid from every valuation in the bound groups, so the user can
                // pick which books SaveViaFormula revalues.
                this.FillGrids((IAssetValuationGroupCollection) this.CompList.GetByID(m_BoundAssetGroupCollection));

                // Make sure grayed fields are grayed
                result += this.OnProcessingMethodChange();
            }
            else if (this.Page.ViewPage.Equals("AssetRevaluationSingleApplet.aspx"))
            {
                // Show the new depreciation rate box if DepreciationMethod == 'Custom'
                IAssetValuation cAssetValuation = (IAssetValuation)this.CompList.GetByID(m_ASSETVALUATION);
                // The new-rate box is shown only for custom depreciation; otherwise it keeps the
                // visibility it has on the page.
                if (cAssetValuation != null)
                {
                    DepreciationMethod eDepreciationMethod = cAssetValuation.DepreciationType;
                    if (eDepreciationMethod == DepreciationMethod.Custom)
                    {  
                        EditBox ebNewDepreciationRate = (EditBox)this.FindControl("ebNewDepreciationRate");
                        if (ebNewDepreciationRate != null)
                        {
                            ebNewDepreciationRate.Visible = true;
                        }
                    }
                }

                // Make sure grayed fields are grayed
                IRevaluation cRevaluation = (IRevaluation)this.CompList.GetByID(m_REVALUATION);
                if (cRevaluation != null)
                {
                    RevaluateMethod cRevaluationMethod = cRevaluation.RevaluationMethod;
                    // Passing true applies the required and enabled settings without calling
                    // setGrossValues, so the stored values are not replaced by recalculated ones
                    // on first display.
                    this.OnRevaluationMethodChange(cRevaluationMethod, true);
                }                

                // Only the single-asset branch calls the base InitialLoad, and its result replaces
                // the running result.
                result = base.InitialLoad();
            }
            else  // must be the committed screen
            {
                // Has LoadComponents actually selected anything in the grid?
                result += this.FillGroupIDGrid();
            }
            return result;
        }

        /// <summary>
        /// Binds the bound group collection to the grid of selected group IDs; both the selection
        /// page and the commit page use it.
        /// </summary>
        private Result FillGroupIDGrid()
        {
            Result result = Result.Success;
            // Grid names are decorated by the base class, so the raw name alone would not find the
            // control.
            Grid cGrid = this.FindControl(base.GetDecoratedName("grdSelectedGroupIDs")) as Grid;
            result += cGrid.AddData((IAssetValuationGroupCollection)this.CompList.GetByID(m_BoundAssetGroupCollection));
            return result;
        }

        /// <summary>
        /// Lists each distinct book used by any valuation in any group, one row per book code with
        /// its description.
        /// </summary>
        private void FillGrids(IAssetValuationGroupCollection oAVGCollection)
        { 
            // Set up the grid.
            GridState oBooksGridState = this.GetControlValue(base.GetDecoratedName("grdBooks")) as GridState;         
            Grid oBooksGrid = this.FindControl(base.GetDecoratedName("grdBooks")) as Grid;            

            DataTable BookTable = new DataTable("Books");
            BookTable.Columns.Add("Code");
            BookTable.Columns.Add("Description");

            int iAssetCount = 0;

            // For each asset valuation
            foreach (IAssetValuationGroup oAVG in oAVGCollection)
            { 
                // Counts valuations across all groups. For example, two groups with three
                // valuations each give 6, and if those six use books X and Y the table ends with 2
                // rows.
                iAssetCount += oAVG.AssetValuationGroupAssetValuations.Count;

                foreach (IAssetValuationGroupItem oAV in oAVG.AssetValuationGroupAssetValuations)
                {
                     IAssetValuation cAssetValuation = oAV.AssetValuation;
                    // Get the Book details.
                    string sBookCode = cAssetValuation.BookID.Code == null ? null : cAssetValuation.BookID.Code.Replace("'", "''");
                    // A row is added only when no row with this code exists yet, which keeps the
                    // table distinct by code.
                    if (BookTable.Select("Code='" + sBookCode + "'").Length == 0)
                    { 
                        // The row stores the unescaped code; the escaped form is used only in the
                        // filter.
                        string[] oParams = new string[] { cAssetValuation.BookID.Code, cAssetValuation.BookID.Description};
                        BookTable.Rows.Add(oParams);
                    }
                }
            }

            
            
            // With valuations present the table goes to the grid control; otherwise the grid state
            // is cleared and the empty table is bound, so no earlier rows remain.
            if (iAssetCount > 0)
            { 
                oBooksGrid.AddData(BookTable,false); 
            }
            else
            { 
                oBooksGridState.ClearData();
                oBooksGridState.AddData(BookTable,false); 
            }
        }

        /// <summary>
        /// This method is called when the user clicks 'OK' for 'Revalue'
        /// </summary>
        /// <returns></returns>
        public Result SaveSingle() 
        {
            // Save for the single-asset modal. It recalculates, validates, checks that the
            // revaluation date is after both the acquisition date and the last depreciation date,
            // then adds or updates inside a transaction and closes the modal on success.
            Result rsltResult = Result.Success;

            // Runs first so gross-method values are refreshed before validation. It always returns
            // Success, and that value is what comes back when page validation fails.
            rsltResult = this.ReCalculateValues();

            if (base.ValidatePageControls())
            {
                rsltResult = base.ValidateChildApplets();

                // Saving continues when validation succeeded without an Information message for
                // the user, as the bulk dispose's save does.
                if (rsltResult.IsSuccess && rsltResult.Severity != Welririx.Core.ResultSeverity.Information)
                {
                    // Get Revaluation & Asset Valuation child applets
                    IRevaluation cRevaluation = (IRevaluation)this.CompList.GetByID(m_REVALUATION);
                    if (cRevaluation != null)
                    {
                        IAssetValuation cAssetValuation = (IAssetValuation)this.CompList.GetByID(m_ASSETVALUATION);

                        #region Valuation date validation

                        // Valuation Date can't be prior to Acquisition Date
                        if (cAssetValuation.AcquisitionDate < cRevaluation.ValuatedDateTime)
                        {
                            AssetValuationFunctions avFunctions = new AssetValuationFunctions(this.CurrentUser);
                            // A valuation with no depreciation yet yields null, which the next
                            // condition accepts.
                            IValuationDepreciation cValuationDepreciation = avFunctions.Depreciation.GetLastDepreciation(cAssetValuation.ValuationDepreciations);

                            // Valuation Date can't be prior to Last Depreciation Date
                            if (cValuationDepreciation == null || cValuationDepreciation.CalculatedThroughDate < cRevaluation.ValuatedDateTime)
                            {
                                ////Handle SRR for 0 Residual Value
                                if (((decimal)this.GetControlValue("ebNewResidualValue")) == 0 && (bool)this.GetControlValue("cbForceRV"))
                                {
                                    cAssetValuation.ResidualValue = 0;
                                    cAssetValuation.Update();
                                }
                                // The revaluation carries the valuation into its own Add or
                                // Update.
                                cRevaluation.Valuation = cAssetValuation;

                                rsltResult = cRevaluation.BeginTransaction();

                                if (rsltResult.IsSuccess)
                                {
                                    // An add first creates a revaluation run dated at the
                                    // valuation date, then links the revaluation to that run's
                                    // key, and only then adds the revaluation.
                                    if (m_IsAdd)
                                    {
                                        AssetValuationFunctions Functions = new AssetValuationFunctions(this.CurrentUser);
                                        IAssetValuationRun cAssetValuationRun = Functions.Run.StartValuationRun(cRevaluation.ValuatedDateTime, null, AssValRunType.Revaluation);

                                        rsltResult = cAssetValuationRun.Add();

                                        if (rsltResult.IsSuccess)
                                        {
                                            // The run must be added before this point so that its
                                            // PrimaryKey exists.
                                            cRevaluation.AssetValuationRun.AssetValuationRunNumberKey = (int)cAssetValuationRun.PrimaryKey;
                                            rsltResult += cRevaluation.Add();

                                            if (rsltResult.IsSuccess)
                                            {
                                                // The run is stamped and completed only after the
                                                // revaluation was added, and its Update result
                                                // replaces everything accumulated so far.
                                                cAssetValuationRun.InitialRunddttm = DateTime.Now;
                                                Functions.Run.CompleteValuationRun(cAssetValuationRun, 0, 1, 1);
                                                rsltResult = cAssetValuationRun.Update();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The edit path writes the loaded revaluation without
                                        // creating a run.
                                        rsltResult += cRevaluation.Update();
                                    }

                                    if (rsltResult.IsSuccess)
                                    {
                                        // The modal closes only after a successful commit.
                                        rsltResult += cRevaluation.CommitTransaction();

                                        rsltResult += this.CloseModalView();
                                    }
                                    else
                                    {
                                        // Everything done inside the transaction is undone; the
                                        // residual value saved earlier is not part of it.
                                        rsltResult += cRevaluation.RollBackTransaction();

                                        // Result code 6011 is answered with the localized message
                                        // keyed AssetRevaluationApplet_OncePerDay. The result is
                                        // then reset to Success, so the modal stays open with no
                                        // error result.
                                        if (rsltResult.Code == 6011)
                                        {
                                            IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                                            string sMessage = "";
                                            ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_OncePerDay");

                                            rsltResult += OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.OK);

                                            rsltResult = Result.Success;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The date is not after the last depreciation's
                                // CalculatedThroughDate. Nothing is saved, the message is shown
                                // and Success is returned.
                                IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                                string sMessage = "";
                                ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_InvalidRevaluationDateAfterLastDepreciation");

                                rsltResult += OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.OK);

                                rsltResult = Result.Success;
                            }
                        }
                        else
                        {
                            // The date is on or before the acquisition date. The user sees a
                            // message and the method returns Success without saving.
                            IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                            string sMessage = "";
                            ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_InvalidRevaluationDate");

                            rsltResult += OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.OK);

                            rsltResult = Result.Success;
                        }
                        #endregion
                    }
                }
            }

            return rsltResult;
        }

        /// <summary>
        /// Called when user clicks 'Recalculate Values'
        /// </summary>
        /// <returns></returns>
        public Result ReCalculateValues()
        {
            // Reads the method name from the RevaluationMethod control; Enum.Parse throws if the
            // text is not a RevaluateMethod name. Only Gross recalculates, and other methods leave
            // the fields as entered.
            if ((RevaluateMethod)Enum.Parse(typeof(RevaluateMethod), (string)this.GetControlValue("RevaluationMethod")) == RevaluateMethod.Gross)
            {
                this.setGrossValues();
            }
            return Result.Success;
        }

        /// <summary>
        /// Gross method: the market value is the replacement cost less depreciation. For example, a
        /// replacement cost of 10000 and depreciation of 2500 give a market value of 7500 and
        /// accumulated depreciation of 2500.
        /// </summary>
        private void setGrossValues()
        {
            decimal deprecAmnt = this.calculateDepreciation("gross");
            this.SetControlValue("ebMarketValue", (this.getReplacementCost() - deprecAmnt));
            this.SetControlValue("ebAccumulatedDepreciation", (deprecAmnt));
        }

        private decimal getReplacementCost()
        {
            return (decimal)this.GetControlValue("ebReplacementCost");
        }

        /// <summary>
        /// Computes the depreciation amount from the page's replacement cost, valuation date, new
        /// expected life and new residual value, using the valuation's rate, through
        /// AssetValuationFunctions.CalculateDepreciationAmount.
        /// </summary>
        private decimal calculateDepreciation(string sRevalMethod)
        {
            try
            {
                decimal replacementCost = this.getReplacementCost();
                DateTime valuatedDateTime = (DateTime)this.GetControlValue("ebValuatedDateTime");
                double expectedLife = (double)this.GetControlValue("ebNewExpectedLife");
                decimal residualValue = (decimal)this.GetControlValue("ebNewResidualValue");

                // Get Asset Valuation applet
                IAssetValuation cAssetValuation = (IAssetValuation)this.CompList.GetByID(m_ASSETVALUATION);

                AssetValuationFunctions avFunctions = new AssetValuationFunctions(this.CurrentUser);

                DateTime dtAcquired;
                // For "gross", the life used is counted from the acquisition date. Any other
                // method counts from the valuation date when one is set.
                if (sRevalMethod == "gross")
                {
                    // Ensure depreciation is calculated from start
                    dtAcquired = cAssetValuation.AcquisitionDate;
                }
                else
                {

                    if (cAssetValuation.ValuationDate.Date != DateTime.MinValue)
                    {
                        // If Valuation Date is set, use that as the start date of the depreciation calculation
                        dtAcquired = cAssetValuation.ValuationDate.Date;
                    }
                    else
                    {
                        dtAcquired = cAssetValuation.AcquisitionDate;
                    }

                }

                decimal dExpectedLife;
                if (sRevalMethod == "gross")
                {
                    // An entered life of zero means none was entered, so the valuation's own
                    // expected life is used, clamped at zero.
                    if (expectedLife == 0)
                    {
                        dExpectedLife = (decimal)Math.Max(cAssetValuation.ExpectedLife, 0);
                    }
                    else
                    {
                        dExpectedLife = (decimal)expectedLife;
                    }
                }
                else
                {
                    // The expected life already accounts for the difference between the valuation/acquisition date and
                    // the first of the year that the asset was acquired in - therefore only calculate the complete number
                    // of years passed since the valuation/acquisition date to the valuated datetime to determine the remaining
                    // life.
                    TimeSpan tsDaysPast = valuatedDateTime.Date - cAssetValuation.AcquisitionDate;
                    // Years past are always measured from AcquisitionDate, whatever start date was
                    // chosen above, and are subtracted from the life. For example, a life of 10
                    // with 4 years past leaves 6.
                    decimal dYearsPast = tsDaysPast.Days / ValuationDepreciation.DaysInAYear;

                    if (expectedLife == 0)
                    {
                        dExpectedLife = (decimal)cAssetValuation.ExpectedLife - dYearsPast;
                    }
                    else
                    {
                        dExpectedLife = (decimal)expectedLife - dYearsPast;
                    }
                }
                // A negative remaining life is clamped to zero.
                if (dExpectedLife < 0) dExpectedLife = 0;

                // Residual Value
                decimal dResidual;
                // Zero without Force RV keeps the valuation's stored residual value. Zero with
                // Force RV uses zero, and any other entry is used as typed.
                if (residualValue == 0 && !((bool)this.GetControlValue("cbForceRV")))
                {
                    dResidual = cAssetValuation.ResidualValue;
                }
                else
                {
                    dResidual = residualValue;
                }

                // Calculate B.A.U " The time is in years as decimal including the fraction of the year passed."
                TimeSpan tsDays = valuatedDateTime.Date - dtAcquired;
                // The life used runs in days from the chosen start date to the valuation date,
                // divided by ValuationDepreciation.DaysInAYear.
                decimal dLifeUsed = tsDays.Days / ValuationDepreciation.DaysInAYear;

                // A negative depreciation rate is passed as zero.
                return avFunctions.Depreciation.CalculateDepreciationAmount(cAssetValuation, replacementCost, (decimal)Math.Max(cAssetValuation.DepreciationRate, 0), dLifeUsed, dExpectedLife, dResidual);
            }
            catch
            {
                // Any failure yields zero depreciation. If it is not the replacement-cost read
                // that fails, setGrossValues then shows the market value equal to the replacement
                // cost and zero accumulated depreciation.
                return 0;
            }
        }

        /// <summary>
        /// Batch save for the selection page. It requires a formula and at least one selected book,
        /// and checks each book's date rules. It then adds one valuation run per group in one
        /// transaction and either queues the batch task now or stamps the runs with a scheduled
        /// date.
        /// </summary>
        public Result SaveViaFormula()
        {
            Result rslt = Result.Success;

            string sSelectedBooks = "";

            // First check to see if a Formula has been selected
            if (GetControlValue("EBFormula").ToString().Equals(string.Empty))
            {
                IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                string sMessage = "";
                ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_SelectRevaluationFormula");
                
                // Every validation failure here returns code 1 with Exception and Abort severity
                // before anything is written.
                rslt = new Result(1, ResultSeverity.Exception | ResultSeverity.Abort, sMessage);
                return rslt;
            }

            // Validate that the user selects a code - no 'selectAll' function exists on the Books applet
            StringBuilder sbBooks = new StringBuilder();
            GridState grdBooks = (GridState)GetControlValue(base.GetDecoratedName("grdBooks"));
            if (grdBooks.SelectedRows.Count == 0)
            {
                IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                string sMessage = "";
                ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_SelectAssetValuationBook");

                rslt = new Result(1, ResultSeverity.Exception | ResultSeverity.Abort, sMessage);
                return rslt;
            }
            
            // Each selected book contributes its code to a comma list and is loaded to check its
            // revaluation date rule. A failing book sets rslt, but the loop goes on, so any
            // failure blocks the save and the message is that of the last failing book.
            foreach (GridState.GridRow row in grdBooks.SelectedRows)
            {
                object codeCell = row.Cells.GetByInternalColumnID("Code").Value;
                sbBooks.Append(codeCell + ",");

                // Get selected book's information
                IAssetValuationBook cAssetValuationBook = (IAssetValuationBook)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
                cAssetValuationBook.Code = codeCell.ToString();
                cAssetValuationBook.LoadByKey();

                AssetValuationBookDateRestrictions eDateOption = cAssetValuationBook.RevalDateOptions;

                // Check Date Options
                // 1: Don't allow
                if (eDateOption == AssetValuationBookDateRestrictions.noRevaluations)
                {
                    IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                    string sMessage = "";
                    ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_RevaluationsNotAllowed", new string[] { cAssetValuationBook.Code});

                    rslt = new Result(1, ResultSeverity.Exception | ResultSeverity.Abort, sMessage);
                }
                // 2: Past Only
                else if (eDateOption == AssetValuationBookDateRestrictions.pastOnly)
                {
                    DateTime dtRevaluationDate = (DateTime)GetControlValue("EBValuatedDateTime");
                    // "Past only" compares against the current date and time, so a revaluation
                    // dated now or later is rejected.
                    if (dtRevaluationDate >= DateTime.Now)
                    {
                        IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                        string sMessage = "";
                        ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_RevaluationsNotAllowedCheckDates", new string[] { cAssetValuationBook.Code });

                        rslt = new Result(1, ResultSeverity.Exception | ResultSeverity.Abort, sMessage);
                    }
                }
                // 3: Any
                else if (eDateOption == AssetValuationBookDateRestrictions.anyDate)
                {
                }
                // 4: Fixed
                else if (eDateOption == AssetValuationBookDateRestrictions.fixedDate)
                {
                }
            }

            // Validation ends here; the run transaction below has not started yet.
            if (!rslt.IsSuccess) return rslt; // bail out if there are errors
            
            if (sbBooks.Length > 0)
            {
                // "A,B," becomes "A,B".
                sbBooks.Remove(sbBooks.Length - 1, 1);  // removes trailing comma
            }
            sSelectedBooks = sbBooks.ToString();
        
            IAssetValuationGroupCollection cAssetValuationGroupCollection = (IAssetValuationGroupCollection)this.CompList.GetByID(m_BoundAssetGroupCollection);
            {
                AssetRevaluationCollectionBatchConfig cAssetRevaluationCollectionBatchConfig = new AssetRevaluationCollectionBatchConfig();
                {
                    AssetValuationFunctions avFunctions = new AssetValuationFunctions(this.CurrentUser);
                    {
                        // Create a new collection to house ValuationRuns for deferred batch processing
                        IAssetValuationRunCollection cAssetValuationRunCollection = (IAssetValuationRunCollection)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRunCollection");
                        // All run inserts below share this provider transaction, so a commit or
                        // rollback covers every group's run.
                        cAssetValuationRunCollection.GetProvider().BeginTransaction();
                        // One batch config per group, filled in collection order.
                        cAssetRevaluationCollectionBatchConfig.configs = new AssetRevaluationBatchConfig[cAssetValuationGroupCollection.Count];
                        {
                            int iCount = 0;
                            foreach (IAssetValuationGroup cAssetValuationGroup in cAssetValuationGroupCollection)
                            {
                                cAssetRevaluationCollectionBatchConfig.configs[iCount] = new AssetRevaluationBatchConfig();
                                cAssetRevaluationCollectionBatchConfig.configs[iCount].SelectedAssetValuationBookCodes = sSelectedBooks;
                                cAssetRevaluationCollectionBatchConfig.configs[iCount].Formula = GetControlValue("EBFormula").ToString();
                                // This relies on FormulaPopupClosed having saved the formula key;
                                // the cast fails if that state value is absent.
                                cAssetRevaluationCollectionBatchConfig.configs[iCount].FormulaHandlerKey = (int)GetStateValue(m_FormulaKeyStateSetting);  // ID of formula handler - saved choice of Depreciation vs. Revaluation
                                // The method is read here as an integer value from
                                // RBARevaluationMethod, whereas ReCalculateValues parses a name
                                // from the RevaluationMethod control.
                                cAssetRevaluationCollectionBatchConfig.configs[iCount].RevaluationMethod = (RevaluateMethod)int.Parse(GetControlValue("RBARevaluationMethod").ToString());
                                cAssetRevaluationCollectionBatchConfig.configs[iCount].ValuedAt = DateTime.Parse(GetControlValue("EBValuatedDateTime").ToString());
                                cAssetRevaluationCollectionBatchConfig.configs[iCount].SelectedAssetValuationGroupKey = cAssetValuationGroup.AssetValuationGroupKey;

                                // Start the ValuationRun
                                IAssetValuationRun cAssetValuationRun = avFunctions.Run.StartValuationRun(cAssetRevaluationCollectionBatchConfig.configs[0].ValuedAt, cAssetValuationGroup, AssValRunType.Forward);

                                // Add and collect ValuationRun for deferred batch processing
                                rslt += cAssetValuationRun.Add();
                                // rslt accumulates across groups. After one Add fails, later runs
                                // are still added but not recorded, and the else branch at the end
                                // rolls back the transaction.
                                if (rslt.IsSuccess)
                                {
                                    cAssetRevaluationCollectionBatchConfig.configs[iCount].AssetValuationRunKey = (int)cAssetValuationRun.PrimaryKey;
                                    // Overwritten on each group, so OpenRunInfoViewer sees the
                                    // last group's run.
                                    this.SaveStateValue(m_ResultAVRunKey, cAssetValuationRun.PrimaryKey.ToString());
                                    rslt += cAssetValuationRunCollection.Add(cAssetValuationRun);
                                }

                                iCount++;
                            }
                        }

                        if (rslt.IsSuccess)
                        {
                            // Initialise Time Schedule
                            ITimeSchedule schedule = (ITimeSchedule)this.NewComponent("Welririx.Resources.TimeSchedule");

                            // Initialise Batch Task
                            ITask task = (ITask)this.NewComponent("Welririx.Core.BatchProcessing.Task");
                            // The moniker identifies the Revaluation component, and the serialised
                            // batch config becomes the task's condition.
                            task.Moniker = "Welririx.AssetManagement.AssetValuation.Revaluation";
                            task.TaskName = "AssetRevaluation - " + DateTime.Now.ToString();

                            task.Condition = TaskManagement.GetSerialisedCondition(cAssetRevaluationCollectionBatchConfig);

                            // Now retrieve a server object
                            IServer server = Welririx.Core.ConfigurationNew.Derived.BatchManager.BatchManagerConfig.GetDefaultServer(this.CurrentUser);

                            // With no batch server, the added runs are rolled back and an abort
                            // result is returned.
                            if (server == null)
                            {
                                // Release all retrieved Revaluations back to Pending oustate
                                cAssetValuationRunCollection.GetProvider().Rollback(); 

                                string msg = ServerApplication.Strings.LoadLocalString("NoBatchManagerServer", this);
                                rslt += new Result(this, 100, ResultSeverity.Exception | ResultSeverity.Abort, msg);
                                return rslt;
                            }

                            // Unique use of the database to store schedule information
                            ISchedule schdl = (ISchedule)this.NewComponent("Welririx.Core.BatchProcessing.Schedule");
                            schdl.Task = task;
                            schdl.Server = server;

                            // Immediate processing: Add and save Batch process
                            if (Int32.Parse(GetControlValue("RBAProcessingMethod").ToString()) == 0)
                            {
                                // Commit the retrieved ValuationRuns
                                cAssetValuationRunCollection.GetProvider().Commit();

                                schedule.StartingDate = DateTime.Now;
                                schedule.SkipDays = 0;
                                // The one-off schedule starts now, and the schedule record is left
                                // Unscheduled because the task is enqueued directly below.
                                schedule.ScheduleType = TimeScheduleType.OneOffDependent;
                                schdl.ScheduleStatus = BatchScheduleStatus.Unscheduled;

                                schdl.TimeSchedule = schedule;    // schedule for immediate run
                                rslt = TaskManagement.AddBatchProcess(server, schedule, task, schdl);

                                if (rslt.IsSuccess)
                                {
                                    // The task is queued at once, and the batch status applet
                                    // opens with the task key, the server key and true.
                                    BatchManagerProxy.EnqueueWelririxBatchTask(schdl);
                                    
                                    rslt += this.CallChildApplet("Welririx.Core.BatchProcessing.BatchManagerStatusApplet", null, new object[] { schdl.Task.TaskKey, schdl.Server.ServerKey, true });
                                }
                                else
                                {
                                    // An AddBatchProcess failure is replaced by code 21 with a
                                    // fixed message, and the method returns without switching
                                    // pages.
                                    rslt = new Result(21, ResultSeverity.Error, "Error while adding the Schedule object. The batch process will not be run");
                                    return rslt;
                                }
                            }
                            else
                            {
                                DateTime scheduledDate = DateTime.Parse(GetControlValue("EBScheduledDate").ToString());
                                // A missing scheduled date stops the deferred path before any run
                                // is stamped; the runs added above are rolled back.
                                if (scheduledDate == DateTime.MinValue)
                                {
                                    cAssetValuationRunCollection.GetProvider().Rollback();
                                    IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                                    string sMessage = "";
                                    ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_BatchProcessing");
                                    
                                    rslt = new Result(1, ResultSeverity.Exception | ResultSeverity.Abort, sMessage);
                                }

                                // Each run gets the scheduled date and is updated before the
                                // shared transaction commits; the batch process is added only
                                // after a successful commit.
                                if (rslt.IsSuccess)
                                {                           
                                    // Save state of ValuationRuns for deferred batch processing
                                    foreach (AssetValuationRun cAssetValuationRun in cAssetValuationRunCollection)
                                    {
                                        cAssetValuationRun.ScheduledDate = DateTime.Parse(GetControlValue("EBScheduledDate").ToString());
                                        cAssetValuationRun.Update();
                                    }

                                    // Commit the retrieved ValuationRuns
                                    rslt = cAssetValuationRunCollection.GetProvider().Commit(); 
                                    if (rslt.IsSuccess)
                                    {
                                        schedule.StartingDate = DateTime.Parse(GetControlValue("EBScheduledDate").ToString());
                                        schedule.ScheduleType = TimeScheduleType.OneOffDependent;

                                        schdl.TimeSchedule = schedule; // schedule for deferred run

                                        // Add Batch Process
                                        rslt = TaskManagement.AddBatchProcess(server, schedule, task, schdl);
                                    }
                                }
                            }

                            if (rslt.IsSuccess)
                            {
                                string sMessage = "Revaluation for the Asset Valuation Group " + ((IAssetValuationGroup)((IAssetValuationGroupCollection)this.CompList.GetByID(m_BoundAssetGroupCollection))[0]).AssetValuationGroupID
                                                + " has been sucessfully "
                                                + (Int32.Parse(GetControlValue("RBAProcessingMethod").ToString()) == 0 ? "saved." : "scheduled for " + DateTime.Parse(GetControlValue("EBScheduledDate").ToString()).ToString() + ".");

                                // Moves to the commit page, where InitialLoad's final branch fills
                                // the group grid.
                                this.SetViewPage(this.PagePath + "/Revaluation/AssetRevaluationCommitApplet.aspx");
                            }
                        }
                        else
                        {
                            // Release all retrieved valuations back to Pending
                            cAssetValuationRunCollection.GetProvider().Rollback(); 
                        }
                    }
                }
            }

            return rslt;
        }

        public Result OpenInfoviewer()
        {
            Result rslt = Result.Success;

            IAssetValuationGroup cAssetValuationGroup = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);

            // Opens the group viewer for the group registered under the group ID. On the
            // collection path of InitView, that group is the unloaded instance from
            // SetDefaultValues.
            rslt = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationGroupViewerApplet", null, cAssetValuationGroup.AssetValuationGroupKey);

            return rslt;
        }

        public Result OpenRunInfoViewer()
        {
            Result rslt = Result.Success;

            // Requires SaveViaFormula to have stored a run key; Int32.Parse fails if none is
            // present.
            rslt = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationRunViewerApplet", null, Int32.Parse((string)GetStateValue(m_ResultAVRunKey)));

            return rslt;
        }

        public Result OnFormulaSelect()
        {
            Result rslt = Result.Success;
            this.SaveStateValue(m_PopupSession, base.VContext.SourceID);
            
            IAssetValuation asvl = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
            string sMessage = "";
            ServerApplication.Strings.LoadLocalString(ref sMessage, asvl, "AssetRevaluationApplet_FormulaPopup");

            // Opens the formula picker with FormulaPopupClosed as the callback and the localized
            // text as its message.
            rslt = base.CallChildApplet("Welririx.AssetManagement.AssetValuation.RevaluationFormulaPopupApplet", new EventDelegate(this.FormulaPopupClosed), true, "Welririx.AssetManagement.AssetValuation.AssetValuation", "RevaluationFormula", -1, sMessage, 0, 0, 0);
            return rslt;
        }

        /// <summary>
        /// Popup callback. When val[0] is a grid state with a selected key, the key is saved for
        /// SaveViaFormula and the first selected row's dispName is shown in EBFormula; any other
        /// input changes nothing.
        /// </summary>
        public Result FormulaPopupClosed(params object[] val)
        {
            string sFormulaName = "";
            if (val != null && val.Length > 0)
            {
                if (val[0] is GridState)
                {
                    GridState grdSelectedRows = val[0] as GridState;
                    {
                        if (grdSelectedRows != null && grdSelectedRows.SelectedKey != null && sFormulaName != null)
                        {
                            // The selected key must parse as an integer, and int.Parse throws
                            // otherwise.
                            int key = int.Parse(grdSelectedRows.SelectedKey.ToString());
                            this.SaveStateValue(m_FormulaKeyStateSetting, key);   // save the selected formula id for Batch commit
                            return base.SetControlValue("EBFormula", grdSelectedRows.SelectedRows[0].Cells["dispName"].Value.ToString());   // Set the name of the formula
                        }
                    }
                }
            }
            return Result.Success;
        }

        public Result OnRevaluationMethodChange(RevaluateMethod eRevalMethod)
        {
            Result rsltResult = Result.Success;
            rsltResult = this.OnRevaluationMethodChange(eRevalMethod, false);
            return rsltResult;
        }

        /// <summary>
        /// Market makes the market value editable and required and the replacement cost optional.
        /// Every other method locks the market value, requires the replacement cost and
        /// recalculates gross values, except on initial load.
        /// </summary>
        public Result OnRevaluationMethodChange(RevaluateMethod eRevalMethod, bool bIsInitialLoad)
        {
            Result rsltResult = Result.Success;

            if (eRevalMethod == RevaluateMethod.Market)
            {
                rsltResult += this.SetControlAttribute("ebReplacementCost", "Required", "Required", "False");
                rsltResult += this.SetControlAttribute("ebMarketValue", "Enabled", "enabled", "True");
                rsltResult += this.SetControlAttribute("ebMarketValue", "Required", "Required", "True");
            }
            else
            {
                if(!bIsInitialLoad)
                    this.setGrossValues();
                rsltResult += this.SetControlAttribute("ebReplacementCost", "Required", "Required", "True");
                rsltResult += this.SetControlAttribute("ebMarketValue", "Enabled", "enabled", "False");
                rsltResult += this.SetControlAttribute("ebMarketValue", "Required", "Required", "False");
            }

            return rsltResult;
        }

        public Result OnRevaluationMethodChange()
        {
            // Page event without arguments; it reads the method name from the control and passes
            // false for bIsInitialLoad.
            return this.OnRevaluationMethodChange((RevaluateMethod)Enum.Parse(typeof(RevaluateMethod), GetControlValue("RevaluationMethod").ToString()));
        }

        public Result OpenAssetValuationForAsset(int AssetKey)
        {
            IAsset cAsset = (IAsset)this.NewComponent("Welririx.AssetManagement.Asset");
            cAsset.AssetKey = AssetKey;
            cAsset.LoadByKey();

            // The child applet receives the loaded asset's type and key; its close callback
            // returns Success and does nothing else.
            return this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationApplet", new Welririx.UI.Web.Events.EventDelegate(this.AssetValuationClosed), new object[] { cAsset.AssetType.AssetType, AssetKey}); 
        }

        public Result AssetValuationClosed(params object[] key)
        {
            return Result.Success;
        }

        public Result OnProcessingMethodChange()
        {
            // 0 is immediate processing, and the scheduled date is used only on the deferred path,
            // so it is disabled.
            if (Int32.Parse(GetControlValue("RBAProcessingMethod").ToString()) == 0)
            {
                this.SetControlAttribute("EBScheduledDate", "Enabled", "enabled", "False");
            }
            else
            {
                this.SetControlAttribute("EBScheduledDate", "Enabled", "enabled", "True");
            }

            return Result.Success;
        }

        public void Close()
        {
            // State is cleared before the view closes.
            this.CleanUpStateSettings();
            this.CloseView();
        }

        protected override void SaveStateSettings(bool final)
        {
            // local variables released after ReInitView
            SaveStateValue("_IsAdd", m_IsAdd);
            SaveStateValue("_ValuationKey", m_ValuationKey);

            base.SaveStateSettings(final);
        }

        protected override Result RetrieveStateSettings()
        {
            // restore local variables after ReInitView
            m_IsAdd = (bool)GetStateValue("_IsAdd");
            m_ValuationKey = (int)GetStateValue("_ValuationKey");

            return base.RetrieveStateSettings();
        }

        /// <summary>
        /// Clears every state key this class uses, including the add flag and the valuation key.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue(m_PopupSession);
            ClearStateValue(m_ValuationExistenceState);
            ClearStateValue(m_MissingValuationAsset);
            ClearStateValue(m_ResultLabel);
            ClearStateValue(m_FormulaKeyStateSetting);
            ClearStateValue(m_ResultAVGroupID);
            ClearStateValue(m_ResultAVRunKey);

            ClearStateValue("_IsAdd");
            ClearStateValue("_ValuationKey");
            
            base.CleanUpStateSettings();
        }

        #endregion
    }
}
