/*
 * Search-and-manage screen for valuation books. LookupAssetValuationBooksControl only holds the
 * grid and filter controls, while AssetValuationBookLookupApplet drives the screen. The applet
 * opens the lookup page either unfiltered or filtered to one book Code. It keeps CurrentPage,
 * CurrentAction, the selected-row count and a hide-select flag in state, and CleanUpStateSettings
 * clears them. Deleting is a two-step flow through a confirm window: DeleteAssetValuationBooksRule
 * opens the window, InitialLoad fills its text, and the OK rule closes it. OnSelect returns the
 * chosen codes to the caller.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Search;

namespace Welririx.AssetManagement.AssetValuation
{
	#region LookupAssetValuationBooksControl
	/// <summary>
	///		Summary description for LookupAssetValuationBooksControl.
	/// </summary>
	public abstract class LookupAssetValuationBooksControl : System.Web.UI.UserControl
	{
		/// <summary>
		/// ASP.NET binds these fields to the markup controls that have the same IDs.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GridColumn gcAssetType;
		protected Welririx.UI.Web.Controls.GridColumn gcGroupID;
		protected Welririx.UI.Web.Controls.GridColumn gcDescription;
		protected Welririx.UI.Web.Controls.GridColumn gcBillingRoute;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.Grid SearchGrid1;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationBookID;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button btnSelect;
		protected Welririx.UI.Web.Controls.DropDownBox ddDeprecOption;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}
		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
	#endregion
	#region AssetValuationBookLookupApplet
	/// <summary>
	/// SearchApplet AssetValuationBookLookupApplet
	/// </summary>
	public class AssetValuationBookLookupApplet : Welririx.Search.SearchApplet
	{
		#region Result Grid ID
		/// <summary>
		/// This is the ID of the results grid. GetDecoratedName or GetControlName turn it into the
		/// full key under which the grid's GridState is stored.
		/// </summary>
		private const string m_RESULT_GRID_ID = "gdSearch";
		#endregion

		private AssetValuationBookAppletInfo Info = new AssetValuationBookAppletInfo();
		
		#region CurrentAction
		/// <summary>
		/// An unset value reads as an empty string, so InitialLoad can call Equals on it before any
		/// action has been set.
		/// </summary>
		protected string CurrentAction
		{
			get
			{
				string tmpCurrentAction = (string) GetStateValue("CurrentAction");
				return tmpCurrentAction == null ? "" : tmpCurrentAction; 
			}
			set
			{
				SaveStateValue("CurrentAction", value);
			}
		}
		#endregion
			
		#region CurrentPage
		/// <summary>
		/// Unlike CurrentAction, this returns null when nothing has been saved.
		/// </summary>
		protected string CurrentPage
		{
			get
			{
				return (string) GetStateValue("CurrentPage");
			}
			set
			{
				SaveStateValue("CurrentPage", value);
			}
		}
		#endregion
			
		#region InitView
		//Call Super via InitView(false/*not seeded*/)
		public override Result InitView()
		{
			// In the unfiltered case the select button is flagged hidden, and the lookup page path
			// is remembered as the current page.
			SaveStateValue("HideSelectButton", true);
			CurrentPage = PagePath + Info.Page_AssetValuationBookLookup;
			return base.InitView(false, PagePath + Info.Page_AssetValuationBookLookup);
		}
		#endregion

		#region Seeded InitView
		public override Result InitView(object objKey)
		{
			SaveStateValue("HideSelectButton", false);
			DBOperativeCollection criteria = new DBOperativeCollection();
			// The single criterion matches AssetValuationBook.Code equal to objKey, so a seeded
			// lookup shows only that book.
			criteria.Add(new IDOperativeByCommonID("AssetManagement.AssetValuation","AssetValuationBook.Code",ComparisonOperator.Equal,objKey));
 
			return base.InitView(true,true,PagePath + Info.Page_AssetValuationBookLookup, criteria);
		}
		#endregion
	 
		#region InitialLoad
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			#region "HideSelectButton"
			// With no calling applet there is nothing to return a selection to, so the select
			// button inside NavigationBar1 is hidden. If either control is not found, this step is
			// skipped.
			if (ParentDelegate == null)
			{
				NavigationBar navigationBar = FindControl("NavigationBar1") as NavigationBar;
				if (navigationBar != null)
				{
					Welririx.UI.Web.Controls.Button select = navigationBar.FindControl("btnSelect") as Welririx.UI.Web.Controls.Button;
					if (select != null)
					{
						select.Visible = false;
					}
				}
			}
			#endregion


			// If the delete screen was opened, this code updates the modal screen
			// to show how many matching items were found
			IAssetValuation Valuation = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
			String msgDeleteAssetValuationBookConfirm = "";
			String msgSelectAssetValuationBook = "";

			// Only after DeleteAssetValuationBooksRule has set the delete action does this fill
			// the tbDeleteConfirm label on the confirm window.
			if (CurrentAction.Equals(Info.Action_DeleteAssetValuationBooks))
			{
				//get the number of selected items from the previous screen
				int iSelected = (int)GetStateValue("NumberOfSelectedItems");
				Welririx.UI.Web.Controls.Label lblMessage = (Welririx.UI.Web.Controls.Label)FindControl("tbDeleteConfirm");
				if (lblMessage!=null)
				{
					if (iSelected > 0)
					{
						string[] parameters = new string[] {iSelected.ToString()};
						Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msgDeleteAssetValuationBookConfirm, Valuation, "AssetValuationBookLookupApplet_AssetValuationBook", parameters);
						lblMessage.Text = msgDeleteAssetValuationBookConfirm;
					}
					else
					{
						Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msgSelectAssetValuationBook, Valuation, "AssetValuationBookLookupApplet_AssetValuationItemSelection");
						lblMessage.Text = msgSelectAssetValuationBook;
					}
				}
			}
			// result is still Success at this point, so the base InitialLoad runs whenever the
			// code gets here.
			if (result.IsSuccess)
			{
				result = base.InitialLoad();
			}
					
			return result;
		}
		#endregion

		#region SetDefaultValues
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result = base.SetDefaultValues ();
		
			if (result.IsSuccess == true)
			{
				// A book already bound under the shared id is kept. Otherwise a blank book is
				// added under that id.
				if (CompList.GetByID(Info.Bind_AssetValuationBook) == null) 
				{
					IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
					if (AssetBook != null)
					{
						CompList.Add(AssetBook, Info.Bind_AssetValuationBook);
					}
				}
			}

			return result;
		}
		#endregion

		#region CleanUpStateSettings
		/// <summary>
		/// The base cleanup runs first, then this applet's four state keys are cleared, so a new
		/// view does not inherit a stale action or count.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			ClearStateValue("CurrentPage");
			ClearStateValue("CurrentAction");
			ClearStateValue("NumberOfSelectedItems");
			ClearStateValue("HideSelectButton");
		}
		#endregion
	
		#region Rules

		#region DeleteAssetValuationBooksRule
		public Result DeleteAssetValuationBooksRule()
		{
			Result result = Result.Success;
			
			//Get the grid state
			GridState state = GetControlValue(GetDecoratedName(m_RESULT_GRID_ID)) as GridState;

			// Find the items selected for deletion
			if (state != null)
			{				
				// The count is saved even when it is zero, and InitialLoad reads it when the
				// confirm window loads.
				SaveStateValue("NumberOfSelectedItems", state.SelectedRows.Count);
				if (state.SelectedRows.Count>0)
				{
					CurrentAction = Info.Action_DeleteAssetValuationBooks;
					CurrentPage = Info.Page_DeleteConfirm;
					IAssetValuation Valuation = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
					String AssetValuationBookLookupAppletDeleteBookConfirmation = "";
					Welririx.Core.ServerApplication.Strings.LoadLocalString(ref AssetValuationBookLookupAppletDeleteBookConfirmation, Valuation, "AssetValuationBookLookupApplet_DeleteAssetValuationBookConfirmation");
					// This opens the confirm page at 480 by 156 with the localized confirmation
					// text. No deletion happens in this rule.
					result = OpenModalWindow(PagePath + Info.Page_DeleteConfirm,480,156,AssetValuationBookLookupAppletDeleteBookConfirmation);
				}
				else
				{
					IAssetValuation Valuation = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
					String AssetValuationBookLookupAppletSelectItem = "";
					Welririx.Core.ServerApplication.Strings.LoadLocalString(ref AssetValuationBookLookupAppletSelectItem, Valuation, "AssetValuationBookLookupApplet_SelectItem");
					// When no rows are selected, only a page-level message is shown and Success is
					// returned.
					Page.AddCommand(new CmdSetPageLevelMsg("", AssetValuationBookLookupAppletSelectItem, true));
				}
			}			
			return result;
		}
		#endregion

		#region DeleteConfirmCancelRule
		public Result DeleteConfirmCancelRule()
		{
			// Cancel just closes the view, and no delete code runs from this rule.
			return CloseView(false);
		}
		#endregion

		#region DeleteConfirmOKRule
		public Result DeleteConfirmOKRule()
		{
			// OK closes the modal view, passing the name of DeleteSelectedAssetGroups. That method
			// reads the same grid state to find the rows to delete.
			return CloseModalView("DeleteSelectedAssetGroups");
		}
		#endregion


		#region DeleteSelectedAssetGroups
		public Result DeleteSelectedAssetGroups()
		{
			// Check to see if any items were selected, 
			// delete the selected item, if found
			Result result = Result.Success;

			//Get the grid state
			GridState state = GetControlValue(GetDecoratedName(m_RESULT_GRID_ID)) as GridState;

			// With no grid state or no selected rows, nothing is deleted and the grid is not
			// searched again.
			if (state != null && state.SelectedRows.Count > 0 )
			{
				foreach(GridState.GridRow row in state.SelectedRows)
				{
					foreach(GridState.GridCell cell in row.Cells)
					{
						if (cell.Column.Bind != null)
						{
							// Only the cell bound to AssetValuationBook.Code supplies the key, and
							// the row's other cells are passed over.
							if (cell.Column.Bind.Equals("AssetValuationBook.Code"))
							{
								IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");

								if (AssetBook != null)
								{
									AssetBook.Code = (string)cell.Value;
								
									result += AssetBook.LoadByKey();
									// When a load fails, this stops the cell scan for this row;
									// the results add up, so later rows stop here too.
									if (result.IsSuccess == false) break;

									// The transaction result replaces the running result, so a
									// successful load is not carried past this point. The delete
									// is tried only if the transaction began.
									result = AssetBook.BeginTransaction();
									if ( result.IsSuccess )
									{
										result += AssetBook.Delete();
									}
									if (result.IsSuccess == true)
									{
										result += AssetBook.CommitTransaction();
									}
									else
									{
										// A failed begin or delete leads to a rollback, and the
										// rollback result is added so the earlier failure stays in
										// the returned result.
										result += AssetBook.RollBackTransaction();
									}

									#region Check for successful deletion
									// Code 6012 is checked on the combined result. When it
									// appears, a message naming the book's Code replaces the
									// result, the grid is searched again, and the method returns
									// at once, leaving later rows untouched.
									if (result.Code == 6012)
									{
										IAssetValuation Valuation = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
										string AssetValuationBookLookupAppletCannotDeleteRecord = "";

										string[] parameters = new string[] {AssetBook.Code};
									
										Welririx.Core.ServerApplication.Strings.LoadLocalString(ref AssetValuationBookLookupAppletCannotDeleteRecord, Valuation, "AssetValuationBookLookupApplet_CannotDeleteRecord", parameters);
										result = new Result(6012, ResultSeverity.Error, AssetValuationBookLookupAppletCannotDeleteRecord, new Exception());
										
										// Refresh the grid
										PerformSearch();
										return result;
									}
									#endregion

									// Once the Code cell has been handled, the remaining cells of
									// this row are skipped.
									break;
								}
							}
						}
					}
				}

				//Refresh the grid
				result += PerformSearch();
			}
			
			// This returns the last processed row's combined result with the search result added
			// to it.
			return result;
		}
		#endregion


		#region DeleteAssetGroupsByDeleteKeys
		public Result DeleteAssetGroupsByDeleteKeys()
		{
			// Check to see if any records need to be deleted via
			// the 'Deleted_Keys' grid 
			Result result = Result.Success;
			// This handles keys the grid marks as deleted rather than rows it marks as selected,
			// and each key is cast to a book Code.
			GridState state = GetControlValue(GetDecoratedName(m_RESULT_GRID_ID)) as GridState;
			
			if (state != null && state.DeletedKeys.Count > 0)
			{
				foreach (object key in state.DeletedKeys)
				{
					IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
					
					if (AssetBook != null)
					{
						AssetBook.Code = (string) key;
						// The load is added to the running result, so once any key's load,
						// transaction or delete fails, the check below fails for every later key
						// and those keys are skipped.
						result += AssetBook.LoadByKey();
						
						if (result.IsSuccess)
						{
							result = AssetBook.BeginTransaction();
							if ( result.IsSuccess )
							{
								result += AssetBook.Delete();
							}
							if (result.IsSuccess == true)
							{
								result += AssetBook.CommitTransaction();
							}
							else
							{
								result += AssetBook.RollBackTransaction();
							}
						}
					}
				}
			}
			return result;
		}
		#endregion

		#region AddAssetValuationBook
		public Result AddAssetValuationBook()
		{
			Result result = Result.Success;
			
			IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
			
			// Passing true and the new book matches AssetValuationBookApplet's InitView(bool
			// seeded, object book), which stores the book before opening the create page.
			result = CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationBookApplet", null, true, AssetBook);
			
			return result;
		}
		#endregion
	
		#region GetControlName
		/// <summary>
		/// 	This function returns the control name based on the ID provided
		/// </summary>
		private string GetControlName(string sName)
		{
			string sControlName = "";
			// This scans the stored control values and returns the first key ending with sName;
			// for example, "page1_gdSearch" matches "gdSearch". It returns "" when nothing
			// matches, and enumeration order decides among several matches.
			IDictionaryEnumerator Enumerator = VContext.ControlValues.GetEnumerator();
	
			if(Enumerator != null)
			{
				while(Enumerator.MoveNext())
				{
					if(Enumerator.Key.ToString().EndsWith(sName) )
					{
						sControlName = Enumerator.Key.ToString(); 
						break;
					}
				}
			}
			return sControlName;
		}
		#endregion


		#region OnDoubleClickGridItem
		//Adding Rule for Double Clicking an item in the grid
		public Result OnDoubleClickGridItem()
		{
			// A double-click reuses OnSelect, so it returns a selection only when there is a
			// parent applet.
			return OnSelect();
		}
		#endregion

		#region OnSelect
		public Result OnSelect()
		{
			Result result = Result.Success;
	
			try
			{
				//If there is no calling applet; do not perform any operation
				if (ParentDelegate == null)
				{
					return result;
				}
				// Here the grid key is found by its suffix, rather than through GetDecoratedName
				// as the delete rules do.
				string sControlName = GetControlName(m_RESULT_GRID_ID);
				GridState state = GetControlValue(sControlName) as GridState;
				System.Collections.ArrayList list = new System.Collections.ArrayList();		
				foreach(GridState.GridRow tmpRow in state.SelectedRows)
				{
					// Each selected row adds its AssetValuationBook.Code value, and the resulting
					// array is passed to CloseModalView.
					list.Add(tmpRow.Cells["AssetValuationBook.Code"].Value);
				}
				result = CloseModalView(list.ToArray());	
			}
			catch(Exception ex)
			{
				// Exceptions are shown in an error box instead of being returned, so result keeps
				// whatever value it had before the throw.
				OpenErrorBox (ex);
			}
			
			return result;
		}
		#endregion
	
								
		#endregion
	}
	#endregion
}
