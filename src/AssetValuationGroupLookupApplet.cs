using System;
using Welririx.Core;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// Searches valuation groups by ID and description in LookupAssetValuationGroupsControl.
	/// </summary>
	public class AssetValuationGroupLookupApplet : Welririx.Search.SearchApplet
	{
		private AssetValuationGroupAppletInfo Info = new AssetValuationGroupAppletInfo();

		public override Result InitView()
		{
			return base.InitView(false, PagePath + Info.Page_AssetValuationGroupLookup);
		}
	}
}
