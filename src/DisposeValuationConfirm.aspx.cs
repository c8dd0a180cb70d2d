using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	///		Summary description for DisposeValuationConfirm.
	/// </summary>
	public class DisposeValuationConfirm : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Label tbDeleteConfirm;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		
		/// <summary>
		/// Page_Load is empty, so the confirmation label gets its text only from the markup or the
		/// base page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Wiring Load before calling base.OnInit keeps the designer hookup in place before the
		/// base page initialises.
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
