using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.AssetManagement;
using Welririx.AssetManagement.AssetValuation;
using Welririx.UI.Web.Controls;
using Welririx.Core.BatchProcessing;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Code-behind for the run number viewer page, driven by the run viewer applet in this file.
	/// </summary>
	public class AssetValuationRunNumberViewerPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuationGroupViewer;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationGroupID;
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuationBookViewer;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem1;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem2;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem3;
		protected Welririx.UI.Web.Controls.DropDownItem dropDownItem4;
		protected Welririx.UI.Web.Controls.EditBox ebAssetValuationRunNumberViewerKey;
		protected Welririx.UI.Web.Controls.EditBox ebAssValGrpKey;
		protected Welririx.UI.Web.Controls.EditBox ebRevalDepreDate;
		protected Welririx.UI.Web.Controls.EditBox ebDepreceiations;
		protected Welririx.UI.Web.Controls.EditBox ebValuations;
		protected Welririx.UI.Web.Controls.EditBox ebRevaluations;
		protected Welririx.UI.Web.Controls.EditBox ebStatus;
		protected Welririx.UI.Web.Controls.EditBox ebStage;
		protected Welririx.UI.Web.Controls.EditBox ebJournalGenDate;
		protected Welririx.UI.Web.Controls.EditBox Editbox1;
		protected Welririx.UI.Web.Controls.EditBox ebScheduledDate;
		protected Welririx.UI.Web.Controls.EditBox ebStartedDate;
		protected Welririx.UI.Web.Controls.EditBox ebRunType;
		protected Welririx.UI.Web.Controls.Grid gridAssets;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The designer wiring must run before base.OnInit so that the Applet name and the Load
		/// handler are set before the base page initializes.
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
            this.Applet = "Welririx.AssetManagement.AssetValuation.AssetValuationRunViewerApplet";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}

    /// <summary>
    /// Viewer Applet for Asset Valuation Run 
    /// </summary>
    public class AssetValuationRunViewerApplet : Welririx.UI.Web.InfoViewerApplet
    {
        #region Protected Properties

        /// <summary>
        /// Page Url of the page to show
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/AssetValuationRunViewer.aspx"; }
        }

        #endregion Protected Properties

        #region Public Methods
        /// <summary>
        /// Points the page at PageUrl, then defers to the base InitView.
        /// </summary>
        public override Welririx.Core.Result InitView()
        {
            // Initializes the page to show
            this.SetViewPage( this.PageUrl );
            return base.InitView();
        }

        /// <summary>
        /// Sets the values to be used as defaults when a new component has
        /// been created.
        /// </summary>		
        protected override Result SetDefaultValues()
        {
            // Load the form with default values from the component
            Result result = base.SetDefaultValues();

            return result;
        }
        
        /// <summary>
        /// Loads the run whose key is passed in and opens the viewer only when the run is found.
        /// The key must be a boxed int, because the unboxing cast throws for any other type, long
        /// included.
        /// </summary>
        public override Result InitView( object key )
        {
            Result result = Result.Success;

            // A run key of 0 or one with no matching row gives a NoDataFound result. The component
            // is still registered below, but no window opens.
            IAssetValuationRun assetValuationRun = (IAssetValuationRun)NewComponent( "Welririx.AssetManagement.AssetValuation.AssetValuationRun" );
            assetValuationRun.AssetValuationRunNumberKey = (int) key;

            // Try to find component
            result = assetValuationRun.LoadByKey();

            //Add to the CompList collection, with an ID of "AssetValuationRun"
            CompList.Add( assetValuationRun, "AssetValuationRun" );

            
            // Check if the run exists
            if ( result.IsSuccess 
                && !result.IsNoDataFound )
            {
                // Open Up the Viewer in an explorer
                result += this.OpenWindow( this.PageUrl, 495, 506 );
            }
            return result;
        }

        #region Load & Save
        /// <summary>
        /// Populate web controls from the business component.  This is called immediately after <see cref="InitView()"/>.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            IAssetValuationRun assetValuationRun = (IAssetValuationRun)CompList.GetByID( "AssetValuationRun" );

            // The "as" cast gives null if the control is missing or of another type, and the next
            // line would then throw.
            Welririx.UI.Web.Controls.EditBox ebStatus = FindControl("ebStatus") as Welririx.UI.Web.Controls.EditBox;
            ebStatus.Text = assetValuationRun.StatusComplete.ToString();

            result += base.InitialLoad();
            return result;
        }

        #endregion

        #endregion Public Methods
    }
}
