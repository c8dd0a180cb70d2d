// Stand-ins for the asset register's applets and its asset control (a sibling module's UI): the asset info viewer,
// the asset group lookup, and the asset type/asset picker that valuation pages embed. Not the real module.
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
	public class AssetInfoViewerPage : InfoViewerPage { }

	/// <summary>Shows one asset.</summary>
	public class AssetInfoViewerApplet : InfoViewerApplet
	{
		public Result InitView(object assetKey, bool zoom)
		{
			IAsset asset = NewComponent<IAsset>();
			asset.AssetKey = Converter.CastToInt(assetKey);
			Result result = asset.LoadByKey();
			CompList.Add(asset, "Asset");
			if (result.IsSuccess && !result.IsNoDataFound) result += OpenWindow("/AssetInfoViewer.aspx", 600, 300);
			return result;
		}
	}

	/// <summary>Looks up asset groups; returns the chosen group's key.</summary>
	public class AssetGroupLookupApplet : GenericSearchApplet
	{
		public Result InitView(bool modal, bool initialSearch, bool zoom)
		{
			return InitView("Welririx.AssetManagement.AssetGroup", "AssetGroup.GroupKey", false);
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>The asset register's asset picker: its drop-down child lists the asset types, after a
	/// "no type" entry whose value is the placeholder Welririx.AssetManagement.AssetControl_NULLApplet.</summary>
	public class AssetControl : ControlBase
	{
		protected override void AddedControl(System.Web.UI.Control control, int index)
		{
			base.AddedControl(control, index);
			DropDownBox types = control as DropDownBox;
			if (types == null) return;
			types.Items.Add(new DropDownItem("", "Welririx.AssetManagement.AssetControl_NULLApplet", null));
			DataTable table = User.Current.GetProvider().Query("SELECT ASSETTYPE, DESCRIPTION FROM ASSETMANAGEMENT.ASSETTYPE ORDER BY ASSETTYPE", null);
			foreach (DataRow row in table.Rows)
				types.Items.Add(new DropDownItem((string)row["DESCRIPTION"], Converter.CastToString(row["ASSETTYPE"]), null));
		}
	}
}
