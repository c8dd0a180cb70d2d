/*
 * Tests rolling back a valuation run from the run number lookup. Depreciate inserts a run row for
 * group 1 and executes the depreciation task directly with a serialised condition that names that
 * run. The run, depreciation and history rows therefore exist without any scheduling. The tests
 * then search the group's runs, pick one, and walk through Rollback, Save and the confirm dialog.
 * Their checks cover restoring the valuation, rights, run order and cancelling.
 */
using System;
using Welririx.AssetManagement.AssetValuation;
using Welririx.Core.BatchProcessing;
using Xunit;

namespace AssetValuation.Tests
{
	public class RunRollbackTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Group G1 (key 1) holds the Town Hall, bought 2021-01-01 for 10000 (residual 1000, 9 years straight line).</summary>
		public RunRollbackTests()
		{
			// The batch tables lie outside the emptied schema; the last test counts
			// CORE_BATCHPROCESSING.TASK.
			Sql("TRUNCATE CORE_BATCHPROCESSING.SCHEDULE, CORE_BATCHPROCESSING.TASK, CORE_BATCHPROCESSING.TIMESCHEDULE");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			// With residual 1000 over 9 years, straight line takes (10000 - 1000) / 9 = 1000 a
			// year. A run through 2021-12-31 therefore leaves 9000.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, ACQDATE, INITCOST, RESIDVAL, EXPLIFE, WRITEDNVAL)"
				+ " VALUES (200, 3, 'B1', 1, '2021-01-01', 10000, 1000, 9, 10000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1)");
		}

		/// <summary>The group's depreciation through the date, as the depreciation task runs it; its run key is returned.</summary>
		int Depreciate(string through)
		{
			// The date is passed as text and cast with ::date. RETURNING gives the run key that
			// the config must carry.
			int run = Convert.ToInt32(Host.User.GetProvider().Scalar("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, GROUPKEY, STATUS)"
				+ " VALUES (@p0::date, 2, 1, 1) RETURNING RUNKEY", new[] { new System.Collections.Generic.KeyValuePair<string, object>("p0", through) }));
			var config = new AssetDepreciationBatchConfig { CalculatedThroughDate = DateTime.Parse(through), SelectedAssetValuationGroupKey = 1, SelectedAssetValuationBookCodes = "B1", AssetValuationRunKey = run };
			// The config is wrapped in a collection and serialised into the condition string that
			// the task's Execute takes.
			Ok(new ValuationDepreciation().Execute(TaskManagement.GetSerialisedCondition(new AssetDepreciationCollectionBatchConfig { configs = new[] { config } })));
			return run;
		}

		/// <summary>Searches the runs of group 1 and ticks the given row.</summary>
		void SearchGroupRuns(int row)
		{
			Ok(Host.Open(NS + "AssetValuationRunNumberLookupApplet"));
			Host.Set("ebAssValGrpKey", "1");
			Ok(Host.Rule("Search"));
			Ok(Host.Select("GDAssetValuationRunNumber", row));
		}

		[Fact]
		public void SearchFiltersRunsByGroupAndClearEmptiesTheGrid()
		{
			Depreciate("2021-12-31");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, STATUS) VALUES ('2022-06-30', 1, 2)");
			Ok(Host.Open(NS + "AssetValuationRunNumberLookupApplet"));
			Host.Set("ebAssValGrpKey", "1");
			Ok(Host.Rule("Search"));
			// The grid's text reads 1 while it lists group 1's single run, and 0 once ClearForm
			// has emptied it.
			Assert.Equal("1", Value("GDAssetValuationRunNumber"));
			Host.Set("ebAssValGrpKey", "");
			// Clearing the group and asking for run type 1 finds the 2022-06-30 run that was
			// inserted without a group.
			Host.Set("ddRunType", "1");
			Ok(Host.Rule("Search"));
			Assert.Contains("2022-06-30", Host.Show());
			Ok(Host.Rule("ClearForm"));
			Assert.Equal("0", Value("GDAssetValuationRunNumber"));
		}

		[Fact]
		public void RollbackNowRestoresTheValuationAndDeletesTheRunsRows()
		{
			int run = Depreciate("2021-12-31");
			Assert.Equal(1, Count("ASSVALUE", "WRITEDNVAL = 9000 AND ACCDEPREC = 1000"));
			SearchGroupRuns(1);
			Ok(Host.Rule("Rollback"));
			Assert.Equal("/AssetValuationRollback.aspx", View);
			Ok(Host.Rule("Save"));
			// The confirm text names run 1. Confirming succeeds, and closing moves to the commit
			// view.
			Assert.Equal("Rollback asset valuation run number: 1?.", Value("tbDeleteConfirm"));
			Ok(Host.Rule("ConfirmOKRule"));
			Assert.Contains("Success", Host.Show());
			Ok(Host.Rule("Close"));
			Assert.Equal("/AssetRollbackCommitApplet.aspx", View);
			// After the rollback the valuation is back at 10000 with no accumulated depreciation
			// and no run key. Its depreciation and history rows are gone, and the run has status
			// 3.
			Assert.Equal(1, Count("ASSVALUE", "WRITEDNVAL = 10000 AND ACCDEPREC IS NULL AND RUNKEY IS NULL"));
			Assert.Equal(0, Count("ASSDEPRE") + Count("ASSVALHIST"));
			Assert.Equal(1, Count("ASSVALRUN", "RUNKEY = @p0 AND STATUS = 3", run));
		}

		[Fact]
		public void RollbackWithNothingSelectedAsksForASelection()
		{
			Ok(Host.Open(NS + "AssetValuationRunNumberLookupApplet"));
			Ok(Host.Rule("Rollback"));
			Assert.Contains("error: Select an item first.", Host.Messages);
		}

		[Fact]
		public void RollbackWithoutTheRightIsRefused()
		{
			Depreciate("2021-12-31");
			// With only the disposals right, rolling back the type-2 depreciation run is refused
			// and the lookup view stays.
			Host.User.Rights = "AssetValuationDisposalsProcess";
			SearchGroupRuns(1);
			Ok(Host.Rule("Rollback"));
			Assert.Contains(Host.Messages, m => m.Contains("You have no permission to roll back this valuation run."));
			Assert.Equal("/AssetValuationRunNumberLookup.ascx", View);

			// A disposal run asks for the disposals right too.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, GROUPKEY, STATUS) VALUES ('2022-06-30', 1, 1, 2)");
			Host.User.Rights = "AssetValuationCreateRevalDepreProcess";
			// Row 2 is the type-1 run; with only the create right it is refused the same way.
			SearchGroupRuns(2);
			Ok(Host.Rule("Rollback"));
			Assert.Contains(Host.Messages, m => m.Contains("You have no permission to roll back this valuation run."));
			Assert.Equal("/AssetValuationRunNumberLookup.ascx", View);
		}

		[Fact]
		public void OlderRunBehindANewerOneIsRefused()
		{
			Depreciate("2021-12-31");
			Depreciate("2022-12-31");
			SearchGroupRuns(1);
			// Run 1 is older than run 2 for the same valuation, so Rollback fails and the lookup
			// view stays.
			var result = Host.Rule("Rollback");
			Assert.False(result.IsSuccess);
			Assert.Contains("not the latest run of valuations 1", result.Description);
			Assert.Equal("/AssetValuationRunNumberLookup.ascx", View);
		}

		[Fact]
		public void CancelAtTheConfirmDialogQueuesNothing()
		{
			Depreciate("2021-12-31");
			SearchGroupRuns(1);
			Ok(Host.Rule("Rollback"));
			Ok(Host.Rule("Save"));
			Ok(Host.Rule("ConfirmCancelRule"));
			Assert.Equal("/AssetValuationRollback.aspx", View);
			// Cancel leaves the rollback form open. No batch task exists, and the depreciation row
			// is kept.
			Assert.Equal(0L, Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM CORE_BATCHPROCESSING.TASK", null)));
			Assert.Equal(1, Count("ASSDEPRE"));
		}
	}
}
