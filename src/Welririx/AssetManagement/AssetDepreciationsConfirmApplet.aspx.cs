using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.AssetManagement
{
	/// <summary>
	///		Summary description for AssetDepreciationsConfirmApplet.
	/// </summary>
	public class AssetDepreciationsConfirmApplet : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar navBar;
		protected Welririx.UI.Web.Controls.Button CancelButton;
		protected Welririx.UI.Web.Controls.Button OkButton;
		protected Welririx.UI.Web.Controls.Grid ValuationDepreciationCollectionGrid;
		
		/// <summary>
		/// Page_Load is empty, so the grid and the buttons get no values from this class.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached to Load
		/// before the page life cycle continues.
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
