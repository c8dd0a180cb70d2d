using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssValRunType
	/// <summary>
	/// What a valuation run does.
	/// </summary>
	public enum AssValRunType
	{
		Disposal = 1
	}
	#endregion

	#region IAssetValuationRun
	/// <summary>
	/// A valuation run: one batch of depreciations, revaluations or disposals.
	/// </summary>
	public interface IAssetValuationRun : IComponent
	{
		int AssetValuationRunNumberKey { get; set; }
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

		[Column("RUNDATE")]
		public DateTime RunDate { get; set; }

		[Column("RUNTYPE")]
		public AssValRunType RunType { get; set; }
	}
	#endregion
}
