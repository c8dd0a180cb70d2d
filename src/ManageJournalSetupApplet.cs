/*
 * Builds a tree of five fixed asset valuation transaction groups, each with child transaction
 * types, and shows or edits the budget numbers for the group and type the user picks. The
 * constructor fills m_TransactionGroupObj once, InitialLoad adds the group nodes under "Root", and
 * OnExpandNode adds a group's type nodes when that group is expanded. Every tree handler reads the
 * action node id and passes it to ParseTreeNode, which sets the selected group and type that later
 * steps read. Selecting a type node, or closing the Modify popup, loads budget numbers through the
 * business object that SetDefaultValues stores in CompList under m_Component, then swaps in the
 * budget numbers view. SetDefaultValues must therefore have run before these handlers, or their
 * CompList lookup fails with NOJournalSetup.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.AssetManagement.AssetValuation
{
    public class ManageJournalSetupApplet : Welririx.UI.Web.VisualApplet
    {
    
        #region Result Codes
        /// <summary>
        /// Error codes attached to the Results this applet builds; OnExpandNode and
        /// InitializeTransactionGroupsAndTypes pass literal numeric codes instead of these.
        /// </summary>
        public struct ResultCodesApplet 
        {
            public const long NOJournalSetup        = 0;
            public const long FAILOperation         = 1;
            public const long NOJournalSetupCollection = 2;
            public const long INVALIDOperation      = 3;
            public const long NORefresh             = 4;
        }
        #endregion

        #region Constants
        /// <summary>
        /// Id of the tree control: each handler reads its TreeSelectionState from it, and each
        /// CmdAddTreeNode targets it.
        /// </summary>
        private const String m_TreeId = "trTransGroupsTree";
        /// <summary>
        /// Key under which SetDefaultValues stores the business object in CompList;
        /// ShowModifyWindow, OnModifyPageClose and ShowTranTypeDetail fetch it back by this key.
        /// </summary>
        private const String m_Component = "AssetValuationJournalSetup";
        private const String m_ComponentMoniker = "Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetup";
        private const String m_ComponentCollection = "AssetValuationJournalSetupCollection";
        private const String m_ComponentCollectionMoniker = "Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetupCollection";
        /// <summary>
        /// Child applet that ShowModifyWindow opens; it hands back the group and type to
        /// OnModifyPageClose.
        /// </summary>
        private const String m_BudgetNumberPopupMoniker = "Welririx.AssetManagement.AssetValuation.JournalSetupTransBgtNumbersPopupApplet";
        
        /// <summary>
        /// Capacity passed for groups; InitializeTransactionGroupsAndTypes adds exactly this many
        /// groups.
        /// </summary>
        private const Int32 m_TRANSACTION_GROUPS_COUNT  = 5;
        /// <summary>
        /// Group names double as tree node ids and labels, so a type node id is the group name plus
        /// "-" plus the type name, e.g. "Depreciation-Straight Line".
        /// </summary>
        private const String m_NEWASSETS     = "New Asset Valuations";
        private const String m_DEPRECIATIONS = "Depreciation"; 
        private const String m_REVALUATIONS  = "Revaluations"; 
        private const String m_DISPOSALS     = "Disposals";    
        private const String m_CAPITALADDS   = "Capital Additions";   
        
        /// <summary>
        /// The type capacity passed to JournalSetupTransactionGroup. Groups hold between one and
        /// five types each, and a type name such as Accumulated Depreciation can repeat across
        /// groups.
        /// </summary>
        private const Int32 m_TRANSACTION_TYPES_COUNT   = 10;
        private const String m_INITCOST = "Initial Cost";
        private const String m_INITCOSTCHG = "Change to Initial Cost";    
        private const String m_SL       = "Straight Line"; 
        private const String m_SLR      = "Straight Line Recalculated";
        private const String m_RB       = "Reducing Balance"; 
        private const String m_RBR      = "Reducing Balance Recalculated"; 
        private const String m_NONE     = "None"; 
        private const String m_NET      = "Net"; 
        private const String m_GROSS    = "Gross"; 
        private const String m_PROFIT   = "Profit";
        private const String m_LOSS     = "Loss";
        private const String m_ASSETCOST    = "Asset Cost";
        private const String m_ACCDEPRE     = "Accumulated Depreciation"; 
        private const String m_DISPVAL      = "Disposal Value";    
        private const String m_GROSS_REVAL_ACCDEPRE = "Reval(Gross) Accum Deprec";
        private const String m_CAPITALADDS_TRANTYPE = "Capital Additions";       
        #endregion

        #region Data Members

        /// <summary>
        /// Holds the group and type table and the group and type chosen by the latest ParseTreeNode
        /// call, which every handler reads right after parsing.
        /// </summary>
        JournalSetupTransactionGroup m_TransactionGroupObj;
        #endregion

        #region Properties

        /// <summary>
        /// Path of the page that InitView loads, built under the base PagePath.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return base.PagePath + "/JournalSetup/ManageJournalSetup.aspx";
            }
        }
        #endregion

        public ManageJournalSetupApplet() : base()
		{
            // The table is built in the constructor, before any handler runs, because each handler
            // parses node ids against the registered groups and types.
            m_TransactionGroupObj = new JournalSetupTransactionGroup(m_TRANSACTION_GROUPS_COUNT, m_TRANSACTION_TYPES_COUNT);
            InitializeTransactionGroupsAndTypes();
		}

		#region Event Handler

        /// <summary>
        /// Called when a tree node is selected; a missing or blank action node id returns Success
        /// and leaves the detail view as it was.
        /// </summary>
        public Result OnSelectNode()
        {
            Result result = Result.Success;

            TreeSelectionState state = base.GetControlValue(m_TreeId) as TreeSelectionState;
            if(state != null)
            {
                String Node = String.Empty;            
                
                // Trimming means an id made only of spaces counts as empty and is ignored.
                Node = state.ActionNodeId.ToString().Trim();
            
                if(!Node.Equals(String.Empty)) 
                {
                    // Results are combined with +, so a parse failure makes IsSuccess false and
                    // skips the view change below.
                    result = result + m_TransactionGroupObj.ParseTreeNode(Node);
                    if(result.IsSuccess)
                    {
                        // An empty selected type leads to the blank detail control instead of the
                        // budget numbers view.
                        if(!m_TransactionGroupObj.SelectedTransactionType.Equals(String.Empty))
                        {
                            result = result + ShowTranTypeDetail(m_TransactionGroupObj.SelectedTransactionGroup, m_TransactionGroupObj.SelectedTransactionType);
                        }
                        else
                        {
                            result = result + base.SwapView("uccDetailInfo", base.PagePath + "/JournalSetup/JournalSetupBlank.ascx");
                        }
                    }
                }
            }
        
            return result; 
        }

		#endregion

        #region Methods

        /// <summary>
        /// Creates the journal setup business object for the current user and registers it in
        /// CompList, only when the base defaults succeeded; later lookups by m_Component depend on
        /// this.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            if(result.IsSuccess)
            {
                IAssetValuationJournalSetup obj =  base.NewComponent(m_ComponentMoniker, base.CurrentUser) 
                                            as IAssetValuationJournalSetup;
                base.CompList.Add(obj, m_Component);
            }
            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }

        /// <summary>
        /// Points the applet at PageUrl; the Result of SetViewPage is returned unchanged.
        /// </summary>
        public override Result InitView() 
        {
            Result result = base.SetViewPage(PageUrl);
            return result;
        }

        /// <summary>
        /// Sets the tab title and then adds the group nodes; the group nodes are added only if both
        /// the base load and the title step succeeded.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = base.InitialLoad();
            result = result + SetViewTabTitle("Journal Setup");
            if(result.IsSuccess)
            {
                result = result + LoadTransactionGroupNodes();
            }
            else
            {
                // A failed base load or title step is reported with NORefresh and no tree nodes
                // are added.
                result = result + new Result(this, ResultCodesApplet.NORefresh, ResultSeverity.Error, 
                                                    "Unable to generate Transaction Groups for a Journal Setup.");
            }

            return result;
        }

        /// <summary>
        /// Runs from the "Modify" context menu on a type node and opens the budget numbers popup
        /// for the parsed group and type. A missing selection or blank node id gives FAILOperation,
        /// a missing business object gives NOJournalSetup, and a parse failure gives FAILOperation.
        /// </summary>
        public Result ShowModifyWindow()
        {
            Result result = Result.Success;

            TreeSelectionState state = base.GetControlValue(m_TreeId) as TreeSelectionState;
            if(state != null)  
            {
                String Node = String.Empty;            
                
                Node = state.ActionNodeId.ToString().Trim();
            
                if(!Node.Equals(String.Empty))
                {
                    IAssetValuationJournalSetup obj = base.CompList.GetByID(m_Component) as IAssetValuationJournalSetup;
                    if(obj != null)
                    {
                        result = result + m_TransactionGroupObj.ParseTreeNode(Node);
                        if(result.IsSuccess)
                        {
                            // The array order matters: OnModifyPageClose reads index 0 as the
                            // group and index 1 as the type.
                            result = result + base.CallChildApplet(m_BudgetNumberPopupMoniker, 
                                                                    new EventDelegate(OnModifyPageClose), new Object[] {
                                                                                m_TransactionGroupObj.SelectedTransactionGroup, 
                                                                                m_TransactionGroupObj.SelectedTransactionType});
                        }
                        else
                        {
                            result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                    "Transaction Group is required for a valid Journal Setup.");
                        }
                    }
                    else
                    {
                        result = result + new Result(this, ResultCodesApplet.NOJournalSetup, ResultSeverity.Error, 
                                                    "Unable to load Journal Setup business object.");
                    }
                }
                else
                {
                    result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                    "Transaction Type is required for a valid Journal Setup.");
                }
            }
            else
            {
                result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                    "Transaction Type is required for a valid Journal Setup.");
            }

            return result;
        }

        /// <summary>
        /// Callback for the popup. With no arguments it returns Success and changes nothing; any
        /// non-empty array is read at indexes 0 and 1, so callers must pass both group and type.
        /// </summary>
        public Result OnModifyPageClose(params Object[] p_tranGroupAndType)
        {
            Result result = Result.Success; 
            
            if(p_tranGroupAndType.Length > 0)
            {
                IAssetValuationJournalSetup obj = base.CompList.GetByID(m_Component) as IAssetValuationJournalSetup;
                if(obj != null)
                {
                    // Reloads the budget numbers for the returned group and type before showing
                    // them, so the view reflects what the popup saved through the business object.
                    result = result + obj.LoadBudgetNumbersByGroupAndType(p_tranGroupAndType[0].ToString(), p_tranGroupAndType[1].ToString());
                    if(result.IsSuccess)
                    {
                        result = result + base.SwapView("uccDetailInfo", base.PagePath + "/JournalSetup/JournalSetupTransTypeBdgtNumbers.ascx");
                        if(result.IsSuccess)
                        {
                            // Header text is both names in upper case, e.g. "DISPOSALS - DISPOSAL
                            // VALUE".
                            result = result + base.SetControlValueContaining("ebTranGroupType", 
                                    (p_tranGroupAndType[0].ToString().ToUpper() + " - " +  p_tranGroupAndType[1].ToString().ToUpper()));
                        }
                        else
                        {
                            result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Unable to Swap view.");
                        }
                    }
                    else
                    {
                        result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Unable to Load Budget Numbers By Group And Type.");
                    }
                }
                else
                {
                    result = result + new Result(this, ResultCodesApplet.NOJournalSetup, ResultSeverity.Error, 
                                                    "Unable to load Journal Setup business object.");
                }
            }

            return result;
        }

        /// <summary>
        /// Called when a group node is expanded; it parses the node to select the group and then
        /// adds that group's type nodes as children. Each failure path here uses the same literal
        /// error code.
        /// </summary>
        public Result OnExpandNode()
        {
            Result result = Result.Success;

            TreeSelectionState state = base.GetControlValue(m_TreeId) as TreeSelectionState;
            if(state != null)
            {
                String Node = String.Empty;
                
                Node = state.ActionNodeId.ToString().Trim();
                if(!Node.Equals(String.Empty))
                {
                    result = result + m_TransactionGroupObj.ParseTreeNode(Node);
                    if(result.IsSuccess)
                    {
                        result = result + LoadTransactionTypeNodes();
                    }
                    else
                    {
                        result = result + new Result(this, 6894002L, ResultSeverity.Error, 
                                                "Transaction Group ID is required for a valid Journal Setup.");
                    }
                }
                else
                {
                    result = result + new Result(this, 6894002L, ResultSeverity.Error, 
                                                "Transaction Group is required for a valid Journal Setup.");
                }

            }
            else
            {
                result = result + new Result(this, 6894002L, ResultSeverity.Error, 
                                                "Transaction Group is required for a valid Journal Setup.");
            }


            return result;
        }

        /// <summary>
        /// Adds one child node per type of the selected group, parented to the group node whose id
        /// is the group name. The loop stops at the first failure, so later types are not added.
        /// </summary>
        private Result LoadTransactionTypeNodes()
        {
            Result result = Result.Success;

            for(Int32 Ichild = 0; Ichild < m_TransactionGroupObj.TotalTransactionTypesInGroup; Ichild++)
            {
                // Prefixing the group keeps ids unique where a type name repeats, e.g.
                // "Revaluations-Asset Cost" and "Disposals-Asset Cost".
                String id = m_TransactionGroupObj.SelectedTransactionGroup + "-" + 
                            m_TransactionGroupObj.GetTransactionType     (Ichild);
                
                TreeNodeWeb tnode = new TreeNodeWeb(id, m_TransactionGroupObj.GetTransactionType(Ichild));      
                if(tnode != null)
                {
                    // Type nodes are leaves with no icon, so they never raise an expand event of
                    // their own.
                    tnode.IconUrl = "none";
                    tnode.MightHaveChildren = false;
                
                    // Assigned rather than added, so each pass keeps only its own Result; the
                    // check at the loop end then sees this node's outcome alone.
                    result = base.Page.AddCommand(new CmdAddTreeNode(m_TreeId, m_TransactionGroupObj.SelectedTransactionGroup, tnode));
                    if(result.IsSuccess)
                    {
                        // The menu's second argument names ShowModifyWindow, which handles the
                        // menu click on this node; the menu is attached only after the node
                        // command succeeded.
                        MenuCommand menuCommand = new MenuCommand("Modify", "ShowModifyWindow");
                        if(menuCommand != null)
                        {
                            tnode.ContextMenu.Add(menuCommand);
                        }
                    }
                    else
                    {
                        result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                        "Unable to add Transaction Type node.");
                    }
                }
                else
                {
                    result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                    "Unable to add Transaction Type node.");
                }

                if(!result.IsSuccess)
                {
                    break;
                }
            } 


            return result;
        }

        /// <summary>
        /// Adds one top level node per group under "Root", using the group name as both id and
        /// label, and stops at the first failure.
        /// </summary>
        private Result LoadTransactionGroupNodes()
        {
            Result result = Result.Success;

            for(Int32 IntGrp = 0; IntGrp < m_TransactionGroupObj.TotalTransactionGroups; IntGrp++)
            {
                // The indexer returns the group name at this position, and OnExpandNode and
                // OnSelectNode later parse that name back from the node id.
                TreeNodeWeb tnode = new TreeNodeWeb(m_TransactionGroupObj[IntGrp], m_TransactionGroupObj[IntGrp]);
                if(tnode != null)
                {
                    tnode.IconUrl = "none";
                    result = result + base.Page.AddCommand(new CmdAddTreeNode(m_TreeId, "Root", tnode));
                }
                else
                {
                    result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                    "Unable to add Transaction Groups.");
                }
                if(!result.IsSuccess)
                {
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Loads the budget numbers for one group and type into the business object and swaps in
        /// the budget numbers view with a header naming both. A missing business object yields
        /// NOJournalSetup; a failed load yields FAILOperation and no view change.
        /// </summary>
        private Result ShowTranTypeDetail(String p_TranGroup, String p_TranType)
        {
            Result result = Result.Success;

            IAssetValuationJournalSetup obj = base.CompList.GetByID(m_Component) as IAssetValuationJournalSetup;
            if(obj != null)
            {
                result = result + obj.LoadBudgetNumbersByGroupAndType(p_TranGroup, p_TranType);
                if(result.IsSuccess)
                {
                    // A load can succeed yet find no rows; the object is then cleared before the
                    // view is shown.
                    if(result.IsNoDataFound)
                    {
                        result = result + obj.Clear();
                    }
                    result = result + base.SwapView("uccDetailInfo", base.PagePath + "/JournalSetup/JournalSetupTransTypeBdgtNumbers.ascx");
                    if(result.IsSuccess)
                    {
                        result = result + base.SetControlValueContaining("ebTranGroupType", 
                                                                    (p_TranGroup.ToUpper() + " - " +  p_TranType.ToUpper()));
                    }
                }
                else
                {
                    result = result + new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, 
                                                "Unable to execute LoadBudgetNumbersByGroupAndType business object method.");
                }
            }
            else
            {
                result = result + new Result(this, ResultCodesApplet.NOJournalSetup, ResultSeverity.Error, 
                                                "Unable to load business object Journal Setup.");
            }

            return result;
        }

        /// <summary>
        /// Registers the five groups, then their types, and adds types only if every group was
        /// added. Each group gets 2, 5, 3, 3 and 1 types in order, so no group goes past the type
        /// capacity of 10.
        /// </summary>
        private Result InitializeTransactionGroupsAndTypes()
        {
            Result result = Result.Success;

            // The first call is assigned rather than added; the later calls accumulate with +, so
            // any failed group add makes IsSuccess false.
            result = m_TransactionGroupObj.AddTransactionGroup(m_NEWASSETS);
            result = result + m_TransactionGroupObj.AddTransactionGroup(m_DEPRECIATIONS);
            result = result + m_TransactionGroupObj.AddTransactionGroup(m_REVALUATIONS);
            result = result + m_TransactionGroupObj.AddTransactionGroup (m_DISPOSALS);
            result = result + m_TransactionGroupObj.AddTransactionGroup (m_CAPITALADDS);

            if(result.IsSuccess)
            {
                result = result + m_TransactionGroupObj.AddTransactionType (m_NEWASSETS, 
                                new String[] {m_INITCOST, m_INITCOSTCHG});
                result = result + m_TransactionGroupObj.AddTransactionType (m_DEPRECIATIONS, 
                            new String[] {m_SL, m_SLR, m_RB, m_RBR, m_NONE});
                // Revaluations and Disposals both list Accumulated Depreciation and Asset Cost;
                // the group prefix in node ids keeps their tree nodes apart.
                result = result + m_TransactionGroupObj.AddTransactionType(m_REVALUATIONS, 
                                new String[] { m_ACCDEPRE, m_ASSETCOST, m_GROSS_REVAL_ACCDEPRE});
                result = result + m_TransactionGroupObj.AddTransactionType (m_DISPOSALS, 
                                new String[] { m_ACCDEPRE, m_ASSETCOST, m_DISPVAL});
                result = result + m_TransactionGroupObj.AddTransactionType(m_CAPITALADDS, 
                                new String[] {m_CAPITALADDS_TRANTYPE});
                if(!result.IsSuccess)
                {
                    // Type failures carry a different literal code from the group failure below,
                    // so the two cases can be told apart.
                    result = result + new Result(this, 6894003L, ResultSeverity.Error, 
                                                    "Unable to generate Transaction Types for a Journal Setup.");
                }
            }
            else
            {
                result = result + new Result(this, 6894002L, ResultSeverity.Error, 
                                                    "Unable to generate Transaction Groups for a Journal Setup.");
            }

            return result;
        }
        #endregion
    }
}
