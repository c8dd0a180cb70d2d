using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Core;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationBookSaved
	/// <summary>
	/// Summary description for AssetValuationBookSaved.
	/// </summary>
	public class AssetValuationBookSaved : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.Label lbGroupProjectKey;
		protected Welririx.UI.Web.Controls.Label Message1;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate2;
		protected Welririx.UI.Web.Controls.Label Label;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate3;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{			
		}
				
		#region Web Form Designer generated code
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
		#endregion
	}
	#endregion
}
