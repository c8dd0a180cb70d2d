/*
 * Drives a search screen for asset valuation records on top of SearchApplet, loading the
 * AssetValuationLookup.ascx control. InitialLoad sets up the grid and navigation bar depending on
 * whether a parent delegate exists, puts a blank entry first in the depreciation method list, and
 * disables the location fields until an asset type is chosen. AddWhereCriteria adds status, asset
 * group, valuation group and service status filters as subqueries before the base class handles
 * the remaining controls. Grid actions read the selected valuation keys and either return them to
 * the parent, change valuation group membership, or pass them to a bulk dispose applet. Per-item
 * failures are gathered and shown in a results applet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Roadway;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement.AssetValuation;

namespace Welririx.AssetManagement.AssetValuation
{
	public class AssetValuationLookupApplet : SearchApplet
	{
		/// <summary>
		/// Grid control ID.
		/// </summary>
		private const string m_RESULT_GRID_ID = "GDAssetValuations";
		public AssetValuationLookupApplet()
		{
		}

		public override Result InitView()
		{
			return base.InitView(false, this.PagePath + "/AssetValuationLookup.ascx");
		}

		/// <summary>
		/// Passes the modal flag, the initial search flag and the data table to the base overload,
		/// with the same control path as the other overloads.
		/// </summary>
		public Result InitView(int nAssValKey, bool modal, bool initialSearch, DataTable dataTable)
		{
			return base.InitView(modal, initialSearch, this.PagePath + "/AssetValuationLookup.ascx", dataTable);
		}

		/// <summary>
		/// Same control path, but the initial search flag is always false here.
		/// </summary>
		public Result InitView(bool useModalWindow)
		{
			Result result = Result.Success;
			result += base.InitView(useModalWindow, false, this.PagePath + "/AssetValuationLookup.ascx");
			return result;
		}

		/// <summary>
		/// Both components are registered only when the base defaults succeed.
		/// AddAssetStatusSearchCriteria looks up "AssetValuation" by this ID, so the two IDs must
		/// stay in step.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				this.CompList.Add("Welririx.AssetManagement.AssetValuation.AssetValuation", "AssetValuation");
				this.CompList.Add("Welririx.AssetManagement.AssetValuation.ValuationDepreciation", "ValuationDepreciation");
			}
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			try
			{
				result = base.InitialLoad();
				if (result.IsSuccess)
				{
					// Without a parent delegate, OnSelect returns at once, so the Select button is
					// hidden. With a parent, the grid allows several rows so OnSelect can return
					// several keys.
					if (this.ParentDelegate == null)
					{
						NavigationBar navigationBar = this.FindControl("NavigationBar1") as NavigationBar;
						(navigationBar.FindControl("btnSelect") as Button).Visible = false;
					}
					else
					{
						Grid grid = base.FindControl(m_RESULT_GRID_ID) as Grid;
						grid.MultiSelect = true;
					}
					// The existing items are copied out, the list is cleared, a blank item with
					// value "0" is inserted, and the copies are re-added. As a result, index 0 is
					// the blank entry and the search starts with no depreciation method selected.
					DropDownBox searchControl = base.FindControl("SearchCombo_ddDepreciationMethod") as DropDownBox;
					if (searchControl != null)
					{
						// The copy is needed because Items.Clear empties the very collection being
						// read.
						DropDownItemCollection ddiCollection = new DropDownItemCollection();
						for (int i = 0; i < searchControl.Items.Count; i++)
						{
							DropDownItem ddi = searchControl.Items[i];
							ddiCollection.Add(ddi);
						}
						searchControl.Items.Clear();
						DropDownItem ddiNull = new DropDownItem(string.Empty, "0", null);
						searchControl.AddItem(ddiNull);
						for (int i = 0; i < ddiCollection.Count; i++)
						{
							searchControl.AddItem(ddiCollection[i]);
						}
						searchControl.SelectedIndex = 0;
					}
					// An empty moniker takes the branch of SetupLocationFields that disables and
					// clears all five location fields.
					result += this.SetupLocationFields("");
				}
			}
			catch (Exception e)
			{
				// An exception is shown in an error box and not rethrown. The method then returns
				// whatever result was last assigned.
				base.OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// The status comes from the ddbStatus control when its decorated name resolves. Otherwise
		/// it comes from the "AssetLookupPref" preference, or "Active" when that preference is
		/// absent. Only "Active" and "Expired" add a condition; any other status leaves the
		/// collection as it was.
		/// </summary>
		private Result AddAssetStatusSearchCriteria(ref DBOperativeCollection wheres)
		{
			Result result = Result.Success;
			string searchCtrlID = base.GetDecoratedName("ddbStatus");
			string strStatus = string.Empty;
			if (searchCtrlID == null)
			{
				if (base.Preferences["AssetLookupPref"] != null)
				{
					strStatus = base.Preferences["AssetLookupPref"].ToString();
				}
				else
				{
					strStatus = "Active";
				}
			}
			else
			{
				strStatus = (string)base.GetControlValue(searchCtrlID);
			}
			// The asset type of the valuation component registered in SetDefaultValues decides
			// which entity and expiry field the condition targets.
			IAssetValuation valTmp = (IAssetValuation)this.CompList.GetByID("AssetValuation");
			DateTime now = ServerApplication.GetDateToday();
			// Asset type 100 is filtered on IRoadwayAsset.ExpireDateTime, and every other type on
			// IAsset.ExpireDate. For "Active", a row matches when it has no expiry or expires
			// after today. For "Expired", it matches when it expired on or before today.
			if (valTmp.AssetType.AssetType == 100)
			{
				if (strStatus.CompareTo("Active") == 0)
				{
					wheres.Add<IRoadwayAsset>((IRoadwayAsset roadway) => roadway.ExpireDateTime == null || roadway.ExpireDateTime > now);
				}
				else if (strStatus.CompareTo("Expired") == 0)
				{
					wheres.Add<IRoadwayAsset>((IRoadwayAsset roadway) => roadway.ExpireDateTime <= now);
				}
			}
			else
			{
				if (strStatus.CompareTo("Active") == 0)
				{
					wheres.Add<IAsset>((IAsset asset) => asset.ExpireDate == null || asset.ExpireDate > now);
				}
				else if (strStatus.CompareTo("Expired") == 0)
				{
					wheres.Add<IAsset>((IAsset asset) => asset.ExpireDate <= now);
				}
			}
			return result;
		}

		/// <summary>
		/// This is handed to the base AddWhereCriteria as its control filter. It returns false for
		/// any ID containing uccBudgetNumber or ebServiceStatus and true for all others.
		/// ebServiceStatus also gets its own subquery in AddAssetServiceStatusSearchCriteria.
		/// </summary>
		public bool ExcludeControlFilter(string controlID)
		{
			if (controlID.Contains("uccBudgetNumber") || controlID.Contains("ebServiceStatus"))
				return false;
			return true;
		}
		/// <summary>
		/// The four custom conditions go into one collection, which is added to the builder before
		/// the base overload processes the other controls. Their results are summed, so a failure
		/// in any step shows in the returned result.
		/// </summary>
		protected override Result AddWhereCriteria(SqlBuilder builder, ref ArrayList componentCollection)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			Result result = this.AddAssetStatusSearchCriteria(ref wheres);
			result += this.AddAssetGroupSearchCriteria(ref wheres);
			result += this.AddValuationGroupSearchCriteria(ref wheres);
			result += this.AddAssetServiceStatusSearchCriteria(ref wheres);
			builder.AddWhere(wheres);
			return result + AddWhereCriteria(builder, ref componentCollection, this.ExcludeControlFilter);
		}

		/// <summary>
		/// An empty group ID adds nothing. Otherwise a subquery selects the asset keys of group
		/// items whose group ID matches. A "%" in the text switches to Like, so "RD%" matches every
		/// group ID that starts with RD. The valuation's asset key must then be in that subquery.
		/// </summary>
		private Result AddAssetGroupSearchCriteria(ref DBOperativeCollection wheres)
		{
			Result result = Result.Success;
			string assetGroupID = base.GetControlValueContaining("ebAssetGroup").ToString();
			if (assetGroupID.Length > 0)
			{
				DBSubQuery subQuery = new DBSubQuery();
				subQuery.AddSelect(new IDOperativeByCommonID("AssetManagement", "AssetGroupItem.Asset.AssetKey"));
				if (assetGroupID.Contains("%"))
				{
					subQuery.AddWhere(new IDOperativeByCommonID("AssetManagement", "AssetGroupItem.AssetGroup.AssetGroupID", ComparisonOperator.Like, assetGroupID));
				}
				else
				{
					subQuery.AddWhere(new IDOperativeByCommonID("AssetManagement", "AssetGroupItem.AssetGroup.AssetGroupID", ComparisonOperator.Equal, assetGroupID));
				}
				wheres.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuation.Asset.AssetKey", ComparisonOperator.In, subQuery));
			}
			return result;
		}

		/// <summary>
		/// This follows the same pattern as the asset group filter, but matches valuation group IDs
		/// and constrains the valuation key directly.
		/// </summary>
		private Result AddValuationGroupSearchCriteria(ref DBOperativeCollection wheres)
		{
			Result result = Result.Success;
			string groupID = base.GetControlValueContaining("ebAssetValGrp").ToString();
			if (groupID.Length > 0)
			{
				DBSubQuery subQuery = new DBSubQuery();
				subQuery.AddSelect(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuation.ValuationKey"));
				if (groupID.Contains("%"))
				{
					subQuery.AddWhere(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupID", ComparisonOperator.Like, groupID));
				}
				else
				{
					subQuery.AddWhere(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuationGroupItem.AssetValuationGroup.AssetValuationGroupID", ComparisonOperator.Equal, groupID));
				}
				wheres.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuation.ValuationKey", ComparisonOperator.In, subQuery));
			}
			return result;
		}

		/// <summary>
		/// The filter applies only when an asset type is chosen (neither empty nor the NULLApplet
		/// value) and a service status code is entered. The asset type is loaded from the dropdown
		/// value, and its component moniker gives the table to query.
		/// </summary>
		private Result AddAssetServiceStatusSearchCriteria(ref DBOperativeCollection wheres)
		{
			Result result = Result.Success;
			string assetTypeMoniker = (string)base.GetControlValueContaining("AssetControl1_ddl");
			string serviceStatusCode = base.GetControlValueContaining<string>("ebServiceStatus");
			if (assetTypeMoniker != "" && assetTypeMoniker != "Welririx.AssetManagement.AssetControl_NULLApplet" && serviceStatusCode.Length > 0)
			{
				IAssetType assetType = base.NewComponent<IAssetType>();
				assetType.AssetType = Converter.CastToInt(assetTypeMoniker);
				result += assetType.LoadByKey();
				// Drops the "Welririx." prefix (nine characters) of the trimmed component moniker. The
				// remainder is split at its last dot: for a remainder "A.B.Table", the table is "Table"
				// and the product family is "A.B".
				string assetProductFamily = assetType.ComponentMoniker.Trim().Substring(9);
				string assetTable = assetProductFamily.Substring(assetProductFamily.LastIndexOf('.') + 1);
				assetProductFamily = assetProductFamily.Remove(assetProductFamily.LastIndexOf('.'));
				// Following the example above, the subquery selects "Table.AssetKey" in family
				// "A.B" and compares "Table.ServiceStatus.Code" with the entered code, using Like
				// when it contains "%".
				DBSubQuery subQuery = new DBSubQuery();
				subQuery.AddSelect(new IDOperativeByCommonID(assetProductFamily, assetTable + ".AssetKey"));
				if (serviceStatusCode.Contains("%"))
				{
					subQuery.AddWhere(new IDOperativeByCommonID(assetProductFamily, assetTable + ".ServiceStatus.Code", ComparisonOperator.Like, serviceStatusCode));
				}
				else
				{
					subQuery.AddWhere(new IDOperativeByCommonID(assetProductFamily, assetTable + ".ServiceStatus.Code", ComparisonOperator.Equal, serviceStatusCode));
				}
				wheres.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation", "AssetValuation.Asset.AssetKey", ComparisonOperator.In, subQuery));
			}
			return result;
		}

		/// <summary>
		/// Opens the asset group lookup with three boolean arguments. The chosen group comes back
		/// through OnReturnFromAssetGroupPopup.
		/// </summary>
		public Result OnAssetGroupPopup()
		{
			Result result = Result.Success;
			result += base.CallChildApplet("Welririx.AssetManagement.AssetGroupLookupApplet", new EventDelegate(this.OnReturnFromAssetGroupPopup), new object[]
			{
				true, 
				true, 
				false
			});
			return result;
		}

		/// <summary>
		/// The first parameter is taken as the selected group key. The group is loaded, and its ID
		/// is written into ebAssetGroup, where AddAssetGroupSearchCriteria reads it on the next
		/// search. Nothing is written when there are no parameters or no group is found.
		/// </summary>
		public Result OnReturnFromAssetGroupPopup(params object[] parameters)
		{
			Result result = Result.Success;
			if (parameters != null && parameters.Length > 0)
			{
				int assetGroupKey = Converter.CastToInt(parameters[0]);
				IAssetGroup group = base.NewComponent<IAssetGroup>();
				group.GroupKey = assetGroupKey;
				result += group.LoadByKey();
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					result += base.SetControlValueContaining("ebAssetGroup", group.AssetGroupID);
				}
			}
			return result;
		}

		public Result OnValuationGroupPopup()
		{
			return base.SystemPopupSearch("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", "AssetValuationGroup.AssetValuationGroupID");
		}

		/// <summary>
		/// After the base clear, the depreciation dropdown text is set to a single space. The asset
		/// type dropdown is set to the NULLApplet value, which the service status filter and
		/// SetupLocationFields treat like an empty selection.
		/// </summary>
		public override Result ClearForm()
		{
			Result result = Result.Success;
			result = base.ClearForm();
			string ddDepreciationMethod = base.GetDecoratedName("ddDepreciationMethod");
			result += base.SetControlAttribute(ddDepreciationMethod, "Text", " ");
			string assetTypeDropDownName = base.GetDecoratedName("AssetControl1_ddl");
			if (assetTypeDropDownName != null)
			{
				result += base.SetControlValue(assetTypeDropDownName, "Welririx.AssetManagement.AssetControl_NULLApplet");
			}
			return result;
		}

		/// <summary>
		/// Only runs when a parent delegate exists; standalone, it returns success and does
		/// nothing. The ValuationKey cell of every selected row is collected, and the array is
		/// passed back while the modal view closes.
		/// </summary>
		public Result OnSelect()
		{
			Result result = Result.Success;
			try
			{
				if (this.ParentDelegate == null)
				{
					return result;
				}
				string controlName = this.GetControlName(m_RESULT_GRID_ID);
				GridState gridState = base.GetControlValue(controlName) as GridState;
				ArrayList remoteKeys = new ArrayList();
				foreach (GridState.GridRow row in gridState.SelectedRows)
				{
					remoteKeys.Add(row.Cells["AssetValuation.ValuationKey"].Value);
				}
				result = base.CloseModalView(remoteKeys.ToArray());
			}
			catch (Exception e)
			{
				base.OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// A double click follows the same path as the Select button.
		/// </summary>
		public Result OnDoubleClickGridItem()
		{
			return this.OnSelect();
		}

		/// <summary>
		/// The current ebBookID value is passed to the book lookup. Its selection comes back
		/// through AssetValuationBookSelected, which writes into the same control.
		/// </summary>
		public Result BookLookupPopup()
		{
			string nameBookID = this.GetControlName("ebBookID");
			object valueBookId = base.GetControlValue(nameBookID);
			Result result = base.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationBookLookupApplet", new EventDelegate(this.AssetValuationBookSelected), new object[]
			{
				valueBookId
			});
			return result;
		}

		/// <summary>
		/// Only the first returned item is used. An empty array leaves the control unchanged.
		/// </summary>
		public Result AssetValuationBookSelected(params object[] items)
		{
			Result result = Result.Success;
			if (items.Length > 0)
			{
				string nameBookId = this.GetControlName("ebBookID");
				base.SetControlValue(nameBookId, items[0]);
			}
			return result;
		}

		/// <summary>
		/// Each selected valuation is loaded, and removal from its groups is attempted only when
		/// the load returns data. A failing key is recorded with its component and does not stop
		/// the loop. If any key failed, the results applet lists the errors; otherwise the
		/// RecordsUpdated message shows the selection count. For example, three selected keys with
		/// no failures give the argument "3".
		/// </summary>
		public Result OnRemoveFromValuationGroups()
		{
			Result result = Result.Success;
			// itemResult is reassigned on every pass, so errors from one key do not carry over to
			// the next.
			Result itemResult = Result.Success;
			GridState gridState = base.GetControlValueContaining<GridState>(m_RESULT_GRID_ID);
			IList<BulkUpdateError> errors = new List<BulkUpdateError>();
			if (gridState != null && gridState.SelectedKeys.Length > 0)
			{
				object[] selectedKeys = gridState.SelectedKeys;
				for (int i = 0; i < selectedKeys.Length; i++)
				{
					object assetValuationKey = selectedKeys[i];
					IAssetValuation assetValuation = base.NewComponent<IAssetValuation>();
					assetValuation.ValuationKey = Converter.CastToInt(assetValuationKey);
					itemResult = assetValuation.LoadByKey();
					if (itemResult.IsSuccess && !itemResult.IsNoDataFound)
					{
						itemResult += assetValuation.RemoveFromValuationGroups();
					}
					if (!itemResult.IsSuccess)
					{
						errors.Add(new BulkUpdateError(itemResult, assetValuation));
					}
				}
				if (errors.Count > 0)
				{
					result = base.CallChildApplet("Welririx.AssetManagement.AssetValuation.BulkValuationResultsApplet", null, new object[]
					{
						errors
					});
				}
				else
				{
					string feedbackMessage = base.LoadLocalString("RecordsUpdated", new string[]
					{
						gridState.SelectedKeys.Length.ToString()
					});
					result = base.Page.AddCommand(new CmdSetPageLevelMsg("", feedbackMessage, true));
				}
			}
			else
			{
				// With no grid state or no selected rows, the user only gets the SelectRecords
				// message.
				string feedbackMessage = base.LoadLocalString("SelectRecords", new string[0]);
				result = base.Page.AddCommand(new CmdSetPageLevelMsg("", feedbackMessage, true));
			}
			return result;
		}

		/// <summary>
		/// The generic search window returns its own grid state to ValuationGroupSelected. There,
		/// the first selected key of that grid is used as the group key.
		/// </summary>
		public Result OnAddToValuationGroup()
		{
			Result result = Result.Success;
			GridState gridState = base.GetControlValueContaining<GridState>(m_RESULT_GRID_ID);
			if (gridState != null && gridState.SelectedKeys.Length > 0)
			{
				result += base.OpenGenericSearchWindow(new EventDelegate(this.ValuationGroupSelected), true, true, "Welririx.AssetManagement.AssetValuation.AssetValuationGroup", "AssetValuationGroup.AssetValuationGroupKey", "Select a Valuation Group");
			}
			else
			{
				string feedbackMessage = base.LoadLocalString("SelectRecords", new string[0]);
				result = base.Page.AddCommand(new CmdSetPageLevelMsg("", feedbackMessage, true));
			}
			return result;
		}

		public Result ValuationGroupSelected(params object[] parameters)
		{
			Result result = Result.Success;
			IAssetValuationGroup valuationGroup = base.NewComponent<IAssetValuationGroup>();
			// When no GridState arrives, the group is not loaded, and the block below depends on
			// IsLoaded.
			if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
			{
				GridState gridState = (GridState)parameters[0];
				valuationGroup.AssetValuationGroupKey = Converter.CastToInt(gridState.SelectedKeys[0]);
				result += valuationGroup.LoadByKey();
			}
			if (result.IsSuccess && valuationGroup.IsLoaded)
			{
				// The valuation selection is read again from the results grid at the moment the
				// popup returns.
				GridState gridState = base.GetControlValueContaining<GridState>(m_RESULT_GRID_ID);
				IList<BulkUpdateError> errors = new List<BulkUpdateError>();
				if (gridState != null && gridState.SelectedKeys.Length > 0)
				{
					object[] selectedKeys = gridState.SelectedKeys;
					for (int i = 0; i < selectedKeys.Length; i++)
					{
						object assetValuationKey = selectedKeys[i];
						// On failure, the valuation is loaded so the error record can carry it,
						// and the failure is summed into result. When errors exist, result is then
						// replaced by the result of the results applet call.
						Result itemResult = valuationGroup.AddValuationToGroup(Converter.CastToInt(assetValuationKey));
						if (!itemResult.IsSuccess)
						{
							IAssetValuation assetValuation = base.NewComponent<IAssetValuation>();
							assetValuation.ValuationKey = Converter.CastToInt(assetValuationKey);
							itemResult += assetValuation.LoadByKey();
							errors.Add(new BulkUpdateError(itemResult, assetValuation));
							result += itemResult;
						}
					}
					if (errors.Count > 0)
					{
						result = base.CallChildApplet("Welririx.AssetManagement.AssetValuation.BulkValuationResultsApplet", null, new object[]
						{
							errors
						});
					}
					else
					{
						string feedbackMessage = base.LoadLocalString("RecordsUpdated", new string[]
						{
							gridState.SelectedKeys.Length.ToString()
						});
						result = base.Page.AddCommand(new CmdSetPageLevelMsg("", feedbackMessage, true));
					}
				}
			}
			return result;
		}

		public Result OnDisposeValuations()
		{
			Result result = Result.Success;
			GridState gridState = base.GetControlValueContaining<GridState>(m_RESULT_GRID_ID);
			if (gridState != null && gridState.SelectedKeys.Length > 0)
			{
				// The selected keys are passed as an enumerator. The dispose applet reports back
				// through OnReturnFromDisposeValuation.
				result += base.CallChildApplet("Welririx.AssetManagement.AssetValuation.BulkDisposeValuationApplet", new EventDelegate(this.OnReturnFromDisposeValuation), new object[]
				{
					gridState.SelectedKeys.GetEnumerator()
				});
			}
			else
			{
				string feedback = base.LoadLocalString("SelectRecords", new string[0]);
				result = base.Page.AddCommand(new CmdSetPageLevelMsg("", feedback, true));
			}
			return result;
		}

		/// <summary>
		/// Expects a boxed int count as the first parameter; with 4, for example, the
		/// ValuationsDisposed message receives "4". Any other parameter shape shows no message.
		/// </summary>
		public Result OnReturnFromDisposeValuation(params object[] parameters)
		{
			Result result = Result.Success;
			if (parameters != null && parameters.Length > 0 && parameters[0] is int)
			{
				string feedbackMessage = base.LoadLocalString("ValuationsDisposed", new string[]
				{
					parameters[0].ToString()
				});
				result = base.Page.AddCommand(new CmdSetPageLevelMsg("", feedbackMessage, true));
			}
			return result;
		}

		/// <summary>
		/// The asset type dropdown value is passed through as the moniker, so changing the type
		/// reconfigures the location fields.
		/// </summary>
		public Result OnAssetTypeSelect()
		{
			Result result = Result.Success;
			string assetTypeMoniker = (string)base.GetControlValueContaining("AssetControl1_ddl");
			result += this.SetupLocationFields(assetTypeMoniker);
			return result;
		}

		/// <summary>
		/// An empty value, the NULLApplet value, or type "100" disables and clears all five
		/// location fields. Any other type enables them. When the value converts to a positive key,
		/// each field also gets searchProdFam and searchTable attributes sent as page commands.
		/// </summary>
		private Result SetupLocationFields(string TypeCodeMon)
		{
			Result result = Result.Success;
			if (TypeCodeMon != "" && TypeCodeMon != "Welririx.AssetManagement.AssetControl_NULLApplet")
			{
				if (TypeCodeMon == "100")
				{
					result += this.DisableAndClear("ebArea");
					result += this.DisableAndClear("ebSubArea");
					result += this.DisableAndClear("ebDistrict");
					result += this.DisableAndClear("ebLocation");
					result += this.DisableAndClear("ebServiceStatus");
				}
				else
				{
					result += base.EnableControl("ebArea", true);
					result += base.EnableControl("ebSubArea", true);
					result += base.EnableControl("ebDistrict", true);
					result += base.EnableControl("ebLocation", true);
					result += base.EnableControl("ebServiceStatus", true);
					// A value that converts to zero or less leaves the fields enabled, but with no
					// search attributes set.
					int assetTypeKey = Converter.CastToInt(TypeCodeMon);
					if (assetTypeKey > 0)
					{
						string pfTmp;
						string tableTmp;
						result += this.GetProductFamilyAndTableName(assetTypeKey, "Area", out pfTmp, out tableTmp);
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebArea", "searchProdFam", pfTmp));
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebArea", "searchTable", tableTmp));
						result += this.GetProductFamilyAndTableName(assetTypeKey, "SubArea", out pfTmp, out tableTmp);
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebSubArea", "searchProdFam", pfTmp));
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebSubArea", "searchTable", tableTmp));
						result += this.GetProductFamilyAndTableName(assetTypeKey, "District", out pfTmp, out tableTmp);
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebDistrict", "searchProdFam", pfTmp));
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebDistrict", "searchTable", tableTmp));
						result += this.GetProductFamilyAndTableName(assetTypeKey, "Location", out pfTmp, out tableTmp);
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebLocation", "searchProdFam", pfTmp));
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebLocation", "searchTable", tableTmp));
						result += this.GetProductFamilyAndTableName(assetTypeKey, "ServiceStatus", out pfTmp, out tableTmp);
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebServiceStatus", "searchProdFam", pfTmp));
						result += base.Page.AddCommand(new CmdSetControlAttribute("ebServiceStatus", "searchTable", tableTmp));
					}
				}
			}
			else
			{
				result += this.DisableAndClear("ebArea");
				result += this.DisableAndClear("ebSubArea");
				result += this.DisableAndClear("ebDistrict");
				result += this.DisableAndClear("ebLocation");
				result += this.DisableAndClear("ebServiceStatus");
			}
			return result;
		}

		/// <summary>
		/// Disables the control and queues a page command that sets its value to an empty string.
		/// </summary>
		private Result DisableAndClear(string controlId)
		{
			Result result = Result.Success;
			result += base.EnableControl(controlId, false);
			result += base.Page.AddCommand(new CmdSetControlValue(controlId, ""));
			return result;
		}

		/// <summary>
		/// The table defaults to the bare suffix (for example "Area"), and the product family to
		/// empty when the load fails. On success, the family is the TablesProductFamily of a
		/// component built from the type's moniker. For system types, the prefix is "Rail" when the
		/// family ID is RAILWAY in any case, so the table is "RailArea". Otherwise the prefix is
		/// the family's last dotted part, so "A.B.Water" gives "WaterArea".
		/// </summary>
		private Result GetProductFamilyAndTableName(int assetTypeKey, string tableAppend, out string productFamily, out string table)
		{
			Result result = Result.Success;
			productFamily = "";
			table = tableAppend;
			IAssetType assetType = base.NewComponent<IAssetType>();
			assetType.AssetType = assetTypeKey;
			result += assetType.LoadByKey();
			if (result.IsSuccess)
			{
				string productFamilyTmp = base.NewComponent(assetType.ComponentMoniker).TablesProductFamily;
				productFamily = productFamilyTmp;
				if (assetType.IsSystemType())
				{
					if (assetType.Family.Id.ToUpper().Equals("RAILWAY"))
						table = "Rail" + tableAppend;
					else
						table = productFamilyTmp.Substring(productFamilyTmp.LastIndexOf(".") + 1) + tableAppend;
				}
			}
			return result;
		}

		/// <summary>
		/// Opens the asset info viewer, passing the given parameters followed by true.
		/// </summary>
		public Result OpenAssetZoom(object assetViewerParams)
		{
			Result result = Result.Success;
			result += base.OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", new object[]
			{
				assetViewerParams, 
				true
			});
			return result;
		}

		/// <summary>
		/// Scans the keys of VContext.ControlValues and returns the first one the enumerator yields
		/// that ends with sName. It returns an empty string when no key matches. If several keys
		/// share the suffix, enumeration order decides which one is returned.
		/// </summary>
		private string GetControlName(string sName)
		{
			string controlName = "";
			IDictionaryEnumerator enumerator = base.VContext.ControlValues.GetEnumerator();
			if (enumerator != null)
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Key.ToString().EndsWith(sName))
					{
						controlName = enumerator.Key.ToString();
						break;
					}
				}
			}
			return controlName;
		}
	}
}
