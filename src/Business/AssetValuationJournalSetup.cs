using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IAssetValuationJournalSetup
	/// <summary>
	/// The budget-number setup of one journal transaction (group and type): the debit and credit formulas,
	/// handlers of the event "BudgetNumberFormula" that give a valuation's budget numbers.
	/// </summary>
	public interface IAssetValuationJournalSetup : IComponent
	{
		string TransactionGroup { get; set; }
		string TransactionType { get; set; }
		IEventHandler DebitBudgetNumberFormula { get; }
		IEventHandler CreditBudgetNumberFormula { get; }
		Result LoadBudgetNumbersByGroupAndType(string transactionGroup, string transactionType);
		Result CreateBudgetNumbers(string transactionGroup, string transactionType);
		Result ModifyBudgetNumbers(string transactionGroup, string transactionType);
		Result Clear();
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
	}
	#endregion

	#region AssetValuationJournalSetup
	/// <summary>
	/// Component AssetValuationJournalSetup, stored in ASSVALJRNLSETUP, one row a transaction group and type.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLSETUP")]
	public class AssetValuationJournalSetup : BusinessComponent, IAssetValuationJournalSetup
	{
		private const string m_FormulaMoniker = "Welririx.Core.EventHandler";

		[Column("SETUPKEY", Key = true, Generated = true)]
		public int JournalSetupKey { get; set; }

		[Column("TRANGROUP")]
		public string TransactionGroup { get; set; }

		[Column("TRANTYPE")]
		public string TransactionType { get; set; }

		[Reference("DRFORMULA", m_FormulaMoniker)]
		public IEventHandler DebitBudgetNumberFormula { get { return (IEventHandler)GetReference("DebitBudgetNumberFormula"); } }

		[Reference("CRFORMULA", m_FormulaMoniker)]
		public IEventHandler CreditBudgetNumberFormula { get { return (IEventHandler)GetReference("CreditBudgetNumberFormula"); } }

		#region Budget numbers
		/// <summary>
		/// Loads the setup of the group and type; NoDataFound, with the picked formulas kept, when there is none.
		/// </summary>
		public Result LoadBudgetNumbersByGroupAndType(string transactionGroup, string transactionType)
		{
			return LoadWhere("TRANGROUP = @group AND TRANTYPE = @type",
				new Dictionary<string, object> { { "group", transactionGroup }, { "type", transactionType } });
		}

		/// <summary>
		/// Adds the setup of the group and type with the picked formulas.
		/// </summary>
		public Result CreateBudgetNumbers(string transactionGroup, string transactionType)
		{
			TransactionGroup = transactionGroup;
			TransactionType = transactionType;
			return Add();
		}

		/// <summary>
		/// Stores the picked formulas in the loaded setup of the group and type.
		/// </summary>
		public Result ModifyBudgetNumbers(string transactionGroup, string transactionType)
		{
			TransactionGroup = transactionGroup;
			TransactionType = transactionType;
			return Update();
		}

		/// <summary>
		/// Empties the component: no setup, no formulas.
		/// </summary>
		public Result Clear()
		{
			JournalSetupKey = NullDefault.IntDefault;
			TransactionGroup = TransactionType = null;
			SetReference("DebitBudgetNumberFormula", ServerApplication.NewComponent(m_FormulaMoniker, CurrentUser));
			SetReference("CreditBudgetNumberFormula", ServerApplication.NewComponent(m_FormulaMoniker, CurrentUser));
			IsLoaded = false;
			return Result.Success;
		}
		#endregion
	}
	#endregion
}
