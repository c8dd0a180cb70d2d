/*
 * Holds the fixed names the book applets share: the CompList bind id, a delete action name, and
 * page paths built from a common folder prefix. Each member is a get-only property returning a
 * constant or a concatenation, so a default instance is all that callers need.
 */
namespace Welririx.AssetManagement.AssetValuation
{
	public struct AssetValuationBookAppletInfo {
		#region Bind_AssetValuationBook
		public string Bind_AssetValuationBook
		{
			get
			{
				return "AssetValuationBook";
			}
		}
		#endregion

		#region Action_DeleteAssetValuationBooks
		public string Action_DeleteAssetValuationBooks
		{
			get
			{
				return "DeleteAssetValuationBookss";
			}
		}
		#endregion
		// Page Paths
		#region Page_AssetValuationBookPagePath
		public string Page_AssetValuationBookPagePath
		{
			get
			{
				// This is the folder prefix for the book pages. For example,
				// Page_CreateAssetValuationBook yields "/Book/AssetValuationBook.aspx", which
				// callers append to PagePath.
				return "/Book/";
			}
		}
		#endregion

		#region Page_CreateAssetValuationBook
		public string Page_CreateAssetValuationBook
		{
			get
			{
				return Page_AssetValuationBookPagePath+"AssetValuationBook.aspx";
			}
		}
		#endregion

		#region Page_AssetValuationBookViewer
		public string Page_AssetValuationBookViewer
		{
			get
			{
				return Page_AssetValuationBookPagePath+"AssetValuationBookViewer.aspx";
			}
		}
		#endregion

		#region Page_AssetValuationBookLookup
		public string Page_AssetValuationBookLookup
		{
			get
			{
				return Page_AssetValuationBookPagePath+"AssetValuationBookLookup.ascx";
			}
		}
		#endregion
		#region Page_AssetValuationBookSaved
		public string Page_AssetValuationBookSaved
		{
			get
			{
				return Page_AssetValuationBookPagePath+"AssetValuationBookSaved.aspx";
			}
		}
		#endregion

		// Common Pages
		#region Page_DeleteConfirm
		public string Page_DeleteConfirm
		{
			get
			{
				// Unlike the book pages, this path has no folder prefix.
				return "/DeleteConfirm.aspx";
			}
		}
		#endregion
	}
}
