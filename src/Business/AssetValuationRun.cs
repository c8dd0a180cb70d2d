using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssValRunType
	/// <summary>
	/// What a valuation run does; names that stand for one run type share its value.
	/// </summary>
	public enum AssValRunType
	{
		Disposal = 1,
		Disposals = Disposal,
		/// <summary>Depreciation and revaluation runs: the group depreciation and revaluation runs, and a viewer's recalculation (BatchRun).</summary>
		Depreciation = 2,
		RevaluationAndDepreciation = Depreciation,
		RevaluationAndDepreciationDepreciation = Depreciation,
		RevaluationAndDepreciationRevaluation = Depreciation,
		Revaluation = Depreciation,
		Forward = Depreciation,
		BatchRun = Depreciation,
		DepreciationDisposal = 3,
		DisposalDepreciation = DepreciationDisposal,
		CompleteRundownDepreciation = 4,
		CompleteRundownDepreciationPartA = 5,
		CompleteRundownDepreciationPartB = 6
	}
	#endregion

	#region AssetValuationRunStatus
	/// <summary>
	/// Whether a valuation run is still going or has completed.
	/// </summary>
	public enum AssetValuationRunStatus
	{
		Running = 1,
		Complete = 2,
		RolledBack = 3
	}
	#endregion

	#region IAssetValuationRun
	/// <summary>
	/// A valuation run: one batch of depreciations, revaluations or disposals.
	/// </summary>
	public interface IAssetValuationRun : IComponent
	{
		int AssetValuationRunNumberKey { get; set; }
		IAssetValuationGroup AssValGrpKey { get; set; }
		AssValRunType RunType { get; set; }
		AssetValuationRunStatus StatusComplete { get; set; }
		DateTime RevalDepreDate { get; set; }
		DateTime ScheduledDate { get; set; }
		DateTime InitialRunddttm { get; set; }
		DateTime JournalDTTM { get; set; }
		int Depreciations { get; set; }
		int Valuations { get; set; }
		int Revaluations { get; set; }
		object PrimaryKey { get; }
	}
	#endregion

	#region AssetValuationRun
	/// <summary>
	/// Component AssetValuationRun, stored in ASSVALRUN.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN")]
	public class AssetValuationRun : BusinessComponent, IAssetValuationRun
	{
		[Column("RUNKEY", Key = true, Generated = true)]
		public int AssetValuationRunNumberKey { get; set; }

		/// <summary>The group the run is for; none for a run of one valuation.</summary>
		[Reference("GROUPKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationGroup")]
		public IAssetValuationGroup AssValGrpKey { get { return (IAssetValuationGroup)GetReference("AssValGrpKey"); } set { SetReference("AssValGrpKey", value); } }

		/// <summary>The date the run revalues or depreciates to.</summary>
		[Column("RUNDATE")]
		public DateTime RevalDepreDate { get; set; }

		[Column("RUNTYPE")]
		public AssValRunType RunType { get; set; }

		[Column("STATUS")]
		public AssetValuationRunStatus StatusComplete { get; set; }

		[Column("SCHEDDATE")]
		public DateTime ScheduledDate { get; set; }

		/// <summary>When the run started.</summary>
		[Column("STARTDTTM")]
		public DateTime InitialRunddttm { get; set; }

		/// <summary>When the run's journal entries were generated.</summary>
		[Column("JOURNALDATE")]
		public DateTime JournalDTTM { get; set; }

		/// <summary>The numbers of depreciations, valuations and revaluations the run wrote.</summary>
		[Column("DEPRECCOUNT")]
		public int Depreciations { get; set; }
		[Column("VALCOUNT")]
		public int Valuations { get; set; }
		[Column("REVALCOUNT")]
		public int Revaluations { get; set; }

		/// <summary>The run key, once the run is added.</summary>
		public object PrimaryKey { get { return AssetValuationRunNumberKey; } }
	}
	#endregion

	#region IAssetValuationRunCollection
	public interface IAssetValuationRunCollection : System.Collections.IEnumerable
	{
		Welririx.Core.Data.DataProvider GetProvider();
		Result Add(IAssetValuationRun run);
	}
	#endregion

	#region AssetValuationRunCollection
	/// <summary>
	/// Runs started together, such as one for each group of a depreciation.
	/// </summary>
	public class AssetValuationRunCollection : ComponentCollection, IAssetValuationRunCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuationRun"; }
		}

		public Result Add(IAssetValuationRun run)
		{
			Items.Add(run);
			return Result.Success;
		}
	}
	#endregion
}
