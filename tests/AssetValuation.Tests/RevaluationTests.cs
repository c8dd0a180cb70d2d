/*
 * Tests revaluing valuations in two ways: a whole group by a formula from the group menu, or one
 * valuation by market value in the single-revaluation modal. The constructor also clears the batch
 * tables and resets CORE.EVENTHANDLER, so the Uplift formula is handler 1 and the only row in the
 * formula grid. OpenGroupForm, PickFormula and OpenSingle replay the opening steps. Each test then
 * saves and checks ASSVALUE, ASSREVAL, ASSVALRUN and ASSVALHIST directly.
 */
using Xunit;

namespace AssetValuation.Tests
{
	public class RevaluationTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Group G1 of two straight-line valuations of book B1 acquired on 2022-01-01, 10000 and 8000 over 10
		/// years; one revaluation formula, Uplift: WrittenDownValue * 1.05.</summary>
		public RevaluationTests()
		{
			// Batch tables outside the emptied schema are cleared along with the handlers.
			Sql("TRUNCATE CORE_BATCHPROCESSING.SCHEDULE, CORE_BATCHPROCESSING.TASK, CORE_BATCHPROCESSING.TIMESCHEDULE");
			Sql("TRUNCATE CORE.EVENTHANDLER RESTART IDENTITY");
			Sql("INSERT INTO CORE.EVENTHANDLER (OWNER, EVENTNAME, DISPNAME, CODE) VALUES (@p0, 'RevaluationFormula', 'Uplift', 'WrittenDownValue * 1.05')", NS + "AssetValuation");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, EXPLIFE, ACQDATE, INITCOST, WRITEDNVAL)
				VALUES (200, 3, 'B1', 1, 10, '2022-01-01', 10000, 10000), (200, 4, 'B1', 1, 10, '2022-01-01', 8000, 8000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1), (1, 2, 2)");
		}

		/// <summary>The group form from the group menu, the book ticked and a valuation date.</summary>
		void OpenGroupForm()
		{
			Ok(Host.Open(NS + "AssetValuationGroupMenuApplet", false, false, 1, "", "G1", "", 1));
			Ok(Host.Rule("EnterRevaluationDetails"));
			Host.Select("grdBooks", 1);
			Host.Set("EBValuatedDateTime", "2023-06-30");
		}

		void PickFormula()
		{
			Ok(Host.Rule("OnFormulaSelect"));
			// Row 1 is the Uplift formula, the only one seeded.
			Host.Select("CalcGrid", 1);
			Ok(Host.Rule("OnNavSelect"));
		}

		/// <summary>The single-revaluation modal of valuation 1, as the info viewer opens it, at a date.</summary>
		void OpenSingle(string date)
		{
			Ok(Host.Open(NS + "AssetRevaluationApplet", "AssetRevaluationSingleApplet.aspx", 1, -1, true));
			Host.Set("ebValuatedDateTime", date);
		}

		[Fact]
		public void SaveViaFormulaNowRevaluesTheGroupUnderOneRun()
		{
			OpenGroupForm();
			PickFormula();
			Assert.Equal("Uplift", Value("EBFormula"));
			Ok(Host.Rule("SaveViaFormula"));
			Ok(Host.Rule("Close"));
			Assert.Equal("/Revaluation/AssetRevaluationCommitApplet.aspx", View);
			Ok(Host.Rule("OpenRunInfoViewer"));
			Assert.Equal("Complete", Value("ebStatus"));
			// Uplift multiplies each written-down value by 1.05, so 10000 becomes 10500 and 8000
			// becomes 8400. Each result is both the revaluation amount and the new written-down
			// value.
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 1 AND REVALAMT = 10500 AND WRITEDNVAL = 10500"));
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 2 AND REVALAMT = 8400 AND WRITEDNVAL = 8400"));
			Assert.Equal(2, Count("ASSREVAL", "RUNKEY = 1 AND REVALDATE = '2023-06-30' AND REVALMETHOD = 1"));
			// A single type-2 run counts both revaluations, and each valuation gets a history row
			// under it.
			Assert.Equal(1, Count("ASSVALRUN", "RUNTYPE = 2 AND REVALCOUNT = 2"));
			Assert.Equal(2, Count("ASSVALHIST", "RUNKEY = 1"));
		}

		[Fact]
		public void NoFormulaOrABookWithoutRevaluationsIsRefused()
		{
			OpenGroupForm();
			Assert.Contains("Select a revaluation formula", Host.Rule("SaveViaFormula").Description);
			// REVALDATEOPT 1 makes the book refuse revaluations. A formula is then picked so that
			// the earlier missing-formula refusal does not come first.
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK SET REVALDATEOPT = 1");
			PickFormula();
			Assert.Contains("Book B1 allows no revaluations", Host.Rule("SaveViaFormula").Description);
			Assert.Equal(0, Count("ASSVALRUN"));
		}

		[Fact]
		public void ScheduledWithoutADateLeavesNoRun()
		{
			OpenGroupForm();
			PickFormula();
			// Method 1 with no schedule date makes the save fail. The provider is left without an
			// open transaction, and no run remains.
			Host.Set("RBAProcessingMethod", "1");
			Assert.True(Host.Rule("SaveViaFormula").HasFailed);
			Assert.False(Host.User.GetProvider().InTransaction);
			Assert.Equal(0, Count("ASSVALRUN"));
		}

		[Fact]
		public void SaveSingleAddsTheRevaluationWithARevaluationRun()
		{
			OpenSingle("2023-06-30");
			Host.Set("ebMarketValue", "12000");
			Ok(Host.Rule("SaveSingle"));
			// A successful save closes the modal, so no applet is left open.
			Assert.Null(Host.Top);
			Assert.Equal(1, Count("ASSREVAL", "ASSVALKEY = 1 AND RUNKEY = 1 AND MARKETVAL = 12000"));
			Assert.Equal(1, Count("ASSVALRUN", "RUNTYPE = 2 AND STATUS = 2 AND REVALCOUNT = 1"));
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 1 AND REVALAMT = 12000 AND WRITEDNVAL = 12000"));
		}

		[Fact]
		public void GrossRecalculatesTheMarketValueAndDepreciation()
		{
			OpenSingle("2024-06-30");
			Host.Set("RevaluationMethod", "Gross");
			Host.Set("ebReplacementCost", "20000");
			// Gross takes the replacement cost less depreciation at the date: 20000 × 911 / 3650 =
			// 4991.78, and 20000 - 4991.78 = 15008.22.
			Ok(Host.Rule("ReCalculateValues"));
			// 911 days of 10 years' straight line on 20000: 4991.78
			Assert.Equal("4991.78", Value("ebAccumulatedDepreciation"));
			Assert.Equal("15008.22", Value("ebMarketValue"));
		}

		[Fact]
		public void ASecondRevaluationOnTheSameDayIsRefused()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSREVAL (ASSVALKEY, REVALMETHOD, REVALDATE, MARKETVAL) VALUES (1, 1, '2023-06-30', 11000)");
			OpenSingle("2023-06-30");
			Host.Set("ebMarketValue", "12000");
			Ok(Host.Rule("SaveSingle"));
			// The refusal arrives as a message while the rule itself succeeds. No run is created,
			// and only the seeded revaluation remains.
			Assert.Contains(Host.Messages, m => m.Contains("once a day"));
			Assert.Equal(0, Count("ASSVALRUN"));
			Assert.Equal(1, Count("ASSREVAL"));
		}

		[Fact]
		public void ADateNotAfterAcquisitionOrTheLastDepreciationIsRefused()
		{
			// A depreciation dated 2023-12-31 makes 2023-06-30 too early. The later date of
			// 2021-06-30 falls before the 2022-01-01 acquisition.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE (ASSVALKEY, DEPRECDATE) VALUES (1, '2023-12-31')");
			OpenSingle("2023-06-30");
			Host.Set("ebMarketValue", "12000");
			Ok(Host.Rule("SaveSingle"));
			Assert.Contains(Host.Messages, m => m.Contains("after the valuation's last depreciation"));
			Host.Set("ebValuatedDateTime", "2021-06-30");
			Ok(Host.Rule("SaveSingle"));
			Assert.Contains(Host.Messages, m => m.Contains("after the acquisition date"));
			Assert.Equal(0, Count("ASSREVAL"));
		}
	}
}
