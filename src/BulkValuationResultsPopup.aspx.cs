/*
 * Code-behind for the page that BulkValuationResultsApplet opens in its modal window. It only
 * declares controls and attaches an empty load handler. The applet fills the error grid, which it
 * finds at run time by the ID gdErrors.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.AssetManagement;
using Welririx.AssetManagement.AssetValuation;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;


namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// The control fields declared here are the same set the bulk dispose popup declares. The
    /// applet's grid lookup goes by control ID, not through these fields.
    /// </summary>
    public class BulkValuationResultsPopup : Welririx.UI.Web.Controls.InfoViewerPage
    {
        protected Welririx.UI.Web.Controls.NavigationBar NBAssetDepreciationApplet;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.NavigationBar NBAssetRevaluationApplet;
        protected Welririx.UI.Web.Controls.Grid gridAssets;
        protected Welririx.UI.Web.Controls.GridColumn gcValuationExists;
        protected Welririx.UI.Web.Controls.GridColumn gcAssetTypeKey;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
        protected Welririx.UI.Web.Controls.RadioButtonArray rbProcessingMethod;
        protected Welririx.UI.Web.Controls.EditBox ebScheduledDate;
        protected Welririx.UI.Web.Controls.EditBox ebScheduledTime;
        protected Welririx.UI.Web.Controls.TextTemplate ttRunNumber;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox6;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the empty Page_Load handler is attached
        /// while the page initializes.
        /// </summary>
        override protected void OnInit( EventArgs e )
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();

            base.OnInit( e );
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler( this.Page_Load );
        }
    }
}
