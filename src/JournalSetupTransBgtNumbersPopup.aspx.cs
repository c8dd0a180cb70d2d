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
    public partial class JournalSetupTransBgtNumbersPopup : Welririx.UI.Web.Controls.Page
    {
        #region WebControls Instantiation
        /// <summary>
        /// These field names must match the control IDs in the markup. The applet sets
        /// ebTranGroupType, ebDebitBudgetNo and ebCreditBudgetNo by these names.
        /// </summary>
        protected EditBox ebTranGroupType;
        protected NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected EditBox ebDebitBudgetNo;
        protected EditBox ebDebitBudgetNoID;
        protected EditBox ebCreditBudgetNo;
        protected EditBox ebCreditBudgetNoID;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected GroupArea gaMain;
        #endregion

        #region Event Handlers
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
            // The Load handler is attached before base.OnInit raises Init.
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
