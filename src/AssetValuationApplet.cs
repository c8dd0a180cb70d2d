using System;
using System.Data;
using System.Collections.Generic;


using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	public class AssetValuationApplet : ChildVisualApplet
	{
        private const string m_AssetValuation = "AssetValuation";
        private const string m_DEPRECTYPE_CONTROL = "RadioButtonArray1";
        private const string m_AssetValuationBook = "AssetValuationBook";
        private const string m_DEPRECTYPE_DROPDOWN = "DBdepreciationMethod";

        private const string m_RECALC_DEPREC = "RecalculatedDepreciations";
        private const string m_LinkedValuations = "LinkedValuations";

        protected override string PageUrl
        {
            get { return PagePath + "/AssetValuation.aspx"; }
        }

        protected string SessionPopupSource
        {
            get { return  VContext.InstanceId + "_SOURCE"; }
        }

        protected string m_valuationGroupID = "";

        public AssetValuationApplet()
        {
        }

        #region State Settings...

        /// <summary>
        /// Save State Values for AssetValuationApplet
        /// </summary>
        protected override void SaveStateSettings()
        {
            base.SaveStateSettings();
            SaveStateValue("ValuationGroupID", m_valuationGroupID);
        }

        /// <summary>
        /// Restore State Values for AssetValuationApplet
        /// </summary>
        /// <returns></returns>
        protected override Result RetrieveStateSettings()
        {
            m_valuationGroupID = GetStateValue("ValuationGroupID").ToString();
            return base.RetrieveStateSettings();
        }

        /// <summary>
        /// Clear Values saved in session for AssetValuation Applet
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue("AssValCalcParams");
            ClearStateValue("ValuationGroupID");
            base.CleanUpStateSettings();
        }

        #endregion
        
        #region InitView
        /// <summary>
        /// InitView Actions Rule to display Blank AssetValuationApplet
        /// </summary>
        /// <example>Used by Actions.Add navigationActions in AssetValuationApplet's XXX_addactions.WML</example>
        /// <returns>Success or ResultSeverity.Information</returns>
        public override Result InitView()
        {
            Result result = Result.Success;
            result = SetViewPage(PageUrl);
            return result;
        }

        /// <summary>
        /// InitView Actions Rule to display AssetValuationApplet for new Valuation with intialising component properties 
        /// using the parameter passed in 
        /// </summary>
        /// <example>Used by Actions.DisposalAdd  navigationActions in AssetValuationApplet's XXX_addactions.WML</example>
        /// <returns>Success or ResultSeverity.Information</returns>
        public override Result InitView(object AssetType)
        {
            Result result = Result.Success;
            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            if (iAV != null)
            {
                //Set Values of component properties using the parameters passed in
                iAV.AssetType.AssetType = Converter.CastToInt(AssetType);
            }

            return InitView();
        }

        /// <summary>
        /// InitView Actions Rule to display AssetValuationApplet for new Valuation with intialising component properties 
        /// using the parameters passed in 
        /// </summary>
        /// <example>Used by Actions.ProvisionForUnusualDamageAdd  navigationActions in AssetValuationApplet's XXX_addactions.WML</example>
        /// <returns>Success or ResultSeverity.Information</returns>
        public Result InitView(int AssetType, int AssetKey)
        {
            Result result = Result.Success;
            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            if (iAV != null)
            {
                iAV.AssetType.AssetType = AssetType;
                iAV.Asset.AssetKey = AssetKey;
            }
            result = OpenWindow(PageUrl);

            return result;
        }

        /// <summary>
        /// InitView Actions Rule to display AssetValuationApplet with intialising component properties 
        /// using the parameter passed in 
        /// </summary>
        /// <example>Used by Actions.assetValuationInfoView  navigationActions in AssetValuationApplet's XXX.WML</example>
        /// <returns>Success or ResultSeverity.Information</returns>
        public Result InitView(int AssetType, int AssetKey, int ValuationKey)
        {
            Result result = Result.Success;
            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            if (iAV != null)
            {
                iAV.ValuationKey = ValuationKey;
                result = iAV.LoadByKey();
            }
            if (result.IsSuccess)
            {
                result += OpenWindow(PageUrl);
            }

            return result;
        }

        /// <summary>
        /// InitView Actions Rule to display AssetValuationApplet with Valuation component loaded using the
        /// parameter(ValuationKey) passed in 
        /// </summary>
        /// <example>Used by Actions.assetValuationInfoView  navigationActions in AssetValuationApplet's XXX.WML</example>
        /// <returns>Success or ResultSeverity.Information</returns>
        public Result InitView(int ValuationKey)
        {
            Result result = Result.Success;
            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            if (iAV != null)
            {
                iAV.ValuationKey = ValuationKey;
                result = iAV.LoadByKey();
            }
            if (result.IsSuccess)
            {
                result += OpenWindow(PageUrl);
            }

            return result;
        }
        #endregion

        #region Applet Rendering
        /// <summary>
        /// Renders the applet view for first time viewing
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            string strTitle = "AddAssetValuation";
            base.LoadLocalString(ref strTitle, strTitle);

            result = SetViewTabTitle(strTitle);

            if (result.IsSuccess)
                result += base.InitialLoad();

            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            if (iAV != null)
            {
                 result += SetControlAttribute(m_DEPRECTYPE_DROPDOWN, "SelectedValue", Converter.CastToString((int)iAV.DepreciationType));
                 SetControlAttribute("EBExpectedLife", "Required", iAV.DepreciationType == DepreciationMethod.STRAIGHTLINE ? "True" : "False");
                 SetControlAttribute("EBDeprecRate", "Required", iAV.DepreciationType == DepreciationMethod.DIMINISHINGVALUE ? "True" : "False");
                 SetControlAttribute("EBDeprecRate", "Visible", iAV.DepreciationType == DepreciationMethod.DIMINISHINGVALUE ? "True" : "False");
                 SetControlValueContaining("ebValuationGroup", m_valuationGroupID);
            }
            return result;
        }
        #endregion
        
        #region SetDefault
        /// <summary>
        /// Sets the default values for the components in componentList
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                IAssetValuation iAV = (IAssetValuation) CompList.GetByID(m_AssetValuation);

                if (iAV == null)
                {
                    iAV = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
                    if (iAV != null)
                    {
                        iAV.DepreciationType = DepreciationMethod.STRAIGHTLINE;
                        CompList.Add(iAV, m_AssetValuation);
                        CompList.Add(
                                  (IAssetValuationLinkCollection)NewComponent(
                                      "Welririx.AssetManagement.AssetValuation.AssetValuationLinkCollection", CurrentUser),
                                  m_LinkedValuations);
                    }
                }
            }
            return result;
        }
        #endregion

        #region AssetType
        /// <summary>
        /// Asset Type Selected Rule 
        /// </summary>
        /// <example> Used in AssetValuation.aspx when the Asset Type DropDown selection changes</example>
        /// <returns>Success or ResultSeverity.Information</returns>
        public Result AssetTypeSelected()
        {
            Result result = Result.Success;

            return result;
        }

        #endregion

        #region OnSave

        /// <summary>
        /// Save asset valuation to database
        /// </summary>
        /// <returns></returns>
        public Result OnSave()
        {
            Result result = Result.Success;

            int depreciationCount = 0;
            // Child applets are validated before the page controls, but their result is acted on
            // only once the page controls pass. Code 2714999, or code 4 with Warning severity,
            // stops the save and is returned to the caller unchanged.
            result = ValidateChildApplets();

            if (ValidatePageControls())
            {
                if (result.Code == 2714999 ||
                    (result.Code == 4 && result.Severity == ResultSeverity.Warning))
                {
                    return result;
                }

                if (ValidateValuationGroup())
                {
                    IAssetValuation iAV = (IAssetValuation) CompList.GetByID(m_AssetValuation);
                    if (iAV != null)
                    {
                        try
                        {
                            // A set of recalculated depreciations left by an earlier save attempt
                            // is dropped first. Without this, CompList would still hold the old
                            // set, and CompleteOnSave could commit depreciations worked out for
                            // different values.
                            IValuationDepreciationCollection depreciations = (IValuationDepreciationCollection)CompList.GetByID(m_RECALC_DEPREC);
                            if (depreciations != null)
                            {
                                result = CompList.Remove(depreciations, m_RECALC_DEPREC);
                            }

                            // The method is read from the dropdown and not from the component.
                            // Enum.Parse throws when the control value is not a DepreciationMethod
                            // name or number, and the catch below turns that into a Critical
                            // result.
                            DepreciationMethod curDepreciationMethod = (DepreciationMethod)Enum.Parse(typeof(DepreciationMethod), GetControlValue(m_DEPRECTYPE_DROPDOWN).ToString());
                            bool isDiminishing = (curDepreciationMethod == DepreciationMethod.DIMINISHINGVALUE);
                            // A rate is kept only for diminishing value. Any other method stores
                            // the null default, so a rate typed in before a method change is not
                            // saved.
                            if (!isDiminishing)
                                iAV.DepreciationRate = NullDefault.DoubleDefault;

                            AssetValuationFunctions optAVFunctions = new AssetValuationFunctions(CurrentUser);

                            result = optAVFunctions.Validation.ValidateAssetValuation(iAV);
                            if (result.IsSuccess)
                            {//disposal checks
                                // A disposal date later than DateTime.MinValue marks this as a
                                // disposal and starts the depreciation calculation. Without a
                                // disposal date, the valuation date is reset to MinValue.
                                if (iAV.DisposalDate > DateTime.MinValue)
                                {
                                    result =
                                        PerformDepreciationForDisposal(iAV, ref depreciationCount);
                                }
                                else
                                {
                                    iAV.ValuationDate = DateTime.MinValue;
                                }
                            }

                            // in case no depreciations returned a new dataset containg them - just commit as is...
                            if (result.IsSuccess && depreciationCount == 0)
                            {
                                result = CommitAssetValuation(iAV, null);
                            }
                        }
                        catch (Exception oEx)
                        {
                            result = new Result(1, ResultSeverity.Critical, oEx);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Commit the new Asset Valuation to the database
        /// </summary>
        /// <param name="oAV">IAssetValuation Component</param>
        /// <param name="depreciations">IValuationDepreciation Component Collection</param>
        /// <returns></returns>
        private Result CommitAssetValuation(IAssetValuation oAV, IValuationDepreciationCollection depreciations)
        {
            Result result = Result.Success;

            int depCount = 0;
            try
            {
                // When the transaction cannot begin, nothing is written and no rollback is tried.
                result = oAV.GetProvider().BeginTransaction();
                if (result.IsSuccess)
                {
                    // The valuation is added first so that its ValuationKey exists. The
                    // depreciations, the group and the links below all point to that key.
                    result = oAV.Add();

                    if (result.IsSuccess)
                    {
                        //Create Run and depreciations  for disposals
                        if (depreciations != null && depreciations.Count > 0)
                        {
                            AssetValuationFunctions avFuncs = new AssetValuationFunctions(CurrentUser);

                            //start the run - in access this creates an actual Valuation run and access passes the key to the depreciations
                            IAssetValuationRun disposalRun =
                                avFuncs.Run.StartValuationRun(oAV.DisposalDate, null, AssValRunType.Disposal, DateTime.Now, DateTime.Now);
                            // A failed run insert adds no depreciations.
                            result = disposalRun.Add();

                            if (result.IsSuccess)
                            {
                                // Each depreciation is tied to the new valuation and the new run. The
                                // first failure stops the loop and resets the count to zero.
                                foreach (IValuationDepreciation dep in depreciations)
                                {
                                    dep.Valuation = oAV;
                                    dep.AssetValuationRun = disposalRun;

                                    result = dep.Add();
                                    if (!result.IsSuccess)
                                    {
                                        depCount = 0;
                                        break;
                                    }

                                    depCount++;
                                }
                            }

                            //commit vals
                            if (result.IsSuccess)
                            {
                                // These parameters were saved in session by
                                // PerformDepreciationForDisposal when the depreciations were
                                // calculated. An entry of another type fails the cast, and a missing
                                // one fails SetAssetValuationValues; the catch turns either into a
                                // Critical result with a rollback.
                                AssetValuationCalculationParameters AVcalcParams = (AssetValuationCalculationParameters)GetStateValue("AssValCalcParams");
                                avFuncs.AssetValuation.SetAssetValuationValues(AVcalcParams, oAV);
                                avFuncs.AssetValuation.SetProfitLossWdvOnDisposal(oAV);

                            }

                            if (result.IsSuccess)
                            {
                                // The update stores the run number key on the valuation, together
                                // with the values and the profit or loss set just above.
                                result = oAV.Update(disposalRun.AssetValuationRunNumberKey);
                            }

                            if (result.IsSuccess)
                            {
                                // The run is closed with the number of depreciations actually
                                // added. For example, 3 added rows give depCount 3.
                                result = avFuncs.Run.CompleteValuationRun(disposalRun, depCount, 1);
                            }

                            if (result.IsSuccess)
                            {
                                result = disposalRun.Update();
                            }
                        }
                        if (result.IsSuccess)
                        {
                            // The group and link results are combined with +=. A failure in either
                            // one still leaves result not a success, so the whole transaction is
                            // rolled back.
                            result += AddValuationToValuationGroup(oAV.ValuationKey);
                            result += AddLinkedValuations(oAV.ValuationKey);
                        }
                    }

                    if (result.IsSuccess)
                    {
                        // The "saved" page is shown only after a successful commit.
                        oAV.GetProvider().Commit();
                        result += base.SetViewPage(PagePath + "/CreateAssetValuationSaved.aspx");
                    }
                    else
                    {
                        oAV.GetProvider().Rollback();
                    }
                }
            }
            catch (Exception ex)
            {
                result = new Result(1, ResultSeverity.Critical, ex);
                oAV.GetProvider().Rollback();
            }
            return result;
        }

        /// <summary>
        /// Rule to called after the confirmation applet (used only in cases of 
        /// calculated depreciations) has been confirmed
        /// </summary>
        /// <param name="commit">Always transmit true</param>
        /// <returns></returns>
        public Result CompleteOnSave(bool commit)
        {
            Result result = Result.Success;

            //in this case the InstanceID of this applet wwill be stored in raised from event
            //if this is the case we need to commit the run and any calculated depreciations have been stored

            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            if (iAV != null)
            {
                IValuationDepreciationCollection depreciations = (IValuationDepreciationCollection)CompList.GetByID(m_RECALC_DEPREC);
                if (depreciations != null)
                {
                    result = CommitAssetValuation(iAV, depreciations);
                }
            }
            return result;
        }

        #endregion

        #region Close

        /// <summary>
        /// Close link created by the close ebAction control.
        /// </summary>
        public void Close()
        {
            CleanUpApplet();
            this.CloseView();
        }

        #endregion
        #region Validation 
        /// <summary>
        /// Validate Valuation Group
        /// </summary>
        /// <returns>bool</returns>
        private bool ValidateValuationGroup()
        {
            Result result = Result.Success;

            // An empty group ID counts as valid, because the group is optional. A non-empty ID
            // must load, and a lookup that returns no data counts as an error.
            string strValuationGroup = GetControlValueContaining("ebValuationGroup").ToString();
            if (strValuationGroup.Length > 0)
            {
                IAssetValuationGroup iAVG =  NewComponent<IAssetValuationGroup>();
                iAVG.AssetValuationGroupID = strValuationGroup;
                result += iAVG.LoadByID();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    //Valid Valuation Group
                }
                else
                {
                    string strMessage = LoadLocalString("ValuationGroupDoesNotExist");
                    SetValidationMessage("ebValuationGroup", strMessage);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Add the Valuation to the given Valuation Group
        /// </summary>
        /// <param name="valuationKey">valuationKey of the newly added valuation</param>
        /// <returns>Result</returns>
        private Result AddValuationToValuationGroup(int valuationKey)
        {
            Result result = Result.Success;

            // The group ID is read again from the control at commit time, and the group is loaded
            // again, instead of reusing the check made in OnSave.
            string strValuationGroup = GetControlValueContaining("ebValuationGroup").ToString();
            if (strValuationGroup.Length > 0)
            {
                IAssetValuationGroup iAVG = NewComponent<IAssetValuationGroup>();
                iAVG.AssetValuationGroupID = strValuationGroup;
                result += iAVG.LoadByID();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    result += iAVG.AddValuationToGroup(valuationKey);
                    // The group ID is kept in state so that it can be shown again on the next
                    // initial load.
                    m_valuationGroupID = strValuationGroup;
                }
            }
            return result;
        }
        #endregion

        #region Linked Valuations

        /// <summary>
        /// Add the Linked Valuations for the current Valuation. Called from AssetValuationApplet
        /// </summary>
        /// <param name="valuationKey">valuationKey of the newly added valuation</param>
        /// <returns>Result</returns>
        private Result AddLinkedValuations(int valuationKey)
        {
            Result result = Result.Success;
            // This assumes SetDefaultValues or CreateNewAssetValuationRule has added the link
            // collection. When it is missing, the foreach throws inside CommitAssetValuation's
            // try, and the transaction is rolled back.
            IAssetValuationLinkCollection collLinks = (IAssetValuationLinkCollection) CompList.GetByID(m_LinkedValuations);

            foreach (IAssetValuationLink link in collLinks)
            {
                // Each link is pointed at the valuation key that was just created, before it is
                // inserted.
                link.Valuation.ValuationKey = valuationKey;
                result += link.Add();
            }
            return result;
        }

        #endregion

        #region Depreciation Calculation Rule for Disposals

        /// <summary>
        /// Peforms the calculations for Disposal depreciations
        /// </summary>
        /// <param name="oAV">IAssetValuation component object</param>
        /// <param name="deprecCount">variable receiving the number of dep's</param>
        /// <returns>Result</returns>
        private Result PerformDepreciationForDisposal(IAssetValuation oAV, ref int deprecCount)
        {
            Result result = Result.Success;

            // The count stays zero on every path that produces no depreciations, including the
            // caught exceptions. This is what lets OnSave commit straight away when there is
            // nothing to confirm.
            deprecCount = 0;
            try
            {
                //initalise paramaters & config which will be passed into the depreciations proc in business rules
                AssetValuationCalculationParameters parameters = new AssetValuationCalculationParameters();
                AssetDepreciationBatchConfig config = new AssetDepreciationBatchConfig();
                config.DepreciationRate = oAV.DepreciationRate;

                // When the asset was marked for sale before its disposal date, depreciation stops
                // at the to-be-sold date and is flagged as held for sale. Otherwise it runs
                // through to the disposal date. An unset to-be-sold date equals MinValue and fails
                // the first test.
                if (oAV.ToBeSoldDate > DateTime.MinValue &&
                    oAV.ToBeSoldDate < oAV.DisposalDate)
                {
                    config.CalculatedThroughDate = oAV.ToBeSoldDate;
                    parameters.IsDepreciationHeldForSale = "Y";
                }
                else
                {
                    config.CalculatedThroughDate = oAV.DisposalDate;
                    parameters.IsDepreciationForDisposal = "Y";
                }

                AssetValuationFunctions optAVFunctions = new AssetValuationFunctions(CurrentUser);

                // The effective date is the end of the accounting period that holds the
                // calculated-through date.
                config.EffectiveDate = optAVFunctions.Period.GetAccountPeriodEndDateByDate(config.CalculatedThroughDate);

                IValuationDepreciationCollection depreciations = (IValuationDepreciationCollection)NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", CurrentUser);
                optAVFunctions.Depreciation.GetCalculatedDepreciations(oAV, config, depreciations, parameters);

                // return depreciations dataset
                if (depreciations.Count > 0)
                {
                    deprecCount = depreciations.Count;

                    //save parms in session &  save depreciations in component list to commit later after confirmation, currently not available in info view...
                    SaveStateValue("AssValCalcParams", parameters);
                    CompList.Add(depreciations, m_RECALC_DEPREC);

                    //give warnings about depreciations about to be automatically added
                    result += OpenModalWindow(PagePath + "/Depreciation/AssetDepreciationsConfirmApplet.aspx", 800, 236, "The following Asset Depreciations will be added:");
                }
            }
            catch (DepreciationCriticalException depEx)
            {
                result = depEx.InnerResult;
            }
            catch (DepreciationException depEx)
            {
                result = depEx.InnerResult;
            }
            catch (Exception ex)
            {//raise error
                result = new Result(this, 21, ResultSeverity.Critical,
                                    "Error raised from AssetValuationApplet:PerformDepreciationForDisposal()", ex);
            }
            return result;
        }
        #endregion

        #region Dialog Rules

        /// <summary>
        /// OK Rule to quit using ESC
        /// </summary>
        /// <returns></returns>
        public Result RecalcDeprecConfirmOKRule()
        {
            Result result = Result.Success;
            // Closing the modal calls CompleteOnSave(true) on this applet, which commits the
            // valuation together with the stored depreciations.
            result = this.CloseModalView("CompleteOnSave", new object[] { true });
            return result;
        }

        /// <summary>
        /// Cancel Rule to quit the Saving process using ESC
        /// </summary>
        /// <returns></returns>
        public Result RecalcDeprecConfirmCancelRule()
        {
            Result result = Result.Success;
            // Cancel closes the view without committing. The depreciations stay in CompList until
            // the next OnSave removes them.
            result = this.CloseView(false);
            return result;
        }

        #endregion

        #region ValuationGroupPopup

        /// <summary>
        /// Loads the ValuationGroup Popup
        /// </summary>
        /// <returns>Result</returns>
        public Result OnValuationGroupPopup()
        {
            return base.SystemPopupSearch("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", "AssetValuationGroup.AssetValuationGroupID");
        }

        #endregion

        #region Depreciation Method

        /// <summary>
        /// Sets Life/Rate Readonly according to the Depreciation method chosen
        /// </summary>
        /// <returns>Result</returns>
        public Result OnSelectDepreciationMethod()
        {
            Result result = Result.Success;
            DepreciationMethod curDepreciationMethod = (DepreciationMethod)Enum.Parse(typeof(DepreciationMethod), GetControlValue(m_DEPRECTYPE_DROPDOWN).ToString());
            bool isStraightLine = (curDepreciationMethod == DepreciationMethod.STRAIGHTLINE);
            bool isReducingBalance = (curDepreciationMethod == DepreciationMethod.DIMINISHINGVALUE);

            // Straight line needs an expected life. Diminishing value needs a rate, and only that
            // method shows the rate field. A method that is neither leaves both fields optional
            // and the rate field hidden.
            if (isStraightLine)
            {
                SetControlAttribute("EBExpectedLife", "Required", "True");
            }
            else
            {
                SetControlAttribute("EBExpectedLife", "Required", "False");
            }

            SetControlAttribute("EBDeprecRate", "Required", isReducingBalance ? "True" : "False");
            SetControlAttribute("EBDeprecRate", "Visible", isReducingBalance ? "True" : "False");

            return result;
        }

        #endregion

        #region Info View

        /// <summary>
        /// OpenInfoviewer Rule
        /// </summary>
        /// <returns>Result</returns>
        public Result OpenInfoviewer()
        {
            Result result = Result.Success;
            // This component is used only to load the localized error string in the catch.
            IAssetValuation iAV =
                (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
            string strMsg = "";
            try
            {
                IAssetValuation oAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
                if (oAV != null)
                {
                    //pass in as paramater param to vals proc
                    result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationInfoViewerApplet", null, oAV.ValuationKey);
                }
            }
            catch (Exception ex)
            {
                ServerApplication.Strings.LoadLocalString(ref strMsg, iAV, "AssetValuationApplet_InfoViewerError");
                result = new Result(this, 1053L, ResultSeverity.Error, strMsg, ex);
            }

            return result;
        }

        #endregion
        #region Common

        /// <summary>
        /// Rule for create New Asset Valuation button
        /// </summary>
        /// <returns>Result</returns>
        public Result CreateNewAssetValuationRule()
        {
            Result result = Result.Success;

            //cancel child applets
            result += CancelChildApplets();

            //clear component list
            if (CompList != null)
            {
                result += CompList.Clear();
            }
            
            //create IAssetValuationComponent
            IAssetValuation iAV = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
            if (iAV != null)
            {
                iAV.DepreciationType = DepreciationMethod.STRAIGHTLINE;
                CompList.Add(iAV, m_AssetValuation);
                CompList.Add((IAssetValuationLinkCollection)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationLinkCollection", CurrentUser),
                              m_LinkedValuations);
                m_valuationGroupID = "";
                result += SetViewPage(PageUrl);
            }

            return result;
        }

        /// <summary>
        /// Rule for create New Asset Valuation Using previous valuation values button
        /// </summary>
        /// <returns>result</returns>
        public Result CreateNewAssetValuationUsingPreviousValuesRule()
        {
            Result result = Result.Success;

            //reset valuation key so that a new valuation is created
            IAssetValuation iAV = (IAssetValuation)CompList.GetByID(m_AssetValuation);
            // The key is set to the no-value marker to mark the record as new, so the values copied
            // from the previous valuation are saved as a new valuation. The calculated
            // depreciations, profit/loss and written-down value are cleared because they belonged
            // to the old record.
            iAV.ValuationKey = NullDefault.IntDefault;

            //clear valuation depreciations
            iAV.ValuationDepreciations.Clear();

            iAV.ProfitLoss = NullDefault.DecimalDefault;
            iAV.WrittenDownValue = NullDefault.DecimalDefault;

            result = SetViewPage(PageUrl);
            return result;
        }

        /// <summary>
        /// Performs the Popup Action for the Book ID attribute.
        /// </summary>
        /// <returns></returns>
        public Result BookIDPopupRule()
        {
            Result result = Result.Success;

            IAssetValuation oAV = (IAssetValuation) CompList.GetByID(m_AssetValuation);

            if (oAV != null)
            {
                result += CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationBookLookupApplet", new EventDelegate(AssetValuationBookSelected), oAV.BookID.Code);
            }
            return result;
        }

        #region session expiry

        /// <summary>
        /// Handle session expiration - alert user and close applet from callback EventDelegate 
        /// </summary>
        /// <returns></returns>
        protected Result HandleSessionExpiration()
        {
            Result result = Result.Success;
            IAssetValuation iAV =
                (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
            string strMsg = "";
            ServerApplication.Strings.LoadLocalString(ref strMsg, iAV, "AssetValuationApplet_SessionExpiry");

            //tell em...
            result += OpenMessageBox(strMsg);
            if (result.IsSuccess)
            {
                //close ourselves in the event delegate callback
                result += CloseView();
            }
            return result;
        }

        #endregion
        #region Valuation Lookup
        /// <summary>
        /// AssetValuationBookSelected - event deleagte assigined to LOOKUP actions from Create Valuation Applet
        /// </summary>
        /// <returns></returns>
        public Result AssetValuationBookSelected(params object[] items)
        {
            Result result = Result.Success;

            // Only the first item is used. It is written into the book ID control through its
            // decorated name.
            if (items.Length > 0)
            {

                // find controls
                string ctrlID = GetDecoratedName("EBBookID");

                //set description (- set code in childvisualapplet current  parent node)
                SetControlValue(ctrlID, items[0]);
            }
            return result;
        }
         #endregion
        #endregion
        #region Open Valuation Lookup Rule
        /// <summary>
        /// Open valuation lookup applet to link valuations
        /// </summary>
        /// <returns>Result</returns>
        public Result OpenValuationLookup()
        {
            Result result = Result.Success;
            result =
                CallChildApplet(
                    "Welririx.AssetManagement.AssetValuation.AssetValuationLookupApplet",
                    new EventDelegate(ReturnFromValuationLookup), 1, true, false, new DataTable());

            return result;
        }
        #endregion

        #region ReturnFromValuationLookup
        /// <summary>
        /// Return from the Asset Valuation Lookup applet
        /// </summary>
        /// <param name="parameters">List of Objects - ValuationKey</param>
        /// <returns>Result</returns>
        public Result ReturnFromValuationLookup(params object[] parameters)
        {
            Result result = Result.Success;

            // Only an int key is accepted. Any other return value, such as a cancelled lookup,
            // leaves the grid cell unchanged.
            if (parameters != null &&
                parameters.Length > 0 &&
                parameters[0] is int)
            {
                result += SetControlValueContaining("gLinkedAssetValuations!gcValuationLink", parameters[0]);
            }

            return result;
        }
        #endregion

        #region Add Valuation Link Rule

        /// <summary>
        /// Add Valuation link into collection
        /// </summary>
        /// <returns>Result</returns>
        public Result AddValuationLink()
        {
            Result result = Result.Success;

            IAssetValuation iAV = CompList.GetById<IAssetValuation>(m_AssetValuation);
            IAssetValuationLinkCollection collVals = CompList.GetByID(m_LinkedValuations) as IAssetValuationLinkCollection;

            GridState gridState = GetControlValueContaining<GridState>("gLinkedAssetValuations");
            if (gridState != null && gridState.AddedRows.Count > 0)
            {
                IAssetValuationLink oAVL;

                IAssetValuation temp = NewComponent<IAssetValuation>();
                ICapacity cap = NewComponent<ICapacity>();
                int intGridVal;
                int intLinkKey;
                string strGridCap;
                DateTime dtFromDate;
                DateTime dtToDate;

                bool valid = true;

                // Every added row is checked in full: the date order, then the capacity when one
                // is given, then the linked valuation key. Only a row that passes all three is
                // added to the collection. Later checks overwrite result, so the returned result
                // reflects the last check and not every failure.
                foreach (GridState.GridRow row in gridState.AddedRows)
                {
                    valid = true;
                    intLinkKey = Converter.CastToInt(row.Cells["gcValuationLinkKey"].Value);
                    intGridVal = Converter.CastToInt(row.Cells["gcValuationLink"].Value);
                    strGridCap = row.Cells["gcCapacity"].Value.ToString();

                    // The direct casts throw when a date cell does not hold a DateTime.
                    dtFromDate = (DateTime)row.Cells["gcFromDate"].Value;
                    dtToDate = (DateTime)row.Cells["gcToDate"].Value;

                    // Dates still equal to the null default are not compared. So an open-ended
                    // range, such as a from date with no to date, is allowed.
                    if (dtFromDate != NullDefault.DateTimeDefault
                        && dtToDate != NullDefault.DateTimeDefault
                        &&  dtFromDate > dtToDate)
                    {
                        valid = false;
                        string message = LoadLocalString("InvalidValuationLinkDates");
                        result = SetValidationMessage("gLinkedAssetValuations!gcFromDate", message);
                    }

                    // The same capacity and valuation components are reused for every row, so the
                    // capacity is cleared before each row to avoid carrying over the previous
                    // code.
                    cap.Clear();
                    if (strGridCap.Length > 0)
                    {
                        cap.Code = strGridCap;
                        result = cap.Load();
                        if (!result.IsSuccess || result.IsNoDataFound)
                        {
                            valid = false;
                            string message = LoadLocalString("InvalidCapacity");
                            result = SetValidationMessage("gLinkedAssetValuations!gcCapacity", message);
                        }
                    }
                    temp.ValuationKey = intGridVal;
                    result = temp.LoadByKey();
                    if (!result.IsSuccess || result.IsNoDataFound)
                    {
                        string message = LoadLocalString("InvalidValuation");
                        result = SetValidationMessage("gLinkedAssetValuations!gcValuationLink", message);
                        valid = false;
                    }

                    if (valid)
                    {
                        oAVL = collVals.NewChild() as IAssetValuationLink;
                        oAVL.ValuationLinkKey = intLinkKey;
                        oAVL.LinkedValuation.ValuationKey = intGridVal;
                        oAVL.Capacity.Code = strGridCap;
                        oAVL.FromDate = dtFromDate;
                        oAVL.ToDate = dtToDate;

                        // Edits are accepted and the grid is refreshed once per valid row, so rows
                        // that fail validation keep their pending edits.
                        result += gridState.AcceptEdits();
                        result += gridState.Refresh(true);
                    }
                }
            }

            return result;
        }
        #endregion
        #region Update Valuation Link Rule

        /// <summary>
        /// Update Valuation link collection for any row changes
        /// </summary>
        /// <returns>Result</returns>
        public Result UpdateValuationLink()
        {
            Result result = Result.Success;

            IAssetValuation iAV = CompList.GetById<IAssetValuation>(m_AssetValuation);
            IAssetValuationLinkCollection collVals = CompList.GetByID(m_LinkedValuations) as IAssetValuationLinkCollection;

            GridState gridState = GetControlValueContaining<GridState>("gLinkedAssetValuations");
            IAssetValuationLink oAVL = default(IAssetValuationLink);

            if (gridState != null && gridState.UpdatedRows.Count > 0)
            {
                IAssetValuation temp = NewComponent<IAssetValuation>();
                ICapacity cap = NewComponent<ICapacity>();
                int intGridVal;
                int intLinkKey;
                string strGridCap;
                DateTime dtFromDate;
                DateTime dtToDate;

                bool valid = true;

                foreach (GridState.GridRow row in gridState.UpdatedRows)
                {
                    valid = true;
                    intLinkKey = Converter.CastToInt(row.Cells["gcValuationLinkKey"].Value);
                    intGridVal = Converter.CastToInt(row.Cells["gcValuationLink"].Value);
                    strGridCap = row.Cells["gcCapacity"].Value.ToString();

                    dtFromDate = (DateTime)row.Cells["gcFromDate"].Value;
                    dtToDate = (DateTime)row.Cells["gcToDate"].Value;

                    if (dtFromDate != NullDefault.DateTimeDefault
                        && dtToDate != NullDefault.DateTimeDefault
                        &&  dtFromDate > dtToDate)
                    {
                        valid = false;
                        string message = LoadLocalString("InvalidValuationLinkDates");
                        result += SetValidationMessage("gLinkedAssetValuations!gcFromDate", message);
                    }

                    cap.Clear();
                    if (strGridCap.Length > 0)
                    {
                        cap.Code = strGridCap;
                        result = cap.Load();
                        if (!result.IsSuccess || result.IsNoDataFound)
                        {
                            valid = false;
                            string message = LoadLocalString("InvalidCapacity");
                            result = SetValidationMessage("gLinkedAssetValuations!gcCapacity", message);
                        }
                    }
                    temp.ValuationKey = intGridVal;
                    result = temp.LoadByKey();
                    if (!result.IsSuccess || result.IsNoDataFound)
                    {
                        valid = false;
                        string message = LoadLocalString("InvalidValuation");
                        result = SetValidationMessage("gLinkedAssetValuations!gcValuationLink", message);
                    }

                    if (valid)
                    {
                        // The existing link is found by the key held in the grid row. A key that
                        // is not found leaves oAVL null, and the assignments below then throw.
                        result += collVals.FindByKey(intLinkKey, ref oAVL);
                        oAVL.LinkedValuation.ValuationKey = intGridVal;
                        oAVL.Capacity.Code = strGridCap;
                        oAVL.FromDate = dtFromDate;
                        oAVL.ToDate = dtToDate;

                        result += gridState.AcceptEdits();
                        result += gridState.Refresh(true);
                    }
                }
            }

            return result;
        }
        #endregion
        #region Delete Valuation Link Rule

        /// <summary>
        /// Removes the deleted grid rows from the linked valuation collection.
        /// </summary>
        /// <returns>Result</returns>
        public Result DeleteValuationLink()
        {
            Result result = Result.Success;
            IAssetValuationLinkCollection collVals = CompList.GetByID(m_LinkedValuations) as IAssetValuationLinkCollection;

            GridState gridState = GetControlValueContaining<GridState>("gLinkedAssetValuations");

            if (gridState != null && gridState.DeletedKeys.Count > 0)
            {
                foreach (object key in gridState.DeletedKeys)
                {
                     // Removal goes by the grid's row key. The results are added up, so a failed
                     // removal shows up in the return value while the remaining keys are still
                     // removed.
                     result += collVals.RemoveByKey(key);
                }

                result += gridState.Refresh(true);
            }

            return result;
        }

        #endregion
    }

}
