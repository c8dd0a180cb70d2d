using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationCalculationParameters
	/// <summary>
	/// What a depreciation calculation carries from one period to the next.
	/// </summary>
	[Serializable]
	public partial class AssetValuationCalculationParameters
	{
		/// <summary>"Y" when the calculation stops at the to-be-sold date.</summary>
		public string IsDepreciationHeldForSale { get; set; }
		/// <summary>"Y" when the calculation runs to the disposal date.</summary>
		public string IsDepreciationForDisposal { get; set; }
		/// <summary>The date the calculation ran through, and the valuation's values at that date.</summary>
		public DateTime CalculatedThroughDate { get; set; }
		public decimal AccumulatedDepreciation { get; set; }
		public decimal WrittenDownValue { get; set; }
	}
	#endregion

	#region AssetDepreciationBatchConfig
	/// <summary>
	/// The settings of a depreciation calculation.
	/// </summary>
	[Serializable]
	public class AssetDepreciationBatchConfig
	{
		/// <summary>No rate: each valuation depreciates by its own.</summary>
		public AssetDepreciationBatchConfig()
		{
			DepreciationRate = NullDefault.DoubleDefault;
		}

		public double DepreciationRate { get; set; }
		public DateTime CalculatedThroughDate { get; set; }
		public DateTime EffectiveDate { get; set; }
		public int SelectedAssetValuationGroupKey { get; set; }
		/// <summary>The books whose valuations depreciate, comma separated.</summary>
		public string SelectedAssetValuationBookCodes { get; set; }
		/// <summary>The run the depreciations are written under; -1: the group has no run.</summary>
		public int AssetValuationRunKey { get; set; }
	}

	/// <summary>
	/// The condition of the task ValuationDepreciation: one config for each group.
	/// </summary>
	public class AssetDepreciationCollectionBatchConfig
	{
		public AssetDepreciationBatchConfig[] configs;
	}
	#endregion

	#region Depreciation exceptions
	/// <summary>
	/// A depreciation calculation that cannot go on; InnerResult says why.
	/// </summary>
	public class DepreciationException : Exception
	{
		public DepreciationException(Result innerResult) : base(innerResult.Description) { InnerResult = innerResult; }
		public Result InnerResult { get; private set; }
	}

	/// <summary>
	/// A depreciation calculation that failed in a way that stops the whole run.
	/// </summary>
	public class DepreciationCriticalException : Exception
	{
		public DepreciationCriticalException(Result innerResult) : base(innerResult.Description) { InnerResult = innerResult; }
		public Result InnerResult { get; private set; }
	}
	#endregion

	#region AssetValuationFunctions
	/// <summary>
	/// The module's shared rules: validation, valuation runs, valuation values, accounting periods and
	/// depreciation.
	/// </summary>
	public partial class AssetValuationFunctions
	{
		public AssetValuationFunctions(User user)
		{
			Validation = new ValidationFunctions(user);
			Run = new RunFunctions(user);
			AssetValuation = new ValuationFunctions();
			Period = new PeriodFunctions(user);
			Depreciation = new DepreciationFunctions(user);
			WOCost = new WorkOrderCostFunctions(user);
		}

		public ValidationFunctions Validation { get; private set; }
		public RunFunctions Run { get; private set; }
		public ValuationFunctions AssetValuation { get; private set; }
		public PeriodFunctions Period { get; private set; }
		public DepreciationFunctions Depreciation { get; private set; }
		public WorkOrderCostFunctions WOCost { get; private set; }

		#region Validation
		public partial class ValidationFunctions
		{
			private readonly User m_User;

			public ValidationFunctions(User user) { m_User = user; }

			/// <summary>
			/// A new valuation needs a stored book and asset, and is not disposed of before it was acquired.
			/// </summary>
			public Result ValidateAssetValuation(IAssetValuation valuation)
			{
				IAssetValuationBook book = (IAssetValuationBook)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook", m_User);
				book.Code = valuation.BookID.Code;
				Result found = book.LoadByKey();
				if (found.HasFailed || found.IsNoDataFound)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuation_InvalidBook", valuation, valuation.BookID.Code), null);
				}
				IAsset asset = (IAsset)ServerApplication.NewComponent("Welririx.AssetManagement.Asset", m_User);
				asset.AssetKey = valuation.Asset.AssetKey;
				found = asset.LoadByKey();
				if (found.HasFailed || found.IsNoDataFound)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuation_InvalidAsset", valuation, valuation.Asset.AssetKey.ToString()), null);
				}
				if (valuation.DisposalDate > DateTime.MinValue && valuation.DisposalDate < valuation.AcquisitionDate)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuation_DisposalBeforeAcquisition", valuation), null);
				}
				return Result.Success;
			}

			/// <summary>
			/// Whether the book's valuations may depreciate through the date: a book of past dates only refuses a
			/// future date, and no valuation of the book may have a depreciation on or after it. checkError says why.
			/// </summary>
			public bool IsValidCalculatedThroughDate(DateTime calculatedThroughDate, IAssetValuationBook book, ref string checkError)
			{
				if (book.DeprecDateOptions == AssetValuationBookDateRestrictions.pastOnly && calculatedThroughDate.Date > ServerApplication.GetDateToday())
				{
					checkError = ServerApplication.Strings.LoadLocalString("AssetDepreciationApplet_FutureCalculatedThroughDate", book, book.Code);
					return false;
				}
				DataTable later = m_User.GetProvider().Query("SELECT DISTINCT D.ASSVALKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE D JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V ON V.ASSVALKEY = D.ASSVALKEY"
					+ " WHERE V.BOOKCODE = @book AND D.DEPRECDATE >= @through ORDER BY D.ASSVALKEY", new Dictionary<string, object> { { "book", book.Code }, { "through", calculatedThroughDate.Date } });
				if (later.Rows.Count > 0)
				{
					checkError = string.Format(ServerApplication.Strings.LoadLocalString("InvalidCalculatedThroughDate", book),
						string.Join(",", later.Rows.Cast<DataRow>().Select(r => r[0].ToString())));
					return false;
				}
				return true;
			}

			/// <summary>
			/// A run can be rolled back when it is the last run of every valuation it changed (a run rolled back is no
			/// valuation's last run) and its journals are not generated.
			/// </summary>
			public Result IsRollBackPossible(IAssetValuationRun run)
			{
				int runKey = run.AssetValuationRunNumberKey;
				if (run.StatusComplete == AssetValuationRunStatus.RolledBack)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationFunctions_RollBackRolledBack", this, runKey.ToString()), null);
				}
				if (run.JournalDTTM > DateTime.MinValue)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationFunctions_RollBackJournalsGenerated", this, runKey.ToString()), null);
				}
				DataTable later = m_User.GetProvider().Query("SELECT DISTINCT H.ASSVALKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALHIST H JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V ON V.ASSVALKEY = H.ASSVALKEY"
					+ " WHERE H.RUNKEY = @run AND V.RUNKEY IS DISTINCT FROM @run ORDER BY H.ASSVALKEY", new Dictionary<string, object> { { "run", runKey } });
				if (later.Rows.Count > 0)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationFunctions_RollBackNotLatestRun", this, runKey.ToString(),
						string.Join(",", later.Rows.Cast<DataRow>().Select(r => r[0].ToString()))), null);
				}
				return Result.Success;
			}
		}
		#endregion

		#region Counts of a selection of valuations
		/// <summary>
		/// The number of books the valuations (by key) are in.
		/// </summary>
		public Result GetValuationBooks(System.Collections.ArrayList valuationKeys, DataProvider provider, out int count)
		{
			return CountOf("SELECT COUNT(DISTINCT V.BOOKCODE) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V WHERE V.ASSVALKEY = ANY(@keys)", valuationKeys, provider, out count);
		}

		/// <summary>
		/// The number of work orders on the valuations' assets that are not completed.
		/// </summary>
		public Result GetOpenWorkOrders(System.Collections.ArrayList valuationKeys, DataProvider provider, out int count)
		{
			return CountOf("SELECT COUNT(*) FROM WORKMANAGEMENT.WORKORDER W WHERE W.COMPLETEDDTTM IS NULL AND W.ASSETKEY IN " + AssetsOf, valuationKeys, provider, out count);
		}

		/// <summary>
		/// The number of inspections of the valuations' assets that are not completed.
		/// </summary>
		public Result GetOpenInspections(System.Collections.ArrayList valuationKeys, DataProvider provider, out int count)
		{
			return CountOf("SELECT COUNT(*) FROM INSPECTIONS.INSPECTION I WHERE I.COMPLETEDATE IS NULL AND I.ASSETKEY IN " + AssetsOf, valuationKeys, provider, out count);
		}

		/// <summary>
		/// The number of service requests on the valuations' assets that are not closed.
		/// </summary>
		public Result GetOpenServiceRequests(System.Collections.ArrayList valuationKeys, DataProvider provider, out int count)
		{
			return CountOf("SELECT COUNT(*) FROM SERVICEREQUESTS.SERVICEREQUEST S WHERE S.CLOSEDATE IS NULL AND S.ASSETKEY IN " + AssetsOf, valuationKeys, provider, out count);
		}

		private const string AssetsOf = "(SELECT V.ASSETKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V WHERE V.ASSVALKEY = ANY(@keys))";

		private Result CountOf(string sql, System.Collections.ArrayList valuationKeys, DataProvider provider, out int count)
		{
			count = 0;
			try
			{
				int[] keys = valuationKeys.Cast<object>().Select(k => Converter.CastToInt(k)).ToArray();
				count = Convert.ToInt32(provider.Scalar(sql, new Dictionary<string, object> { { "keys", keys } }));
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
		#endregion

		#region Values
		/// <summary>A decimal value, 0 when it has none.</summary>
		internal static decimal Value(decimal value)
		{
			return value == NullDefault.DecimalDefault ? 0 : value;
		}

		/// <summary>The cost a valuation depreciates from: its revalued amount, else its initial cost.</summary>
		internal static decimal Cost(IAssetValuation valuation)
		{
			return valuation.RevaluedAmount != NullDefault.DecimalDefault ? valuation.RevaluedAmount : Value(valuation.InitialCost);
		}
		#endregion

		#region Run
		public class RunFunctions
		{
			private readonly User m_User;

			public RunFunctions(User user) { m_User = user; }

			/// <summary>
			/// The run and the group a group task works on, each loaded by its key.
			/// </summary>
			internal Result LoadGroupRun(int runKey, int groupKey, out IAssetValuationRun run, out IAssetValuationGroup group)
			{
				run = (IAssetValuationRun)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun", m_User);
				run.AssetValuationRunNumberKey = runKey;
				Result result = run.LoadByKey();
				group = (IAssetValuationGroup)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroup", m_User);
				group.AssetValuationGroupKey = groupKey;
				result += group.LoadByKey();
				return result;
			}

			/// <summary>
			/// A new depreciation run of the group to the date.
			/// </summary>
			public IAssetValuationRun StartValuationRun(DateTime runDate, IAssetValuationGroup group)
			{
				return StartValuationRun(runDate, group, AssValRunType.Depreciation, DateTime.Now, DateTime.Now);
			}

			/// <summary>
			/// A new run of the type to the date, for the group (none for one valuation), started now.
			/// </summary>
			public IAssetValuationRun StartValuationRun(DateTime runDate, IAssetValuationGroup group, AssValRunType runType)
			{
				return StartValuationRun(runDate, group, runType, DateTime.Now, DateTime.Now);
			}

			/// <summary>
			/// A new, not yet added run of the type to the date, for the group (none for one valuation), started at start;
			/// CompleteValuationRun marks its end.
			/// </summary>
			public IAssetValuationRun StartValuationRun(DateTime runDate, IAssetValuationGroup group, AssValRunType runType, DateTime start, DateTime end)
			{
				IAssetValuationRun run = (IAssetValuationRun)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun", m_User);
				run.RevalDepreDate = runDate;
				if (group != null)
				{
					run.AssValGrpKey = group;
				}
				run.RunType = runType;
				run.InitialRunddttm = start;
				run.StatusComplete = AssetValuationRunStatus.Running;
				return run;
			}

			/// <summary>
			/// Marks the run complete with the numbers of depreciations and valuations it wrote; the caller stores it.
			/// </summary>
			public Result CompleteValuationRun(IAssetValuationRun run, int depreciations, int valuations)
			{
				run.Depreciations = depreciations;
				run.Valuations = valuations;
				run.StatusComplete = AssetValuationRunStatus.Complete;
				return Result.Success;
			}

			/// <summary>
			/// As above, with the number of revaluations the run wrote.
			/// </summary>
			public Result CompleteValuationRun(IAssetValuationRun run, int depreciations, int valuations, int revaluations)
			{
				run.Revaluations = revaluations;
				return CompleteValuationRun(run, depreciations, valuations);
			}
		}
		#endregion

		#region AssetValuation
		public partial class ValuationFunctions
		{
			/// <summary>
			/// Gives the valuation the values a depreciation calculation ended with.
			/// </summary>
			public Result SetAssetValuationValues(AssetValuationCalculationParameters parameters, IAssetValuation valuation)
			{
				valuation.AccumulatedDepreciation = parameters.AccumulatedDepreciation;
				valuation.WrittenDownValue = parameters.WrittenDownValue;
				valuation.ValuationDate = parameters.CalculatedThroughDate;
				return Result.Success;
			}

			/// <summary>
			/// For a disposed valuation: the written down value at disposal is its cost less its accumulated
			/// depreciation, and the profit or loss is the disposal value less that written down value.
			/// </summary>
			public Result SetProfitLossWdvOnDisposal(IAssetValuation valuation)
			{
				if (valuation.DisposalDate > DateTime.MinValue)
				{
					valuation.WrittenDownValue = Cost(valuation) - Value(valuation.AccumulatedDepreciation);
					valuation.ProfitLoss = Value(valuation.DisposalValue) - valuation.WrittenDownValue;
				}
				return Result.Success;
			}
		}
		#endregion

		#region Period
		public class PeriodFunctions
		{
			private readonly User m_User;

			public PeriodFunctions(User user) { m_User = user; }

			/// <summary>
			/// Every accounting period, in date order.
			/// </summary>
			public IAccountingPeriodCollection GetAllAccountingPeriods()
			{
				IAccountingPeriodCollection periods = (IAccountingPeriodCollection)ServerApplication.NewComponent("Welririx.Resources.AccountingPeriodCollection", m_User);
				Result result = periods.GetAllAccountingPeriods();
				if (result.HasFailed)
				{
					throw new DepreciationCriticalException(result);
				}
				return periods;
			}

			/// <summary>
			/// The end of the accounting period that holds the date; a date no period holds throws a DepreciationException.
			/// </summary>
			public DateTime GetAccountPeriodEndDateByDate(DateTime date)
			{
				return PeriodOf(date, GetAllAccountingPeriods()).EndDate;
			}

			/// <summary>
			/// The last day of the fiscal year that holds the date, from the periods.
			/// </summary>
			internal DateTime GetFiscalYearEndDateByDate(DateTime date, IAccountingPeriodCollection periods)
			{
				int year = PeriodOf(date, periods).FiscalYear;
				DateTime end = date;
				foreach (IAccountingPeriod period in periods)
				{
					if (period.FiscalYear == year && period.EndDate > end)
					{
						end = period.EndDate;
					}
				}
				return end;
			}

			/// <summary>
			/// The period of the periods that holds the date; null when none does (throwIfNone: a DepreciationException instead).
			/// </summary>
			public IAccountingPeriod GetAccountPeriodByDate(DateTime date, IAccountingPeriodCollection periods, bool throwIfNone)
			{
				foreach (IAccountingPeriod period in periods)
				{
					if (period.StartDate <= date.Date && date.Date <= period.EndDate)
					{
						return period;
					}
				}
				return throwIfNone ? PeriodOf(date, periods) : null;
			}

			private IAccountingPeriod PeriodOf(DateTime date, IAccountingPeriodCollection periods)
			{
				foreach (IAccountingPeriod period in periods)
				{
					if (period.StartDate <= date.Date && date.Date <= period.EndDate)
					{
						return period;
					}
				}
				throw new DepreciationException(new Result(this, 1, ResultSeverity.Error,
					ServerApplication.Strings.LoadLocalString("AssetValuationFunctions_NoAccountingPeriod", this, date.ToString("yyyy-MM-dd")), null));
			}
		}
		#endregion

		#region Depreciation
		public partial class DepreciationFunctions
		{
			private readonly User m_User;

			public DepreciationFunctions(User user) { m_User = user; }

			/// <summary>
			/// The depreciation accumulated lifeUsedYrs years after acquisition. Straight line (Straight, Prime) takes
			/// (cost less residual value) over the expected life; diminishing value (Diminish, Reducing) takes the rate
			/// in percent of the written down value. Both go by the year, a part year prorated by days over
			/// ValuationDepreciation.DaysInAYear, and never below the residual value; any other method gives nothing.
			/// </summary>
			public decimal CalculateDepreciationAmount(IAssetValuation valuation, decimal cost, decimal rate, decimal lifeUsedYrs, decimal expLifeYrs, decimal residual)
			{
				decimal depreciable = Math.Max(cost - Value(residual), 0);
				decimal years = Math.Max(lifeUsedYrs, 0);
				decimal amount = 0;
				switch (valuation.DepreciationType)
				{
					case DepreciationMethod.Straight:
					case DepreciationMethod.Prime:
						if (expLifeYrs > 0)
						{
							amount = depreciable * Math.Min(years, expLifeYrs) / expLifeYrs;
						}
						break;
					case DepreciationMethod.Diminish:
					case DepreciationMethod.Reducing:
						decimal writtenDown = cost;
						for (int year = 1; year <= years; year++)
						{
							writtenDown -= writtenDown * rate / 100;
						}
						writtenDown -= writtenDown * rate / 100 * (years - Math.Floor(years));
						amount = cost - writtenDown;
						break;
				}
				return Math.Round(Math.Min(Math.Max(amount, 0), depreciable), 2);
			}

			/// <summary>
			/// The depreciation of the collection with the latest calculated-through date; null when it has none.
			/// </summary>
			public IValuationDepreciation GetLastDepreciation(IValuationDepreciationCollection depreciations)
			{
				return depreciations.Cast<IValuationDepreciation>().OrderBy(d => d.CalculatedThroughDate).LastOrDefault();
			}

			/// <summary>
			/// Fills the collection with the valuation's depreciations from the day after its last stored one (else
			/// from its acquisition date) through config.CalculatedThroughDate, one for each fiscal year, and leaves
			/// the date and the values they end with in the parameters.
			/// </summary>
			public void GetCalculatedDepreciations(IAssetValuation valuation, AssetDepreciationBatchConfig config, IValuationDepreciationCollection depreciations, AssetValuationCalculationParameters parameters)
			{
				decimal cost = Cost(valuation);
				decimal residual = Value(valuation.ResidualValue);
				decimal rate = config.DepreciationRate == NullDefault.DoubleDefault ? 0 : (decimal)config.DepreciationRate;
				decimal life = valuation.ExpectedLife == NullDefault.DoubleDefault ? 0 : (decimal)valuation.ExpectedLife;
				decimal accumulated = Value(valuation.AccumulatedDepreciation);

				DateTime from = GetLastDepreciationDate(valuation).AddDays(1);
				if (from == DateTime.MinValue.AddDays(1))
				{
					from = valuation.AcquisitionDate;
				}
				decimal before = from == valuation.AcquisitionDate ? 0 : CalculateDepreciationAmount(valuation, cost, rate, LifeUsed(valuation, from.AddDays(-1)), life, residual);

				PeriodFunctions periodFunctions = new PeriodFunctions(m_User);
				IAccountingPeriodCollection periods = periodFunctions.GetAllAccountingPeriods();
				while (from <= config.CalculatedThroughDate)
				{
					DateTime through = periodFunctions.GetFiscalYearEndDateByDate(from, periods);
					if (through > config.CalculatedThroughDate)
					{
						through = config.CalculatedThroughDate;
					}
					decimal after = CalculateDepreciationAmount(valuation, cost, rate, LifeUsed(valuation, through), life, residual);
					decimal amount = Math.Min(after - before, Math.Max(cost - residual - accumulated, 0));
					if (amount > 0)
					{
						accumulated += amount;
						IValuationDepreciation depreciation = (IValuationDepreciation)depreciations.NewChild();
						depreciation.CalculatedThroughDate = through;
						depreciation.EffectiveDate = config.EffectiveDate;
						depreciation.DepreciationType = valuation.DepreciationType;
						depreciation.DepreciationRate = rate;
						depreciation.IsDisposalDateCalculation = parameters.IsDepreciationForDisposal;
						depreciation.IsToBeSoldDateCalculation = parameters.IsDepreciationHeldForSale;
						depreciation.RevaluedFinalCost = cost;
						depreciation.CalculatedDepreciationAmount = amount;
						depreciation.AccumulatedDepreciation = accumulated;
						depreciation.WrittenDownValue = cost - accumulated;
					}
					before = after;
					from = through.AddDays(1);
				}
				parameters.CalculatedThroughDate = config.CalculatedThroughDate;
				parameters.AccumulatedDepreciation = accumulated;
				parameters.WrittenDownValue = cost - accumulated;
			}

			/// <summary>
			/// The valuation's depreciation before this one; null when it has none.
			/// </summary>
			public IValuationDepreciation GetPreviousDepreciation(IValuationDepreciation depreciation)
			{
				IValuationDepreciationCollection earlier = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", m_User);
				Welririx.Core.Data.DBOperativeCollection criteria = new Welririx.Core.Data.DBOperativeCollection();
				criteria.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationDepreciation.Valuation", Welririx.Core.Data.ComparisonOperator.Equal, depreciation.Valuation.ValuationKey));
				criteria.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationDepreciation.CalculatedThroughDate", Welririx.Core.Data.ComparisonOperator.LessThan, depreciation.CalculatedThroughDate));
				Welririx.Core.Data.DBOperativeCollection sort = new Welririx.Core.Data.DBOperativeCollection();
				sort.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "ValuationDepreciation.CalculatedThroughDate", Welririx.Core.Data.OrderByDirection.Descending));
				earlier.MaxRecords = 1;
				Result result = earlier.Load(null, criteria, sort);
				return result.IsSuccess && !result.IsNoDataFound ? (IValuationDepreciation)earlier[0] : null;
			}

			/// <summary>
			/// The years from the acquisition date through the date, the date included.
			/// </summary>
			private static decimal LifeUsed(IAssetValuation valuation, DateTime through)
			{
				return ((through.Date - valuation.AcquisitionDate.Date).Days + 1) / ValuationDepreciation.DaysInAYear;
			}

			/// <summary>
			/// The date of the valuation's last stored depreciation; MinValue when it has none.
			/// </summary>
			private DateTime GetLastDepreciationDate(IAssetValuation valuation)
			{
				if (valuation.ValuationKey == NullDefault.IntDefault)
				{
					return DateTime.MinValue;
				}
				object last = m_User.GetProvider().Scalar("SELECT MAX(DEPRECDATE) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE WHERE ASSVALKEY = @key",
					new Dictionary<string, object> { { "key", valuation.ValuationKey } });
				return last is DateTime ? (DateTime)last : DateTime.MinValue;
			}
		}
		#endregion

		#region WOCost
		public class WorkOrderCostFunctions
		{
			private readonly User m_User;

			public WorkOrderCostFunctions(User user) { m_User = user; }

			/// <summary>
			/// Adds to the list the capital work orders on the valuation's asset completed by the date (withOpen: also
			/// those not yet completed).
			/// </summary>
			public Result GetCapitalWorkOrders(IAssetValuation valuation, DateTime date, bool withOpen, System.Collections.ArrayList workOrders)
			{
				try
				{
					DataTable found = m_User.GetProvider().Query("SELECT WONUMBER FROM WORKMANAGEMENT.WORKORDER WHERE ASSETKEY = @asset AND WOTYPE = 'CAPITA'"
						+ " AND (COMPLETEDDTTM <= @date OR (@open AND COMPLETEDDTTM IS NULL)) ORDER BY WONUMBER",
						new Dictionary<string, object> { { "asset", valuation.Asset.AssetKey }, { "date", date }, { "open", withOpen } });
					foreach (DataRow row in found.Rows)
					{
						IWorkOrder workOrder = (IWorkOrder)ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrder", m_User);
						workOrder.WorkOrderNumber = (string)row[0];
						workOrder.LoadByKey();
						workOrders.Add(workOrder);
					}
					return Result.Success;
				}
				catch (Exception ex)
				{
					return new Result(this, 1, ResultSeverity.SystemError, null, ex);
				}
			}

			/// <summary>
			/// The work order's cost: the sum of its cost lines.
			/// </summary>
			public decimal CalculateWorkOrderCosts(IWorkOrder workOrder)
			{
				return workOrder.CostLinesTotal;
			}
		}
		#endregion
	}
	#endregion
}
