/*
 * Runs a 430 by 200 popup that shows and saves the debit and credit budget-number formulas for one
 * transaction group and type of the asset valuation journal setup. InitView(group, type) stores
 * the pair with isEditMode "true", and SetDefaultValues registers a journal setup component in
 * CompList, which the other methods look up by the same ID. InitialLoad loads the existing numbers
 * and switches to create mode when none exist; DefaultSaveRule then modifies or creates them and
 * closes the view. BillingBgtNo opens the handler grid popup, and OnFormulaPopupClosed writes the
 * chosen handler onto the debit or credit formula.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	public class JournalSetupTransBgtNumbersPopupApplet : ChildVisualApplet 
	{
		#region Constant Values

        /// <summary>
        /// ID under which the journal setup component is stored in and fetched from CompList.
        /// </summary>
        private const string m_Component = "AssetValuationJournalSetup";
        /// <summary>
        /// Used both to create the component and as the owner moniker passed to the grid applet,
        /// which splits it into family and component names.
        /// </summary>
        private const string m_ComponentMoniker = "Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetup";

        /// <summary>
        /// Result codes attached to the errors this applet adds to its results.
        /// </summary>
        public struct ResultCodesApplet
        {
            public const Int64 NOJournalSetup = 0;
            public const Int64 FAILOperation = 1;
            public const Int64 NOJournalSetupCollection = 2;
            public const Int64 INVALIDOperation = 3;
            public const Int64 NORefresh = 4;
            public const Int64 NOFormulaEditorGridState = 5;
            public const Int64 NOFormulaEditorSource = 6;
            public const Int64 NOBudgetFormulaKey = 7;
        }
		#endregion Constant Values

		protected override string PageUrl 
		{
			get { return PagePath + "/JournalSetup/JournalSetupTransBgtNumbersPopup.aspx"; }
		}

		#region Class Constructor
		public JournalSetupTransBgtNumbersPopupApplet()
		{
		}
		#endregion Class Constructor
		
		#region Class Properties
        /// <summary>
        /// Session key built per applet instance, for example "A1_SOURCE" for instance "A1", so
        /// popups of different instances do not share the remembered source control.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return (this.VContext.InstanceId + "_SOURCE"); }
        }
		#endregion

        #region State Settings
        /// <summary>
        /// This applet's own keys are cleared before the base cleanup runs.
        /// </summary>
        protected override void CleanUpStateSettings() 
		{
			ClearStateValue("TransactionGroup");
			ClearStateValue("TransactionType");
            ClearStateValue("isEditMode");
			base.CleanUpStateSettings();
		}
		#endregion State Settings
	   
		#region Initializing data from database
		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();

			string strTranGroup = GetStateValue("TransactionGroup").ToString();
			string strTranType  = GetStateValue("TransactionType").ToString();

			if ((strTranGroup != null) && (strTranType != null))
			{
                // Shows the pair upper-cased, so group "sale" and type "disposal" display as "SALE
                // - DISPOSAL".
                result += SetControlValue("ebTranGroupType", strTranGroup.ToUpper() + " - " + strTranType.ToUpper());
                
                IAssetValuationJournalSetup journalSetup = (IAssetValuationJournalSetup)CompList.GetByID(m_Component);
				if (journalSetup != null)
				{
					// This assignment replaces the accumulated result, so from here on result
					// reflects only this load and any error added below.
					result = journalSetup.LoadBudgetNumbersByGroupAndType(strTranGroup, strTranType);

                    //if result is success check if no data found
                    if (result.IsSuccess)
                    {
                        // No stored numbers for this pair means the later save must create them,
                        // so edit mode is turned off.
                        if (result.IsNoDataFound)
                        {
                            SaveStateValue("isEditMode", "false");
                        }
                    }
					else
					{
						result += new Result(this,
											 ResultCodesApplet.FAILOperation,
											 ResultSeverity.Error,
                                             "Unable to excute LoadBudgetNumbersByGroupAndType business object method.");
					}
				}
				else 
				{
					result += new Result(this,
										 ResultCodesApplet.NOJournalSetup,
										 ResultSeverity.Error,
										 "Unable to load Journal Setup business object.");
				}
			}
			else 
			{
				result += new Result(this,
									 6894002L,
									 ResultSeverity.Error,
									 "Unable to get Transaction Group and Transaction Type.");
			}

			

            return result;
        }
		#endregion Initializing data from database

		#region OpenView functions
        /// <summary>
        /// Opens an ordinary, not modal, window of fixed size on this applet's page.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;
            result += OpenWindow(PageUrl, 430, 200);
            return result;
        }

		/// <summary>
		/// Edit mode always starts as "true"; InitialLoad turns it off when no numbers are found.
		/// </summary>
		public Result InitView(string p_tranGroup, string p_tranType)
		{
			Result result = Result.Success;

			SaveStateValue("TransactionGroup", p_tranGroup);
			SaveStateValue("TransactionType", p_tranType);
			SaveStateValue("isEditMode", "true");

			result += InitView();
			return result;
		}
		#endregion OpenWindow functions

		#region OnSetDefaultValues
		/// <summary>
		/// The journal setup component is created only when the base defaults succeed, and it is
		/// added under m_Component for later lookups.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();

			if (result.IsSuccess)
			{
				IAssetValuationJournalSetup journalSetup = NewComponent(m_ComponentMoniker, CurrentUser) as IAssetValuationJournalSetup;
				CompList.Add(journalSetup, m_Component);
			}

			return result;
		}
		#endregion

        #region Save Functions
        public override Result DefaultSaveRule()
        {
            Result result = Result.Success;
            IAssetValuationJournalSetup journalSetup = (IAssetValuationJournalSetup)CompList.GetByID(m_Component);

            if (journalSetup != null)
            {
                string strTranGroup = Converter.CastToString(GetStateValue("TransactionGroup"));
                string strTranType  = Converter.CastToString(GetStateValue("TransactionType"));

                if ((strTranGroup != null) && (strTranType != null))
                {
                    // Edit mode is stored as the strings "true" and "false", so the test is a
                    // string comparison.
                    if ((GetStateValue("isEditMode")).ToString().Equals("true"))
                    {
                        result += journalSetup.ModifyBudgetNumbers(strTranGroup, strTranType);
                    }
                    else
                    {
                        // In create mode the pair is loaded again first. Creation goes ahead only
                        // if there is still no data, and otherwise an error is added instead of a
                        // second create.
                        result = journalSetup.LoadBudgetNumbersByGroupAndType(strTranGroup, strTranType);
                        if (result.IsNoDataFound)
                        {
                            result += journalSetup.CreateBudgetNumbers(strTranGroup, strTranType);
                        }
                        else
                        {
                            result += new Result(this,
                                                 ResultCodesApplet.FAILOperation,
                                                 ResultSeverity.Error,
                                                 "DR and CR budget numbers already modified.");
                            
                        }

                    }

					//refresh the grid after the save
					if (result.IsSuccess)
					{
						// The view is closed only after a successful save, passing the group and
						// type back to the opener.
						result += CloseView(false, strTranGroup, strTranType);
					}
					else
					{
						// On failure this generic error is added on top of any specific error
						// already in result.
						result += new Result(this,
											 ResultCodesApplet.FAILOperation,
											 ResultSeverity.Error,
											 "Unable to save Budget Number Formula.");
					}
                }
                else
                {
                    result += new Result(this,
                                         6894002L,
                                         ResultSeverity.Error,
                                         "Unable to get Transaction Group and Transaction Type.");
                }
            }
            else
            {
                result += new Result(this,
                                     ResultCodesApplet.NOJournalSetup,
                                     ResultSeverity.Error,
                                     "Unable to load Journal Setup business object.");
            }

            return result;
        }
        #endregion

        #region Additional Code

        /// <summary>
        /// Opens the handler grid for the "BudgetNumberFormula" event of the journal setup
        /// component, titled "Formula Popup" and with access IDs 0, 0 and 0.
        /// </summary>
        public Result BillingBgtNo()
        {
            Result result = Result.Success;

            string strEventName = "BudgetNumberFormula"; //CALC EVENT NAME
            // Remembers the source ID of the current request so the callback knows which edit box
            // started the lookup.
            this.VContext.Session[SessionPopupSource] = this.VContext.SourceID; //GET INSTANCE ID
            result += CallChildApplet("Welririx.AssetManagement.AssetValuation.JournalSetupBudgetNumbersGridApplet", 
                                        new EventDelegate(OnFormulaPopupClosed),  
                                        m_ComponentMoniker, strEventName, "Formula Popup", 0, 0, 0);

            return result;
        }

        public Result OnFormulaPopupClosed(params object[] p_GridState)
        {
            Result result = Result.Success;
            string strFieldName = "";

            IAssetValuationJournalSetup journalSetup = (IAssetValuationJournalSetup)CompList.GetByID(m_Component);
            // The remembered source is removed once read, so a later callback cannot reuse it.
            if (this.VContext.Session[SessionPopupSource] != null)
            {
                strFieldName = (string)this.VContext.Session[SessionPopupSource]; //SERVER INSTANCE ID
                this.VContext.Session.Remove(SessionPopupSource); //REMOVE SERVER INSTANCE
            }


            // A callback without a GridState as its first argument returns Success and changes
            // nothing.
            if ((p_GridState != null) && (p_GridState.Length > 0) && (p_GridState[0] is GridState))
            {
                GridState state = p_GridState[0] as GridState;
                if (state != null)
                {
                    double dbReturnValue;
                    Int32 iReturnValue = 0;

                    if (state.SelectedKey != null)
                    {
                        // Keys come back as text. Integer style with invariant culture accepts
                        // "42", which becomes 42.0 and then 42, but rejects "4.5".
                        if (double.TryParse(state.SelectedKey.ToString(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out dbReturnValue))
                        {
                            iReturnValue = System.Convert.ToInt32(dbReturnValue);
                        }
                        else
                        {
                            //provide an errror since the user tries to assign a journal setup value without a valid .net type
                            result += new Result(this,
                                                    6894000L,
                                                    ResultSeverity.Error,
                                                    "DR and CR key is required for a valid JournalSetup.");
                        }

                        // A failed parse adds two errors: the parse error above and this one.
                        if (result.IsSuccess) //VALUE RETURNED IS A VALID KEY!
                        {
                            // Keys of 0 or below are accepted without error but assign nothing.
                            if (iReturnValue > 0)
                            {
                                if (strFieldName != null)
                                {
                                    // Only the two budget edit boxes set a formula key, but the
                                    // display name is written to whichever control the source
                                    // names.
                                    if (strFieldName.Equals("ebDebitBudgetNo"))
                                    {
                                        journalSetup.DebitBudgetNumberFormula.HandlerKey = iReturnValue;
                                    }
                                    else if (strFieldName.Equals("ebCreditBudgetNo"))
                                    {
                                        journalSetup.CreditBudgetNumberFormula.HandlerKey = iReturnValue;
                                    }
                                    // The display name is taken from the dispName cell of the
                                    // first selected row.
                                    string strValue = ((state.SelectedRows[0].Cells["dispName"]).Value).ToString();
                                    result += SetControlValue(strFieldName, strValue);
                                }
                                else
                                {
                                    result += new Result(this,
                                                            ResultCodesApplet.NOFormulaEditorSource,
                                                            ResultSeverity.Error,
                                                            "Unable to Formula Editor grid source.");
                                }
                            }
                        }
                        else
                        {
                            result += new Result(this,
                                                    ResultCodesApplet.NOBudgetFormulaKey,
                                                    ResultSeverity.Error,
                                                    "Unable to parse Formula Editor key.");
                        }

                    }
                }
                else
                {
                    result += new Result(this,
                                            ResultCodesApplet.NOFormulaEditorGridState,
                                            ResultSeverity.Error,
                                            "Unable get grid state value.");
                }

            }

            return result;
        }

        #endregion
	}
}
