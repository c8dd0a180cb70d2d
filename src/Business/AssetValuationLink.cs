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
		Result Clear();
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

		#region Add, Update
		/// <summary>The valuation whose key is missing or not stored.</summary>
		public const long CodeValuationDoesNotExist = 323311180023481;
		/// <summary>A valuation linked to itself.</summary>
		public const long CodeInvalidLink = 323311180023999;
		/// <summary>A from date after the to date.</summary>
		public const long CodeLinkDatesInvalid = 323311180023998;

		public override Result Add()
		{
			Result result = Check();
			return result.IsSuccess ? base.Add() : result;
		}

		public override Result Update()
		{
			Result result = Check();
			return result.IsSuccess ? base.Update() : result;
		}

		/// <summary>
		/// Both valuations are stored and differ, and the dates, when both given, are in order.
		/// </summary>
		private Result Check()
		{
			foreach (IAssetValuation side in new[] { Valuation, LinkedValuation })
			{
				AssetValuation stored = new AssetValuation { CurrentUser = CurrentUser, ValuationKey = side.ValuationKey };
				Result found = stored.CheckInDatabase();
				if (found.HasFailed || found.IsNoDataFound)
				{
					return new Result(this, CodeValuationDoesNotExist, ResultSeverity.Error, "Valuation " + side.ValuationKey + " does not exist");
				}
			}
			if (Valuation.ValuationKey == LinkedValuation.ValuationKey)
			{
				return new Result(this, CodeInvalidLink, ResultSeverity.Error, "A valuation cannot be linked to itself");
			}
			if (FromDate != NullDefault.DateTimeDefault && ToDate != NullDefault.DateTimeDefault && FromDate > ToDate)
			{
				return new Result(this, CodeLinkDatesInvalid, ResultSeverity.Error, "The from date is after the to date");
			}
			return Result.Success;
		}
		#endregion
	}
	#endregion

	#region IAssetValuationLinkCollection
	public interface IAssetValuationLinkCollection : System.Collections.IEnumerable
	{
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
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
