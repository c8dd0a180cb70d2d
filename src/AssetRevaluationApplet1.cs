using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.AssetManagement.AssetValuation
{
	public class AssetRevaluationApplet1 : Welririx.UI.Web.Controls.InfoViewerPage 
	{
		 
		 
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetRevaluationApplet;
		protected Welririx.UI.Web.Controls.EditBox EBValuatedDateTime;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox4;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox6;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
		protected System.Web.UI.WebControls.Label Label1;
		protected Welririx.UI.Web.Controls.Grid grdBooks;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
		protected System.Web.UI.WebControls.Label Label2;
		protected Welririx.UI.Web.Controls.EditBox EBFormula;
		protected Welririx.UI.Web.Controls.RadioButtonArray RBARevaluationMethod;
		protected Welririx.UI.Web.Controls.RadioButtonArray RBAProcessingMethod;
		protected Welririx.UI.Web.Controls.EditBox EBScheduledDate;

		/// <summary>
		/// This sets only the header title; all the input controls are bound by the markup.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Page title when we come here 
            HeaderTitle = "Add Asset Revaluation";
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Load handler is attached before
		/// the page lifecycle raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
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
		#endregion
	}
}
