using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IAssetValuationLink
	/// <summary>
	/// A link from a valuation to another valuation, with a capacity and a date range.
	/// </summary>
	public interface IAssetValuationLink : IComponent
	{
		int ValuationLinkKey { get; set; }
		IAssetValuation Valuation { get; set; }
		IAssetValuation LinkedValuation { get; set; }
		ICapacity Capacity { get; set; }
		DateTime FromDate { get; set; }
		DateTime ToDate { get; set; }
	}
	#endregion

	#region AssetValuationLink
	/// <summary>
	/// Component AssetValuationLink, stored in ASSVALLINK.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALLINK")]
	public class AssetValuationLink : BusinessComponent, IAssetValuationLink
	{
		[Column("LINKKEY", Key = true, Generated = true)]
		public int ValuationLinkKey { get; set; }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation Valuation { get { return (IAssetValuation)GetReference("Valuation"); } set { SetReference("Valuation", value); } }

		[Reference("LINKASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation LinkedValuation { get { return (IAssetValuation)GetReference("LinkedValuation"); } set { SetReference("LinkedValuation", value); } }

		[Reference("CAPACITYCODE", "Welririx.AssetManagement.Capacity")]
		public ICapacity Capacity { get { return (ICapacity)GetReference("Capacity"); } set { SetReference("Capacity", value); } }

		[Column("FROMDATE")]
		public DateTime FromDate { get; set; }

		[Column("TODATE")]
		public DateTime ToDate { get; set; }
	}
	#endregion

	#region IAssetValuationLinkCollection
	public interface IAssetValuationLinkCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		object NewChild();
		Result FindByKey(int key, ref IAssetValuationLink link);
		Result RemoveByKey(object key);
	}
	#endregion

	#region AssetValuationLinkCollection
	/// <summary>
	/// The links of a valuation, kept in memory until the valuation is saved.
	/// </summary>
	public class AssetValuationLinkCollection : ComponentCollection, IAssetValuationLinkCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuationLink"; }
		}

		/// <summary>
		/// Finds the link with the key; NoDataFound when there is none.
		/// </summary>
		public Result FindByKey(int key, ref IAssetValuationLink link)
		{
			foreach (IAssetValuationLink item in Items)
			{
				if (item.ValuationLinkKey == key)
				{
					link = item;
					return Result.Success;
				}
			}
			return Result.NoDataFound;
		}

		/// <summary>
		/// Removes the link with the key; NoDataFound when there is none.
		/// </summary>
		public Result RemoveByKey(object key)
		{
			IAssetValuationLink link = null;
			Result result = FindByKey(Converter.CastToInt(key), ref link);
			if (link != null)
			{
				Items.Remove(link);
			}
			return result;
		}
	}
	#endregion
}
