using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Page side of the formula popup; the applet reaches the calculation grid through
	/// SelectionGrid.
	/// </summary>
	public class RevaluationFormulaPopup : Page
	{
		protected GridColumn intName;
		protected NavigationBar PageNavBar;
		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected Grid CalcGrid;
		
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

		// Read-only property to get the grid
		public Grid SelectionGrid
		{
			// Exposes the designer-declared grid to the applet, which fills it and sets its key
			// column and access IDs.
			get
			{
				return CalcGrid;
			}
		}

		#region Page Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
	}
}
