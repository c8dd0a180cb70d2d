/*
 * Info viewer for one asset valuation group and the grid of valuations it holds. The group
 * component sits in CompList under "AssetValuationGroup". It is loaded by key on entry, and by the
 * ID in ebAssetValuationGroupID on next, previous and delete. Adds from the lookup popup run in
 * one group transaction; deletes of selected grid rows run each in their own item transaction.
 * Both then refresh the grid. ComputeTotals sums four money columns over the group's valuations
 * with one SQL query and pushes the sums to edit boxes as page commands; it runs again after each
 * load or change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core.Business;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.AssetManagement.AssetValuation
{
	public class AssetValuationGroupViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// Key under which the group component is stored in and fetched from CompList.
		/// </summary>
		const string m_AssetValuationGroup = "AssetValuationGroup";
		protected const string BO_Asset = "Asset";
		private AssetValuationGroupAppletInfo Info = default(AssetValuationGroupAppletInfo);
		protected override string PageUrl { get { return (this.PagePath + this.Info.Page_AssetValuationGroupViewer); } }

		#region Web Form Designer generated code

		public override Welririx.Core.Result InitView()
		{
			Result oResult = Result.Success;
			oResult = this.SetViewPage(this.PageUrl);
			return oResult;
		}

		protected override Welririx.Core.Result SetDefaultValues()
		{
			// The group component is registered only when the base defaults succeed; the base
			// result is returned either way.
			Result oResult = base.SetDefaultValues();
			if(oResult.IsSuccess)
			{
				this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup"), m_AssetValuationGroup);
			}
			return oResult;
		}
		#endregion

		public override Welririx.Core.Result InitView(object key)
		{
			// InitInfoViewer runs first with the component key; then the group key is set from key
			// and the group is loaded. The 1010 x 636 window opens only when the load succeeded
			// and found data.
			Result oResult = this.InitInfoViewer(key, m_AssetValuationGroup);
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			
			oAVG.AssetValuationGroupKey = Converter.CastToInt(key);
			oResult += oAVG.LoadByKey();
			if (oResult.IsSuccess && !oResult.IsNoDataFound)
			{
				oResult += this.OpenWindow(PageUrl, 1010, 636);
			}
			return oResult;			
		}

		public Result AssetLookupPopup()
		{
			DataTable retData = new DataTable("ASSETVALUATION");
			// Opens the valuation lookup as a modal, non-zoom, 1000-pixel popup with an empty
			// ASSETVALUATION table, passing AddAssetValuationGroupItems as the callback.
			Result oResult = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationLookupApplet", new EventDelegate(AddAssetValuationGroupItems), new object[]{1000,  //pixel width
																								     true,  //applet is modal
																								     false, //applet is zoom
																								     retData});
			return oResult;
		}

		/// <param name="items">contains the list of selected valuations(from the hard zoom lookup) 
		///to be added to assetvaluation group</param>
		public Result AddAssetValuationGroupItems(params object[] items)
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			// Numbering starts after the existing items: a group with 3 items gives the next two
			// added items orders 4 and 5.
			int CompOrder = oAVG.AssetValuationGroupAssetValuations.Count;

			// All adds share one group transaction, which is committed only if every add
			// succeeded.
			oResult += oAVG.BeginTransaction();
			if (oResult.IsSuccess)
			{
				foreach(object item in items)
				{
					int AssetValuationKey = Converter.CastToInt(item);
					// Keys already in the group are skipped, and ++CompOrder is not reached for
					// them, so duplicates consume no order number.
					if ( !isPresentInGrid(oAVG, AssetValuationKey ))
					{
						IAssetValuationGroupItem oAVGI = this.NewComponent<IAssetValuationGroupItem>();
						oAVGI.AssetValuationGroup.AssetValuationGroupKey = oAVG.AssetValuationGroupKey;
						oAVGI.ComponentOrder = ++CompOrder;
						oAVGI.AssetValuation.ValuationKey = Converter.CastToInt(item);
						oAVGI.BatchFlags = ComponentBatchFlags.Add | ComponentBatchFlags.BatchApplyRights;

						oResult += oAVGI.Add();
						// The first failed add replaces the result with a localized error and ends
						// the loop, which leads to the rollback below.
						if (!oResult.IsSuccess)
						{
							string localmessage = LoadLocalString("CannotAddValuationToGroup");
							oResult = new Result(1, ResultSeverity.Error, localmessage, new ApplicationException(""));
							break;
						}
					}
				}
			}
			if (oResult.IsSuccess)
			{
				// After commit the group is reloaded so its collection includes the new items.
				// Totals and grid refresh happen only when the grid state is found.
				oResult += oAVG.CommitTransaction();
				oResult += oAVG.Load();
				GridState ogrdState = (GridState)this.GetControlValue("gridAssets");
                if (ogrdState != null)
				{
				    ComputeTotals(oAVG);
					ogrdState.Refresh(true);
				}	
			}
			else
			{
				oResult += oAVG.RollBackTransaction();
			}
			return oResult; 
		}

		/// <summary>
		/// checks if item is already present
		/// </summary>
		/// <param name="oAVG">assetvaluationgroup component</param>
		/// <param name="valuationKey">valuation key</param>
		private bool isPresentInGrid(IAssetValuationGroup oAVG, int valuationKey)
		{
			// Linear scan of the group's loaded item collection, not of the rows on screen, for a
			// matching valuation key.
			bool isPresent = false;
			foreach(IAssetValuationGroupItem AVI in oAVG.AssetValuationGroupAssetValuations)
			{
				if(AVI.AssetValuation.ValuationKey == valuationKey)
				{
					isPresent = true;
					break;
				}
			}
			return isPresent;
		}

		/// <summary>
		/// Saves the group in its own transaction. The update is committed only on success, and any
		/// failure of update or commit rolls back. A success command is queued only when everything
		/// succeeded; with no group component, Success is returned untouched.
		/// </summary>
		public Result UpdateRule()
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			
			if(oAVG != null)
			{
                oResult = oAVG.BeginTransaction();
				if(oResult.IsSuccess)
				{
					oResult += oAVG.Update();
					if (oResult.IsSuccess)
					{
						oResult += oAVG.CommitTransaction();
					}
					if (oResult.HasFailed)
					{
						oResult += oAVG.RollBackTransaction();
					}
				}
				if (oResult.IsSuccess)
				{
					oResult += this.Page.AddCommand(new CmdUpdateRecordSuccess());
				}
			}
			return oResult;
		}

		public Result DeleteAssetValuationsRule()
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			
			string localmessage = LoadLocalString("ConfirmToDeleteValuationsInGroup");
			// Only asks a Yes/No question; deletion happens in
			// DeleteValuationItemsInGroup_Confirmed once the answer comes back.
			this.OpenMessageBox(localmessage, CmdShowMessageBox.MessageBoxType.Question, new EventDelegate(this.DeleteValuationItemsInGroup_Confirmed),
					    CmdShowMessageBox.MessageBoxButton.Yes | CmdShowMessageBox.MessageBoxButton.No);

			return oResult;
		}
		
		public Result DeleteValuationItemsInGroup_Confirmed(params object[] args)
		{			
			Result oResult = Result.Success;
			// Nothing happens unless the first argument equals "Yes". The group is reloaded by the
			// ID in the edit box before any delete. When the number of selected rows equals the
			// item count, a message box is shown instead and nothing is deleted.
			if (args.Length > 0)
			{
				if (args[0].Equals("Yes"))
				{
					bool bAnyDeleted = false;
					GridState _gridState = this.GetControlValue(this.GetDecoratedName("gridAssets")) as GridState;
					IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
					oAVG.AssetValuationGroupID = (string)this.GetControlValue(this.GetDecoratedName("ebAssetValuationGroupID"));
					oResult += oAVG.LoadByID();
					if (oResult.IsSuccess)
					{
						IAssetValuationGroupItemCollection AssetValGrpColl = oAVG.AssetValuationGroupAssetValuations;
						//if all valuations are not selected
						if(AssetValGrpColl.Count != _gridState.SelectedRows.Count)
						{
							try
							{
								if (_gridState != null && _gridState.SelectedRows.Count > 0)
								{					
									// For each selected row, the cell bound to
									// AssetValuationGroupItemKey gives the key of the item to
									// delete.
									foreach (GridState.GridRow row in _gridState.SelectedRows)
									{
										foreach (GridState.GridCell cell in row.Cells)
										{
											if (cell.Column.Bind != null && cell.Column.Bind == "AssetValuationGroupItemKey")
											{
												foreach(AssetValuationGroupItem AssetValItem in AssetValGrpColl)
												{
													// Each item is reloaded before its key is compared.
													// The inner loop stops at the first matching key
													// whether its delete succeeded or was rolled back.
													oResult += AssetValItem.LoadByKey();
													if(oResult.IsSuccess)
													{
														if(AssetValItem.AssetValuationGroupItemKey == Converter.CastToInt(cell.Value))
														{
															AssetValItem.BeginTransaction();
															oResult += AssetValItem.Delete();
															if(oResult.IsSuccess)
															{
																AssetValItem.CommitTransaction();
																bAnyDeleted = true;
																break;
															}
															else
															{
																AssetValItem.RollBackTransaction();
																break;
															} 
														}
													}
												}
											}
										}
									}
								}
							}
							catch (Exception e)
							{
								// A delete that throws ends the deletes; the failure is returned.
								oResult += new Result(1, ResultSeverity.Error, e);
							}
						}
						//if all valuations are selected, show an error
						else
						{
							string LocalString = LoadLocalString("CannotDeleteAllValuationsInAGroup");
							OpenMessageBox(LocalString, CmdShowMessageBox.MessageBoxButton.OK);
						}
					}
					// The group update, totals and grid refresh run only when at least one delete
					// succeeded.
					if (bAnyDeleted)
					{
						oResult += oAVG.Update();
						ComputeTotals(oAVG);
						oResult += _gridState.Refresh(true);
					}
				}
			}
			return oResult;
		}

		/// <summary>
		/// After a delete done in the grid, totals are recomputed and the remaining items are
		/// renumbered.
		/// </summary>
		public Result AfterDeleteInGrid()
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			oResult = ComputeTotals(oAVG);
			oResult += RecalculateComponentOrder(oAVG);
			return oResult;
		}

		/// <summary>
		/// Renumbers items in collection order from 1 and saves each one, then updates the group
		/// and refreshes the grid. For example, items with orders 1, 3, 4 become 1, 2, 3.
		/// </summary>
		private Result RecalculateComponentOrder(IAssetValuationGroup oAVG)
		{
			//recaluculate group component.order
			IAssetValuationGroupItemCollection oCol = oAVG.AssetValuationGroupAssetValuations;
			GridState _gridState = this.GetControlValue(GetDecoratedName("gridAssets")) as GridState;
			Result oResult = Result.Success;
			int iComponentOrder = 1;
			foreach(IAssetValuationGroupItem oItem in oCol)
			{
				oItem.ComponentOrder = iComponentOrder;
				oResult += oItem.Update();
				iComponentOrder ++;
			}
			oResult += oAVG.Update();
			oResult += _gridState.Refresh(true);
			return oResult;
		}

		private Result ComputeTotals(IAssetValuationGroup oAVG)
		{
			Result oResult = Result.Success;
			DBParameterCollection oParams = new DBParameterCollection();
			DataSource DS = new DataSource();
			DataSet dsMaster;
			// Joins valuations to their group links and sums four columns over the rows whose
			// GROUPKEY matches; the key is bound as the @ASSVALGRPKEY parameter.
			string strQuery = @"select SUM(WRITEDNVAL) TOTALWDV, SUM(ACCDEPREC) ACCUMULATEDDEPRECIATION, SUM(CAPTLEXP) TOTALCAPITALEXPENSE, SUM(MAINTEXP) TOTALMAINTEXP   
                            from ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE assval join ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE grpassval
                            on assval.ASSVALKEY = grpassval.ASSVALKEY where grpassval.GROUPKEY = @ASSVALGRPKEY";
			oParams.Add(new DBParameter("@ASSVALGRPKEY", oAVG.AssetValuationGroupKey));
			oResult += Welririx.Core.DataServices.ExecSQL(this.CurrentUser.GetProvider(), strQuery, oParams, out dsMaster);
			if(oResult.IsSuccess && dsMaster != null)
			{
				// The aggregate query yields one row. Its four sums are sent as text to the four
				// total edit boxes through queued page commands.
				DataRow oDR = dsMaster.Tables[0].Rows[0];
				oResult += this.Page.AddCommand(new CmdSetControlValue("ebTotalWDV", oDR["TOTALWDV"].ToString()));
				oResult += this.Page.AddCommand(new CmdSetControlValue("ebAccumulatedDepreciation", oDR["ACCUMULATEDDEPRECIATION"].ToString()));
				oResult += this.Page.AddCommand(new CmdSetControlValue("ebTotalCapitalExpenditure", oDR["TOTALCAPITALEXPENSE"].ToString()));
				oResult += this.Page.AddCommand(new CmdSetControlValue("ebTotalMaintenanceExpenditure", oDR["TOTALMAINTEXP"].ToString()));
			}
			return oResult;
		}

		/// <summary>
		/// Totals are computed after the base load has filled the group, because the query uses the
		/// group's key; a failed base load is returned without them.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;
			oResult += base.InitialLoad();

			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			if (oResult.IsSuccess)
			{
				oResult += ComputeTotals(oAVG);
			}
			return oResult;
		}

		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			// The group is reloaded from the ID currently in the edit box before the base
			// navigation; totals are computed after it. The LoadByID result replaces the initial
			// Success.
			oAVG.AssetValuationGroupID = (string)this.GetControlValue(GetDecoratedName("ebAssetValuationGroupID"));
			oResult = oAVG.LoadByID();
			oResult += base.InfoNextButtonClicked(val, windowClosed);
			oResult += ComputeTotals(oAVG);
			return oResult;
		}

		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			// Same order as InfoNextButtonClicked: reload by ID, base navigation, then totals.
			oAVG.AssetValuationGroupID = (string)this.GetControlValue(GetDecoratedName("ebAssetValuationGroupID"));
			oResult = oAVG.LoadByID();
			oResult += base.InfoPreviousButtonClicked(val, windowClosed);
			oResult += ComputeTotals(oAVG);
			return oResult;
		}

		public Result OpenAssetZoom(string assetViewerParams)
		{
			Result oResult = Result.Success;
			// Opens the asset info viewer with the given parameter string and a true flag.
			oResult += this.OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", new object[] {assetViewerParams, true});
			return oResult;
		}

		public Result RefreshGrid(params object[] parameters)
		{
			Result oResult = Result.Success;
			// Callback from the valuation info viewer. It reloads the group, then refreshes the
			// grid if a control whose name contains "gridAssets" holds a GridState.
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			oResult += oAVG.Load();
			GridState gridState = this.GetControlValueContaining<GridState>("gridAssets");
			if(gridState != null)
			{
				oResult += gridState.Refresh(true);
			}
			return oResult;
		}

		public Result OpenAssetValuationInfoviewer(int valuationKey)
		{
			Result oResult = Result.Success;
			// RefreshGrid is passed as the callback, and the valuation key is the single argument.
			oResult += this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationInfoViewerApplet",
							new EventDelegate(RefreshGrid),
							new object[] {valuationKey});
			return oResult;
		}

		/// <param name="gridrow">GridState.GridRow</param>
		/// <param name="sBind">BIND to retrieve value from</param>
		public object GetGridCell(GridState.GridRow gridrow, string sBind)
		{
			// Returns the value of the first cell whose column Bind matches sBind exactly
			// (case-sensitive), skipping columns with a null ID. Returns null when nothing
			// matches.
			object oRetValue = null;
			foreach (GridState.GridCell gcell in gridrow.Cells)
			{
				if (gcell.Column.ID != null) 
				{
					if (string.Compare(gcell.Column.Bind, sBind) == 0)
					{
						oRetValue = gcell.Value;
						break;
					}
				}
			}
			return oRetValue;
		}

		public override Result GridRearrangeClosed(params object[] args)
		{			
			Result oResult = Result.Success;
			
			// After a rearrange, all items are saved in the named "RearrangeItems" transaction,
			// committed on success and rolled back otherwise. The base handler runs in every case,
			// even without a group component.
			IAssetValuationGroup oAVG = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);			
			if (oAVG != null )
			{
				oResult += oAVG.AssetValuationGroupAssetValuations.BeginTransaction("RearrangeItems");

				if (oResult.IsSuccess)
				{
					oResult += oAVG.AssetValuationGroupAssetValuations.UpdateAll();
				}
				if (oResult.IsSuccess)
				{
					oResult += oAVG.AssetValuationGroupAssetValuations.CommitTransaction("RearrangeItems");
				}
				else
				{
					oResult += oAVG.AssetValuationGroupAssetValuations.RollBackTransaction("RearrangeItems");
				}
			}

			oResult += base.GridRearrangeClosed(args);

			return oResult;
		}
	}
}
