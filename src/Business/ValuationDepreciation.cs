using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IValuationDepreciation
	/// <summary>
	/// A depreciation of a valuation, written by a valuation run.
	/// </summary>
	public interface IValuationDepreciation : IComponent
	{
		IAssetValuation Valuation { get; set; }
		IAssetValuationRun AssetValuationRun { get; set; }
		DateTime CalculatedThroughDate { get; set; }
		decimal CalculatedDepreciationAmount { get; set; }
		decimal AccumulatedDepreciation { get; set; }
		decimal WrittenDownValue { get; set; }
	}
	#endregion

	#region ValuationDepreciation
	/// <summary>
	/// Component ValuationDepreciation, stored in ASSDEPRE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE")]
	public class ValuationDepreciation : BusinessComponent, IValuationDepreciation
	{
		/// <summary>The days of a year that depreciation is prorated over.</summary>
		public const decimal DaysInAYear = 365m;

		[Column("RECLNO", Key = true, Generated = true)]
		public int DepreciationKey { get; set; }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation Valuation { get { return (IAssetValuation)GetReference("Valuation"); } set { SetReference("Valuation", value); } }

		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssetValuationRun { get { return (IAssetValuationRun)GetReference("AssetValuationRun"); } set { SetReference("AssetValuationRun", value); } }

		[Column("DEPRECDATE")]
		public DateTime CalculatedThroughDate { get; set; }

		/// <summary>The depreciation of the period that ends at CalculatedThroughDate.</summary>
		[Column("DEPRECAMT")]
		public decimal CalculatedDepreciationAmount { get; set; }

		/// <summary>The valuation's accumulated depreciation and written down value after this depreciation.</summary>
		[Column("ACCDEPREC")]
		public decimal AccumulatedDepreciation { get; set; }
		[Column("WRITEDNVAL")]
		public decimal WrittenDownValue { get; set; }
	}
	#endregion

	#region IValuationDepreciationCollection
	public interface IValuationDepreciationCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		void Clear();
		object NewChild();
	}
	#endregion

	#region ValuationDepreciationCollection
	/// <summary>
	/// Depreciations of a valuation.
	/// </summary>
	public class ValuationDepreciationCollection : ComponentCollection, IValuationDepreciationCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.ValuationDepreciation"; }
		}
	}
	#endregion
}
