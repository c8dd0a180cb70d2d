using System;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;


namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Code-behind for the revaluation summary page; the visible work is setting the header title
	/// on load.
	/// </summary>
	public class AssetRevaluationCommitPage : InfoViewerPage
	{
		protected NavigationBar NBAssetDepreciationApplet;
		protected TextTemplate TextTemplate1;
		protected NavigationBar NBAssetRevaluationApplet;
		protected GroupBox GroupBox4;
		
		#region Page Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Asset Revaluation";
		}
		#endregion
		
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The designer hookup runs before base.OnInit so Page_Load is attached before the base
			// class raises any init-time events.
			base.OnInit(e);
		}

		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
