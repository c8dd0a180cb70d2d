using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;


namespace Welririx.AssetManagement.AssetValuation
{
    public partial  class JournalSetupTransTypeBdgtNumbers : System.Web.UI.UserControl
    {
        #region WebControls Instantiation
        /// <summary>
        /// Field names must match the control IDs in the markup, because ASP.NET binds these
        /// controls by ID.
        /// </summary>
        protected EditBox ebDebitBudgetNo;
        protected EditBox ebCreditBudgetNo;
        protected EditBox ebTranGroupType;
        protected GroupArea gaMain;
        #endregion

        #region Web Events
        private void Page_Load(object sender, EventArgs e)
        {
        }
        #endregion


        #region Web Form Designer generated code
        ///<summary>
        ///Raises the Init event.
        ///</summary>
        ///<param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The Load handler is attached before base.OnInit runs.
            base.OnInit(e);
        }

        ///<summary>
        ///Required method for Designer support. Do not modify
        ///the contents of this method.
        ///</summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
        #endregion
    }
}
