using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.AssetManagement.AssetValuation
{
	// What the info viewer's save path (DefaultUpdateRule, CompleteDefaultUpdateRule, RecalculateDepreciation,
	// PerformDepreciationForDisposal) calls and nothing else does. The values are plain; the members that
	// calculate or store are issue 14's (J12) and throw until it writes them.

	#region AssetValuationTransactionType
	/// <summary>
	/// What a recalculated depreciation carries: a capital expense, a revaluation or a plain depreciation.
	/// </summary>
	public enum AssetValuationTransactionType
	{
		Depreciation = 0,
		Expense = 1,
		Revaluation = 2
	}
	#endregion

	#region AssetValuationCalculationParameters
	public partial class AssetValuationCalculationParameters
	{
		public IAssetValuation AssetValuation { get; set; }
		public int nextTempDepreciationKey { get; set; }
		public AssetDepreciationBatchConfig ADBC { get; set; }
		public decimal CapitalExpenseRunningTotal { get; set; }
		public decimal RevaluedAmount { get; set; }
		public DateTime PeriodStart { get; set; }
		public double ResidualLife { get; set; }
		public decimal MaintExpenditure { get; set; }
		public short RecalculationNumber { get; set; }
		public decimal DepreciationRate { get; set; }
		public bool WasRevaluationValueApplied { get; set; }
		public decimal CapitalExpense { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DepreciationMethod DepreciationType { get; set; }
		public int originalDeprecKey { get; set; }
		public AssetValuationTransactionType AssValTransType { get; set; }
		public decimal MarketValue { get; set; }

		/// <summary>A copy of the parameters as they stand.</summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// The parameter sets of calculated depreciations, in the order of the depreciations.
	/// </summary>
	[Serializable]
	public class AssetValuationCalculationParametersCollection
	{
		private readonly System.Collections.Generic.List<AssetValuationCalculationParameters> m_Items = new System.Collections.Generic.List<AssetValuationCalculationParameters>();

		public int Count { get { return m_Items.Count; } }
		public void Add(AssetValuationCalculationParameters parameters) { m_Items.Add(parameters); }
		public AssetValuationCalculationParameters Item(int index) { return m_Items[index]; }
	}
	#endregion

	#region ValuationDepreciation
	/// <summary>
	/// The values a recalculation reads of a depreciation (not stored yet).
	/// </summary>
	public partial class ValuationDepreciation
	{
		public DateTime EffectiveDate { get; set; }
		public decimal DepreciationRate { get; set; }
		public string IsDisposalDateCalculation { get; set; }
		public string IsToBeSoldDateCalculation { get; set; }
		public string WasRevaluationValueApplied { get; set; }
	}

	public partial interface IValuationDepreciationCollection
	{
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
		void Add(IValuationDepreciation depreciation);
	}

	public partial class ValuationDepreciationCollection
	{
		public void Add(IValuationDepreciation depreciation)
		{
			Items.Add(depreciation);
		}
	}
	#endregion

	#region AssetValuation
	public partial class AssetValuation
	{
		/// <summary>The residual life that depreciation goes by.</summary>
		public double DepreciationResidualLife { get { return ResidualLife; } set { ResidualLife = value; } }
	}
	#endregion

	#region AssetValuationMovement
	public interface IAssetValuationMovement : IComponent
	{
	}

	public class AssetValuationMovement : BusinessComponent, IAssetValuationMovement
	{
		public IAssetValuationMovement CreateMovementDataByPeriod(IAccountingPeriodCollection periods, IAccountingPeriod period, AssetValuation valuation, object revaluation, object depreciation, IAssetValuationMovement previous)
		{
			throw new NotImplementedException("CreateMovementDataByPeriod: issue 14");
		}
	}
	#endregion

	#region AssetValuationFunctions
	public partial class AssetValuationFunctions
	{
		public MovementFunctions Movement { get { return new MovementFunctions(); } }
		public HistoryFunctions History { get { return new HistoryFunctions(); } }

		public class MovementFunctions
		{
			public IAssetValuationMovement GetLastMovement(IAssetValuation valuation)
			{
				throw new NotImplementedException("GetLastMovement: issue 14");
			}

			public Result DeleteMovementForPeriod(IAssetValuation valuation, IAccountingPeriod period)
			{
				throw new NotImplementedException("DeleteMovementForPeriod: issue 14");
			}
		}

		public class HistoryFunctions
		{
			public IAssetValuation RestoreAssetValuationHistory(ValuationHistory history, bool store)
			{
				throw new NotImplementedException("RestoreAssetValuationHistory: issue 14");
			}
		}

		public partial class ValidationFunctions
		{
			public Result ValidateAssetValuation(IAssetValuation edited, IAssetValuation stored, bool isNew)
			{
				throw new NotImplementedException("ValidateAssetValuation: issue 14");
			}
		}

		public partial class ValuationFunctions
		{
			public double GetResidualLife(bool atRunDate, IAssetValuation valuation)
			{
				throw new NotImplementedException("GetResidualLife: issue 14");
			}
		}

		public partial class DepreciationFunctions
		{
			public IValuationDepreciation CreateDepreciation(AssetValuationCalculationParameters parameters)
			{
				throw new NotImplementedException("CreateDepreciation: issue 14");
			}

			public IValuationDepreciationCollection GetDepreciationsByAssetValuation(IAssetValuation valuation)
			{
				throw new NotImplementedException("GetDepreciationsByAssetValuation: issue 14");
			}

			public Result GetCalculatedDepreciations(IAssetValuation valuation, AssetDepreciationBatchConfig config, IValuationDepreciationCollection depreciations, AssetValuationCalculationParameters parameters, ref AssetValuationCalculationParametersCollection parameterSets)
			{
				throw new NotImplementedException("GetCalculatedDepreciations with parameter sets: issue 14");
			}
		}
	}
	#endregion
}
