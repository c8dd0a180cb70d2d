/*
 * Code-behind for a depreciation info-viewer page. It declares the controls that the markup binds
 * by field name and sets the header title when the page loads. OnInit runs InitializeComponent
 * before the base OnInit, and the only handler InitializeComponent wires is Page_Load.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;


namespace Welririx.AssetManagement.AssetValuation {
	#region AssetDepreciationPage
	/// <summary>
	/// Summary description for AssetDepreciationPage.
	/// </summary>
	public class AssetDepreciationPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
		/// <summary>
		/// ASP.NET fills these protected fields from the markup controls that have the same ID, so
		/// renaming a field without renaming its markup control leaves the field null.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetDepreciationApplet;
		protected Welririx.UI.Web.Controls.EditBox EBCalculatedThroughDate;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox4;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetRevaluationApplet;
		protected Welririx.UI.Web.Controls.Grid gridAssets;
		protected Welririx.UI.Web.Controls.GridColumn gcValuationExists;
		protected Welririx.UI.Web.Controls.GridColumn gcAssetTypeKey;
		protected System.Web.UI.WebControls.Label Label1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
		protected Welririx.UI.Web.Controls.RadioButtonArray rbProcessingMethod;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDate;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledTime;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox6;
		protected Welririx.UI.Web.Controls.EditBox EBDepreciationRate;
		protected Welririx.UI.Web.Controls.EditBox EBEffectiveDate;
		protected Welririx.UI.Web.Controls.Grid grdBooks;

		/// <summary>
		/// Nothing here checks IsPostBack, so the title is set again on every postback as well as
		/// on the first request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Add Asset Depreciation";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The base OnInit is called last, so the Load subscription made in InitializeComponent
			// is already in place when the base class handles Init.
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
}
