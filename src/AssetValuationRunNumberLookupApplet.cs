/*
 * Lists asset valuation runs in a grid and acts on the selected row. It can roll a run back
 * through a child applet, generate journal entries for a depreciation run, or post them through a
 * web service whose address InitialLoad reads from a config file and keeps in state under
 * "PostJournalsURL". GenerateJournalEntry sets the shared functions object and accounting periods
 * that GetAccountPeriodByDate reads, then runs five generators in a fixed order on one
 * transaction, each only while the earlier ones succeeded. The generators write debit/credit row
 * pairs through one reused journal object, taking account codes from GetBudgetNumber. Most stamp
 * their source records so a later run skips them; the work-order generator instead posts only the
 * change from amounts already journalled.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.AccessControl;
using Welririx.Search;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.WorkManagement;
using Welririx.AssetManagement;
using Welririx.AssetManagement.AssetValuation;
using Welririx.AssetManagement.AssetValuationServices;

namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// This applet lists asset valuation runs and lets the user roll back runs, generate and post journal entries.
    /// </summary>
    public class AssetValuationRunNumberLookupApplet : SearchApplet
    {
        #region Constants

        private const string m_RESULT_GRID_ID = "GDAssetValuations";

        /// <summary>
        /// Appended to ServerApplication.Path by InitialLoad to find the XML file that holds the
        /// RUN/POSTJOURNALS Enabled flag and the web service URL.
        /// </summary>
        protected const string CONFIGFILENAME = "/AssetValuation.config";

        #endregion

        #region Variables

        /// <summary>
        /// Reassigned on each Rollback and GenerateJournalEntry call. GetAccountPeriodByDate
        /// dereferences it, so it must be set before any journal generator runs.
        /// </summary>
        private AssetValuationFunctions mAssetValuationFunctions;
        /// <summary>
        /// Accounting periods loaded once per GenerateJournalEntry call. GetAccountPeriodByDate
        /// searches them for each journal row's period.
        /// </summary>
        private IAccountingPeriodCollection mAccountingPeriodCollection;

        #endregion

        #region Constructor/Destructor

        public AssetValuationRunNumberLookupApplet()
        {
        }

        #endregion

        #region Overridden Base Functionality

        /// <summary>
        /// Initializes the view.
        /// </summary>
        /// <see>IApplet.InitView</see>
        public override Result InitView()
        {
            return base.InitView(false, base.PagePath + "/AssetValuationRunNumberLookup.ascx");
        }

        /// <summary>
        /// Initializes the view.
        /// </summary>
        /// <param name="modal">if set to <c>true</c> [is modal].</param>
        /// <param name="initialSearch">if set to <c>true</c> [do initial search].</param>
        /// <param name="dataTable">The data table.</param>
        /// <returns></returns>
        public Result InitView(int nAssValKey, bool modal, bool initialSearch, DataTable dataTable)
        {
            // Uses the same lookup control as the parameterless InitView, but lets the caller
            // choose modal display, an initial search and a preloaded data table.
            return base.InitView(modal, initialSearch, base.PagePath + "/AssetValuationRunNumberLookup.ascx", dataTable);
        }

        protected override Result SetDefaultValues()
        {
            Result res = base.SetDefaultValues();

            if (res.IsSuccess)
            {
                // The run instance is registered under the "AssetValuationRun" key only when the
                // base defaults succeeded and the factory returned an object.
                IAssetValuationRun oAssetValuationRun = (IAssetValuationRun)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun");
                if (oAssetValuationRun != null)
                {
                    this.CompList.Add(oAssetValuationRun, "AssetValuationRun");
                }
            }

            if (res.IsSuccess)
            {
                // These registrations by type name happen whenever the base defaults succeeded,
                // separately from the instance added above.
                CompList.Add("Welririx.AssetManagement.AssetValuation.AssetValuationRun", "AssetValuationRun");
                CompList.Add("Welririx.AssetManagement.AssetValuation.ValuationDepreciation", "ValuationDepreciation");
            }
            return res;
        }

        protected override void CleanUpStateSettings()
        {
            // Removes the URL that InitialLoad stored and PostJournalEntries reads; the base
            // clean-up runs afterwards.
            ClearStateValue("PostJournalsURL");
            base.CleanUpStateSettings();
        }


        /// <summary>
        /// Initialises the applet
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            try
            {
                // The base load runs first, and config reading and menu setup happen only if it
                // succeeds. Its result is what the method returns, even when a later step throws
                // and the error box opens.
                res = base.InitialLoad();

                if (res.IsSuccess)
                {
                    bool bPostJournalsEnabled = false;
                    XmlDocument document = null;
                    //check out to see if config file exists during initial load 

                    Result configResult = XmlUtils.LoadXMLDomFromFile(ServerApplication.Path + CONFIGFILENAME, out document);
                    // If the file cannot be loaded, the URL is never saved and the menu command
                    // stays hidden, because bPostJournalsEnabled is still false; the applet loads
                    // all the same.
                    if (configResult.IsSuccess)
                    {
                        // Only the first POSTJOURNALS element under a RUN element is read. The
                        // comparison with "True" is exact and case-sensitive, so "true" or "TRUE"
                        // leaves the command hidden.
                        XmlNode firstNode = document.SelectSingleNode("//RUN/POSTJOURNALS");
                        bPostJournalsEnabled = ("True" == firstNode.Attributes["Enabled"].Value);
                        string urlPath = firstNode.Attributes["URL"].Value;
                        // Kept in applet state so that PostJournalEntries, which runs on a later
                        // request, can point the web service client at this URL.
                        SaveStateValue("PostJournalsURL", urlPath);
                    }
                    // Get the actions button on the nav bar
                    NavigationBar navBar = FindControl("navBar") as NavigationBar;
                    // Visibility is set only when the nav bar, its bAction button and the
                    // menuCommandPostJournalEntries entry are all found; if any of them is
                    // missing, the menu stays as declared.
                    if (navBar != null)
                    {
                        Button actionButton = navBar.FindControl("bAction") as Button;
                        if (actionButton != null)
                        {
                            foreach (MenuCommand cmd in actionButton.ContextMenu)
                            {
                                if (cmd.ID == "menuCommandPostJournalEntries")
                                {
                                    cmd.IsInitiallyVisible = bPostJournalsEnabled;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception from any step above, for example a config file that lacks the
                // POSTJOURNALS node or one of its attributes, is shown in an error box instead of
                // propagating.
                this.OpenErrorBox(exc);
            }
            return res;
        }

        #endregion

        #region On Events

        /// <summary>
        /// Called when a run is chosen.
        /// </summary>
        /// <returns></returns>
        public Result OnSelect()
        {
            // Selecting a run performs no action and reports success. Rollback,
            // GenerateJournalEntry and PostJournalEntries read the grid selection themselves.
            Result result = Result.Success;

            return result;
        }

        /// <summary>
        /// Called on a double click (same behaviour as onselect)
        /// </summary>
        /// <returns></returns>
        public Result OnDoubleClickGridItem()
        {
            return OnSelect();
        }

        /// <summary>
        /// Rollback the chosen run
        /// </summary>
        /// <returns></returns>
        public Result Rollback()
        {
            Result result = Result.Success;

            // When the run grid's state cannot be read, nothing happens and success is returned.
            GridState grdRuns = this.GetControlValue(this.GetDecoratedName("GDAssetValuationRunNumber")) as GridState;
            if (grdRuns != null)
            {
                if (grdRuns.SelectedRows.Count > 0)
                {
                    // Only the grid's SelectedKey is used, even when several rows are selected.
                    int selectedKey = Converter.CastToInt(grdRuns.SelectedKey);

                    IAssetValuationRun oAssetValuationRun = (IAssetValuationRun)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun");
                    oAssetValuationRun.AssetValuationRunNumberKey = selectedKey;
                    oAssetValuationRun.LoadByKey();
                    // A run still marked Running cannot be rolled back, and error 21 names its
                    // key. Otherwise the user needs AssetValuationCreateRevalDepreProcess for the
                    // three RevaluationAndDepreciation run types, or
                    // AssetValuationDisposalsProcess for the complete-rundown and disposal types.
                    // Any other combination, including run types in neither list, leads to the
                    // no-permission warning.
                    if (oAssetValuationRun.StatusComplete == AssetValuationRunStatus.Running)
                    {
                        result = new Result(21, ResultSeverity.Error, "Cannot rollback run, " + selectedKey + ", it has not completed.");
                    }
                    else
                        if (((AccessUtils.HasRight(this, RightsConstants.AssetValuationCreateRevalDepreProcess))
                                && ((oAssetValuationRun.RunType == AssValRunType.RevaluationAndDepreciation)
                                     || (oAssetValuationRun.RunType == AssValRunType.RevaluationAndDepreciationDepreciation)
                                     || (oAssetValuationRun.RunType == AssValRunType.RevaluationAndDepreciationRevaluation))) ||
                            ((AccessUtils.HasRight(this, RightsConstants.AssetValuationDisposalsProcess))
                                && ((oAssetValuationRun.RunType == AssValRunType.CompleteRundownDepreciation)
                                     || (oAssetValuationRun.RunType == AssValRunType.CompleteRundownDepreciationPartA)
                                     || (oAssetValuationRun.RunType == AssValRunType.CompleteRundownDepreciationPartB)
                                     || (oAssetValuationRun.RunType == AssValRunType.Disposals) || (oAssetValuationRun.RunType == AssValRunType.DisposalDepreciation))))
                    {
                        // check what run-number does what! because of the reversal we have to check for permission first
                        mAssetValuationFunctions = new AssetValuationFunctions(CurrentUser);
                        // The business-level check runs before the child applet opens; if it
                        // fails, its result is returned and no rollback screen appears.
                        result = mAssetValuationFunctions.Validation.IsRollBackPossible(oAssetValuationRun);
                        if (result.IsSuccess)
                        {
                            // The child applet performs the rollback and receives the selected run
                            // key.
                            result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationRollbackApplet", null, selectedKey);
                        }
                    }
                    else
                    {
                        // The AssetValuation component serves only as the context for looking up
                        // the localized message text.
                        IAssetValuation oAssetValuation = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                        string sMessageText = "";
                        ServerApplication.Strings.LoadLocalString(ref sMessageText, oAssetValuation, "AssetValuationGroupLookupApplet_NoRollbackPermission");
                        result += OpenMessageBox(sMessageText, CmdShowMessageBox.MessageBoxType.Warning);
                    }
                }
                else
                {
                    IAssetValuation oAssetValuation = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                    string sMessageText = "";
                    ServerApplication.Strings.LoadLocalString(ref sMessageText, oAssetValuation, "AssetValuationGroupLookupApplet_SelectItemAction");
                    // With no row selected, a page-level message asks the user to pick one, and
                    // the method still returns success.
                    this.Page.AddCommand(new CmdSetPageLevelMsg("", sMessageText, true));
                }
            }
            return result;
        }

        /// <summary>
        /// Clears the form.
        /// </summary>
        /// <returns></returns>
        public override Result ClearForm()
        {
            Result result = Result.Success;
            // The base clear's result is returned; the grid clear and refresh below do not change
            // it.
            result = base.ClearForm();
            //and clear the run number grid
            GridState grdRuns = this.GetControlValue(this.GetDecoratedName("GDAssetValuationRunNumber")) as GridState;
            if (grdRuns != null)
            {
                grdRuns.ClearData();
                grdRuns.Refresh(true);
            }
            return result;
        }


        /// <summary>
        /// Builds journal entries for the selected run. Only Depreciation and DepreciationDisposal
        /// runs qualify; any other type gets error 21. The generators run in the order initial
        /// cost, depreciation, revaluations, disposals and work-order costs, sharing one journal
        /// component. Its provider transaction is committed, followed by a grid refresh, only when
        /// all of them succeed, and is rolled back otherwise.
        /// </summary>
        public Result GenerateJournalEntry()
        {
            Result result = Result.Success;
            IAssetValuationRun oAssetValuationRun = (IAssetValuationRun)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun");
            GridState grdRuns = this.GetControlValue(this.GetDecoratedName("GDAssetValuationRunNumber")) as GridState;
            if (grdRuns != null)
            {
                if (grdRuns.SelectedRows.Count > 0)
                {
                    oAssetValuationRun.AssetValuationRunNumberKey = Converter.CastToInt(grdRuns.SelectedKey);
                    // A failed load leaves result unsuccessful, which skips every generator; if
                    // the run type test passes, this ends in a rollback.
                    result = oAssetValuationRun.LoadByKey();
                    if (oAssetValuationRun.RunType == AssValRunType.Depreciation ||
                        oAssetValuationRun.RunType == AssValRunType.DepreciationDisposal)
                    {
                        // Both fields are set here, before any generator runs, because
                        // GetAccountPeriodByDate reads them for each journal row.
                        mAssetValuationFunctions = new AssetValuationFunctions(CurrentUser);
                        mAccountingPeriodCollection = mAssetValuationFunctions.Period.GetAllAccountingPeriods();

                        IAssetValuationJournal oAssetValuationJournal = (IAssetValuationJournal)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationJournal");
                        // The transaction is begun on the journal component's provider, and the
                        // Commit or Rollback below ends it on the same provider.
                        oAssetValuationJournal.GetProvider().BeginTransaction();

                        try
                        {
                            // Each generator runs only if all earlier ones succeeded, so the first
                            // failure stops the chain and its result is kept.
                            if (result.IsSuccess)
                            {
                                result = GenerateJournalEntriesForInitialCost(oAssetValuationRun, oAssetValuationJournal);
                            }
                            if (result.IsSuccess)
                            {
                                result = GenerateJournalEntriesForDepreciation(oAssetValuationRun, oAssetValuationJournal);
                            }
                            if (result.IsSuccess)
                            {
                                result = GenerateJournalEntriesForRevaluations(oAssetValuationRun, oAssetValuationJournal);
                            }
                            if (result.IsSuccess)
                            {
                                result = GenerateJournalEntriesForDisposals(oAssetValuationRun, oAssetValuationJournal);
                            }
                            if (result.IsSuccess)
                            {
                                result = GenerateJournalEntriesForWorkOrderCosts(oAssetValuationRun, oAssetValuationJournal);
                            }
                        }
                        catch (Exception exc)
                        {
                            // A generator that throws fails the run's journals, which the rollback
                            // below undoes.
                            result = new Result(21, ResultSeverity.Error, exc);
                        }
                        // The run's journal timestamp is set and saved whatever the generators
                        // returned, before the commit or rollback decision.
                        oAssetValuationRun.JournalDTTM = DateTime.Now;
                        oAssetValuationRun.Update();

                        if (result.IsSuccess)
                        {
                            oAssetValuationJournal.GetProvider().Commit();
                            // After the commit the search is rerun so the grid shows the updated
                            // run; the search result becomes the method's result.
                            result = PerformSearch();
                        }
                        else
                        {
                            oAssetValuationJournal.GetProvider().Rollback();
                        }
                    }
                    else
                    {
                        result = new Result(21, ResultSeverity.Error, "You can only generate journal entries for Depreciation and DepreciationDisposal runs.");
                    }
                }
                else
                {
                    IAssetValuation oAssetValuation = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                    string sMessageText = ServerApplication.Strings.LoadLocalString("AssetValuationGroupLookupApplet_SelectItemAction" , oAssetValuation);

                    this.Page.AddCommand(new CmdSetPageLevelMsg("" , sMessageText , true));
                }
            }



            return result;

        }

        /// <summary>
        /// Finds the accounting period that contains a_date in the loaded collection and returns
        /// its number zero-padded to at least two characters: period 3 gives "03", while period 11
        /// stays "11". When no period matches, the result is an empty string, which the callers
        /// write into the journal row as it is.
        /// </summary>
        private string GetAccountPeriodByDate(DateTime a_date)
        {
            string result = "";
            IAccountingPeriod oAccountingPeriod = mAssetValuationFunctions.Period.GetAccountPeriodByDate(a_date, mAccountingPeriodCollection, false);
            if (oAccountingPeriod != null)
            {
                result = oAccountingPeriod.Period.ToString();
                if (result.Length < 2)
                {
                    result = "0" + result;
                }
            }
            return result;
        }

        /// <summary>
        /// For each asset in the run's valuation group, loads that valuation's journal detail rows
        /// that still carry run key 1 and turns each into a debit/credit pair. After the pair is
        /// added, the detail's run key is changed to the current run, which takes it out of the
        /// key-1 filter so a later run does not pick it up again. Any failure ends both loops and
        /// is returned.
        /// </summary>
        private Result GenerateJournalEntriesForInitialCost(IAssetValuationRun iAVR, IAssetValuationJournal iAVJ)
        {
            Result retVal = Result.Success;
            foreach (IAssetValuationGroupItem oAssetValuationGroupItem in iAVR.AssValGrpKey.AssetValuationGroupAssetValuations)
            {
                IAssetValuation oAssetValuation = oAssetValuationGroupItem.AssetValuation;

                DBOperativeCollection oDBOperativeCollection;
                IAssetValuationJournalDetailsCollection iAVJDC;

                oDBOperativeCollection = new DBOperativeCollection();
                oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                    "AssetValuationJournalDetails.ValuationKey" , ComparisonOperator.Equal ,
                    oAssetValuation.ValuationKey));

                oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
   "AssetValuationJournalDetails.AssValRunKey" , ComparisonOperator.Equal ,
   1));//1 = initial cost


                iAVJDC = (IAssetValuationJournalDetailsCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationJournalDetailsCollection" , CurrentUser);
                iAVJDC.MaxRecords = 0;
                retVal = iAVJDC.Load(null , oDBOperativeCollection);

                if (iAVJDC.Count > 0)
                {
                    foreach (IAssetValuationJournalDetails oAVJD in iAVJDC)
                    {
                        // The journal component is a reused buffer: each field a row needs is
                        // assigned again before Add, because values left from the previous row
                        // remain otherwise.
                        iAVJ.Amount = oAVJD.Amount;
                        iAVJ.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                        iAVJ.TransactionDate = oAVJD.TransactionDate;
                        // The period comes from the detail's transaction date; for example, a date
                        // in period 7 gives "07".
                        iAVJ.AccountingPeriod = GetAccountPeriodByDate(iAVJ.TransactionDate);
                        iAVJ.TransType = oAVJD.TransactionType;
                        iAVJ.ValuationKey = oAVJD.ValuationKey;

                        string strDebitBudgetNumber;
                        string strCreditBudgetNumber;
                        // Uses the detail's own transaction type with no sub-type, so the budget
                        // numbers come from the setup row for that type.
                        retVal = GetBudgetNumber(oAssetValuation, oAVJD.TransactionType, oAVJD.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                        if (!retVal.IsSuccess)
                        {
                            break;
                        }

                        // Pair pattern: the first row goes to the debit budget number with the
                        // amount as it is, the second to the credit budget number with the sign
                        // flipped, and DebitCredit follows the sign. For 500 that is a debit of
                        // 500, then a credit of -500. For -200 the first row is a credit of -200
                        // on the debit number and the second a debit of 200 on the credit number.
                        // A zero amount is marked credit in both rows.
                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                        iAVJ.BudgetNumber = strDebitBudgetNumber;
                        retVal = iAVJ.Add();

                        if (retVal.IsSuccess)
                        {
                            iAVJ.Amount = iAVJ.Amount * -1;
                            iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                            iAVJ.BudgetNumber = strCreditBudgetNumber;
                            retVal = iAVJ.Add();
                        }
                        if (!retVal.IsSuccess)
                        {
                            break;
                        }

                        oAVJD.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                        retVal = oAVJD.Update();
                        if (!retVal.IsSuccess)
                        {
                            break;
                        }
                    }
                    // A failure inside the detail loop only leaves that loop, so it is checked
                    // again here to stop the asset loop too.
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Journals the run's depreciation rows that have no journal date yet and whose method is
        /// not NoDepreciation. The amount and transaction type depend on the depreciation method,
        /// and each row gets a debit/credit pair before its JournalDate is stamped.
        /// </summary>
        private Result GenerateJournalEntriesForDepreciation(IAssetValuationRun iAVR, IAssetValuationJournal iAVJ)
        {
            Result retVal = Result.Success;

            DBOperativeCollection odbcOperativeCollection = new DBOperativeCollection();
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                "ValuationDepreciation.AssetValuationRun", ComparisonOperator.Equal,
                iAVR.AssetValuationRunNumberKey));
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                "ValuationDepreciation.JournalDate", ComparisonOperator.IsNull, "null"));
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
    "ValuationDepreciation.DepreciationType", ComparisonOperator.NotEqual, DepreciationMethod.NoDepreciation));

            IValuationDepreciationCollection oValuationDepreciationCollection = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection" , CurrentUser);
            oValuationDepreciationCollection.MaxRecords = 0;
            retVal = oValuationDepreciationCollection.Load(null , odbcOperativeCollection);

            // Captured once, so all rows journalled in this call carry the same JournalDate.
            DateTime dtRunEnd = DateTime.Now;

            foreach (IValuationDepreciation oValuationDepreciation in oValuationDepreciationCollection)
            {
                iAVJ.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                iAVJ.ValuationKey = oValuationDepreciation.Valuation;
                iAVJ.TransactionDate = oValuationDepreciation.CalculatedThroughDate;
                iAVJ.AccountingPeriod = GetAccountPeriodByDate(iAVJ.TransactionDate);

                // NoDepreciation shares the Straight branch, but the load filter above already
                // excludes rows with that method.
                switch (oValuationDepreciation.DepreciationType)
                {
                    case DepreciationMethod.Straight:
                    case DepreciationMethod.NoDepreciation:
                        iAVJ.Amount = oValuationDepreciation.CalculatedDepreciationAmount;
                        // TransType None maps to the Depreciation / None setup row in
                        // GetBudgetNumber.
                        iAVJ.TransType = AssetValuationJournalTranType.None;
                        break;
                    case DepreciationMethod.NetReducing:
                        iAVJ.Amount = oValuationDepreciation.CalculatedDepreciationAmount;
                        iAVJ.TransType = AssetValuationJournalTranType.ReducingBalanceDepreciation;
                        break;
                    // Recalculated methods journal only the change from the previous depreciation
                    // row. A current amount of 1200 against a previous 1000 posts 200, and a lower
                    // current amount posts a negative difference that swaps the pair's debit and
                    // credit sides.
                    case DepreciationMethod.StraightRatePrewriteOff:
                        {
                            AssetValuationFunctions oAVFC = new AssetValuationFunctions(CurrentUser);
                            IValuationDepreciation oPreviousValuationDepreciation = oAVFC.Depreciation.GetPreviousDepreciation(oValuationDepreciation);

                            iAVJ.Amount = oValuationDepreciation.CalculatedDepreciationAmount - oPreviousValuationDepreciation.CalculatedDepreciationAmount;
                            iAVJ.TransType = AssetValuationJournalTranType.ReducingBalanceRecalcDepreciation;
                            break;
                        }
                    // Uses the plain Depreciation type, which GetBudgetNumber looks up as
                    // Depreciation / Straight Line.
                    case DepreciationMethod.NetReducingRatePrewriteOff:
                        iAVJ.Amount = oValuationDepreciation.CalculatedDepreciationAmount;
                        iAVJ.TransType = AssetValuationJournalTranType.Depreciation;
                        break;
                    // Same difference rule as the case above, but labelled as a straight-line
                    // recalculation.
                    case DepreciationMethod.NetReducingRatePostWriteOff:
                        {
                            AssetValuationFunctions oAVFC = new AssetValuationFunctions(CurrentUser);
                            IValuationDepreciation oPreviousValuationDepreciation = oAVFC.Depreciation.GetPreviousDepreciation(oValuationDepreciation);

                            iAVJ.Amount = oValuationDepreciation.CalculatedDepreciationAmount - oPreviousValuationDepreciation.CalculatedDepreciationAmount;
                            iAVJ.TransType = AssetValuationJournalTranType.StraightLineRecalcDepreciation;
                            break;
                        }
                }

                string strDebitBudgetNumber;

                string strCreditBudgetNumber;
                // The budget lookup uses the amount and transaction type chosen in the switch.
                retVal = GetBudgetNumber(oValuationDepreciation.Valuation, iAVJ.TransType, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                if (!retVal.IsSuccess)
                {
                    break;
                }

                // Same debit/credit pair pattern as in the initial-cost generator.
                iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                iAVJ.BudgetNumber = strDebitBudgetNumber;
                retVal = iAVJ.Add();
                if (retVal.IsSuccess)
                {
                    iAVJ.Amount = iAVJ.Amount * -1;
                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                    iAVJ.BudgetNumber = strCreditBudgetNumber;
                    retVal = iAVJ.Add();
                }

                if (!retVal.IsSuccess)
                {
                    break;
                }

                // Setting JournalDate removes the row from the IsNull filter, so it is not
                // journalled twice.
                oValuationDepreciation.JournalDate = dtRunEnd;
                // If saving the stamp fails, the loop stops with that result, and
                // GenerateJournalEntry then rolls the transaction back.
                retVal = oValuationDepreciation.Update();
                if (!retVal.IsSuccess)
                {
                    break;
                }
            }
            return retVal;
        }

        private Result GenerateJournalEntriesForSLDepreciation(IAssetValuationRun iAVR, IAssetValuationJournal iAVJ)
        {
            Result retVal = Result.Success;

            DBOperativeCollection odbcOperativeCollection = new DBOperativeCollection();
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                "ValuationDepreciation.AssetValuationRun", ComparisonOperator.Equal,
                iAVR.AssetValuationRunNumberKey));
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                "ValuationDepreciation.JournalDate", ComparisonOperator.IsNull, "null"));

            IValuationDepreciationCollection oValuationDepreciationCollection = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection" , CurrentUser);
            retVal = oValuationDepreciationCollection.Load(null , odbcOperativeCollection);

            DateTime dtRunEnd = DateTime.Now;

            foreach (IValuationDepreciation oValuationDepreciation in oValuationDepreciationCollection)
            {
                iAVJ.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                iAVJ.ValuationKey = oValuationDepreciation.Valuation;
                iAVJ.TransactionDate = oValuationDepreciation.CalculatedThroughDate;
                iAVJ.AccountingPeriod = GetAccountPeriodByDate(iAVJ.TransactionDate);
                iAVJ.TransType = AssetValuationJournalTranType.Depreciation;

                string strDebitBudgetNumber;
                string strCreditBudgetNumber;
                retVal = GetBudgetNumber(oValuationDepreciation.Valuation , iAVJ.TransType, oValuationDepreciation.CalculatedDepreciationAmount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                if (!retVal.IsSuccess)
                {
                    break;
                }

                iAVJ.Amount = oValuationDepreciation.CalculatedDepreciationAmount;
                iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                iAVJ.BudgetNumber = strDebitBudgetNumber;
                retVal = iAVJ.Add();
                if (retVal.IsSuccess)
                {
                    iAVJ.Amount = iAVJ.Amount * -1;
                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                    iAVJ.BudgetNumber = strCreditBudgetNumber;
                    retVal = iAVJ.Add();
                }
                if (!retVal.IsSuccess)
                {
                    break;
                }

                oValuationDepreciation.JournalDate = dtRunEnd;
                retVal = oValuationDepreciation.Update();
                if (!retVal.IsSuccess)
                {
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Selects group items in the run's valuation group whose asset has a disposal date on or
        /// before the run's RevalDepreDate and no disposal journal date. Each asset gets up to
        /// three pairs under the Disposals type: revalued amount as Asset Cost, accumulated
        /// depreciation, and disposal value. A zero amount skips its pair, for example an asset
        /// with no accumulated depreciation gets only two pairs.
        /// </summary>
        private Result GenerateJournalEntriesForDisposals(IAssetValuationRun iAVR, IAssetValuationJournal iAVJ)
        {
            Result retVal = Result.Success;
            IAssetValuationGroupItemCollection oAssetValuationGroupItemCollection = (IAssetValuationGroupItemCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupItemCollection" , CurrentUser);

            DBOperativeCollection odbcOperativeCollection = new DBOperativeCollection();
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupKey" , ComparisonOperator.Equal ,
                iAVR.AssValGrpKey.AssetValuationGroupKey));
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                "AssetValuationGroupItem.AssetValuation.DisposalDate" , ComparisonOperator.NotNull , "null"));
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                "AssetValuationGroupItem.AssetValuation.DisposalDate" , ComparisonOperator.LessThanEqual , iAVR.RevalDepreDate));
            odbcOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                "AssetValuationGroupItem.AssetValuation.DisposalJournalDate" , ComparisonOperator.IsNull , "null"));

            oAssetValuationGroupItemCollection.MaxCollectionRecords = 0;
            retVal = oAssetValuationGroupItemCollection.Load(odbcOperativeCollection , true);

            foreach (IAssetValuationGroupItem oAssetValuationGroupItem in oAssetValuationGroupItemCollection)
            {
                IAssetValuation oAssetValuation = oAssetValuationGroupItem.AssetValuation;

                iAVJ.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                // All three pairs share the disposal date, so they fall in the same accounting
                // period.
                iAVJ.TransactionDate = oAssetValuation.DisposalDate;
                iAVJ.AccountingPeriod = GetAccountPeriodByDate(iAVJ.TransactionDate);
                iAVJ.TransType = AssetValuationJournalTranType.Disposals;
                iAVJ.ValuationKey = oAssetValuation;

                iAVJ.Amount = oAssetValuation.RevaluedAmount;
                if (iAVJ.Amount != 0)
                {
                    string strDebitBudgetNumber;

                    string strCreditBudgetNumber;
                    retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, AssetValuationJournalSubTranType.AssetCost, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }

                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                    iAVJ.BudgetNumber = strDebitBudgetNumber;
                    retVal = iAVJ.Add();
                    if (retVal.IsSuccess)
                    {
                        iAVJ.Amount = iAVJ.Amount * -1;
                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                        iAVJ.BudgetNumber = strCreditBudgetNumber;
                        retVal = iAVJ.Add();
                    }
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }
                }
                iAVJ.Amount = oAssetValuation.AccumulatedDepreciation;
                if (iAVJ.Amount != 0)
                {
                    string strDebitBudgetNumber;

                    string strCreditBudgetNumber;
                    retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, AssetValuationJournalSubTranType.AccumulatedDepreciation, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }

                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                    iAVJ.BudgetNumber = strDebitBudgetNumber;
                    retVal = iAVJ.Add();
                    if (retVal.IsSuccess)
                    {
                        iAVJ.Amount = iAVJ.Amount * -1;
                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                        iAVJ.BudgetNumber = strCreditBudgetNumber;
                        retVal = iAVJ.Add();
                    }
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }
                }

                iAVJ.Amount = oAssetValuation.DisposalValue;
                if (iAVJ.Amount != 0)
                {
                    string strDebitBudgetNumber;

                    string strCreditBudgetNumber;
                    retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, AssetValuationJournalSubTranType.DisposalValue, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }

                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                    iAVJ.BudgetNumber = strDebitBudgetNumber;
                    retVal = iAVJ.Add();
                    if (retVal.IsSuccess)
                    {
                        iAVJ.Amount = iAVJ.Amount * -1;
                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                        iAVJ.BudgetNumber = strCreditBudgetNumber;
                        retVal = iAVJ.Add();
                    }
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }
                }

                if (!retVal.IsSuccess)
                {
                    break;
                }

                // Stamping the disposal journal date takes the asset out of the IsNull filter
                // above, so the disposal is journalled only once.
                oAssetValuation.DisposalJournalDate = DateTime.Now;
                retVal = oAssetValuation.Update();
                if (!retVal.IsSuccess)
                {
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// For each asset in the run's group, loads revaluations dated on or before RevalDepreDate
        /// that are not yet journalled. Each one is matched to the depreciation row calculated
        /// through the day before it. It then gets an accumulated depreciation pair, an asset cost
        /// pair and, for replacement-cost revaluations, gross accumulated depreciation rows.
        /// Revaluations that succeed are stamped with the run key and today's date.
        /// </summary>
        private Result GenerateJournalEntriesForRevaluations(IAssetValuationRun iAVR, IAssetValuationJournal iAVJ)
        {
            Result retVal = Result.Success;
            foreach (IAssetValuationGroupItem oAssetValuationGroupItem in iAVR.AssValGrpKey.AssetValuationGroupAssetValuations)
            {
                IAssetValuation oAssetValuation = oAssetValuationGroupItem.AssetValuation;

                //--->Get revaluations to be reported
                IRevaluationCollection iRC = (IRevaluationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.RevaluationCollection" , CurrentUser);
                DBOperativeCollection oDBOperativeCollection;
                oDBOperativeCollection = new DBOperativeCollection();
                oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                    "Revaluation.Valuation", ComparisonOperator.Equal,
                    oAssetValuation.ValuationKey));
                oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                    "Revaluation.ValuatedDateTime" , ComparisonOperator.LessThanEqual ,
                    iAVR.RevalDepreDate));
                oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                    "Revaluation.JournalDate", ComparisonOperator.IsNull, "null"));

                iRC.MaxRecords = 0;
                retVal = iRC.Load(null , oDBOperativeCollection);

                // Revaluations are processed only when the load succeeded and found rows;
                // otherwise the asset is passed over.
                if (retVal.IsSuccess && !retVal.IsNoDataFound)
                {
                    foreach (IRevaluation oRevaluation in iRC)
                    {
                        bool bRevalued = false;

                        iAVJ.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                        iAVJ.ValuationKey = oAssetValuation;
                        iAVJ.TransactionDate = oRevaluation.ValuatedDateTime;
                        iAVJ.AccountingPeriod = GetAccountPeriodByDate(iAVJ.TransactionDate);
                        iAVJ.TransType = AssetValuationJournalTranType.Revaluations;

                        //---->revalue asset cost
                        IValuationDepreciationCollection iVDC = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection" , CurrentUser);
                        oDBOperativeCollection = new DBOperativeCollection();
                        oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                            "ValuationDepreciation.Valuation", ComparisonOperator.Equal,
                            oRevaluation.Valuation.ValuationKey));
                        // Matches only the depreciation row whose CalculatedThroughDate is exactly
                        // one day before the revaluation's ValuatedDateTime.
                        oDBOperativeCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation",
                            "ValuationDepreciation.CalculatedThroughDate", ComparisonOperator.Equal,
                            oRevaluation.ValuatedDateTime.Subtract(new TimeSpan(1,0,0,0))));
                        // Descending DepreciationKey order puts the highest-keyed match first, and
                        // that is the row taken as iVDC[0] below.
                        DBOperativeCollection odbcSortOrder = new DBOperativeCollection();
                        odbcSortOrder.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation" ,
                            "ValuationDepreciation.DepreciationKey" , OrderByDirection.Descending));
                        retVal = iVDC.Load(null , oDBOperativeCollection , odbcSortOrder);
                        if (retVal.IsSuccess)
                        {
                            // Revaluations of depreciating assets need a matching depreciation
                            // row. Without one this block is skipped, and the warning further down
                            // applies.
                            if (!retVal.IsNoDataFound || (retVal.IsNoDataFound &&
                            oAssetValuation.DepreciationType == DepreciationMethod.NoDepreciation)) // revaluation for nodepr. assets
                            {
                                IValuationDepreciation iVD = null;
                                if (retVal.IsNoDataFound &&
                                   oAssetValuation.DepreciationType == DepreciationMethod.NoDepreciation)
                                    // revaluation for nodepr. assets
                                {
                                    // An asset with NoDepreciation has no depreciation rows, so a
                                    // new object with zero amounts is used. Its accumulated
                                    // depreciation pair is therefore skipped, and a market-value
                                    // comparison uses a written-down value of 0.
                                    iVD = (IValuationDepreciation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciation", this.CurrentUser);
                                    iVD.CalculatedDepreciationAmount = 0;
                                    iVD.AccumulatedDepreciation = 0;
                                    iVD.WrittenDownValue = 0;
                                    iVD.CapitalExpense = 0;
                                }
                                else
                                {
                                    iVD = (IValuationDepreciation)iVDC[0];
                                }

                                //First revalue depreciation amount
                                iAVJ.Amount = iVD.AccumulatedDepreciation + iVD.CalculatedDepreciationAmount;
                                // Accumulated depreciation including the latest charge, for
                                // example 2000 accumulated plus 500 calculated gives 2500; a zero
                                // total writes no pair.
                                if (iAVJ.Amount != 0)
                                {
                                    string strDebitBudgetNumber;
                                    string strCreditBudgetNumber;
                                    retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, AssetValuationJournalSubTranType.AccumulatedDepreciation, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                                    if (!retVal.IsSuccess)
                                    {
                                        break;
                                    }

                                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                    iAVJ.BudgetNumber = strDebitBudgetNumber;
                                    retVal = iAVJ.Add();
                                    if (retVal.IsSuccess)
                                    {
                                        iAVJ.Amount = iAVJ.Amount * -1;
                                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                        iAVJ.BudgetNumber = strCreditBudgetNumber;
                                        retVal = iAVJ.Add();
                                    }
                                }

                                decimal dAssetCostAmount = 0;
                                decimal dWrittenDownValue = 0;
                                if (retVal.IsSuccess)
                                {
                                    // Written-down value before the latest charge: 8000 minus a
                                    // 500 charge gives 7500. A market-value revaluation of 9000
                                    // then changes asset cost by 1500. For replacement cost, the
                                    // change is the replacement cost minus the depreciation row's
                                    // RevaluedFinalCost.
                                    dWrittenDownValue = (iVD.WrittenDownValue - iVD.CalculatedDepreciationAmount);
                                    if (oRevaluation.RevaluationMethod == RevaluateMethod.MarketValue)
                                    {
                                        iAVJ.Amount = oRevaluation.MarketValue - dWrittenDownValue;
                                    }
                                    else
                                    {
                                        iAVJ.Amount = oRevaluation.ReplacementCost -
                                                      iVD.RevaluedFinalCost;
                                    }

                                    // Kept so the replacement-cost branch below can tell whether
                                    // an asset cost pair was written.
                                    dAssetCostAmount = iAVJ.Amount;

                                    if (iAVJ.Amount != 0)
                                    {
                                        string strDebitBudgetNumber;
                                        string strCreditBudgetNumber;
                                        retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, AssetValuationJournalSubTranType.AssetCost, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                                        if (!retVal.IsSuccess)
                                        {
                                            break;
                                        }

                                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                        iAVJ.BudgetNumber = strDebitBudgetNumber;
                                        retVal = iAVJ.Add();
                                        if (retVal.IsSuccess)
                                        {
                                            iAVJ.Amount = iAVJ.Amount * -1;
                                            iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                            iAVJ.BudgetNumber = strCreditBudgetNumber;
                                            retVal = iAVJ.Add();
                                        }
                                    }
                                }


                                if (retVal.IsSuccess && oRevaluation.RevaluationMethod == RevaluateMethod.ReplacementCost)
                                {
                                    // Posted as an absolute value, so this pair starts with a
                                    // debit on the debit number unless the amount is zero, in
                                    // which case the pair is still written.
                                    iAVJ.Amount = Math.Abs(oRevaluation.AccumulatedDepreciation);
                                    string strDebitBudgetNumber;
                                    string strCreditBudgetNumber;
                                    retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, AssetValuationJournalSubTranType.RevalGrossAccumulatedDepreciation, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                                    if (!retVal.IsSuccess)
                                    {
                                        break;
                                    }

                                    iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                    iAVJ.BudgetNumber = strDebitBudgetNumber;
                                    retVal = iAVJ.Add();
                                    if (retVal.IsSuccess)
                                    {
                                        iAVJ.Amount = iAVJ.Amount * -1;
                                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                        iAVJ.BudgetNumber = strCreditBudgetNumber;
                                        retVal = iAVJ.Add();
                                    }

                                    // When no asset cost pair was made, two more rows go to the
                                    // gross accumulated depreciation numbers. The first is the
                                    // absolute gap between market value and written-down value, on
                                    // the debit number. The second is the negated absolute gap
                                    // between replacement cost and market value, on the credit
                                    // number. With market 9000, written-down 7500 and replacement
                                    // 10000, that gives a 1500 debit, then a -1000 credit.
                                    if (dAssetCostAmount == 0 && retVal.IsSuccess)
                                    {
                                        iAVJ.Amount = Math.Abs(oRevaluation.MarketValue - dWrittenDownValue);
                                        iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                        iAVJ.BudgetNumber = strDebitBudgetNumber;
                                        retVal = iAVJ.Add();
                                        if (retVal.IsSuccess)
                                        {
                                            iAVJ.Amount = Math.Abs(oRevaluation.ReplacementCost - oRevaluation.MarketValue) * -1;
                                            iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                            iAVJ.BudgetNumber = strCreditBudgetNumber;
                                            retVal = iAVJ.Add();
                                        }
                                    }
                                }

                                // A revaluation counts as done only when all its pairs succeeded;
                                // a failure leaves the revaluation loop.
                                if (retVal.IsSuccess)
                                {
                                    bRevalued = true;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        // Reached when no depreciation row was found for a depreciating asset. A
                        // warning naming both keys replaces the result, and the remaining
                        // revaluations of this asset are skipped.
                        if (!bRevalued && retVal.IsSuccess && retVal.IsNoDataFound)
                        {
                            retVal =
                                new Result(1 , ResultSeverity.Warning ,
                                    "No depreciation calculation before revaluation. No transaction created. Asset Valuation Key: " +
                                    oAssetValuation.ValuationKey +
                                    " Revaluation Key: " +
                                    oRevaluation.AssetRevaluationKey);
                            break;
                        }

                        if (retVal.IsSuccess)
                        {
                            // Stamping the run key and today's date takes the revaluation out of
                            // the JournalDate IsNull filter used by the load above.
                            oRevaluation.JournalValuationRun = iAVR.AssetValuationRunNumberKey;
                            oRevaluation.JournalDate = System.DateTime.Today;
                            oRevaluation.Update();
                        }
                    }

                    // A break inside the revaluation loop only leaves that loop, so a failure is
                    // checked again here to stop the asset loop.
                    if (!retVal.IsSuccess)
                    {
                        break;
                    }
                }

            }

            return retVal;
        }

        /// <summary>
        /// For each asset in the run's group, gets its capital work orders up to RevalDepreDate. It
        /// posts the difference between each work order's calculated cost and what is already
        /// journalled for it, as a Capital Additions pair dated at the work order's completion.
        /// Repeated runs therefore post only changes: a cost of 1000 with 600 already posted gives
        /// a 400 pair, and with 1000 posted nothing is written.
        /// </summary>
        private Result GenerateJournalEntriesForWorkOrderCosts(IAssetValuationRun iAVR , IAssetValuationJournal iAVJ)
        {
            Result retVal = Result.Success;
            AssetValuationFunctions oAVF = new AssetValuationFunctions(this.CurrentUser);

            foreach(IAssetValuationGroupItem oAssetValuationGroupItem in iAVR.AssValGrpKey.AssetValuationGroupAssetValuations)
            {
                IAssetValuation oAssetValuation = oAssetValuationGroupItem.AssetValuation;

                //Get work order
                ArrayList oWOList = new ArrayList();
                retVal = oAVF.WOCost.GetCapitalWorkOrders(oAssetValuation, iAVR.RevalDepreDate, false, oWOList);

                if (retVal.IsSuccess)
                {
                    foreach (object oWorkOrder in oWOList)
                    {
                        IWorkOrder iWorkOrder = (IWorkOrder)oWorkOrder;

                        //calculate work order cost
                        Decimal dWorkOrderCosts = oAVF.WOCost.CalculateWorkOrderCosts(iWorkOrder);
                        string strDebitBudgetNumber;
                        string strCreditBudgetNumber;
                        // The budget numbers are fetched first because the debit number is part of
                        // the query for earlier journals.
                        retVal = GetBudgetNumber(oAssetValuation, AssetValuationJournalTranType.Capitaladditions, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                        if (!retVal.IsSuccess)
                        {
                            break;
                        }

                        //Check all the journal entries created for this workorder
                        DBOperativeCollection odbcColSelect = new DBOperativeCollection();
                        odbcColSelect.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationJournal.ValuationKey",
                            ComparisonOperator.Equal, oAssetValuation.ValuationKey));
                        odbcColSelect.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationJournal.WorkOrderNumber",
                            ComparisonOperator.Equal, iWorkOrder.WorkOrderNumber));
                        odbcColSelect.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationJournal.TransType",
                            ComparisonOperator.Equal, AssetValuationJournalTranType.Capitaladditions));
                        odbcColSelect.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationJournal.BudgetNumber",
                            ComparisonOperator.Equal, strDebitBudgetNumber));

                        IAssetValuationJournalCollection ic = (IAssetValuationJournalCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationJournalCollection", CurrentUser);
                        retVal = ic.Load(null, odbcColSelect);
                        if (!retVal.IsSuccess)
                        {
                            break;
                        }

                        // Only rows on the debit budget number for this asset, work order and type
                        // are summed, so the negated credit rows of each pair do not cancel the
                        // total.
                        Decimal dTotalHasBeenPosted = 0;
                        foreach (IAssetValuationJournal oJournal in ic)
                        {
                            dTotalHasBeenPosted = dTotalHasBeenPosted + oJournal.Amount;
                        }

                        // A cost that fell below what was posted gives a negative difference, for
                        // example 900 against 1000 gives -100, which swaps the sides of the pair.
                        Decimal dDifferenceAmount = dWorkOrderCosts - dTotalHasBeenPosted;

                        if (dDifferenceAmount != 0)
                        {
                            iAVJ.AssValRunKey.AssetValuationRunNumberKey = iAVR.AssetValuationRunNumberKey;
                            iAVJ.ValuationKey = oAssetValuation;
                            // The work order number stored here is what a later run's query
                            // matches when it sums earlier journals.
                            iAVJ.WorkOrderNumber = iWorkOrder.WorkOrderNumber;
                            iAVJ.TransType = AssetValuationJournalTranType.Capitaladditions;
                            iAVJ.Amount = dDifferenceAmount;
                            iAVJ.TransactionDate = iWorkOrder.CompletedDateTime;
                            iAVJ.AccountingPeriod = GetAccountPeriodByDate(iAVJ.TransactionDate);
                            // Looked up again after the amount is set; the type is the same
                            // Capital Additions setup as above.
                            retVal = GetBudgetNumber(oAssetValuation, iAVJ.TransType, iAVJ.Amount, out strDebitBudgetNumber, out strCreditBudgetNumber);
                            if (!retVal.IsSuccess)
                            {
                                break;
                            }

                            iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                            iAVJ.BudgetNumber = strDebitBudgetNumber;
                            retVal = iAVJ.Add();
                            if (retVal.IsSuccess)
                            {
                                iAVJ.Amount = iAVJ.Amount * -1;
                                iAVJ.DebitCredit = (iAVJ.Amount > 0) ? DebitCreditTransaction.c_DEBIT : DebitCreditTransaction.c_CREDIT;
                                iAVJ.BudgetNumber = strCreditBudgetNumber;
                                retVal = iAVJ.Add();
                            }
                            if (!retVal.IsSuccess)
                            {
                                break;
                            }
                        }
                    }
                }
                // Stops the asset loop after a failure in the work-order loop or in the work-order
                // lookup.
                if (!retVal.IsSuccess)
                {
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Overload for transaction types without a sub-type. It passes
        /// AssetValuationJournalSubTranType.Null, which for Disposals and Revaluations matches no
        /// sub-type case and leaves the sub-type string empty.
        /// </summary>
        private Result GetBudgetNumber(IAssetValuation oAV, AssetValuationJournalTranType tranType , decimal transAmount, out string debitBudgetNumber, out string creditBudgetNumber)
        {
            return GetBudgetNumber(oAV, tranType, AssetValuationJournalSubTranType.Null, transAmount, out debitBudgetNumber, out creditBudgetNumber);    
        }

        /// <summary>
        /// Maps the transaction type and sub-type to the group and type strings of an
        /// AssetValuationJournalSetup row. It loads that row and runs its budget number formulas
        /// against the asset through InvokeSpecificEvent, casting each output to a string. For
        /// example, InitialCost looks up the "New Asset Valuations" / "Initial Cost" row.
        /// </summary>
        private Result GetBudgetNumber(IAssetValuation oAV, AssetValuationJournalTranType tranType , AssetValuationJournalSubTranType subTranType, decimal transAmount, out string debitBudgetNumber, out string creditBudgetNumber)
        {
            Result retVal = Result.Success;
           
            debitBudgetNumber = "";
            creditBudgetNumber = "";

            string strTransType = "";
            string strTransSubType = "";
            // A type without a case here leaves both strings empty, so the setup query looks for
            // empty group and type values.
            switch (tranType)
            {
                case AssetValuationJournalTranType.Disposals:
                    strTransType = "Disposals";
                    switch (subTranType)
                    {
                        case AssetValuationJournalSubTranType.AccumulatedDepreciation:
                            strTransSubType = "Accumulated Depreciation";
                            break;
                        case AssetValuationJournalSubTranType.AssetCost:
                            strTransSubType = "Asset Cost";
                            break;
                        case AssetValuationJournalSubTranType.DisposalValue:
                            strTransSubType = "Disposal Value";
                            break;
                    }
                    break;
                case AssetValuationJournalTranType.Revaluations:
                    strTransType = "Revaluations";
                    switch (subTranType)
                    {
                        case AssetValuationJournalSubTranType.AccumulatedDepreciation:
                            strTransSubType = "Accumulated Depreciation";
                            break;
                        case AssetValuationJournalSubTranType.AssetCost:
                            strTransSubType = "Asset Cost";
                            break;
                        case AssetValuationJournalSubTranType.RevalGrossAccumulatedDepreciation:
                            strTransSubType = "Reval(Gross) Accum Deprec";
                            break;
                    }
                    break;
                case AssetValuationJournalTranType.InitialCost:
                    strTransType = "New Asset Valuations";
                    strTransSubType = "Initial Cost";
                    break;
                case AssetValuationJournalTranType.InitialCostChange:
                    strTransType = "New Asset Valuations";
                    strTransSubType = "Change to Initial Cost";
                    break;
                case AssetValuationJournalTranType.Depreciation:
                    strTransType = "Depreciation";
                    strTransSubType = "Straight Line";
                    break;
                case AssetValuationJournalTranType.StraightLineRecalcDepreciation:
                    strTransType = "Depreciation";
                    strTransSubType = "Straight Line Recalculated";
                    break;
                case AssetValuationJournalTranType.ReducingBalanceDepreciation:
                    strTransType = "Depreciation";
                    strTransSubType = "Reducing Balance";
                    break;
                case AssetValuationJournalTranType.ReducingBalanceRecalcDepreciation:
                    strTransType = "Depreciation";
                    strTransSubType = "Reducing Balance Recalculated";
                    break;
                case AssetValuationJournalTranType.Capitaladditions:
                    strTransType = "Capital Additions";
                    strTransSubType = "Capital Additions";
                    break;
                case AssetValuationJournalTranType.None:
                    strTransType = "Depreciation";
                    strTransSubType = "None";
                    break;
            }

            DBOperativeCollection odbcCollection = new DBOperativeCollection();
            odbcCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationJournalSetup.TransactionGroup",
                                                            ComparisonOperator.Equal, strTransType));
            odbcCollection.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation","AssetValuationJournalSetup.TransactionType",
                                                            ComparisonOperator.Equal, strTransSubType));
            IAssetValuationJournalSetup iAVSetup = (IAssetValuationJournalSetup)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetup");
            retVal = iAVSetup.Load(odbcCollection);

            // With no matching setup row the load can succeed with NoDataFound. Both numbers then
            // stay empty, and the check below reports the debit number missing.
            if (retVal.IsSuccess && !retVal.IsNoDataFound)
            {
                object objcreditBudgetNumber = null;
                // The credit formula runs first, and its output is stored in creditBudgetNumber.
                // The debit formula's output goes to debitBudgetNumber.
                retVal = ServerApplication.InvokeSpecificEvent(iAVSetup.CreditBudgetNumberFormula.HandlerKey, CurrentUser, ref objcreditBudgetNumber, oAV);
                // If the credit formula fails, the debit formula is not invoked and that failure
                // is returned.
                if (retVal.IsSuccess)
                {
                    creditBudgetNumber = (string)objcreditBudgetNumber;

                    object objdebitBudgetNumber = null;

                    retVal = ServerApplication.InvokeSpecificEvent(iAVSetup.DebitBudgetNumberFormula.HandlerKey, CurrentUser, ref objdebitBudgetNumber, oAV);
                    if (retVal.IsSuccess)
                    {
                        debitBudgetNumber = (string)objdebitBudgetNumber;
                    }
                }    
            }

            // Debit is checked first, so when both are empty only the debit error is returned.
            // Either error names the sub-type and type strings, such as "Initial Cost" and "New
            // Asset Valuations".
            if (retVal.IsSuccess)
            {
                if (debitBudgetNumber == "" || debitBudgetNumber == null)
                {
                    retVal = new Result(1 , ResultSeverity.Error , LoadLocalString("DebitBudgetNumberNotFound" , strTransSubType , strTransType));
                }
                else if (creditBudgetNumber == "" || creditBudgetNumber == null)
                {
                    retVal = new Result(1 , ResultSeverity.Error , LoadLocalString("CreditBudgetNumberNotFound" , strTransSubType , strTransType));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Posts the selected run's journals through the AssetValuationServices web service. It
        /// uses the URL that InitialLoad stored and the string obtained from CurrentUser.GetTicket,
        /// then refreshes the grid on success.
        /// </summary>
        public Result PostJournalEntries()
        {
            Result result = Result.Success;
            GridState grdRuns = this.GetControlValue(this.GetDecoratedName("GDAssetValuationRunNumber")) as GridState;
            if (grdRuns != null)
            {
                if (grdRuns.SelectedRows.Count > 0)
                {

                    int selectedKey = Converter.CastToInt(grdRuns.SelectedKey);
                    string strTicket = "";
                    // If that value cannot be obtained, its failure is returned and the service is
                    // not called.
                    result = CurrentUser.GetTicket(out strTicket);
                    if (result.IsSuccess)
                    {
                        Welririx.AssetManagement.AssetValuationServices.AssetValuation oAVWS = new Welririx.AssetManagement.AssetValuationServices.AssetValuation();
                        // Comes from the state value that InitialLoad read from the config file
                        // and that CleanUpStateSettings clears.
                        oAVWS.Url = (string)this.GetStateValue("PostJournalsURL");

                        Welririx.AssetManagement.AssetValuationServices.WelririxCoreWebServiceWebServiceResult wsResult = oAVWS.PostJournalEntries(selectedKey, strTicket);
                        // A null result, a severity of Success or Info all count as success and refresh
                        // the grid. Any other severity becomes a warning carrying the service's
                        // code and message.
                        if (wsResult == null || wsResult.Severity == Welririx.AssetManagement.AssetValuationServices.WelririxCoreResultSeverity.Success || wsResult.Severity == Welririx.AssetManagement.AssetValuationServices.WelririxCoreResultSeverity.Info)
                        {
                            result = PerformSearch();
                        }
                        else
                        {
                            // The service's numeric code is cast to long for the local Result.
                            result = new Result((long)wsResult.Code, ResultSeverity.Warning, wsResult.Message);
                        }
                    }
                }
                else
                {
                    IAssetValuation oAssetValuation = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                    string sMessageText = ServerApplication.Strings.LoadLocalString("AssetValuationGroupLookupApplet_SelectItemAction", oAssetValuation);
                    this.Page.AddCommand(new CmdSetPageLevelMsg("", sMessageText, true));

                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first key in VContext.ControlValues that ends with sName, or an empty string
        /// if none does. The suffix match lets a plain id such as "GDRuns" find a decorated key
        /// like "prefix_GDRuns". When several keys share the suffix, the one returned depends on
        /// the dictionary's enumeration order.
        /// </summary>
        private string GetControlName(string sName)
        {
            string sRtn = "";
            System.Collections.IDictionaryEnumerator oEnumerator = this.VContext.ControlValues.GetEnumerator();
            if (oEnumerator != null)
            {
                while (oEnumerator.MoveNext())
                {
                    if (oEnumerator.Key.ToString().EndsWith(sName))
                    {
                        sRtn = oEnumerator.Key.ToString();
                        break;
                    }
                }
            }

            return sRtn;
        }
        #endregion

    }


}
