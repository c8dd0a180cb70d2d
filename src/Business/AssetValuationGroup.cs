using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IAssetValuationGroup
	/// <summary>
	/// A named group of valuations that are depreciated and revalued together.
	/// </summary>
	public interface IAssetValuationGroup : IComponent
	{
		int AssetValuationGroupKey { get; set; }
		string AssetValuationGroupID { get; set; }
		string Description { get; set; }
		Result LoadByID();
		Result AddValuationToGroup(int valuationKey);
	}
	#endregion

	#region AssetValuationGroup
	/// <summary>
	/// Component AssetValuationGroup, stored in ASSVALGROUP; its valuations in ASSVALGRPASSVALUE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP")]
	public class AssetValuationGroup : BusinessComponent, IAssetValuationGroup
	{
		[Column("GROUPKEY", Key = true, Generated = true)]
		public int AssetValuationGroupKey { get; set; }

		[Column("GROUPID")]
		public string AssetValuationGroupID { get; set; }

		[Column("DESCRIPTION")]
		public string Description { get; set; }

		#region LoadByID
		/// <summary>
		/// Loads the group by its ID; NoDataFound when there is none.
		/// </summary>
		public Result LoadByID()
		{
			return LoadWhere("GROUPID = @id", new Dictionary<string, object> { { "id", AssetValuationGroupID } });
		}
		#endregion

		#region AddValuationToGroup
		/// <summary>
		/// Adds the valuation at the end of the group; a valuation already in the group gives code 6011.
		/// </summary>
		public Result AddValuationToGroup(int valuationKey)
		{
			Dictionary<string, object> keys = new Dictionary<string, object> { { "groupkey", AssetValuationGroupKey }, { "valkey", valuationKey } };
			try
			{
				if (Exists("ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE", "GROUPKEY = @groupkey AND ASSVALKEY = @valkey", keys))
				{
					return new Result(this, 6011, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationGroup_ValuationAlreadyInGroup", this, valuationKey.ToString(), AssetValuationGroupID), null);
				}
				AssetValuationGroupItem item = (AssetValuationGroupItem)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupItem", CurrentUser);
				item.AssetValuationGroup = this;
				item.AssetValuation.ValuationKey = valuationKey;
				item.ComponentOrder = Convert.ToInt32(GetProvider().Scalar("SELECT COUNT(*) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE WHERE GROUPKEY = @groupkey", keys)) + 1;
				return item.Add();
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
		#endregion
	}
	#endregion

	#region IAssetValuationGroupItem
	/// <summary>
	/// A valuation's place in a valuation group.
	/// </summary>
	public interface IAssetValuationGroupItem : IComponent
	{
		int AssetValuationGroupItemKey { get; set; }
		IAssetValuationGroup AssetValuationGroup { get; set; }
		IAssetValuation AssetValuation { get; set; }
		int ComponentOrder { get; set; }
	}
	#endregion

	#region AssetValuationGroupItem
	/// <summary>
	/// Component AssetValuationGroupItem, stored in ASSVALGRPASSVALUE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE")]
	public class AssetValuationGroupItem : BusinessComponent, IAssetValuationGroupItem
	{
		[Column("ITEMKEY", Key = true, Generated = true)]
		public int AssetValuationGroupItemKey { get; set; }

		[Reference("GROUPKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationGroup")]
		public IAssetValuationGroup AssetValuationGroup { get { return (IAssetValuationGroup)GetReference("AssetValuationGroup"); } set { SetReference("AssetValuationGroup", value); } }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation AssetValuation { get { return (IAssetValuation)GetReference("AssetValuation"); } set { SetReference("AssetValuation", value); } }

		[Column("COMPORDER")]
		public int ComponentOrder { get; set; }
	}
	#endregion
}
