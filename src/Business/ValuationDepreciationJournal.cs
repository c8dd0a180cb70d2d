/*
 * Adds to the valuation depreciation the method, capital expense, revalued cost and journal date
 * columns of ASSDEPRE that its journal entries take. It also lets the depreciation collection be
 * indexed, and loaded by select and criteria lists, with or without a sort list, under a record
 * limit.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IValuationDepreciation for journals
	/// <summary>
	/// A depreciation's method and values that its journal entries take, and when they were journalled.
	/// </summary>
	public partial interface IValuationDepreciation
	{
		DepreciationMethod DepreciationType { get; set; }
		decimal CapitalExpense { get; set; }
		decimal RevaluedFinalCost { get; set; }
		DateTime JournalDate { get; set; }
	}

	public partial class ValuationDepreciation
	{
		[Column("DEPRECTYPE")]
		public DepreciationMethod DepreciationType { get; set; }
		[Column("CAPTLEXP")]
		public decimal CapitalExpense { get; set; }
		/// <summary>The cost the valuation depreciated from.</summary>
		[Column("REVALCOST")]
		public decimal RevaluedFinalCost { get; set; }
		[Column("JOURNALDATE")]
		public DateTime JournalDate { get; set; }
	}
	#endregion

	#region IValuationDepreciationCollection loaded by criteria
	public partial interface IValuationDepreciationCollection
	{
		int MaxRecords { get; set; }
		/// <summary>
		/// Typed as object, so a caller casts each item to IValuationDepreciation itself, as the
		/// foreach loops over the collection do.
		/// </summary>
		object this[int index] { get; }
		Result Load(DBOperativeCollection select, DBOperativeCollection criteria);
		Result Load(DBOperativeCollection select, DBOperativeCollection criteria, DBOperativeCollection sort);
	}
	#endregion
}
