using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.AssetManagement.AssetValuation;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Code-behind for the import movement data task control. All the logic sits in
	/// MovementDataTaskApplet.
	/// </summary>
	public class MovementDataTask : System.Web.UI.UserControl
	{
		/// <summary>
		/// Page is loaded
		/// </summary>
		/// <param name="sender"> the sender </param>
		/// <param name="e"> the event arguments </param>
		private void Page_Load(object sender, EventArgs e)
		{
			// Put user code to initialize the page here
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent has to run before base.OnInit so that the Load handler is attached
		/// in time.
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
		#endregion
	}
}
