using System;
using System.Data;

using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.AssetManagement.AssetValuation
{

	/// <summary>
	/// This applet displays the RevaluationFormulaPopup.aspx web form.
	/// </summary>
	public class RevaluationFormulaPopupApplet : ChildVisualApplet
	{
		public RevaluationFormulaPopupApplet()
		{
		}

		#region Protected Properties

		/// <summary>
		/// Override to specify the path where the page can be found.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/Revaluation/RevaluationFormulaPopup.aspx";
			}
		}
		#endregion

		#region ILayoutObject Members
		/// <summary>
		/// Retrieves the state values saved into the layout URL.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			return base.RetrieveStateSettings();
		}

		/// <summary>
		/// Saves state values into the layout URL.
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings( final );
		}
		
		/// <summary>
		/// Before the layout is closed, this event is triggered allowing the
		/// applet to remove state values
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("owner");
			ClearStateValue("event");
			ClearStateValue("selIdent");
			ClearStateValue("AddAccess");
			ClearStateValue("UpdAccess");
			ClearStateValue("DelAccess");
		}
		
		/// <summary>
		/// Allows you to set up default values for the database retrieval.
		/// </summary>
		/// <returns>res (Result)</returns>
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			res = base.SetDefaultValues();
			return res;
		}
		#endregion

		#region Applet Method Members

		public Result InitView( string owner, string evtName)
		{
			// Shows the localized default title and leaves the three access states unsaved, so
			// InitialLoad reads them as 0 unless an earlier call saved them.
			return InitView(false, owner, evtName, -1, "");
		}

		public Result InitView( string owner, string evtName, string sPopupTitle)
		{
			// Uses the caller's title but, like the overload above, saves no access IDs.
			return InitView(true, owner, evtName, -1, sPopupTitle);
		}

		public Result InitView( string owner, string evtName, string sPopupTitle, int nAddAccess, int nUpdAccess, int nDelAccess)
		{
			Result res = Result.Success;
			
			// Access IDs are saved here, and the five-argument InitView called next does not
			// overwrite them.
			SaveStateValue("AddAccess", nAddAccess);
			SaveStateValue("UpdAccess", nUpdAccess);
			SaveStateValue("DelAccess", nDelAccess);

			res = InitView(true, owner, evtName, -1, sPopupTitle); 

			return res;
		}
		
		// This InitView uses the applications resource base for the popup title
		public Result InitView( bool bUseTitle, string owner, string evtName, int selectedIdent, string sPopupTitle)
		{
			Result res = Result.Success;

			// Created only as the resource base for the localized title lookup.
			IAssetValuation val = (IAssetValuation) base.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
	
			string sResource = "";	
			if (bUseTitle)
			{
				res = base.OpenModalWindow(this.PageUrl, 600, 286, sPopupTitle);
			}
			else
			{
				// Fetch localized strings
				res = ServerApplication.Strings.LoadLocalString(ref sResource, val, "RevaluationFormulaPopupApplet_RevalFormulaPopup");

				// A failed lookup or one that finds nothing shows a message but still opens the
				// window with whatever sResource holds.
				if (!res.IsSuccess || res.IsNoDataFound)
				{
					ServerApplication.Strings.LoadLocalString(ref sResource, val, "RevaluationFormulaPopupApplet_RevalFormulaPopup");
					string strMessage = "International String Not Found (52)";
					this.LoadLocalString( ref strMessage, "StringNotFound", sResource );
					this.OpenMessageBox(strMessage);
				}
				ServerApplication.Strings.LoadLocalString(ref sResource, val, "RevaluationFormulaPopupApplet_RevalFormulaPopup");
				res = base.OpenModalWindow(this.PageUrl, 600, 286, sResource);
			}

			// State is saved after the window opens; InitialLoad, OnEditCalculation,
			// OnNewCalculation, OnDeleteCalculation and RefreshGrid all read these keys.
			SaveStateValue("owner", owner);
			SaveStateValue("event", evtName);
			// Callers of the shorter overloads get -1 here.
			SaveStateValue("selIdent", selectedIdent);

			return res; 
		}
		
		public Result InitView( bool bUseTitle, string owner, string evtName, int selectedIdent, string sPopupTitle, int nAddAccess, int nUpdAccess, int nDelAccess)
		{
			Result res = Result.Success;
			
			if (bUseTitle)
			{
				res = base.OpenModalWindow(this.PageUrl, 600, 286, sPopupTitle);
			}
			else
			{
				// Fallback text, used as the title if the "FormulaPopup" lookup leaves it
				// unchanged.
				string windowTitle = "Formula Popup"; // applet service window title
				res = this.LoadLocalString( ref windowTitle, "FormulaPopup");
				if (!res.IsSuccess || res.IsNoDataFound)
				{
					string strMessage = "International String Not Found (53)";
					this.LoadLocalString( ref strMessage, "StringNotFound", windowTitle );
					this.OpenMessageBox(strMessage);
				}
				res = base.OpenModalWindow(this.PageUrl, 600, 286, windowTitle);
			}

			SaveStateValue("owner", owner);
			SaveStateValue("event", evtName);
			SaveStateValue("selIdent", selectedIdent);
			SaveStateValue("AddAccess", nAddAccess);
			SaveStateValue("UpdAccess", nUpdAccess);
			SaveStateValue("DelAccess", nDelAccess);
			return res; 
		}
		#endregion
		
		#region Applet Event Members

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			// The casts throw if a key was never saved, so an InitView overload must have run
			// first; access IDs that no overload saved are 0.
			string sEventOwner = (string) GetStateValue("owner");
			string sEventName = (string) GetStateValue("event");
			int eventKey = (int) GetStateValue("selIdent");
			int nAddAccessCP = Converter.CastToInt(GetStateValue("AddAccess"));
			int nUpdAccessCP= Converter.CastToInt(GetStateValue("UpdAccess"));
			int nDelAccessCP = Converter.CastToInt(GetStateValue("DelAccess"));

			// The applet assumes its page is a RevaluationFormulaPopup; with any other page type
			// popup is null and the grid calls below throw.
			RevaluationFormulaPopup popup = Page as RevaluationFormulaPopup;


			DataTable dtCalcs = new DataTable();
			dtCalcs.Columns.Add("dispName");
			dtCalcs.Columns.Add("intName");

			// build up the grid of calculations that might be invoked
			IWelririxEvent be = (IWelririxEvent) ServerApplication.NewComponent("Welririx.Core.WelririxEvent", (IComponent) null, CurrentUser);
			be.ProductFamilyName = Moniker.GetFamilyName(sEventOwner);
			be.BusinessObjectName = Moniker.GetCompName(sEventOwner); 
			
			// filter on our event name
			be.Name = sEventName;
			res = be.Load();
			if (res.IsSuccess)
			{
				// This Load result replaces res but is not checked before the loop runs.
				res = be.AssociatedEvents.Load();
				// Each handler attached to the event becomes one row; the handler key is the grid
				// key and the display name is shown.
				foreach (IEventHandler ev in be.AssociatedEvents)
				{
					DataRow row = dtCalcs.NewRow();
					row["intName"] = ev.HandlerKey;
					row["dispName"] = ev.HandlerDisplayName;
					dtCalcs.Rows.Add(row);
				}
				// Grid data, key column and access IDs are set only when the event loads; on
				// failure the grid stays empty and the failed result is returned.
				popup.SelectionGrid.AddData(dtCalcs);
				popup.SelectionGrid.KeyColumn = "intName";

				popup.SelectionGrid.AddAccessID = nAddAccessCP;
				popup.SelectionGrid.EditAccessID = nUpdAccessCP;
				popup.SelectionGrid.DeleteAccessID = nDelAccessCP;

			}
			return res;
		}

		/// <summary>
		/// FormulaGridState is read but not used; the method name passed in selects the handler to
		/// edit, and RefreshGrid runs when the child applet calls back.
		/// </summary>
		public Result OnEditCalculation(string methodName)
		{
			string sEventOwner = (string) GetStateValue("owner");
			string sEventName = (string) GetStateValue("event");

			GridState FormulaGridState = (GridState) GetControlValue("CalcGrid");

			// call the code event applet to edit the event handler code
			return CallChildApplet("Welririx.EventMaintenance.CodeEventApplet", new EventDelegate(RefreshGrid), sEventOwner, sEventName, "component", "", methodName);
		}

		public Result OnNewCalculation()
		{
			string sEventOwner = (string) GetStateValue("owner");
			string sEventName = (string) GetStateValue("event");
						
			// call the code event applet to load a new event handler code
			return CallChildApplet("Welririx.EventMaintenance.CodeEventApplet", new EventDelegate(RefreshGrid), sEventOwner, sEventName, "component");
		}

		public Result OnNavSelect()
		{
			GridState FormulaGridState = (GridState) GetControlValue("CalcGrid");
			return CloseModalView(FormulaGridState);
		}

		/// <summary>
		/// Deletes only the first deleted key in the grid state; an empty DeletedKeys list throws,
		/// and the key must parse as an int.
		/// </summary>
		public Result OnDeleteCalculation()
		{
			string sEventOwner = (string) GetStateValue("owner");
			string sEventName = (string) GetStateValue("event");

			GridState FormulaGridState = (GridState) GetControlValue("CalcGrid");
			int iRem = int.Parse(FormulaGridState.DeletedKeys[0].ToString());

			// load and delete it
			IEventHandler eh = (IEventHandler) ServerApplication.NewComponent("Welririx.Core.EventHandler", (IComponent) null, CurrentUser);
			eh.HandlerKey = iRem;
			Result res = eh.Load();
			if(res.IsSuccess)
			{
				// Results are accumulated so a failed BeginTransaction also leads to rollback
				// rather than commit.
				res += eh.BeginTransaction();
				res += eh.Delete();
				if(res.IsSuccess)
				{
					eh.CommitTransaction();
				}
				else
				{
					eh.RollBackTransaction();
				}
			}
			return res;
		}

		/// <summary>
		/// Rebuilds the rows the same way InitialLoad does; rows are empty when the event or its
		/// handlers fail to load, and that failure is returned.
		/// </summary>
		public Result RefreshGrid(params object[] parms)
		{
			Result res = Result.Success;

			string sEventOwner = (string) GetStateValue("owner");
			string sEventName = (string) GetStateValue("event");
			int eventKey = (int) GetStateValue("selIdent");

			GridState FormulaGridState = (GridState) GetControlValue("CalcGrid");

			DataTable dtCalcs = new DataTable();
			dtCalcs.Columns.Add("dispName");
			dtCalcs.Columns.Add("intName");

			// build up the grid of calculations that might be invoked
			IWelririxEvent be = (IWelririxEvent) ServerApplication.NewComponent("Welririx.Core.WelririxEvent", (IComponent) null, CurrentUser);
			be.ProductFamilyName = Moniker.GetFamilyName(sEventOwner);
			be.BusinessObjectName = Moniker.GetCompName(sEventOwner);
			be.Name = sEventName;
			res = be.Load();
			if (res.IsSuccess)
			{
				res = be.AssociatedEvents.Load();
				foreach (IEventHandler ev in be.AssociatedEvents)
				{
					DataRow row = dtCalcs.NewRow();
					row["intName"] = ev.HandlerKey;
					row["dispName"] = ev.HandlerDisplayName;
					dtCalcs.Rows.Add(row);
				}
			}
			// The table is pushed into the posted grid state rather than the page grid.
			FormulaGridState.AddData(dtCalcs, false);

			return res;
		}

		#endregion
	}
}
