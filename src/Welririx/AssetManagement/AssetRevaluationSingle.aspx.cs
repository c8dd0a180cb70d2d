using System;
using System.Web.UI.WebControls;

using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// Code-behind for the single-asset revaluation form; the controls are bound by the markup and
	/// this class holds no logic of its own.
	/// </summary>
	public class AssetRevaluationSingleApplet : Page
	{
		protected NavigationBar navBar;
		protected EditBox ebValuatedDateTime;
		protected EditBox ebJobNumber;
		protected EditBox ebValuedBy;
		protected EditBox ebReplacementCost;
		protected EditBox ebMarketValue;
		protected EditBox ebCondition;
		protected EditBox ebAccumulatedDepreciation;
		protected EditBox ebNewExpectedLife;
		protected EditBox ebNewResidualValue;
		protected DropDownBox RevaluationMethod;
		protected EditBox ebNewDepreciationRate;
		
		#region Page Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so the Load handler is wired before base
			// initialisation.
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
	}
}
