using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement.AssetValuation
{
	#region RevaluateMethod
	/// <summary>
	/// How a revaluation values the asset.
	/// </summary>
	public enum RevaluateMethod
	{
		MarketValue = 0,
		ReplacementCost = 1
	}
	#endregion

	#region IRevaluation
	/// <summary>
	/// A revaluation of a valuation, written by a valuation run.
	/// </summary>
	public interface IRevaluation : IComponent
	{
		int AssetRevaluationKey { get; set; }
		IAssetValuation Valuation { get; set; }
		DateTime ValuatedDateTime { get; set; }
		RevaluateMethod RevaluationMethod { get; set; }
		decimal MarketValue { get; set; }
		decimal ReplacementCost { get; set; }
		decimal AccumulatedDepreciation { get; set; }
		int JournalValuationRun { get; set; }
		DateTime JournalDate { get; set; }
	}
	#endregion

	#region Revaluation
	/// <summary>
	/// Component Revaluation, stored in ASSVALREVAL.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALREVAL")]
	public class Revaluation : BusinessComponent, IRevaluation
	{
		[Column("REVALKEY", Key = true, Generated = true)]
		public int AssetRevaluationKey { get; set; }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation Valuation { get { return (IAssetValuation)GetReference("Valuation"); } set { SetReference("Valuation", value); } }

		/// <summary>The run that wrote the revaluation.</summary>
		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssetValuationRun { get { return (IAssetValuationRun)GetReference("AssetValuationRun"); } set { SetReference("AssetValuationRun", value); } }

		[Column("VALDATE")]
		public DateTime ValuatedDateTime { get; set; }
		[Column("REVALMETHOD")]
		public RevaluateMethod RevaluationMethod { get; set; }
		[Column("MARKETVAL")]
		public decimal MarketValue { get; set; }
		[Column("REPLCOST")]
		public decimal ReplacementCost { get; set; }
		[Column("ACCDEPREC")]
		public decimal AccumulatedDepreciation { get; set; }

		/// <summary>The run whose journals took the revaluation, and when.</summary>
		[Column("JRNLRUNKEY")]
		public int JournalValuationRun { get; set; }
		[Column("JOURNALDATE")]
		public DateTime JournalDate { get; set; }
	}
	#endregion

	#region IRevaluationCollection
	public interface IRevaluationCollection : System.Collections.IEnumerable
	{
		int MaxRecords { get; set; }
		Result Load(DBOperativeCollection select, DBOperativeCollection criteria);
	}

	/// <summary>
	/// Revaluations, loaded by criteria.
	/// </summary>
	public class RevaluationCollection : ComponentCollection, IRevaluationCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.Revaluation"; }
		}
	}
	#endregion
}
