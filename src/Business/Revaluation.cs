using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region RevaluateMethod
	/// <summary>
	/// How a revaluation values: by the market value, or gross, by the replacement cost less its depreciation.
	/// </summary>
	public enum RevaluateMethod
	{
		Market = 1,
		MarketValue = Market,
		Gross = 2,
		ReplacementCost = Gross
	}
	#endregion

	#region Batch configs
	/// <summary>
	/// The settings of one group's revaluation by formula.
	/// </summary>
	public class AssetRevaluationBatchConfig
	{
		public int SelectedAssetValuationGroupKey { get; set; }
		/// <summary>The books whose valuations are revalued, comma separated.</summary>
		public string SelectedAssetValuationBookCodes { get; set; }
		/// <summary>The formula's name, and the key of its event handler.</summary>
		public string Formula { get; set; }
		public int FormulaHandlerKey { get; set; }
		public RevaluateMethod RevaluationMethod { get; set; }
		public DateTime ValuedAt { get; set; }
		/// <summary>The run the revaluations are written under.</summary>
		public int AssetValuationRunKey { get; set; }
	}

	/// <summary>
	/// The condition of the task Revaluation: one config for each group.
	/// </summary>
	public class AssetRevaluationCollectionBatchConfig
	{
		public AssetRevaluationBatchConfig[] configs;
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
		IAssetValuationRun AssetValuationRun { get; set; }
		RevaluateMethod RevaluationMethod { get; set; }
		DateTime ValuatedDateTime { get; set; }
		decimal ReplacementCost { get; set; }
		decimal MarketValue { get; set; }
		decimal AccumulatedDepreciation { get; set; }
		/// <summary>The run whose journal took the revaluation, and when.</summary>
		int JournalValuationRun { get; set; }
		DateTime JournalDate { get; set; }
	}
	#endregion

	#region Revaluation
	/// <summary>
	/// Component Revaluation, stored in ASSREVAL. Adding or changing it revalues its valuation: the revalued amount
	/// becomes the market value (Market) or the replacement cost (Gross), the written down value the market value.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSREVAL")]
	public partial class Revaluation : BusinessComponent, IRevaluation, IWelririxBatchTask
	{
		/// <summary>Market, no values yet; no new life or residual value (0): the valuation's stay.</summary>
		public Revaluation()
		{
			RevaluationMethod = RevaluateMethod.Market;
			ReplacementCost = MarketValue = AccumulatedDepreciation = NullDefault.DecimalDefault;
			NewDepreciationRate = NullDefault.DoubleDefault;
			NewExpectedLife = 0;
			NewResidualValue = 0;
		}

		#region Properties
		[Column("REVALKEY", Key = true, Generated = true)]
		public int AssetRevaluationKey { get; set; }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation Valuation { get { return (IAssetValuation)GetReference("Valuation"); } set { SetReference("Valuation", value); } }

		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssetValuationRun { get { return (IAssetValuationRun)GetReference("AssetValuationRun"); } set { SetReference("AssetValuationRun", value); } }

		[Column("REVALMETHOD")]
		public RevaluateMethod RevaluationMethod { get; set; }
		[Column("REVALDATE")]
		public DateTime ValuatedDateTime { get; set; }
		[Column("JOBNO")]
		public string JobNumber { get; set; }
		[Column("VALUEDBY")]
		public string ValuedBy { get; set; }
		[Column("REPLCOST")]
		public decimal ReplacementCost { get; set; }
		[Column("MARKETVAL")]
		public decimal MarketValue { get; set; }
		[Column("CONDITION")]
		public string Condition { get; set; }
		[Column("ACCDEPREC")]
		public decimal AccumulatedDepreciation { get; set; }
		[Column("NEWEXPLIFE")]
		public double NewExpectedLife { get; set; }
		[Column("NEWRESIDVAL")]
		public decimal NewResidualValue { get; set; }
		[Column("NEWDEPRECRATE")]
		public double NewDepreciationRate { get; set; }
		[Column("JRNLRUNKEY")]
		public int JournalValuationRun { get; set; }
		[Column("JOURNALDATE")]
		public DateTime JournalDate { get; set; }
		#endregion

		#region Add, Update
		/// <summary>
		/// Adds the revaluation and revalues its valuation; a second revaluation of the valuation on the same day is
		/// refused (6011).
		/// </summary>
		public override Result Add()
		{
			Result result = CheckOncePerDay();
			if (result.IsSuccess)
			{
				result += base.Add();
			}
			return result.IsSuccess ? result + Revalue() : result;
		}

		/// <summary>
		/// Stores the changed revaluation, and revalues its valuation again only when the values that the
		/// revaluation applies have changed (not when only its journal run and date are stamped); the same day
		/// rule as Add.
		/// </summary>
		public override Result Update()
		{
			Result result = CheckOncePerDay();
			Revaluation stored = new Revaluation { CurrentUser = CurrentUser, AssetRevaluationKey = AssetRevaluationKey };
			if (result.IsSuccess)
			{
				result += stored.LoadByKey();
			}
			if (result.IsSuccess)
			{
				result += base.Update();
			}
			return result.IsSuccess && !SameRevaluedValues(stored) ? result + Revalue() : result;
		}

		private bool SameRevaluedValues(Revaluation stored)
		{
			return stored.IsLoaded && stored.RevaluationMethod == RevaluationMethod && stored.ReplacementCost == ReplacementCost
				&& stored.MarketValue == MarketValue && stored.AccumulatedDepreciation == AccumulatedDepreciation
				&& stored.ValuatedDateTime.Date == ValuatedDateTime.Date && stored.NewExpectedLife == NewExpectedLife
				&& stored.NewResidualValue == NewResidualValue && stored.NewDepreciationRate == NewDepreciationRate;
		}

		private Result CheckOncePerDay()
		{
			if (Exists("ASSETMANAGEMENT_ASSETVALUATION.ASSREVAL", "ASSVALKEY = @valuation AND REVALDATE = @date AND REVALKEY <> @key", new Dictionary<string, object> {
				{ "valuation", Valuation.ValuationKey }, { "date", ValuatedDateTime.Date }, { "key", AssetRevaluationKey } }))
			{
				return new Result(this, 6011, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetRevaluationApplet_OncePerDay", this), null);
			}
			return Result.Success;
		}

		/// <summary>
		/// Gives the valuation the revalued values, and a new life, residual value or rate when one is given; its
		/// values before are kept as history of the revaluation's run.
		/// </summary>
		private Result Revalue()
		{
			IAssetValuation valuation = Valuation;
			valuation.RevaluedAmount = RevaluationMethod == RevaluateMethod.Gross ? ReplacementCost : MarketValue;
			valuation.AccumulatedDepreciation = RevaluationMethod == RevaluateMethod.Gross ? AssetValuationFunctions.Value(AccumulatedDepreciation) : 0;
			valuation.WrittenDownValue = MarketValue;
			valuation.ValuationDate = ValuatedDateTime.Date;
			if (NewExpectedLife > 0)
			{
				valuation.ExpectedLife = NewExpectedLife;
			}
			if (NewResidualValue > 0)
			{
				valuation.ResidualValue = NewResidualValue;
			}
			if (NewDepreciationRate > 0)
			{
				valuation.DepreciationRate = NewDepreciationRate;
			}
			return valuation.Update(AssetValuationRun.AssetValuationRunNumberKey);
		}
		#endregion
	}
	#endregion

	#region Revaluation as the revaluation task
	public partial class Revaluation
	{
		/// <summary>
		/// The batch task of a group revaluation: the condition is an AssetRevaluationCollectionBatchConfig. Each
		/// group is revalued under its run in a transaction of its own.
		/// </summary>
		public Result Execute(string condition)
		{
			Result result = Result.Success;
			AssetRevaluationCollectionBatchConfig collection = (AssetRevaluationCollectionBatchConfig)new XmlSerializer(typeof(AssetRevaluationCollectionBatchConfig)).Deserialize(new StringReader(condition));
			foreach (AssetRevaluationBatchConfig config in collection.configs)
			{
				Result group = BeginTransaction();
				group += RevalueGroup(config);
				result += group;
				result += group.IsSuccess ? CommitTransaction() : RollBackTransaction();
			}
			return result;
		}

		/// <summary>
		/// Revalues each valuation of the group in the config's books by the formula: its value is the new market
		/// value (Market), or the replacement cost (Gross), whose market value is that cost less the depreciation
		/// over the life used; then completes the run. A formula that gives no value fails the group.
		/// </summary>
		private Result RevalueGroup(AssetRevaluationBatchConfig config)
		{
			AssetValuationFunctions functions = new AssetValuationFunctions(CurrentUser);
			IAssetValuationRun run;
			IAssetValuationGroup group;
			Result result = functions.Run.LoadGroupRun(config.AssetValuationRunKey, config.SelectedAssetValuationGroupKey, out run, out group);
			string[] books = (config.SelectedAssetValuationBookCodes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			int revaluations = 0;
			foreach (IAssetValuationGroupItem item in group.AssetValuationGroupAssetValuations)
			{
				IAssetValuation valuation = item.AssetValuation;
				if (result.HasFailed || !books.Contains(valuation.BookID.Code))
				{
					continue;
				}
				object value = null;
				result += ServerApplication.InvokeSpecificEvent(config.FormulaHandlerKey, CurrentUser, ref value, valuation);
				if (result.IsSuccess && value == null)
				{
					result += new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("Revaluation_NoFormulaValue", this, config.Formula, valuation.ValuationKey.ToString()), null);
				}
				if (result.HasFailed)
				{
					continue;
				}
				Revaluation revaluation = (Revaluation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.Revaluation", CurrentUser);
				revaluation.Valuation = valuation;
				revaluation.AssetValuationRun = run;
				revaluation.RevaluationMethod = config.RevaluationMethod;
				revaluation.ValuatedDateTime = config.ValuedAt;
				revaluation.MarketValue = Math.Round(Convert.ToDecimal(value), 2);
				if (config.RevaluationMethod == RevaluateMethod.Gross)
				{
					revaluation.ReplacementCost = revaluation.MarketValue;
					decimal used = (config.ValuedAt.Date - valuation.AcquisitionDate.Date).Days / ValuationDepreciation.DaysInAYear;
					revaluation.AccumulatedDepreciation = functions.Depreciation.CalculateDepreciationAmount(valuation, revaluation.ReplacementCost,
						(decimal)Math.Max(valuation.DepreciationRate, 0), used, (decimal)Math.Max(valuation.ExpectedLife, 0), valuation.ResidualValue);
					revaluation.MarketValue = revaluation.ReplacementCost - revaluation.AccumulatedDepreciation;
				}
				result += revaluation.Add();
				revaluations++;
			}
			result += functions.Run.CompleteValuationRun(run, 0, revaluations, revaluations);
			result += run.Update();
			group.LastAssetValuationRun = run.AssetValuationRunNumberKey;
			result += group.Update();
			return result;
		}
	}
	#endregion

	#region IRevaluationCollection
	public interface IRevaluationCollection : System.Collections.IEnumerable
	{
		int MaxRecords { get; set; }
		Result Load(Welririx.Core.Data.DBOperativeCollection select, Welririx.Core.Data.DBOperativeCollection criteria);
	}
	#endregion

	#region RevaluationCollection
	/// <summary>
	/// Revaluations of a valuation or a run.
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
