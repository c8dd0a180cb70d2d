using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation.Book
{
	/// <summary>
	/// Summary description for AssetValuationBookPage.
	/// </summary>
	public class AssetValuationBookPage : System.Web.UI.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBAssetValuationBook;
		protected Welririx.UI.Web.Controls.RadioButtonArray rbRevalDateOptions;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.EditBox EBCode;
		protected Welririx.UI.Web.Controls.EditBox EBDescription;
		protected Welririx.UI.Web.Controls.RadioButtonArray rbDeprecDateOptions;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}
		
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Load handler is attached before
		/// any page events fire.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
