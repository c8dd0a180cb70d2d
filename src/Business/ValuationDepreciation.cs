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
	}
	#endregion

	#region ValuationDepreciation
	/// <summary>
	/// Component ValuationDepreciation, stored in ASSDEPRE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE")]
	public class ValuationDepreciation : BusinessComponent, IValuationDepreciation
	{
		[Column("RECLNO", Key = true, Generated = true)]
		public int DepreciationKey { get; set; }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation Valuation { get { return (IAssetValuation)GetReference("Valuation"); } set { SetReference("Valuation", value); } }

		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssetValuationRun { get { return (IAssetValuationRun)GetReference("AssetValuationRun"); } set { SetReference("AssetValuationRun", value); } }

		[Column("DEPRECDATE")]
		public DateTime CalculatedThroughDate { get; set; }
	}
	#endregion

	#region IValuationDepreciationCollection
	public interface IValuationDepreciationCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		void Clear();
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
