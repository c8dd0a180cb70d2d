/*
 * Tests journal generation and posting from the run number lookup. The constructor seeds valuation
 * 1 in group 1 with a depreciation of 1000 under run 1 and stores a Depreciation/None setup with
 * two freshly inserted formulas. It also leaves run 1 selected in the lookup, so each test fires
 * GenerateJournalEntry or PostJournalEntries on that selection. Setup and Formula insert handler
 * rows and read back their generated keys, which lets tests add setups for other groups and types.
 * Each failure test checks that no journal row is written and that no depreciation gets a journal
 * date.
 */
using System;
using Xunit;

namespace AssetValuation.Tests
{
	public class JournalTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Valuation 1 of book B1 in group 1, depreciated by 1000 (straight line) under depreciation run 1;
		/// the sample formulas 1 ('6100-' + book) and 2 ('1900-' + book) set up for straight-line depreciation; the ledger at the scripts' port.</summary>
		public JournalTests()
		{
			LedgerAtScriptPort();
			// LEDGER.POSTING lies outside the emptied schema, so it is cleared before the posting
			// test counts its rows.
			Sql("DELETE FROM LEDGER.POSTING");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			// Valuation 1 is of asset 4, written down to 9000; the ledger rows posted later carry
			// ASSETKEY 4.
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, EXPLIFE, ACQDATE, INITCOST, WRITEDNVAL)
				VALUES (200, 4, 'B1', 1, 10, '2022-01-01', 10000, 9000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, GROUPKEY, STATUS) VALUES ('2022-12-31', 2, 1, 2)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE (ASSVALKEY, RUNKEY, DEPRECDATE, DEPRECAMT, DEPRECTYPE) VALUES (1, 1, '2022-12-31', 1000, 1)");
			Setup("Depreciation", "None", "'6100-' + BookID", "'1900-' + BookID");
			Ok(Host.Open(NS + "AssetValuationRunNumberLookupApplet"));
			Ok(Host.Rule("Search"));
			// Only one run exists, so row 1 of the search is run 1.
			Host.Select("GDAssetValuationRunNumber", 1);
		}

		/// <summary>The setup of a journal type whose debit and credit budget numbers are formulas of that code.</summary>
		void Setup(string group, string type, string debit, string credit)
		{
			// Group and type are bound as @p0 and @p1. The formula keys are spliced in as
			// integers, because each Formula call has already run its own insert.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLSETUP (TRANGROUP, TRANTYPE, DRFORMULA, CRFORMULA) VALUES (@p0, @p1, " + Formula(debit) + ", " + Formula(credit) + ")", group, type);
		}

		int Formula(string code)
		{
			// The display name and the code are both the formula text. RETURNING hands back the
			// new HANDLERKEY.
			return Convert.ToInt32(Host.User.GetProvider().Scalar("INSERT INTO CORE.EVENTHANDLER (OWNER, EVENTNAME, DISPNAME, CODE) VALUES"
				+ " ('Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetup', 'BudgetNumberFormula', @p0, @p0) RETURNING HANDLERKEY",
				new[] { new System.Collections.Generic.KeyValuePair<string, object>("p0", code) }));
		}

		[Fact]
		public void GenerateWritesADebitAndACreditRowForEachEntry()
		{
			Ok(Host.Rule("GenerateJournalEntry"));
			// The debit carries +1000 with ACCPERIOD '12' and the credit -1000. Both the
			// depreciation row and the run are then stamped with a journal date.
			Assert.Equal(1, Count("ASSVALJRNL", "RUNKEY = 1 AND DEBITCREDIT = 'D' AND BUDGETNO = '6100-B1' AND AMOUNT = 1000 AND ACCPERIOD = '12'"));
			Assert.Equal(1, Count("ASSVALJRNL", "RUNKEY = 1 AND DEBITCREDIT = 'C' AND BUDGETNO = '1900-B1' AND AMOUNT = -1000"));
			Assert.Equal(1, Count("ASSDEPRE", "JOURNALDATE IS NOT NULL"));
			Assert.Equal(1, Count("ASSVALRUN", "RUNKEY = 1 AND JOURNALDATE IS NOT NULL"));
		}

		[Fact]
		public void AMissingBudgetNumberWritesNothing()
		{
			// With no debit formula the setup yields no budget number. Generation fails and writes
			// neither rows nor journal dates.
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLSETUP SET DRFORMULA = NULL");
			Assert.True(Host.Rule("GenerateJournalEntry").HasFailed);
			Assert.Equal(0, Count("ASSVALJRNL"));
			Assert.Equal(0, Count("ASSDEPRE", "JOURNALDATE IS NOT NULL"));
		}

		[Fact]
		public void AFailedCreditRowLeavesTheDepreciationUnjournalled()
		{
			// This credit formula makes a much longer budget number and generation fails. The
			// debit row for the same entry must not remain either.
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLSETUP SET CRFORMULA = @p0", Formula("'1900-' + BookID + '-accumulated-depreciation-of-the-main-valuation-book'"));
			Assert.True(Host.Rule("GenerateJournalEntry").HasFailed);
			Assert.Equal(0, Count("ASSVALJRNL"));
			Assert.Equal(0, Count("ASSDEPRE", "JOURNALDATE IS NOT NULL"));
		}

		[Fact]
		public void AWorkOrderWithNoBudgetNumberFailsThoughAnotherValuationFollows()
		{
			// Valuation 2 joins the group at computation order 0, ahead of valuation 1. Generation
			// then fails, and no journal row is written even for valuation 1.
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, EXPLIFE, ACQDATE, INITCOST, WRITEDNVAL)
				VALUES (200, 3, 'B1', 1, 10, '2022-01-01', 10000, 10000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 2, 0)");
			Assert.True(Host.Rule("GenerateJournalEntry").HasFailed);
			Assert.Equal(0, Count("ASSVALJRNL"));
		}

		[Fact]
		public void ARevaluedDetailIsJournalledAsAChangeToInitialCost()
		{
			// A type-9 journal detail of valuation 1 under run 1 is expected to be journalled
			// under the New Asset Valuations / Change to Initial Cost setup.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLDET (ASSVALKEY, RUNKEY, TRANSDATE, TRANSTYPE, AMOUNT) VALUES (1, 1, '2022-06-30', 9, 500)");
			Setup("New Asset Valuations", "Change to Initial Cost", "'1900-' + BookID", "'6100-' + BookID");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, GROUPKEY, STATUS) VALUES ('2022-12-31', 2, 1, 2)");
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE SET RUNKEY = 2");
			// The search is rerun so that the lookup lists the newly added run 2, which is then
			// picked as row 2.
			Ok(Host.Rule("Search"));
			Host.Select("GDAssetValuationRunNumber", 2);
			Ok(Host.Rule("GenerateJournalEntry"));
			Assert.Equal(1, Count("ASSVALJRNL", "RUNKEY = 2 AND TRANSTYPE = 9 AND BUDGETNO = '1900-B1' AND AMOUNT = 500"));
			// The detail, inserted under run 1, now belongs to run 2.
			Assert.Equal(1, Count("ASSVALJRNLDET", "RUNKEY = 2"));
		}

		[Fact]
		public void ADiminishingValueDepreciationIsJournalledAsReducingBalance()
		{
			// Depreciation type 3 is journalled as transaction type 3 under the Reducing Balance
			// setup. Exactly two rows in total show that the Depreciation/None setup is not used
			// as well.
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE SET DEPRECTYPE = 3, DEPRECAMT = 3000");
			Setup("Depreciation", "Reducing Balance", "'6200-' + BookID", "'1950-' + BookID");
			Ok(Host.Rule("GenerateJournalEntry"));
			Assert.Equal(1, Count("ASSVALJRNL", "TRANSTYPE = 3 AND DEBITCREDIT = 'D' AND BUDGETNO = '6200-B1' AND AMOUNT = 3000"));
			Assert.Equal(1, Count("ASSVALJRNL", "TRANSTYPE = 3 AND DEBITCREDIT = 'C' AND BUDGETNO = '1950-B1' AND AMOUNT = -3000"));
			Assert.Equal(2, Count("ASSVALJRNL"));
		}

		[Fact]
		public void JournallingARevaluationLeavesTheValuationAlone()
		{
			// An earlier depreciation to 9500 on 2022-06-29, then a revaluation to 12000 on
			// 2022-06-30. The type-6 amount of 3000 expected below is 12000 less the 9000 seeded
			// written-down value.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE (ASSVALKEY, DEPRECDATE, DEPRECAMT, ACCDEPREC, WRITEDNVAL, DEPRECTYPE) VALUES (1, '2022-06-29', 500, 0, 9500, 1)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSREVAL (ASSVALKEY, RUNKEY, REVALMETHOD, REVALDATE, MARKETVAL) VALUES (1, 1, 1, '2022-06-30', 12000)");
			Setup("Revaluations", "Accumulated Depreciation", "'6100-' + BookID", "'1900-' + BookID");
			Setup("Revaluations", "Asset Cost", "'1900-' + BookID", "'6100-' + BookID");
			Ok(Host.Rule("GenerateJournalEntry"));
			Assert.Equal(1, Count("ASSVALJRNL", "TRANSTYPE = 6 AND AMOUNT = 3000"));
			Assert.Equal(1, Count("ASSREVAL", "JRNLRUNKEY = 1 AND JOURNALDATE IS NOT NULL"));
			// The valuation keeps its written-down value and gets no revaluation amount and no
			// history row. Only the revaluation row is stamped with the journal run and date.
			Assert.Equal(1, Count("ASSVALUE", "WRITEDNVAL = 9000 AND REVALAMT IS NULL"));
			Assert.Equal(0, Count("ASSVALHIST"));
		}

		[Fact]
		public void PostSendsTheRunsJournalsToTheLedger()
		{
			Ok(Host.Rule("GenerateJournalEntry"));
			Ok(Host.Rule("PostJournalEntries"));
			// A debit and a credit row reach LEDGER.POSTING for asset 4 in B1 under run 1.
			Assert.Equal(2L, Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM LEDGER.POSTING WHERE RUNKEY = 1 AND ASSETKEY = 4 AND BOOKCODE = 'B1'", null)));
		}

		[Fact]
		public void ALedgerErrorShowsAsAWarning()
		{
			// Posting before generating finds no journal entries. The result is a warning rather
			// than a failure.
			Welririx.Core.Result result = Host.Rule("PostJournalEntries");
			Assert.Equal(Welririx.Core.ResultSeverity.Warning, result.Severity);
			Assert.Contains("no journal entries", result.Description);
		}
	}
}
