using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IValuationDepreciation
	/// <summary>
	/// A depreciation of a valuation, written by a valuation run.
	/// </summary>
	public partial interface IValuationDepreciation : IComponent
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
	public partial class ValuationDepreciation : BusinessComponent, IValuationDepreciation, IWelririxBatchTask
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

	#region ValuationDepreciation as the depreciation task
	public partial class ValuationDepreciation
	{
		/// <summary>
		/// The batch task of a group depreciation: the condition is an AssetDepreciationCollectionBatchConfig. Each
		/// group's depreciation is written under its run in a transaction of its own; a group with run key -1 has none.
		/// </summary>
		public Result Execute(string condition)
		{
			Result result = Result.Success;
			AssetDepreciationCollectionBatchConfig collection = (AssetDepreciationCollectionBatchConfig)new XmlSerializer(typeof(AssetDepreciationCollectionBatchConfig)).Deserialize(new StringReader(condition));
			foreach (AssetDepreciationBatchConfig config in collection.configs)
			{
				if (config.AssetValuationRunKey == -1)
				{
					continue;
				}
				Result group = BeginTransaction();
				group += DepreciateGroup(config);
				result += group;
				result += group.IsSuccess ? CommitTransaction() : RollBackTransaction();
			}
			return result;
		}

		/// <summary>
		/// Depreciates each valuation of the group in the config's books that was acquired by the calculated-through
		/// date: its depreciations from the day after its last one, its accumulated depreciation, written-down value
		/// and residual life (its values before kept as history of the run); then completes the run.
		/// </summary>
		private Result DepreciateGroup(AssetDepreciationBatchConfig config)
		{
			AssetValuationFunctions functions = new AssetValuationFunctions(CurrentUser);
			IAssetValuationRun run;
			IAssetValuationGroup group;
			Result result = functions.Run.LoadGroupRun(config.AssetValuationRunKey, config.SelectedAssetValuationGroupKey, out run, out group);
			string[] books = (config.SelectedAssetValuationBookCodes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			int depreciations = 0, valuations = 0;
			foreach (IAssetValuationGroupItem item in group.AssetValuationGroupAssetValuations)
			{
				AssetValuation valuation = (AssetValuation)item.AssetValuation;
				if (result.HasFailed || !books.Contains(valuation.BookID.Code) || valuation.AcquisitionDate > config.CalculatedThroughDate)
				{
					continue;
				}
				AssetDepreciationBatchConfig own = new AssetDepreciationBatchConfig();
				own.CalculatedThroughDate = config.CalculatedThroughDate;
				own.EffectiveDate = config.EffectiveDate;
				own.DepreciationRate = config.DepreciationRate == NullDefault.DoubleDefault ? valuation.DepreciationRate : config.DepreciationRate;
				IValuationDepreciationCollection calculated = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", CurrentUser);
				AssetValuationCalculationParameters parameters = new AssetValuationCalculationParameters();
				functions.Depreciation.GetCalculatedDepreciations(valuation, own, calculated, parameters);
				if (calculated.Count == 0)
				{
					continue;
				}
				foreach (IValuationDepreciation depreciation in calculated)
				{
					depreciation.Valuation = valuation;
					depreciation.AssetValuationRun = run;
					result += depreciation.Add();
					depreciations++;
				}
				result += functions.AssetValuation.SetAssetValuationValues(parameters, valuation);
				if (valuation.ExpectedLife != NullDefault.DoubleDefault)
				{
					double used = ((config.CalculatedThroughDate.Date - valuation.AcquisitionDate.Date).Days + 1) / (double)DaysInAYear;
					valuation.ResidualLife = Math.Round(Math.Max(valuation.ExpectedLife - used, 0), 2);
				}
				result += valuation.Update(run.AssetValuationRunNumberKey);
				valuations++;
			}
			result += functions.Run.CompleteValuationRun(run, depreciations, valuations);
			result += run.Update();
			group.LastAssetValuationRun = run.AssetValuationRunNumberKey;
			result += group.Update();
			return result;
		}
	}
	#endregion

	#region IValuationDepreciationCollection
	public partial interface IValuationDepreciationCollection : System.Collections.IEnumerable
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
	public partial class ValuationDepreciationCollection : ComponentCollection, IValuationDepreciationCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.ValuationDepreciation"; }
		}

		/// <summary>
		/// Reads the valuation's depreciations in date order.
		/// </summary>
		internal Result LoadByValuation(int valuationKey)
		{
			Result result = Result.Success;
			Items.Clear();
			DataTable keys = GetProvider().Query("SELECT RECLNO FROM ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE WHERE ASSVALKEY = @key ORDER BY DEPRECDATE, RECLNO",
				new Dictionary<string, object> { { "key", valuationKey } });
			foreach (DataRow row in keys.Rows)
			{
				ValuationDepreciation depreciation = (ValuationDepreciation)NewChild();
				depreciation.DepreciationKey = Convert.ToInt32(row[0]);
				result += depreciation.LoadByKey();
			}
			return result;
		}
	}
	#endregion
}
