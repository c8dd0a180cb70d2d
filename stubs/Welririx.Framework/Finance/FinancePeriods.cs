// Stand-in for the finance periods, a sibling module (Welririx.Resources): fiscal years and their accounting periods,
// stored in schema RESOURCES (stubs/Schema) with sample years 2018-2030, and the ledger's budget numbers. Not the real module.
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region BudgetNumber
	/// <summary>A budget number of the ledger.</summary>
	public interface IBudgetNumber : IComponent
	{
		int BudgetNumberKey { get; set; }
	}

	[Table("RESOURCES.BUDGETNUMBER")]
	public class BudgetNumber : BusinessComponent, IBudgetNumber
	{
		[Column("BUDGETKEY", Key = true, Generated = true)]
		public int BudgetNumberKey { get; set; }
		[Column("BUDGETNUMBER")]
		public string Number { get; set; }
	}
	#endregion

	#region AccountingPeriod
	/// <summary>An accounting period: a numbered part of a fiscal year.</summary>
	public interface IAccountingPeriod : IComponent
	{
		int PeriodKey { get; set; }
		int FiscalYear { get; set; }
		int Period { get; set; }
		DateTime StartDate { get; set; }
		DateTime EndDate { get; set; }
	}

	[Table("RESOURCES.ACCPERIOD")]
	public class AccountingPeriod : BusinessComponent, IAccountingPeriod
	{
		[Column("PERIODKEY", Key = true, Generated = true)]
		public int PeriodKey { get; set; }
		[Column("FISCALYEAR")]
		public int FiscalYear { get; set; }
		[Column("PERIOD")]
		public int Period { get; set; }
		[Column("STARTDATE")]
		public DateTime StartDate { get; set; }
		[Column("ENDDATE")]
		public DateTime EndDate { get; set; }

		/// <summary>All periods, in date order.</summary>
		internal IEnumerable<object> SelectAll()
		{
			DataTable table = GetProvider().Query("SELECT " + ColumnList + " FROM RESOURCES.ACCPERIOD ORDER BY STARTDATE", null);
			foreach (DataRow row in table.Rows)
			{
				AccountingPeriod period = new AccountingPeriod { CurrentUser = CurrentUser };
				period.Fill(row);
				yield return period;
			}
		}
	}

	/// <summary>Accounting periods.</summary>
	public interface IAccountingPeriodCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		Result GetAllAccountingPeriods();
	}

	public class AccountingPeriodCollection : ComponentCollection, IAccountingPeriodCollection
	{
		protected override string ItemMoniker { get { return "Welririx.Resources.AccountingPeriod"; } }

		/// <summary>Loads every accounting period, in date order.</summary>
		public Result GetAllAccountingPeriods()
		{
			try
			{
				Items.Clear();
				Items.AddRange(new AccountingPeriod { CurrentUser = CurrentUser }.SelectAll());
				return Items.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
	}
	#endregion

	#region FiscalYear
	/// <summary>A fiscal year, keyed by its number.</summary>
	public interface IFiscalYear : IComponent
	{
		int FiscalYear { get; set; }
		DateTime StartDate { get; set; }
		DateTime EndDate { get; set; }
	}

	[Table("RESOURCES.FISCALYEAR")]
	public class FiscalYear : BusinessComponent, IFiscalYear
	{
		int year;

		[Column("FISCALYEAR", Key = true)]
		int IFiscalYear.FiscalYear { get { return year; } set { year = value; } }
		[Column("STARTDATE")]
		public DateTime StartDate { get; set; }
		[Column("ENDDATE")]
		public DateTime EndDate { get; set; }
	}

	/// <summary>Fiscal years.</summary>
	public interface IFiscalYearCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		Result GetFiscalYearOfYear(int year);
	}

	public class FiscalYearCollection : ComponentCollection, IFiscalYearCollection
	{
		protected override string ItemMoniker { get { return "Welririx.Resources.FiscalYear"; } }

		/// <summary>Adds the fiscal year of that number; NoDataFound when there is none.</summary>
		public Result GetFiscalYearOfYear(int year)
		{
			IFiscalYear fiscalYear = (IFiscalYear)ServerApplication.NewComponent(ItemMoniker, CurrentUser);
			fiscalYear.FiscalYear = year;
			Result result = fiscalYear.LoadByKey();
			if (result.IsSuccess && !result.IsNoDataFound) Items.Add(fiscalYear);
			return result;
		}
	}
	#endregion
}
