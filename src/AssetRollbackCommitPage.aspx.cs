using System;

namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// Page for the rollback commit step; it only sets the header title shown by the parent frame.
    /// </summary>
    public class AssetRollbackCommitPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
        protected Welririx.UI.Web.Controls.NavigationBar NBAssetDepreciationApplet;
        protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
        protected Welririx.UI.Web.Controls.NavigationBar NBAssetRevaluationApplet;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox4;

        /// <summary>
        /// Wired to Load in InitializeComponent, so it runs after OnInit has attached it; the title
        /// text is fixed here.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Inform the parent frame with the title            
            this.HeaderTitle = "Asset Valuation Rollback";
        }

        #region Web Form Designer generated code
        /// <summary>
        /// OnInit
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: Required by ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so the Load handler is attached before the base init.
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
}
