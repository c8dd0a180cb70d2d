/*
 * Depreciates group G1 from the group menu's recalculation form, either run now or scheduled for
 * the batch manager. The constructor seeds the book, the two valuations and the group, and leaves
 * the form open with book row 1 ticked and a through date of 2022-12-31. The tests check the
 * values written under run 1 and the refusals that leave no run. They also check that a failed
 * save leaves the provider outside a transaction, and that a scheduled run is carried out only by
 * Host.Batch.
 */
using Xunit;

namespace AssetValuation.Tests
{
	public class DepreciationTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Group G1 of two valuations of book B1 acquired on 2022-01-01: 10000 straight line over 10 years,
		/// 8000 diminishing value at 20%; the depreciation form open on it with the book ticked.</summary>
		public DepreciationTests()
		{
			// The batch tables are emptied so each test starts with no schedules or tasks, and
			// Host.Batch finds only what the scheduled test creates.
			Sql("TRUNCATE CORE_BATCHPROCESSING.SCHEDULE, CORE_BATCHPROCESSING.TASK, CORE_BATCHPROCESSING.TIMESCHEDULE");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, DEPRECRATE, EXPLIFE, ACQDATE, INITCOST, WRITEDNVAL)
				VALUES (200, 3, 'B1', 1, NULL, 10, '2022-01-01', 10000, 10000), (200, 4, 'B1', 3, 20, NULL, '2022-01-01', 8000, 8000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1), (1, 2, 2)");
			Ok(Host.Open(NS + "AssetValuationGroupMenuApplet", false, false, 1, "", "G1", "", 1));
			Ok(Host.Rule("EnterRecalculationDetails"));
			Host.Select("grdBooks", 1);
			Host.Set("EBCalculatedThroughDate", "2022-12-31");
		}

		[Fact]
		public void SaveNowDepreciatesTheGroupUnderOneRun()
		{
			Ok(Host.Rule("Save"));
			Ok(Host.Rule("Close"));
			Assert.Equal("/Depreciation/AssetDepreciationCommitApplet.aspx", View);
			Ok(Host.Rule("OpenRunInfoViewer"));
			Assert.Equal("Complete", Value("ebStatus"));
			// Each valuation is depreciated for one year. Straight line gives 10000 / 10 = 1000,
			// with 9 years of life left. Diminishing value takes 20% of 8000 = 1600, leaving 6400.
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 1 AND ACCDEPREC = 1000 AND WRITEDNVAL = 9000 AND RESIDLIFE = 9"));
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 2 AND ACCDEPREC = 1600 AND WRITEDNVAL = 6400"));
			Assert.Equal(2, Count("ASSDEPRE", "RUNKEY = 1 AND DEPRECDATE = '2022-12-31'"));
			Assert.Equal(2, Count("ASSVALHIST", "RUNKEY = 1"));
		}

		[Fact]
		public void NoBookTickedOrADateBeforeTheLastDepreciationIsRefused()
		{
			// With no rows given, no book stays ticked, so the save asks for at least one book.
			Host.Select("grdBooks");
			Assert.Contains("at least one valuation book", Host.Rule("Save").Description);
			// A depreciation already dated 2023-06-30 lies after the 2022-12-31 through date, so
			// the save refuses and names valuation 1.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE (ASSVALKEY, DEPRECDATE) VALUES (1, '2023-06-30')");
			Host.Select("grdBooks", 1);
			Assert.Contains("valuation(s) 1", Host.Rule("Save").Description);
			Assert.Equal(0, Count("ASSVALRUN"));
		}

		[Fact]
		public void AMissingFiscalYearOrScheduledDateLeavesNoRun()
		{
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE SET ACQDATE = '2016-07-01' WHERE ASSVALKEY = 2");
			Assert.Contains("Fiscal Year not set for Year(s) 2016", Host.Rule("Save").Description);
			Assert.False(Host.User.GetProvider().InTransaction);
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE SET ACQDATE = '2022-01-01' WHERE ASSVALKEY = 2");
			// Method 1 is the scheduled run. Without a scheduled date the save fails, and, as with
			// the fiscal year, no transaction is left open.
			Host.Set("rbProcessingMethod", "1");
			Assert.True(Host.Rule("Save").HasFailed);
			Assert.False(Host.User.GetProvider().InTransaction);
			Assert.Equal(0, Count("ASSVALRUN"));
		}

		[Fact]
		public void AScheduledRunWaitsForTheBatchManager()
		{
			Host.Set("rbProcessingMethod", "1");
			Ok(Host.Rule("OnProcessingMethodChange"));
			Host.Set("ebScheduledDate", "2024-01-01");
			Ok(Host.Rule("Save"));
			Assert.Equal(1, Count("ASSVALGROUP", "NEXTRUNKEY = 1"));
			// Saving only records run 1 with status 1 and sets it as the group's next run. The
			// batch step sets status 2 with both depreciations and records run 1 as the group's
			// last run.
			Assert.Equal(1, Count("ASSVALRUN", "SCHEDDATE = '2024-01-01' AND STATUS = 1"));
			Ok(Host.Batch());
			Assert.Equal(1, Count("ASSVALRUN", "STATUS = 2 AND DEPRECCOUNT = 2"));
			Assert.Equal(1, Count("ASSVALGROUP", "LASTRUNKEY = 1"));
		}
	}
}
