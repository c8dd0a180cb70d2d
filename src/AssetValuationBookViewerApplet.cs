using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Summary description for AssetValuationBookViewerApplet.
	/// </summary>
	public class AssetValuationBookViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		private AssetValuationBookAppletInfo Info = new AssetValuationBookAppletInfo();

		#region PageUrl
		/// <summary>
		/// Returns Info page
		/// </summary>
		protected override string PageUrl
		{
			get{return PagePath + Info.Page_AssetValuationBookViewer;}
		}
		#endregion

		#region InitView
		/// <summary>
		/// Initializes Applet , gets record on page, adds it to Component List and opens Info page 
		/// </summary>
		public override Result InitView(object key)
		{
			Result result;
			IAssetValuationBook AssetBook = (IAssetValuationBook)this.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook");
			AssetBook.Code = (string) key;
			// The book is added to CompList even when it is not found, so the binding key is
			// always present.
			result = AssetBook.LoadByKey();
			CompList.Add(AssetBook, Info.Bind_AssetValuationBook);
			
			// The window opens only when a row was actually loaded.
			if(result.IsSuccess && !result.IsNoDataFound)
			{
				result += OpenWindow(PageUrl, 550, 345);
			}
			// Added to the earlier result, so a failed load or window, or a book not found, is
			// returned.
			result += InitInfoViewer(key, Info.Bind_AssetValuationBook);
			return result;
		}
		#endregion
	}
}
