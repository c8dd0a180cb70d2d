/*
 * Code-behind for the valuation book info-viewer page. It declares the markup controls, names the
 * applet that drives the page, and sets the header title on load. InitializeComponent, which
 * OnInit runs before the base OnInit, sets Applet to the full type name of
 * AssetValuationBookViewerApplet and wires Page_Load.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Summary description for AssetValuationBookViewerPage.
	/// </summary>
	public class AssetValuationBookViewerPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
		/// <summary>
		/// ASP.NET fills these fields from the markup controls with matching IDs, so a field whose
		/// markup control is renamed stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuationGroupViewer;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationGroupID;
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuationBookViewer;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationBookCode;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.DropDownBox DropDownBox1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem2;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem3;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem4;
		protected Welririx.UI.Web.Controls.DropDownBox DropDownBox2;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.Label Label2;
		protected Welririx.UI.Web.Controls.Grid gridAssets;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Nothing here checks IsPostBack, so the title is set on every load, postbacks
			// included.
			HeaderTitle = "Asset Valuation Book InfoViewer";
		}
		
				
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The base OnInit comes after InitializeComponent, so Applet is already set when the
			// base class initializes.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			Applet = "Welririx.AssetManagement.AssetValuation.AssetValuationBookViewerApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
