/*
 * Builds a new asset valuation group in a single component held in the applet's component list
 * under one fixed ID. Valuations are added through a lookup child applet whose callback appends
 * items and refreshes the grid, and deleting rows in the grid renumbers the item order. Save
 * inserts the group and its items in one transaction, but only when an inquiry finds no existing
 * group, and then switches to the group menu page. The menu methods pass the group's key and ID to
 * viewer, depreciation and revaluation child applets. The struct at the end supplies the page
 * paths and the bind and action names.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Web.UI.WebControls;

namespace Welririx.AssetManagement.AssetValuation
{
	public class AssetValuationGroupApplet : VisualApplet
	{
		#region constants

		/// <summary>
		/// ID under which the group component is stored in CompList; SetDefaultValues, Save, the
		/// menu methods and the grid handlers all fetch the group by this ID.
		/// </summary>
		private const string m_AssetValuationGroup = "AssetValuationGroup";
		private const string m_AssetValuationGroupCollection = "AssetValuationGroupCollection";
		private const string m_AssetValuationGroupKey = "AssetValuationGroupKey";
		#endregion

		#region overrides

		protected override string PageUrl { get { return PagePath + Info.Page_CreateAssetValuationGroup; } }

		#endregion overrides

		#region info & init

		/// <summary>
		/// Holds only getter-only constant strings and no state, so a default instance is enough.
		/// </summary>
		private AssetValuationGroupAppletInfo Info = new AssetValuationGroupAppletInfo();

		#endregion info & init

		public AssetValuationGroupApplet() { }

		public override Result InitView()
		{
			return SetViewPage(PagePath + Info.Page_CreateAssetValuationGroup);
		}

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result = base.SetDefaultValues();
            // A new group is created only when the base defaults succeeded and no group is stored
            // yet, so repeated calls keep the group being edited; if NewComponent returns null,
            // nothing is stored and the base result is returned.
            if (result.IsSuccess && CompList.GetByID(m_AssetValuationGroup) == null)
            {
                IAssetValuationGroup assetValuationGroup = (IAssetValuationGroup)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", CurrentUser);
                if (assetValuationGroup != null)
                    CompList.Add(assetValuationGroup, m_AssetValuationGroup);
            }
            return result;
        }

		/// <summary>
		/// Scans the row's cells in order and returns the value of the first cell whose column has
		/// an ID and whose Bind equals sBind (case-sensitive, culture-aware compare); returns null
		/// when no cell matches, e.g. sBind "Asset" with no such column.
		/// </summary>
		public object GetGridCell(Welririx.UI.Web.Controls.GridState.GridRow gridrow, string sBind)
		{
			object result = null;


			foreach (Welririx.UI.Web.Controls.GridState.GridCell gridCell in gridrow.Cells)
			{
				if (gridCell.Column.ID != null && string.Compare(gridCell.Column.Bind, sBind) == 0)
				{
					result = gridCell.Value;
					break;
				}
			}

			return result;
		}


		#region Menu
		public Result OpenInfoviewer()
		{
			Result result = Result.Success;

			IAssetValuationGroup assetValuationGroup = (IAssetValuationGroup)CompList.GetByID(m_AssetValuationGroup);

			// The viewer receives the group key as its only argument and gets no callback.
			result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationGroupViewerApplet", null, new object[] { assetValuationGroup.AssetValuationGroupKey});
			return result;
		}

		public Result EnterRecalculationDetails()
		{
			Result result = Result.Success;


			IAssetValuationGroup assetValuationGroup = (IAssetValuationGroup)CompList.GetByID(m_AssetValuationGroup);
            IAssetValuation assetValuation = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
			string addMessage ="";
			// A fresh valuation component is created only as the source for the localized add
			// message.
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref addMessage, assetValuation, "AssetValuationGroupMenuApplet_AddMessage");
			// The argument array is positional: two false flags, the group key, the message, the
			// group ID, an applet name and the group key again.
			result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetDepreciationApplet", null, new object[] { false, false, assetValuationGroup.AssetValuationGroupKey, addMessage, assetValuationGroup.AssetValuationGroupID, "Welririx.AssetManagement.AssetDepreciationApplet", assetValuationGroup.AssetValuationGroupKey });
			return result;
		}

		public Result EnterRevaluationDetails()
		{
			Result result = Result.Success;


			IAssetValuationGroup assetValuationGroup = (IAssetValuationGroup)CompList.GetByID(m_AssetValuationGroup);


			// next applet need more details for Add message, since 'parentId' will be passed to child object message.
			string addMessage = "This is a message";


			// Same argument layout as EnterRecalculationDetails, but with a fixed message text and
			// the revaluation applet names.
			result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetRevaluationApplet", null, new object[] { false, false, assetValuationGroup.AssetValuationGroupKey, addMessage, assetValuationGroup.AssetValuationGroupID, "Welririx.AssetManagement.AssetRevaluationApplet", assetValuationGroup.AssetValuationGroupKey }); 

			return result;
		}
        #endregion
			
		/// <summary>
		/// Clears every stored component, stores a fresh group and returns to the create page;
		/// results are accumulated with +=, and the view is left unchanged if no group could be
		/// created.
		/// </summary>
		public Result SetToCreateGroupApplet() 
		{

			Result result = Result.Success;

			if (CompList != null)
			{
				result += CompList.Clear();
			}

			IAssetValuationGroup assetValuationGroup = (IAssetValuationGroup)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup");
			if (assetValuationGroup != null)
			{
				CompList.Add(assetValuationGroup, m_AssetValuationGroup);
				result += SetViewPage(PagePath + Info.Page_CreateAssetValuationGroup);
			}


			return result;
		}

		public Result Save()
		{

			Result result = Result.Success;

			IAssetValuationGroup assetValuationGroup = (IAssetValuationGroup)CompList.GetByID(m_AssetValuationGroup);
			if (assetValuationGroup != null) 
			{
				// The inquiry decides between insert and error: success with no data found means
				// no group matches, and only then is an insert attempted.
				result =  assetValuationGroup.Inquire();
				if (result.IsSuccess)
				{
					if (result.IsNoDataFound)
					{
						// A group with no items is not saved; it gets a critical
						// ErrorAddingToDatabase result with a localized message.
						if (assetValuationGroup.AssetValuationGroupAssetValuations.Count > 0)
						{
                            foreach (IAssetValuationGroupItem assetValuationGroupItem in assetValuationGroup.AssetValuationGroupAssetValuations)
							{
								// The positional keys set in AddAssetValuationGroupItems are
								// zeroed, and each item is flagged for adding without validation,
								// so that the recursive Add inserts the whole collection together
								// with the group.
								assetValuationGroupItem.AssetValuationGroupItemKey = 0;
								assetValuationGroupItem.BatchFlags = ComponentBatchFlags.Add | ComponentBatchFlags.IgnoreAllValidation;
							}

							assetValuationGroup.ProcessCollectionsRecursively = true;
							result = assetValuationGroup.BeginTransaction();
							if (result.IsSuccess) 
							{
								result += assetValuationGroup.Add();
								if(result.IsSuccess) 
								{
									result += assetValuationGroup.CommitTransaction();
									if (result.IsSuccess) 
									{
										result += SetViewPage(PagePath + Info.Page_AssetValuationGroupMenu);
									}
								}
								// The accumulated result covers Add, Commit and the page switch,
								// so a failure in any of them triggers the rollback, whose result
								// is appended.
								if (result.HasFailed) 
								{
									result += assetValuationGroup.RollBackTransaction();
								}
							}
						}
						else
						{
                            IAssetValuation obj = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
							string message = "";
							ServerApplication.Strings.LoadLocalString(ref message, obj, "AssetValuationGroupApplet_AssetValuationGroup");
							result += new Result(SystemError.ErrorAddingToDatabase, ResultSeverity.Critical, message);
						}
					}
					else // a group with this ID already exists
					{
                        IAssetValuation obj = (IAssetValuation)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
						string[] paramList = new string[] {assetValuationGroup.AssetValuationGroupID};
						// The group ID is passed as the message parameter, so the error names the
						// duplicate ID.
						result += new Result(SystemError.ErrorAddingToDatabase, ResultSeverity.Critical, ServerApplication.Strings.LoadLocalString("AssetValuationGroupApplet_AssetValuationGroupIDAlreadyExists", obj, paramList));
					}
				}
			}

			return result;
		}

		// Allow use to modify selection in asset lookup.
		protected string SessionPopupSource
		{
			get { return (this.VContext.InstanceId + "_SOURCE"); }
		}

		public Result AssetLookupPopup()
		{
			DataTable validAssetsDataTable = new DataTable("ASSETVALUATION");

			// The lookup's selection comes back through AddAssetValuationGroupItems, passed as the
			// event callback.
			Result result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationLookupApplet",
									 new EventDelegate(AddAssetValuationGroupItems),
									 new object[] { 1000, true, false, validAssetsDataTable });

			return result;
		
		}

		public Result AddAssetValuationGroupItems(params object[] items)
		{
			Result result = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)CompList.GetByID(m_AssetValuationGroup);
			int newOrder = oAVG.AssetValuationGroupAssetValuations.Count;
			bool blnGroupWasEmpty = (newOrder == 0);

            IAssetValuationGroupItem oItem;
			foreach (object key in items)
			{
				int AssetValuationKey = Converter.CastToInt(key);
				// Each incoming item is taken as a valuation key. When the group started empty the
				// presence check is skipped, so a key repeated within one call is added once per
				// occurrence.
				if ( blnGroupWasEmpty || !isPresentInGrid(oAVG, AssetValuationKey))
				{
                    oItem = (IAssetValuationGroupItem)oAVG.AssetValuationGroupAssetValuations.NewChild();
                    // Example: a group holding 2 items gives newOrder 2, so the first new item
                    // gets key 2 and order 3, and the next gets key 3 and order 4.
                    oItem.AssetValuationGroupItemKey = newOrder;
                    oItem.ComponentOrder = ++newOrder;
                    oItem.AssetValuation.ValuationKey = Converter.CastToInt(key);

				}
			}

			// Looked up by the undecorated control name, and refreshed only if the grid state is
			// found.
			Welririx.UI.Web.Controls.GridState grid = (Welririx.UI.Web.Controls.GridState)GetControlValue("gridAssets");
			if (grid != null)
			{
				grid.Refresh(true);
			}
            return result;
            

		}
		private bool isPresentInGrid(IAssetValuationGroup oAVG, int valuationKey)
		{
			bool bIsPresentInGrid= false;
            // Linear scan over the group's items, comparing valuation keys.
            foreach (IAssetValuationGroupItem oAVGI in oAVG.AssetValuationGroupAssetValuations)
			{
				if (oAVGI.AssetValuation.ValuationKey == valuationKey)
				{
					bIsPresentInGrid = true;
					break;
				}
			}

			return bIsPresentInGrid;
		}

		public Result AfterDeleteInGrid()
		{
			Result result = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)CompList.GetByID(m_AssetValuationGroup);
			result += RecalculateComponentOrder(oAVG);
			return result;
		}
		private Result RecalculateComponentOrder(IAssetValuationGroup oAVG)
		{
			IAssetValuationGroupItemCollection oCollGen = oAVG.AssetValuationGroupAssetValuations;
			// Unlike AddAssetValuationGroupItems, this looks up the grid under its decorated name.
			Welririx.UI.Web.Controls.GridState grid = base.GetControlValue(base.GetDecoratedName("gridAssets")) as Welririx.UI.Web.Controls.GridState;
            int newOrder = 1;
            // Orders are reset to 1..n in collection order, e.g. deleting the middle of orders 1,
            // 2, 3 leaves 1, 2; item keys are not renumbered.
            foreach(IAssetValuationGroupItem oItem in oCollGen)
			{
                oItem.ComponentOrder = newOrder;
				newOrder++;
	
			}

			grid.Refresh(true);
			
			return Result.Success;
		}

		public Result OpenAssetInfoviewer(string assetViewerParams)
		{
			Result result = Result.Success;
			// Opened with OpenApplet rather than CallChildApplet, passing the viewer parameters
			// and true, with no callback.
			result+= base.OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", new object[] { assetViewerParams, true });
			return result;
		}

		public void Close()
		{
			CloseView();
		}



	}

	public struct AssetValuationGroupAppletInfo
	{
		public string Bind_Asset { get { return "Asset"; } }
		public string Bind_AssetValuationGroup { get { return "AssetValuationGroup"; } }
		
		public string Action_DeleteAssetValuationGroups { get { return "DeleteAssetValuationGroups"; } }
		public string Action_CreateWorkOrders { get { return "CreateWorkOrdersFromSelectedAssetGroups"; } }
		
		public string Page_AssetValuationGroupPagePath { get { return "/Group/"; } }
		/// <summary>
		/// Page paths are built from the shared folder, e.g. "/Group/AddAssetValuationGroup.aspx",
		/// and the applet prefixes them with PagePath.
		/// </summary>
		public string Page_CreateAssetValuationGroup { get { return Page_AssetValuationGroupPagePath + "AddAssetValuationGroup.aspx"; } }
		public string Page_AssetValuationGroupMenu { get { return Page_AssetValuationGroupPagePath + "AssetValuationGroupMenuApplet.aspx"; } }
		public string Page_AssetValuationGroupViewer { get { return Page_AssetValuationGroupPagePath + "AssetValuationGroupViewer.aspx"; } }
		public string Page_AssetValuationGroupLookup{ get { return Page_AssetValuationGroupPagePath + "AssetValuationGroupLookup.ascx"; } }
		
		public string Page_DeleteConfirm { get { return "/DeleteConfirm.aspx"; } } 

	}
}
