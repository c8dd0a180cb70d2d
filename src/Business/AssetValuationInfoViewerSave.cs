using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.AssetManagement.AssetValuation
{
	// What the info viewer's save path (DefaultUpdateRule, CompleteDefaultUpdateRule, RecalculateDepreciation,
	// PerformDepreciationForDisposal) calls.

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
	/// The values a recalculation reads of a depreciation: its effective date, rate and flags ("Y" or none).
	/// </summary>
	public partial interface IValuationDepreciation
	{
		DateTime EffectiveDate { get; set; }
		decimal DepreciationRate { get; set; }
		string IsDisposalDateCalculation { get; set; }
		string IsToBeSoldDateCalculation { get; set; }
		string WasRevaluationValueApplied { get; set; }
	}

	public partial class ValuationDepreciation
	{
		[Column("EFFDATE")]
		public DateTime EffectiveDate { get; set; }
		[Column("DEPRECRATE")]
		public decimal DepreciationRate { get; set; }
		[Column("DISPCALC")]
		public string IsDisposalDateCalculation { get; set; }
		[Column("SOLDCALC")]
		public string IsToBeSoldDateCalculation { get; set; }
		[Column("REVALAPPLIED")]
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
		decimal ClosingWrittenDownValue { get; set; }
	}

	/// <summary>
	/// Component AssetValuationMovement, stored in ASSVALMOVE: a valuation's movement in one accounting period.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALMOVE")]
	public class AssetValuationMovement : BusinessComponent, IAssetValuationMovement
	{
		private const string m_Current = "D.RECLNO = (SELECT MAX(M.RECLNO) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE M WHERE M.ASSVALKEY = D.ASSVALKEY AND M.DEPRECDATE = D.DEPRECDATE)";

		[Column("MOVEKEY", Key = true, Generated = true)]
		public int MovementKey { get; set; }
		[Column("ASSVALKEY")]
		public int ValuationKey { get; set; }
		[Column("FISCALYEAR")]
		public int FiscalYear { get; set; }
		[Column("PERIOD")]
		public int Period { get; set; }
		[Column("STARTDATE")]
		public DateTime StartDate { get; set; }
		[Column("ENDDATE")]
		public DateTime EndDate { get; set; }
		[Column("OPENWDV")]
		public decimal OpeningWrittenDownValue { get; set; }
		[Column("DEPRECAMT")]
		public decimal DepreciationAmount { get; set; }
		[Column("REVALAMT")]
		public decimal RevaluationAmount { get; set; }
		[Column("CAPTLAMT")]
		public decimal CapitalAmount { get; set; }
		[Column("CLOSEWDV")]
		public decimal ClosingWrittenDownValue { get; set; }

		/// <summary>
		/// A new movement of the valuation in the period: it opens at the previous movement's closing value (else at the
		/// closing value of the valuation's last movement before the period, else at the written down value of its last
		/// current depreciation before the period, else at its initial cost) and closes less
		/// the period's current depreciations, plus their capital expenses and the period's revaluations (market value
		/// less the written down value before). The period's rows are read from the tables.
		/// </summary>
		public IAssetValuationMovement CreateMovementDataByPeriod(IAccountingPeriodCollection periods, IAccountingPeriod period, AssetValuation valuation, object revaluation, object depreciation, IAssetValuationMovement previous)
		{
			AssetValuationMovement movement = (AssetValuationMovement)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationMovement", CurrentUser);
			movement.ValuationKey = valuation.ValuationKey;
			movement.FiscalYear = period.FiscalYear;
			movement.Period = period.Period;
			movement.StartDate = period.StartDate;
			movement.EndDate = period.EndDate;
			if (previous == null)
			{
				previous = new AssetValuationFunctions.MovementFunctions().GetLast(valuation, period.StartDate);
			}
			Dictionary<string, object> args = new Dictionary<string, object> { { "key", valuation.ValuationKey }, { "start", period.StartDate }, { "end", period.EndDate } };
			object before = GetProvider().Scalar("SELECT D.WRITEDNVAL FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE D WHERE D.ASSVALKEY = @key AND D.DEPRECDATE < @start AND " + m_Current
				+ " ORDER BY D.DEPRECDATE DESC LIMIT 1", args);
			movement.OpeningWrittenDownValue = previous != null ? previous.ClosingWrittenDownValue
				: before != null && !(before is DBNull) ? Convert.ToDecimal(before) : AssetValuationFunctions.Value(valuation.InitialCost);
			DataTable amounts = GetProvider().Query("SELECT COALESCE(SUM(D.DEPRECAMT), 0), COALESCE(SUM(D.CAPTLEXP), 0) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE D"
				+ " WHERE D.ASSVALKEY = @key AND COALESCE(D.EFFDATE, D.DEPRECDATE) BETWEEN @start AND @end AND " + m_Current, args);
			movement.DepreciationAmount = Convert.ToDecimal(amounts.Rows[0][0]);
			movement.CapitalAmount = Convert.ToDecimal(amounts.Rows[0][1]);
			movement.RevaluationAmount = Convert.ToDecimal(GetProvider().Scalar("SELECT COALESCE(SUM(R.MARKETVAL - H.WRITEDNVAL), 0) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSREVAL R"
				+ " JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALHIST H ON H.RUNKEY = R.RUNKEY AND H.ASSVALKEY = R.ASSVALKEY WHERE R.ASSVALKEY = @key AND R.REVALDATE BETWEEN @start AND @end", args));
			movement.ClosingWrittenDownValue = movement.OpeningWrittenDownValue - movement.DepreciationAmount + movement.CapitalAmount + movement.RevaluationAmount;
			return movement;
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
			/// <summary>
			/// The valuation's movement of its latest period; null when it has none.
			/// </summary>
			public IAssetValuationMovement GetLastMovement(IAssetValuation valuation)
			{
				return GetLast(valuation, DateTime.MaxValue);
			}

			/// <summary>
			/// The valuation's movement of its latest period that starts before the date; null when it has none.
			/// </summary>
			internal IAssetValuationMovement GetLast(IAssetValuation valuation, DateTime before)
			{
				object key = valuation.GetProvider().Scalar("SELECT MOVEKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALMOVE WHERE ASSVALKEY = @key AND STARTDATE < @before ORDER BY STARTDATE DESC LIMIT 1",
					new Dictionary<string, object> { { "key", valuation.ValuationKey }, { "before", before } });
				if (key == null || key is DBNull)
				{
					return null;
				}
				AssetValuationMovement movement = (AssetValuationMovement)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationMovement", ((BusinessComponent)valuation).CurrentUser);
				movement.MovementKey = Convert.ToInt32(key);
				movement.LoadByKey().Assert();
				return movement;
			}

			/// <summary>
			/// Deletes the valuation's movement of the period.
			/// </summary>
			public Result DeleteMovementForPeriod(IAssetValuation valuation, IAccountingPeriod period)
			{
				try
				{
					valuation.GetProvider().Execute("DELETE FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALMOVE WHERE ASSVALKEY = @key AND STARTDATE = @start",
						new Dictionary<string, object> { { "key", valuation.ValuationKey }, { "start", period.StartDate } });
					return Result.Success;
				}
				catch (Exception ex)
				{
					return new Result(this, 1, ResultSeverity.SystemError, null, ex);
				}
			}
		}

		public class HistoryFunctions
		{
			/// <summary>
			/// The valuation as it was before the history's run: its stored values with those the history kept (stored
			/// again when store is set).
			/// </summary>
			public IAssetValuation RestoreAssetValuationHistory(ValuationHistory history, bool store)
			{
				AssetValuation valuation = (AssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", history.CurrentUser);
				valuation.ValuationKey = history.ValuationKey;
				valuation.LoadByKey().Assert();
				history.GiveBack(valuation);
				if (store)
				{
					valuation.Update().Assert();
				}
				return valuation;
			}
		}

		public partial class ValidationFunctions
		{
			/// <summary>
			/// A changed valuation is checked as a new one is: its book, its asset and its dates.
			/// </summary>
			public Result ValidateAssetValuation(IAssetValuation edited, IAssetValuation stored, bool isNew)
			{
				return ValidateAssetValuation(edited);
			}
		}

		public partial class ValuationFunctions
		{
			/// <summary>
			/// The valuation's residual life, its expected life when it has none; atRunDate: its expected life less the
			/// years from its acquisition through its valuation date.
			/// </summary>
			public double GetResidualLife(bool atRunDate, IAssetValuation valuation)
			{
				if (atRunDate && valuation.ValuationDate > DateTime.MinValue)
				{
					return Math.Max(valuation.ExpectedLife - ((valuation.ValuationDate.Date - valuation.AcquisitionDate.Date).Days + 1) / (double)ValuationDepreciation.DaysInAYear, 0);
				}
				double residualLife = ((AssetValuation)valuation).DepreciationResidualLife;
				return residualLife != NullDefault.DoubleDefault ? residualLife : valuation.ExpectedLife;
			}
		}

		public partial class DepreciationFunctions
		{
			/// <summary>
			/// A new depreciation (not stored) of the parameters' period, from PeriodStart through CalculatedThroughDate:
			/// an expense first adds its capital expense to the written down value, a revaluation sets it to the market
			/// value with no accumulated depreciation; then the period's depreciation by the method and rate from the cost
			/// (RevaluedAmount, else the initial cost). The parameters move on to the next period with the values after it.
			/// </summary>
			public IValuationDepreciation CreateDepreciation(AssetValuationCalculationParameters parameters)
			{
				IAssetValuation valuation = parameters.AssetValuation;
				decimal cost = parameters.RevaluedAmount != NullDefault.DecimalDefault ? parameters.RevaluedAmount : Value(valuation.InitialCost);
				decimal residual = Value(valuation.ResidualValue);
				decimal life = valuation.ExpectedLife == NullDefault.DoubleDefault ? 0 : (decimal)valuation.ExpectedLife;
				if (parameters.AssValTransType == AssetValuationTransactionType.Expense)
				{
					parameters.WrittenDownValue += parameters.CapitalExpense;
				}
				else if (parameters.AssValTransType == AssetValuationTransactionType.Revaluation)
				{
					parameters.WrittenDownValue = parameters.MarketValue;
					parameters.AccumulatedDepreciation = 0;
				}
				AssetValuation method = new AssetValuation { DepreciationType = parameters.DepreciationType };
				decimal before = parameters.PeriodStart <= valuation.AcquisitionDate.Date ? 0
					: CalculateDepreciationAmount(method, cost, parameters.DepreciationRate, LifeUsed(valuation, parameters.PeriodStart.AddDays(-1)), life, residual);
				decimal after = CalculateDepreciationAmount(method, cost, parameters.DepreciationRate, LifeUsed(valuation, parameters.CalculatedThroughDate), life, residual);
				decimal amount = Math.Max(Math.Min(after - before, parameters.WrittenDownValue - residual), 0);

				IValuationDepreciation depreciation = (IValuationDepreciation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciation", m_User);
				depreciation.Valuation = valuation;
				depreciation.CalculatedThroughDate = parameters.CalculatedThroughDate;
				depreciation.EffectiveDate = parameters.EffectiveDate;
				depreciation.DepreciationType = parameters.DepreciationType;
				depreciation.DepreciationRate = parameters.DepreciationRate;
				depreciation.RevaluedFinalCost = cost;
				depreciation.CapitalExpense = parameters.AssValTransType == AssetValuationTransactionType.Expense ? parameters.CapitalExpense : 0;
				depreciation.IsDisposalDateCalculation = parameters.IsDepreciationForDisposal;
				depreciation.IsToBeSoldDateCalculation = parameters.IsDepreciationHeldForSale;
				depreciation.WasRevaluationValueApplied = parameters.WasRevaluationValueApplied ? "Y" : null;
				depreciation.CalculatedDepreciationAmount = amount;
				depreciation.AccumulatedDepreciation = parameters.AccumulatedDepreciation + amount;
				depreciation.WrittenDownValue = parameters.WrittenDownValue - amount;

				parameters.AccumulatedDepreciation = depreciation.AccumulatedDepreciation;
				parameters.WrittenDownValue = depreciation.WrittenDownValue;
				parameters.PeriodStart = parameters.CalculatedThroughDate.Date.AddDays(1);
				if (life > 0)
				{
					parameters.ResidualLife = Math.Max((double)life - (double)LifeUsed(valuation, parameters.CalculatedThroughDate), 0);
				}
				parameters.nextTempDepreciationKey++;
				return depreciation;
			}

			/// <summary>
			/// The valuation's stored depreciations in date order.
			/// </summary>
			public IValuationDepreciationCollection GetDepreciationsByAssetValuation(IAssetValuation valuation)
			{
				ValuationDepreciationCollection depreciations = (ValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", m_User);
				depreciations.LoadByValuation(valuation.ValuationKey).Assert();
				return depreciations;
			}

			/// <summary>
			/// As the overload without parameter sets, going on from the last set's accumulated depreciation when there is
			/// one; each new depreciation gets a set of its own with its date, values and the config.
			/// </summary>
			public Result GetCalculatedDepreciations(IAssetValuation valuation, AssetDepreciationBatchConfig config, IValuationDepreciationCollection depreciations, AssetValuationCalculationParameters parameters, ref AssetValuationCalculationParametersCollection parameterSets)
			{
				if (parameterSets.Count > 0)
				{
					valuation.AccumulatedDepreciation = parameterSets.Item(parameterSets.Count - 1).AccumulatedDepreciation;
				}
				int first = depreciations.Count;
				GetCalculatedDepreciations(valuation, config, depreciations, parameters);
				int index = 0;
				foreach (IValuationDepreciation depreciation in depreciations)
				{
					if (index++ < first)
					{
						continue;
					}
					AssetValuationCalculationParameters set = (AssetValuationCalculationParameters)parameters.Clone();
					set.ADBC = config;
					set.CalculatedThroughDate = depreciation.CalculatedThroughDate;
					set.AccumulatedDepreciation = depreciation.AccumulatedDepreciation;
					set.WrittenDownValue = depreciation.WrittenDownValue;
					parameterSets.Add(set);
				}
				return Result.Success;
			}
		}
	}
	#endregion
}
