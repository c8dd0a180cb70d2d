using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationJournalTranType
	/// <summary>
	/// The kind of a journal transaction; GetBudgetNumber maps each to its journal setup group and type.
	/// </summary>
	public enum AssetValuationJournalTranType
	{
		None = 0,
		Depreciation = 1,
		StraightLineRecalcDepreciation = 2,
		ReducingBalanceDepreciation = 3,
		ReducingBalanceRecalcDepreciation = 4,
		Disposals = 5,
		Revaluations = 6,
		Capitaladditions = 7,
		InitialCost = 8,
		InitialCostChange = 9,
		/// <summary>The viewer's save writes a change of initial cost under this name.</summary>
		Revalued = InitialCostChange
	}
	#endregion

	#region DebitCreditTransaction
	/// <summary>
	/// The debit/credit flag of a journal row.
	/// </summary>
	public static class DebitCreditTransaction
	{
		public const string c_DEBIT = "D";
		public const string c_CREDIT = "C";
	}
	#endregion

	#region IAssetValuationJournal
	/// <summary>
	/// A journal row of a valuation run, to be posted to the ledger.
	/// </summary>
	public interface IAssetValuationJournal : IComponent
	{
		IAssetValuationRun AssValRunKey { get; set; }
		IAssetValuation ValuationKey { get; set; }
		DateTime TransactionDate { get; set; }
		string AccountingPeriod { get; set; }
		AssetValuationJournalTranType TransType { get; set; }
		string DebitCredit { get; set; }
		string BudgetNumber { get; set; }
		decimal Amount { get; set; }
		string WorkOrderNumber { get; set; }
	}
	#endregion

	#region AssetValuationJournal
	/// <summary>
	/// Component AssetValuationJournal, stored in ASSVALJRNL; each Add inserts a new row.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNL")]
	public class AssetValuationJournal : BusinessComponent, IAssetValuationJournal
	{
		[Column("JRNLKEY", Key = true, Generated = true)]
		public int JournalKey { get; set; }

		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssValRunKey { get { return (IAssetValuationRun)GetReference("AssValRunKey"); } set { SetReference("AssValRunKey", value); } }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation ValuationKey { get { return (IAssetValuation)GetReference("ValuationKey"); } set { SetReference("ValuationKey", value); } }

		[Column("TRANSDATE")]
		public DateTime TransactionDate { get; set; }
		[Column("ACCPERIOD")]
		public string AccountingPeriod { get; set; }
		[Column("TRANSTYPE")]
		public AssetValuationJournalTranType TransType { get; set; }
		[Column("DEBITCREDIT")]
		public string DebitCredit { get; set; }
		[Column("BUDGETNO")]
		public string BudgetNumber { get; set; }
		[Column("AMOUNT")]
		public decimal Amount { get; set; }
		[Column("WONUMBER")]
		public string WorkOrderNumber { get; set; }
	}
	#endregion

	#region IAssetValuationJournalCollection
	public interface IAssetValuationJournalCollection : System.Collections.IEnumerable
	{
		int MaxRecords { get; set; }
		Result Load(DBOperativeCollection select, DBOperativeCollection criteria);
	}

	/// <summary>
	/// Journal rows, loaded by criteria.
	/// </summary>
	public class AssetValuationJournalCollection : ComponentCollection, IAssetValuationJournalCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuationJournal"; }
		}
	}
	#endregion

	#region IAssetValuationJournalDetails
	/// <summary>
	/// An amount waiting to be journalled for a valuation; run key 1 stands for its initial cost.
	/// </summary>
	public interface IAssetValuationJournalDetails : IComponent
	{
		IAssetValuationRun AssValRunKey { get; set; }
		IAssetValuation ValuationKey { get; set; }
		DateTime TransactionDate { get; set; }
		AssetValuationJournalTranType TransactionType { get; set; }
		decimal Amount { get; set; }
	}

	/// <summary>
	/// Component AssetValuationJournalDetails, stored in ASSVALJRNLDET.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLDET")]
	public class AssetValuationJournalDetails : BusinessComponent, IAssetValuationJournalDetails
	{
		[Column("DETKEY", Key = true, Generated = true)]
		public int JournalDetailsKey { get; set; }

		[Reference("RUNKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationRun")]
		public IAssetValuationRun AssValRunKey { get { return (IAssetValuationRun)GetReference("AssValRunKey"); } set { SetReference("AssValRunKey", value); } }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation ValuationKey { get { return (IAssetValuation)GetReference("ValuationKey"); } set { SetReference("ValuationKey", value); } }

		[Column("TRANSDATE")]
		public DateTime TransactionDate { get; set; }
		[Column("TRANSTYPE")]
		public AssetValuationJournalTranType TransactionType { get; set; }
		[Column("AMOUNT")]
		public decimal Amount { get; set; }
	}

	public interface IAssetValuationJournalDetailsCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		int MaxRecords { get; set; }
		Result Load(DBOperativeCollection select, DBOperativeCollection criteria);
	}

	/// <summary>
	/// Journal details, loaded by criteria.
	/// </summary>
	public class AssetValuationJournalDetailsCollection : ComponentCollection, IAssetValuationJournalDetailsCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuationJournalDetails"; }
		}
	}
	#endregion
}
