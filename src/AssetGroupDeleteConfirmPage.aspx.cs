using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.AssetManagement.AssetValuation
{
    /// <summary>
    /// Code-behind for the asset group delete confirmation page. It contains no logic of its own.
    /// </summary>
    public class AssetGroupDeleteConfirmPage : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Label tbDeleteConfirm;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

        #region Page Events

        private void Page_Load( object sender, EventArgs e )
        {
            // Put user code to initialize the page here

        }

        /// <summary>
        /// InitializeComponent has to run before base.OnInit so that the Load handler is attached
        /// in time.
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

        #endregion Page Events
    }
}
