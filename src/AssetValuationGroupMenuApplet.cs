/*
 * Menu applet for one asset valuation group. It keeps a single group component in CompList under
 * the "AssetValuationGroup" key. SetDefaultValues registers that component, and the seven-argument
 * InitView loads it by key. The other methods read it to open child applets for recalculation,
 * revaluation, the group viewer, or creating a new group. The recalculation and revaluation calls
 * pass the group's key and ID in a fixed positional argument array.
 */
using System;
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
	public class AssetValuationGroupMenuApplet : Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// Key under which the group component is stored in and fetched from CompList; every method
		/// below goes through it.
		/// </summary>
		const string m_AssetValuationGroup = "AssetValuationGroup";
		/// <summary>
		/// Default of a struct: only its page-name members are read here, to build the page URLs.
		/// </summary>
		private AssetValuationGroupAppletInfo Info = default(AssetValuationGroupAppletInfo);
		/// <summary>
		/// The menu page URL is the page path followed by the menu page name taken from Info.
		/// </summary>
		protected override string PageUrl 
		{ 
			get { return (this.PagePath + this.Info.Page_AssetValuationGroupMenu); }
		}

		#region Web Form Designer generated code

		public override Welririx.Core.Result InitView()
		{
			Result oResult = Result.Success;
			oResult = this.SetViewPage(this.PageUrl);
			return oResult;
		}

		protected override Welririx.Core.Result SetDefaultValues()
		{
			Result oResult = Result.Success;
			try
			{
				// The base result is what gets returned; an exception from clearing or adding is
				// only shown in an error box.
				oResult = base.SetDefaultValues();
				if (this.CompList != null)
				{
					this.CompList.Clear();
				}
				this.CompList.Add(this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", this.Context.CurrentUser), m_AssetValuationGroup);
			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);
			}
			return oResult;
		}

		/// <summary>
		/// Only objKey is read: it is cast to int, set as the group key, and the group is loaded.
		/// On success the menu page is shown. On failure the load description is thrown and caught
		/// into an error box, and the failing load result is still returned.
		/// </summary>
		public Welririx.Core.Result InitView(bool bModal, bool bAddZoom, object objKey, string sBeginMessage, string sZoom, string sZoomMoniker, object objZoomKey)
		{
			Result oResult = Result.Success;
			try
			{
				IAssetValuationGroup oAV = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
				oAV.AssetValuationGroupKey = Converter.CastToInt(objKey);
				oResult = oAV.LoadByKey();
				if(oResult.IsSuccess)
				{
					this.SetViewPage(this.PageUrl);
				}
				else
				{
					throw (new System.Exception(oResult.Description));
				}
			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);
			}
			return oResult;
		}
		#endregion

        	/// <summary>
        	/// Opens the depreciation applet for the loaded group. The arguments are two false
        	/// flags, the group key, a message, the group ID, a calling-applet name and the group
        	/// key again. The message is the localized string
        	/// AssetValuationGroupMenuApplet_AddMessage, loaded with a new valuation component
        	/// passed in.
        	/// </summary>
        	public Welririx.Core.Result EnterRecalculationDetails()
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAssetValGrp = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			IAssetValuation oAVDepr = (IAssetValuation)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation");
			string sDefaultMessage =  "";
			ServerApplication.Strings.LoadLocalString(ref sDefaultMessage, oAVDepr, "AssetValuationGroupMenuApplet_AddMessage");
			oResult = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetDepreciationApplet", null, new object[]{false, //bModal
																				       false, //bZoom
																				       oAssetValGrp.AssetValuationGroupKey,//txnkey
																				       sDefaultMessage, //message
																				       oAssetValGrp.AssetValuationGroupID,//searchkey value
																				       "Welririx.AssetManagement.AssetDepreciationApplet", //calling applet
																				       oAssetValGrp.AssetValuationGroupKey});
			return oResult;
		}

		public Welririx.Core.Result EnterRevaluationDetails()
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oAssetValGrp = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);
			string sDefaultMessage =  "This is a message";
			// Same argument layout as EnterRecalculationDetails, but it opens the revaluation
			// applet and uses a fixed message.
			oResult = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetRevaluationApplet", null, new object[]{false, //bModal
																				       false, //bZoom
																				       oAssetValGrp.AssetValuationGroupKey,//txnkey
																				       sDefaultMessage, //message
																				       oAssetValGrp.AssetValuationGroupID,//searchkey value
																				       "Welririx.AssetManagement.AssetRevaluationApplet", //calling applet
																				       oAssetValGrp.AssetValuationGroupKey});
			return oResult;
		}
	
		/// <summary>
		/// Results accumulate with += so the clear, page change and child call all count toward the
		/// return. If NewComponent returns null, no component is stored, no page is set and no
		/// applet opens; only the clear result comes back.
		/// </summary>
		public Result SetToCreateGroupApplet()
		{
			Result oResult = Result.Success;
			if(this.CompList != null)
			{
				oResult += this.CompList.Clear();
			}
			IAssetValuationGroup oGrp = (IAssetValuationGroup)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup");				
			if(oGrp != null)
			{
				this.CompList.Add(oGrp, m_AssetValuationGroup);
				oResult += this.SetViewPage(this.PagePath + this.Info.Page_CreateAssetValuationGroup);
				oResult += this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationGroupApplet");
			}
			return oResult;
		}

		public Result OpenInfoviewer()
		{
			Result oResult = Result.Success;
			IAssetValuationGroup oGrp = (IAssetValuationGroup)this.CompList.GetByID(m_AssetValuationGroup);						
			// The group's key is the single argument handed to the viewer applet.
			oResult = this.CallChildApplet("Welririx.AssetManagement.AssetValuation.AssetValuationGroupViewerApplet", null, new object[] {oGrp.AssetValuationGroupKey});
			return oResult;
		}
	}
}
