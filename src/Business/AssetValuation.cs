using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region DepreciationMethod
	/// <summary>
	/// How a valuation depreciates. Some methods go by two names in different screens;
	/// DEPRECTYPE 3 is diminishing value (reducing balance).
	/// </summary>
	public enum DepreciationMethod
	{
		None = 0,
		Straight = 1,
		STRAIGHTLINE = Straight,
		Prime = 2,
		Diminish = 3,
		DIMINISHINGVALUE = Diminish,
		Reducing = 4,
		NoDepreciation = 5,
		Custom = 6,
		NetReducing = Diminish,
		StraightRatePrewriteOff = 8,
		NetReducingRatePrewriteOff = 9,
		NetReducingRatePostWriteOff = 10
	}
	#endregion

	#region IAssetValuation
	/// <summary>
	/// An asset's valuation in one book; the module's local strings are loaded through it.
	/// </summary>
	public interface IAssetValuation : IComponent
	{
		int ValuationKey { get; set; }
		IAssetType AssetType { get; set; }
		IAsset Asset { get; set; }
		IAssetValuationBook BookID { get; set; }
		DepreciationMethod DepreciationType { get; set; }
		double DepreciationRate { get; set; }
		DateTime AcquisitionDate { get; set; }
		decimal InitialCost { get; set; }
		decimal RevaluedAmount { get; set; }
		decimal ResidualValue { get; set; }
		double ExpectedLife { get; set; }
		decimal AccumulatedDepreciation { get; set; }
		decimal ProfitLoss { get; set; }
		decimal WrittenDownValue { get; set; }
		decimal CapitalExpense { get; set; }
		DateTime ValuationDate { get; set; }
		DateTime DisposalDate { get; set; }
		decimal DisposalValue { get; set; }
		DateTime DisposalJournalDate { get; set; }
		DateTime ToBeSoldDate { get; set; }
		IValuationDepreciationCollection ValuationDepreciations { get; }
		Result Update(int runNumberKey);
		Welririx.Resources.IBudgetNumber DisposalBudgetKey { get; set; }
		Result CalculateDepreciationsAndUpdate();
		Result AddJournalDetails(decimal amount, AssetValuationJournalTranType transactionType);
		Result RemoveFromValuationGroups();
		Result GetAssociatedValuationGroups(out DataSet groups);
		Result Clear();
	}
	#endregion

	#region IAssetValuationCollection
	public interface IAssetValuationCollection : System.Collections.IEnumerable
	{
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
	}
	#endregion

	#region AssetValuationCollection
	/// <summary>
	/// A list of valuations, such as the other valuations of an asset.
	/// </summary>
	public class AssetValuationCollection : ComponentCollection, IAssetValuationCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuation"; }
		}
	}
	#endregion

	#region AssetValuation
	/// <summary>
	/// Component AssetValuation, stored in ASSVALUE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE")]
	public partial class AssetValuation : BusinessComponent, IAssetValuation
	{
		private IValuationDepreciationCollection m_ValuationDepreciations;
		private ValuationRevenueCollection m_ValuationRevenues;
		private RevaluationCollection m_Revaluations;

		public AssetValuation()
		{
			DepreciationRate = NullDefault.DoubleDefault;
			ExpectedLife = NullDefault.DoubleDefault;
			ResidualLife = NullDefault.DoubleDefault;
			InitialCost = ResidualValue = TaxValuation = InsuranceValuation = NullDefault.DecimalDefault;
			AccumulatedDepreciation = CapitalExpense = MaintenanceExpense = RevaluedAmount = NullDefault.DecimalDefault;
			WrittenDownValue = ProfitLoss = DisposalValue = NullDefault.DecimalDefault;
			RunNumberKey = NullDefault.IntDefault;
		}

		#region Properties
		[Column("ASSVALKEY", Key = true, Generated = true)]
		public int ValuationKey { get; set; }

		[Reference("ASSETTYPE", "Welririx.AssetManagement.AssetType")]
		public IAssetType AssetType { get { return (IAssetType)GetReference("AssetType"); } set { SetReference("AssetType", value); } }

		[Reference("ASSETKEY", "Welririx.AssetManagement.Asset")]
		public IAsset Asset { get { return (IAsset)GetReference("Asset"); } set { SetReference("Asset", value); } }

		[Reference("BOOKCODE", "Welririx.AssetManagement.AssetValuation.AssetValuationBook")]
		public IAssetValuationBook BookID { get { return (IAssetValuationBook)GetReference("BookID"); } set { SetReference("BookID", value); } }

		[Column("DEPRECTYPE")]
		public DepreciationMethod DepreciationType { get; set; }
		[Column("DEPRECRATE")]
		public double DepreciationRate { get; set; }
		[Column("ACQDATE")]
		public DateTime AcquisitionDate { get; set; }
		[Column("ACQTYPE")]
		public string AcquisitionType { get; set; }
		[Column("INITCOST")]
		public decimal InitialCost { get; set; }
		[Column("RESIDVAL")]
		public decimal ResidualValue { get; set; }
		[Column("EXPLIFE")]
		public double ExpectedLife { get; set; }
		[Column("RESIDLIFE")]
		public double ResidualLife { get; set; }
		[Column("TAXVAL")]
		public decimal TaxValuation { get; set; }
		[Column("INSVAL")]
		public decimal InsuranceValuation { get; set; }
		[Column("ACCDEPREC")]
		public decimal AccumulatedDepreciation { get; set; }
		[Column("CAPTLEXP")]
		public decimal CapitalExpense { get; set; }
		[Column("CAPEXPDATE")]
		public DateTime CapitalExpenditureDate { get; set; }
		[Column("MAINTEXP")]
		public decimal MaintenanceExpense { get; set; }
		[Column("REVALAMT")]
		public decimal RevaluedAmount { get; set; }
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
		/// <summary>When the disposal was journalled.</summary>
		[Column("DISPJRNLDATE")]
		public DateTime DisposalJournalDate { get; set; }
		[Column("DISPDESC")]
		public string DisposalDescription { get; set; }
		/// <summary>The budget number the disposal proceeds go to.</summary>
		[Reference("DISPBUDGETKEY", "Welririx.Resources.BudgetNumber")]
		public Welririx.Resources.IBudgetNumber DisposalBudgetKey { get { return (Welririx.Resources.IBudgetNumber)GetReference("DisposalBudgetKey"); } set { SetReference("DisposalBudgetKey", value); } }
		[Column("TOBESOLDDATE")]
		public DateTime ToBeSoldDate { get; set; }
		[Column("HELDSALEDESC")]
		public string HeldForSaleDescription { get; set; }
		[Column("COMMENTS")]
		public string Comments { get; set; }
		/// <summary>The last valuation run that changed this valuation.</summary>
		[Column("RUNKEY")]
		public int RunNumberKey { get; set; }

		/// <summary>The valuation's stored depreciations, read when first used.</summary>
		public IValuationDepreciationCollection ValuationDepreciations
		{
			get
			{
				if (m_ValuationDepreciations == null)
				{
					m_ValuationDepreciations = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", CurrentUser);
					if (ValuationKey != NullDefault.IntDefault)
					{
						((ValuationDepreciationCollection)m_ValuationDepreciations).LoadByValuation(ValuationKey);
					}
				}
				return m_ValuationDepreciations;
			}
		}

		/// <summary>The valuation's revenues, read when first used.</summary>
		public ValuationRevenueCollection ValuationRevenues
		{
			get
			{
				if (m_ValuationRevenues == null)
				{
					m_ValuationRevenues = (ValuationRevenueCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationRevenueCollection", CurrentUser);
					m_ValuationRevenues.LoadByValuation(ValuationKey);
				}
				return m_ValuationRevenues;
			}
		}

		/// <summary>The valuation's revaluations, read when first used.</summary>
		public RevaluationCollection Revaluations
		{
			get
			{
				if (m_Revaluations == null)
				{
					m_Revaluations = (RevaluationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.RevaluationCollection", CurrentUser);
					LoadRevaluations();
				}
				return m_Revaluations;
			}
		}

		private Result LoadRevaluations()
		{
			Welririx.Core.Data.DBOperativeCollection criteria = new Welririx.Core.Data.DBOperativeCollection();
			criteria.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement.AssetValuation", "Revaluation.Valuation", Welririx.Core.Data.ComparisonOperator.Equal, ValuationKey));
			return m_Revaluations.Load(criteria);
		}
		#endregion

		#region LoadByKey
		/// <summary>
		/// Loads the valuation; its depreciations, revenues and revaluations already read are read again in place.
		/// </summary>
		public override Result LoadByKey()
		{
			Result result = base.LoadByKey();
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				if (m_ValuationDepreciations != null)
				{
					result += ((ValuationDepreciationCollection)m_ValuationDepreciations).LoadByValuation(ValuationKey);
				}
				if (m_ValuationRevenues != null)
				{
					result += m_ValuationRevenues.LoadByValuation(ValuationKey);
				}
				if (m_Revaluations != null && LoadRevaluations().HasFailed)
				{
					result += new Result(this, 1, ResultSeverity.Error, "The revaluations could not be read", null);
				}
			}
			return result;
		}
		#endregion

		#region Add
		/// <summary>
		/// Adds the valuation under a new key; without a written down value it starts at the
		/// initial cost less the accumulated depreciation.
		/// </summary>
		public override Result Add()
		{
			if (WrittenDownValue == NullDefault.DecimalDefault && InitialCost != NullDefault.DecimalDefault)
			{
				WrittenDownValue = InitialCost - (AccumulatedDepreciation == NullDefault.DecimalDefault ? 0 : AccumulatedDepreciation);
			}
			Result result = base.Add();
			if (result.IsSuccess && InitialCost != NullDefault.DecimalDefault)
			{
				result += AddJournalDetails(InitialCost, AssetValuationJournalTranType.InitialCost);
			}
			return result;
		}
		#endregion

		#region AddJournalDetails
		/// <summary>
		/// Keeps an amount to be journalled (the initial cost, dated at acquisition, or a change to it, dated today)
		/// under run 1, the initial costs, until a run's journal takes it.
		/// </summary>
		public Result AddJournalDetails(decimal amount, AssetValuationJournalTranType transactionType)
		{
			IAssetValuationJournalDetails details = (IAssetValuationJournalDetails)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationJournalDetails", CurrentUser);
			details.ValuationKey = this;
			details.AssValRunKey.AssetValuationRunNumberKey = 1;
			details.TransactionDate = transactionType == AssetValuationJournalTranType.InitialCost ? AcquisitionDate : ServerApplication.GetDateToday();
			details.TransactionType = transactionType;
			details.Amount = amount;
			return details.Add();
		}
		#endregion

		#region Update
		/// <summary>
		/// Stores the valuation with the run that changed it; its stored values from before are kept as a
		/// ValuationHistory row of that run.
		/// </summary>
		public Result Update(int runNumberKey)
		{
			Result result = KeepHistory(runNumberKey);
			if (result.IsSuccess)
			{
				RunNumberKey = runNumberKey;
				result += base.Update();
			}
			return result;
		}

		/// <summary>
		/// Stores a change made outside a run; its stored values from before are kept as a ValuationHistory row.
		/// </summary>
		public override Result Update()
		{
			Result result = KeepHistory(NullDefault.IntDefault);
			if (result.IsSuccess)
			{
				result += base.Update();
			}
			return result;
		}

		/// <summary>
		/// Stores values a rollback gave back from the history, keeping no history of them.
		/// </summary>
		internal Result UpdateRestored()
		{
			return base.Update();
		}

		private Result KeepHistory(int runNumberKey)
		{
			AssetValuation stored = new AssetValuation { CurrentUser = CurrentUser, ValuationKey = ValuationKey };
			Result result = stored.LoadByKey();
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				ValuationHistory history = (ValuationHistory)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationHistory", CurrentUser);
				history.Keep(stored, runNumberKey);
				result = history.Add();
			}
			return result;
		}
		#endregion

		#region CalculateDepreciationsAndUpdate
		/// <summary>
		/// For a disposal: depreciates the valuation through its disposal date (its held-for-sale date when that comes
		/// first) under a Disposal run, and stores it with its values and profit or loss at disposal.
		/// </summary>
		public Result CalculateDepreciationsAndUpdate()
		{
			AssetValuationFunctions functions = new AssetValuationFunctions(CurrentUser);
			AssetValuationCalculationParameters parameters = new AssetValuationCalculationParameters();
			AssetDepreciationBatchConfig config = new AssetDepreciationBatchConfig();
			config.DepreciationRate = DepreciationRate;
			config.CalculatedThroughDate = ToBeSoldDate > DateTime.MinValue && ToBeSoldDate < DisposalDate ? ToBeSoldDate : DisposalDate;
			IValuationDepreciationCollection depreciations = (IValuationDepreciationCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationDepreciationCollection", CurrentUser);
			Result result;
			try
			{
				config.EffectiveDate = functions.Period.GetAccountPeriodEndDateByDate(config.CalculatedThroughDate);
				functions.Depreciation.GetCalculatedDepreciations(this, config, depreciations, parameters);
			}
			catch (DepreciationException ex)
			{
				return ex.InnerResult;
			}
			catch (DepreciationCriticalException ex)
			{
				return ex.InnerResult;
			}
			IAssetValuationRun run = functions.Run.StartValuationRun(config.CalculatedThroughDate, null, AssValRunType.Disposal, DateTime.Now, DateTime.Now);
			result = run.Add();
			foreach (IValuationDepreciation depreciation in depreciations)
			{
				depreciation.Valuation = this;
				depreciation.AssetValuationRun = run;
				result += depreciation.Add();
			}
			if (depreciations.Count > 0)
			{
				result += functions.AssetValuation.SetAssetValuationValues(parameters, this);
			}
			result += functions.AssetValuation.SetProfitLossWdvOnDisposal(this);
			result += functions.Run.CompleteValuationRun(run, depreciations.Count, 1);
			result += run.Update();
			if (result.IsSuccess)
			{
				result += Update(run.AssetValuationRunNumberKey);
			}
			return result;
		}
		#endregion

		#region GetAssociatedValuationGroups
		/// <summary>
		/// The groups that hold the other valuations of the same asset, with the valuation each holds.
		/// </summary>
		public Result GetAssociatedValuationGroups(out DataSet groups)
		{
			groups = new DataSet();
			try
			{
				groups.Tables.Add(GetProvider().Query("SELECT g.GROUPKEY AS \"gcAssociatedGroupKey\", g.GROUPID AS \"gcAssociatedGroupID\", g.DESCRIPTION AS \"gcAssociatedGroupDescription\", v.ASSVALKEY AS \"gcAssociatedValuation\""
					+ " FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE v"
					+ " JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE i ON i.ASSVALKEY = v.ASSVALKEY"
					+ " JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP g ON g.GROUPKEY = i.GROUPKEY"
					+ " WHERE v.ASSETKEY = @asset AND v.ASSVALKEY <> @key ORDER BY g.GROUPID, v.ASSVALKEY",
					new Dictionary<string, object> { { "asset", Asset.AssetKey }, { "key", ValuationKey } }));
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
		#endregion

		#region RemoveFromValuationGroups
		/// <summary>
		/// Takes the valuation out of every valuation group.
		/// </summary>
		public Result RemoveFromValuationGroups()
		{
			try
			{
				GetProvider().Execute("DELETE FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE WHERE ASSVALKEY = @key",
					new Dictionary<string, object> { { "key", ValuationKey } });
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
		#endregion
	}
	#endregion
}
