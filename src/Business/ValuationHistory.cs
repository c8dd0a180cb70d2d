/*
 * Keeps a valuation's values in ASSVALHIST as they stood before a valuation run changed them, so
 * that they can be put back. Keep copies the stored valuation's key, previous run key, amounts,
 * dates and residual life into the row, and stamps it with the run about to make the change.
 * GiveBack writes the same nine values back onto a valuation. The collection reads these rows by a
 * criteria list.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IValuationHistory
	/// <summary>
	/// A valuation's values from before a valuation run changed them.
	/// </summary>
	public interface IValuationHistory : IComponent
	{
		int AssetValuationHistoryKey { get; set; }
		int ValuationKey { get; set; }
		IAssetValuationRun AssetValuationRun { get; set; }
	}
	#endregion

	#region ValuationHistory
	/// <summary>
	/// Component ValuationHistory, stored in ASSVALHIST.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALHIST")]
	public class ValuationHistory : BusinessComponent, IValuationHistory
	{
		[Column("HISTKEY", Key = true, Generated = true)]
		public int AssetValuationHistoryKey { get; set; }

		/// <summary>
		/// A plain key column rather than a reference, unlike AssetValuationRun; Keep fills it from
		/// the stored valuation.
		/// </summary>
		[Column("ASSVALKEY")]
		public int ValuationKey { get; set; }

		/// <summary>The run that changed the values.</summary>
		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssetValuationRun { get { return (IAssetValuationRun)GetReference("AssetValuationRun"); } set { SetReference("AssetValuationRun", value); } }

		#region The values before the run
		/// <summary>
		/// The run the values came from, unlike RUNKEY, which names the run that replaced them.
		/// GiveBack puts this back as the valuation's RunNumberKey, so the valuation points at its
		/// earlier run again.
		/// </summary>
		[Column("PREVRUNKEY")]
		public int RunNumberKey { get; set; }
		[Column("REVALAMT")]
		public decimal RevaluedAmount { get; set; }
		[Column("ACCDEPREC")]
		public decimal AccumulatedDepreciation { get; set; }
		[Column("WRITEDNVAL")]
		public decimal WrittenDownValue { get; set; }
		[Column("PROFITLOSS")]
		public decimal ProfitLoss { get; set; }
		[Column("VALDATE")]
		public DateTime ValuationDate { get; set; }
		[Column("DISPDATE")]
		public DateTime DisposalDate { get; set; }
		[Column("DISPVAL")]
		public decimal DisposalValue { get; set; }
		[Column("RESIDLIFE")]
		public double ResidualLife { get; set; }
		#endregion

		#region Keep
		/// <summary>
		/// Takes the stored values of the valuation, for the run about to change them.
		/// </summary>
		public void Keep(AssetValuation stored, int runNumberKey)
		{
			ValuationKey = stored.ValuationKey;
			// Sets the key through the AssetValuationRun reference rather than assigning a run
			// component. This is the run doing the change, while the next line takes the
			// valuation's own previous run.
			AssetValuationRun.AssetValuationRunNumberKey = runNumberKey;
			RunNumberKey = stored.RunNumberKey;
			RevaluedAmount = stored.RevaluedAmount;
			AccumulatedDepreciation = stored.AccumulatedDepreciation;
			WrittenDownValue = stored.WrittenDownValue;
			ProfitLoss = stored.ProfitLoss;
			ValuationDate = stored.ValuationDate;
			DisposalDate = stored.DisposalDate;
			DisposalValue = stored.DisposalValue;
			ResidualLife = stored.ResidualLife;
		}

		/// <summary>
		/// Gives the valuation back the values kept: the reverse of Keep.
		/// </summary>
		public void GiveBack(AssetValuation valuation)
		{
			// Only sets the values in memory; nothing here stores the valuation, so it must be
			// updated afterwards. ValuationKey is not compared with the valuation's key before the
			// values are written.
			valuation.RunNumberKey = RunNumberKey;
			valuation.RevaluedAmount = RevaluedAmount;
			valuation.AccumulatedDepreciation = AccumulatedDepreciation;
			valuation.WrittenDownValue = WrittenDownValue;
			valuation.ProfitLoss = ProfitLoss;
			valuation.ValuationDate = ValuationDate;
			valuation.DisposalDate = DisposalDate;
			valuation.DisposalValue = DisposalValue;
			valuation.ResidualLife = ResidualLife;
		}
		#endregion
	}
	#endregion

	#region IValuationHistoryCollection
	public interface IValuationHistoryCollection : System.Collections.IEnumerable
	{
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
	}
	#endregion

	#region ValuationHistoryCollection
	/// <summary>
	/// The history rows of a valuation.
	/// </summary>
	public class ValuationHistoryCollection : ComponentCollection, IValuationHistoryCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.ValuationHistory"; }
		}
	}
	#endregion
}
