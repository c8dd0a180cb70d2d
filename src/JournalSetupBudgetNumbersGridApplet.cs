/*
 * Shows, in a 600 by 286 modal popup, the handlers attached to one named event of the component
 * given by an owner moniker, and lets the user pick, code, edit or delete one. The InitView
 * overloads save the owner, event name, selected ident and optionally three access IDs into applet
 * state. InitialLoad and RefreshGrid read that state back, load the event through a server
 * component and build a two-column table with one row per handler. Coding or editing runs a child
 * applet with RefreshGrid as its callback. OnNavSelect hands the grid state back to the opener,
 * and OnDeleteCalculation removes one handler in a transaction.
 */
using System;
using System.Data;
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
    public class JournalSetupBudgetNumbersGridApplet : ChildVisualApplet {
        #region Constructor
        public JournalSetupBudgetNumbersGridApplet() {
        }
        #endregion
        
        #region Overriden Properties/Methods
        /// <summary>
        /// InitialLoad casts Page to JournalSetupBudgetNumbersGrid, so the page at this URL must be
        /// of that type.
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/JournalSetup/JournalSetupBudgetNumbersGrid.aspx"; }
        }
        protected override Result SetDefaultValues() {
            Result result = Result.Success;

            result = base.SetDefaultValues();

            return result;
        }
        /// <summary>
        /// Clears every key the InitView overloads write, so a reused applet instance does not
        /// carry the previous event or access IDs into the next popup.
        /// </summary>
        protected override void CleanUpStateSettings() {

            base.CleanUpStateSettings();

            ClearStateValue("owner");
            ClearStateValue("event");
            ClearStateValue("selIdent");
            ClearStateValue("AddAccess");
            ClearStateValue("UpdAccess");
            ClearStateValue("DelAccess");
        }
        protected override Result RetrieveStateSettings() {
            Result result = base.RetrieveStateSettings();
            return result;
        }
        protected override void SaveStateSettings(bool final) {
            base.SaveStateSettings(final);
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// Opens the popup with the fixed title "Formula Popup" and selIdent -1, and leaves the
        /// access keys untouched.
        /// </summary>
        public Result InitView(string owner, string evtName){
            return InitView(false, owner, evtName, -1, "");
        }

        /// <summary>
        /// Same as the two-argument overload, but the given title is used for the popup.
        /// </summary>
        public Result InitView(string owner, string evtName, string sPopupTitle){
            return InitView(true, owner, evtName, -1, sPopupTitle);
        }

        /// <summary>
        /// When an exception is thrown, the error box is shown and the method returns whatever
        /// result last held, which is Success if OpenModalWindow itself threw.
        /// </summary>
        public Result InitView(bool bUseTitle, string owner, string evtName, int selectedIdent, string sPopupTitle){
            Result result = Result.Success;

            try{
                if(bUseTitle){
                    result = OpenModalWindow(PageUrl, 600, 286, sPopupTitle);
                }else{
                    result = OpenModalWindow(PageUrl, 600, 286, "Formula Popup");
                }
                // InitialLoad reads these keys when the popup page loads, and RefreshGrid and the
                // calculation methods reuse them on later postbacks.
                SaveStateValue("owner", owner);
                SaveStateValue("event", evtName);
                SaveStateValue("selIdent", selectedIdent);
            }catch(Exception ex){
                OpenErrorBox(ex);
            }
            return result;
        }       
        
        /// <summary>
        /// The access IDs are saved before the five-argument overload runs, and that overload never
        /// writes them, so these values are the ones InitialLoad reads. The budget numbers popup
        /// calls this overload with 0, 0 and 0.
        /// </summary>
        public Result InitView(string owner, string evtName, string sPopupTitle, int nAddAccess, int nUpdAccess, int nDelAccess)
        {
            Result result = Result.Success;

            SaveStateValue("AddAccess", nAddAccess);
            SaveStateValue("UpdAccess", nUpdAccess);
            SaveStateValue("DelAccess", nDelAccess);

            result = InitView(true, owner, evtName, -1, sPopupTitle);

            return result;
        }

        /// <summary>
        /// Combines the title choice of the five-argument overload with the access IDs, saving all
        /// six keys inside the same try block after the window is opened.
        /// </summary>
        public Result InitView(bool bUseTitle, string owner, string evtName, int selectedIdent, string sPopupTitle, int nAddAccess, int nUpdAccess, int nDelAccess)
        {
            Result result = Result.Success;

            try{
                if(bUseTitle){
                    result = OpenModalWindow(PageUrl, 600, 286, sPopupTitle);
                }else{
                    result = OpenModalWindow(PageUrl, 600, 286, "Formula Popup");
                }
                SaveStateValue("owner", owner);
                SaveStateValue("event", evtName);
                SaveStateValue("selIdent", selectedIdent);
                SaveStateValue("AddAccess", nAddAccess);
                SaveStateValue("UpdAccess", nUpdAccess);
                SaveStateValue("DelAccess", nDelAccess);
            }
            catch(Exception ex)
            {
                OpenErrorBox(ex);
            }
            return result;
        }

        /// <summary>
        /// If the event fails to load, the grid gets no data and no access IDs, and that failure is
        /// returned.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            string owner = (string)GetStateValue("owner");
            string evtName = (string)GetStateValue("event");
            int selectedIdent = (int)GetStateValue("selIdent");
            // Access IDs that no InitView overload saved are 0.
            int nAddAccess = Converter.CastToInt(GetStateValue("AddAccess"));
            int nUpdAccess = Converter.CastToInt(GetStateValue("UpdAccess"));
            int nDelAccess = Converter.CastToInt(GetStateValue("DelAccess"));
            
            JournalSetupBudgetNumbersGrid pg = (Page as JournalSetupBudgetNumbersGrid);
            DataTable table = new DataTable();

            // Columns added by name only are string columns, so a HandlerKey of 42 is stored as
            // "42". Readers parse it back, with int.Parse in OnDeleteCalculation and
            // double.TryParse in the budget numbers popup.
            table.Columns.Add("dispName");
            table.Columns.Add("intName");

            //load the event
            IWelririxEvent evHost = (IWelririxEvent)ServerApplication.NewComponent("Welririx.Core.WelririxEvent", null, CurrentUser);
            // The owner moniker is split into a family name and a component name, and together
            // with the event name these identify which event's handlers are listed.
            evHost.ProductFamilyName = Moniker.GetFamilyName(owner);
            evHost.BusinessObjectName = Moniker.GetCompName(owner);
            evHost.Name = evtName;

            result = evHost.Load();

            if (result.IsSuccess) 
            {
                // The associated handlers are loaded explicitly before they are enumerated.
                evHost.AssociatedEvents.Load();
                IEventHandlerCollection collection = evHost.AssociatedEvents;

                foreach (IEventHandler item in collection) 
                {
                    DataRow newRow = table.NewRow();

                    newRow["intName"] = item.HandlerKey;
                    newRow["dispName"] = item.HandlerDisplayName;

                    table.Rows.Add(newRow);
                }

                pg.SelectionGrid.AddData(table);
                // Using intName as the key column makes the grid's SelectedKey and DeletedKeys
                // carry handler keys rather than display names.
                pg.SelectionGrid.KeyColumn = "intName";

                // Without saved access IDs these are all 0, as noted above.
                pg.SelectionGrid.AddAccessID = nAddAccess;
                pg.SelectionGrid.EditAccessID = nUpdAccess;
                pg.SelectionGrid.DeleteAccessID = nDelAccess;
            }
            return result;
        }
        /// <summary>
        /// Opens the code event applet on an existing handler method named by methodName. When that
        /// applet closes, RefreshGrid rebuilds the list.
        /// </summary>
        public Result EditCalculation(string methodName)
        {
            Result result = Result.Success;
            string owner = (string)GetStateValue("owner");
            string evtName = (string)GetStateValue("event");

            GridState state = (GridState)GetControlValue("CalcGrid");

            result = CallChildApplet("Welririx.EventMaintenance.CodeEventApplet", new EventDelegate(RefreshGrid), owner, evtName, "component", "", methodName);

            return result;
        }

        /// <summary>
        /// Same hand-off as EditCalculation but without a method name. It is used to code a new
        /// handler, and RefreshGrid again reloads the grid afterwards.
        /// </summary>
        public Result CodeNewCalculation()
        {
	        Result result = Result.Success;
	        string owner = (string)GetStateValue("owner");
	        string evtName = (string)GetStateValue("event");

	        result = CallChildApplet("Welririx.EventMaintenance.CodeEventApplet", new EventDelegate(RefreshGrid), owner, evtName, "component");

	        return result;
        }

        /// <summary>
        /// The posted CalcGrid state becomes the argument of the opener's callback; in the budget
        /// numbers popup that is OnFormulaPopupClosed, which reads SelectedKey and the first
        /// selected row.
        /// </summary>
        public Result OnNavSelect()
        {
            GridState state = (GridState)GetControlValue("CalcGrid");
			return CloseModalView(state);
        }

        public Result OnDeleteCalculation()
        {
            string owner = (string)GetStateValue("owner");
            string evtName = (string)GetStateValue("event");
            GridState state = (GridState)GetControlValue("CalcGrid");
            // Only the first deleted key is acted on, and it is parsed from the text form the
            // string column stored.
            int key = int.Parse(state.DeletedKeys[0].ToString());

            //delete the selected calculation
            IEventHandler eh = (IEventHandler)ServerApplication.NewComponent("Welririx.Core.EventHandler", null, CurrentUser);
            eh.HandlerKey = key;
            Result result = eh.Load();

            // The handler is deleted only after it loads by key; a load failure is returned as is.
            if (result.IsSuccess) 
            {
                // Delete runs inside its own transaction. A failed result rolls back. An exception
                // inside the try also rolls back and is returned as the failure.
                result += eh.BeginTransaction();
                try 
                {
                    result += eh.Delete();

                    if (result.IsSuccess) 
                    {
                        eh.CommitTransaction();
                    }
                    else 
                    {
                        eh.RollBackTransaction();
                    }
                }
                catch (Exception ex)
                {
                    eh.RollBackTransaction(); 
                    result = new Result(1, ResultSeverity.Error, ex);
                }
            }

			return result;
        }

        /// <summary>
        /// Callback for the code event applet. It rebuilds the same handler table as InitialLoad,
        /// but writes it into the posted grid state instead of the page control.
        /// </summary>
        public Result RefreshGrid(params object[] parms)
        {
            Result result = Result.Success;

            string owner = (string)GetStateValue("owner");
            string evtName = (string)GetStateValue("event");
            int selectedIdent = (int)GetStateValue("selIdent");

            GridState state = (GridState)GetControlValue("CalcGrid");

            DataTable table = new DataTable();
            table.Columns.Add("dispName");
            table.Columns.Add("intName");

            //load the event
            IWelririxEvent evHost = (IWelririxEvent)ServerApplication.NewComponent("Welririx.Core.WelririxEvent", null, CurrentUser);
            evHost.ProductFamilyName = Moniker.GetFamilyName(owner);
            evHost.BusinessObjectName = Moniker.GetCompName(owner);
            evHost.Name = evtName;

            result = evHost.Load();

            if (result.IsSuccess) 
            {
                evHost.AssociatedEvents.Load();
                IEventHandlerCollection collection = evHost.AssociatedEvents;

                foreach (IEventHandler item in collection) 
                {
                    DataRow newRow = table.NewRow();

                    newRow["intName"] = item.HandlerKey;
                    newRow["dispName"] = item.HandlerDisplayName;

                    table.Rows.Add(newRow);
                }
            }
            // Runs even when the event fails to load, so the grid then receives an empty table
            // while the failure is returned.
            state.AddData(table, false);

            return result;
        }
        #endregion
    }
}
