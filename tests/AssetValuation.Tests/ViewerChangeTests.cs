/*
 * Tests changing and disposing of a stored valuation through the info viewer applet. The
 * constructor opens it on valuation 1 after inserting a book, two valuations, a group run, one
 * depreciation and a history row. ChangeCost switches to the details tab, sets the initial cost
 * and runs the update rule. The assertions then count rows in the valuation, depreciation, run,
 * movement, history and journal tables. The Town Hall's expiry is cleared both before and after
 * each test, because the disposal tests expire it.
 */
using Xunit;

namespace AssetValuation.Tests
{
	public class ViewerChangeTests : HostTest, System.IDisposable
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Book B1; valuation 1 of the Town Hall (asset 3: 10000 on 2022-01-01, 10 years straight line) in group G1,
		/// depreciated by 1000 through 2022-12-31 under run 1, its values before kept as history; valuation 2 of asset 4 (5000,
		/// residual life 10) has no depreciations.</summary>
		public ViewerChangeTests()
		{
			// This is cleared first so that each test starts with an unexpired asset, even if an
			// earlier test expired it.
			Sql("UPDATE ASSETMANAGEMENT.ASSET SET EXPIREDATE = NULL, EXPIREDBY = NULL WHERE ASSETKEY = 3");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			// Valuation 1 already carries its 1000 depreciation: 10000 less 1000 gives 9000
			// written down, and residual life 9 of 10.
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, EXPLIFE, RESIDLIFE, ACQDATE, INITCOST, ACCDEPREC, WRITEDNVAL, VALDATE)
				VALUES (200, 3, 'B1', 1, 10, 9, '2022-01-01', 10000, 1000, 9000, '2022-12-31'), (200, 4, 'B1', 1, 10, 10, '2022-01-01', 5000, NULL, 5000, NULL)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1)");
			// This is run 1, of type 2 for group 1; the recalculation test expects a run 2 with
			// the same type and group.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, GROUPKEY, STATUS) VALUES ('2022-12-31', 2, 1, 2)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE (ASSVALKEY, RUNKEY, DEPRECDATE, DEPRECAMT, ACCDEPREC, WRITEDNVAL, DEPRECTYPE, EFFDATE) VALUES (1, 1, '2022-12-31', 1000, 1000, 9000, 1, '2022-12-31')");
			// History keeps the values from before run 1 (10000, life 10);
			// RecalculationWithoutHistoryIsRefused deletes this row to make the change fail.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALHIST (ASSVALKEY, RUNKEY, WRITEDNVAL, RESIDLIFE) VALUES (1, 1, 10000, 10)");
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", 1));
		}

		/// <summary>The Town Hall is not expired for the tests after these.</summary>
		public new void Dispose()
		{
			Sql("UPDATE ASSETMANAGEMENT.ASSET SET EXPIREDATE = NULL, EXPIREDBY = NULL WHERE ASSETKEY = 3");
			// The class lists IDisposable again, so the interface call reaches this hiding method,
			// which resets the asset before the base cleanup.
			base.Dispose();
		}

		void ChangeCost(string cost)
		{
			Ok(Host.Rule("Rule_swpDetails"));
			Host.Set("EBInitialCost", cost);
			Ok(Host.Rule("DefaultUpdateRule"));
		}

		[Fact]
		public void PlainChangeAdjustsTheResidualLifeAndJournalsTheCost()
		{
			// InfoNext moves the viewer to valuation 2, which has no depreciations.
			Ok(Host.Rule("InfoNext"));
			Ok(Host.Rule("Rule_swpDetails"));
			Host.Set("EBExpectedLife", "12");
			ChangeCost("6000");
			// With no depreciation, cost, revaluation amount and written-down value all become
			// 6000, and residual life takes the new expected life of 12.
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 2 AND INITCOST = 6000 AND REVALAMT = 6000 AND WRITEDNVAL = 6000 AND RESIDLIFE = 12"));
			// The journal amount of 1000 is the cost difference 6000 - 5000, recorded under run
			// key 1.
			Assert.Equal(1, Count("ASSVALJRNLDET", "ASSVALKEY = 2 AND RUNKEY = 1 AND AMOUNT = 1000"));
			// History keeps the old written-down value of 5000 with no run key.
			Assert.Equal(1, Count("ASSVALHIST", "ASSVALKEY = 2 AND RUNKEY IS NULL AND WRITEDNVAL = 5000"));
		}

		[Fact]
		public void ChangedCostRecalculatesTheDepreciationsUnderABatchRunOfTheGroup()
		{
			// Valuation 1 has a depreciation, so raising its cost goes through the confirmation
			// view first.
			ChangeCost("18000");
			Assert.Equal("/Depreciation/AssetDepreciationsConfirmApplet.aspx", View);
			Ok(Host.Rule("RecalcDeprecConfirmOKRule"));
			Assert.Equal(1, Count("ASSVALRUN", "RUNKEY = 2 AND RUNTYPE = 2 AND GROUPKEY = 1 AND DEPRECCOUNT = 1"));
			// Ten years straight line on 18000 gives 1800 for 2022, leaving 16200.
			Assert.Equal(1, Count("ASSDEPRE", "RUNKEY = 2 AND DEPRECDATE = '2022-12-31' AND DEPRECAMT = 1800 AND WRITEDNVAL = 16200"));
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 1 AND ACCDEPREC = 1800 AND WRITEDNVAL = 16200 AND RUNKEY = 2"));
			// Period 12 records the recalculated year, with 18000 opening and 16200 closing.
			Assert.Equal(1, Count("ASSVALMOVE", "PERIOD = 12 AND OPENWDV = 18000 AND DEPRECAMT = 1800 AND CLOSEWDV = 16200"));
			Ok(Host.Rule("Rule_swpHistory"));
			// History shows two rows, one more than the single row the constructor inserted.
			Assert.Contains("gHistory: 2 rows", Host.Show());
		}

		[Fact]
		public void DisposalExpiresTheAssetAndRemovesTheValuationFromItsGroups()
		{
			Ok(Host.Rule("Rule_swpDisposal"));
			Host.Set("EBDisposalDate", "2023-06-30");
			Host.Set("EBDisposalValue", "10000");
			Ok(Host.Rule("DefaultUpdateRule"));
			Assert.Equal("/DisposeValuationConfirm.aspx", View);
			Assert.Equal("1", Value("lblInspections"));
			Host.Set("cbExpireAsset", "true");
			Host.Set("cbRemoveValuation", "true");
			Ok(Host.Rule("DisposalConfirmRule"));
			// 181 of 365 days of 1000 a year
			Assert.Equal(1, Count("ASSDEPRE", "RUNKEY = 2 AND DEPRECDATE = '2023-06-30' AND DEPRECAMT = 495.89"));
			// The disposal depreciation goes under a new run 2 of type 1, not the group's type 2.
			Assert.Equal(1, Count("ASSVALRUN", "RUNKEY = 2 AND RUNTYPE = 1"));
			// 9000 - 495.89 leaves 8504.11, and the disposal value of 10000 less that gives a
			// profit of 1495.89.
			Assert.Equal(1, Count("ASSVALUE", "ASSVALKEY = 1 AND WRITEDNVAL = 8504.11 AND PROFITLOSS = 1495.89"));
			// Period 6 covers the half-year up to the 2023-06-30 disposal, from 9000 down to
			// 8504.11.
			Assert.Equal(1, Count("ASSVALMOVE", "PERIOD = 6 AND OPENWDV = 9000 AND CLOSEWDV = 8504.11"));
			// Because cbRemoveValuation was set, the group membership row is gone.
			Assert.Equal(0, Count("ASSVALGRPASSVALUE"));
			// Because cbExpireAsset was set, the asset gets an expiry date with EXPIREDBY '1'.
			Assert.Equal(1L, System.Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM ASSETMANAGEMENT.ASSET WHERE ASSETKEY = 3 AND EXPIREDATE IS NOT NULL AND EXPIREDBY = '1'", null)));
		}

		[Fact]
		public void CancelledRecalculationWritesNothing()
		{
			ChangeCost("18000");
			Ok(Host.Rule("RecalcDeprecConfirmCancelRule"));
			Assert.Equal("/AssetValuationInfoViewer.aspx", View);
			// The product of the three counts is 1 only if each count is 1: one depreciation, one
			// run, and cost still 10000.
			Assert.Equal(1, Count("ASSDEPRE") * Count("ASSVALRUN") * Count("ASSVALUE", "ASSVALKEY = 1 AND INITCOST = 10000"));
		}

		[Fact]
		public void RecalculationWithoutHistoryIsRefused()
		{
			Sql("DELETE FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALHIST");
			Ok(Host.Rule("Rule_swpDetails"));
			Host.Set("EBInitialCost", "18000");
			// Without a history row, the update rule returns this description and the single
			// depreciation row is unchanged.
			Assert.Contains("No history for valuation found?", Host.Rule("DefaultUpdateRule").Description);
			Assert.Equal(1, Count("ASSDEPRE"));
		}

		[Fact]
		public void AnExpiredAssetIsNotExpiredAgain()
		{
			// The asset is already expired on 2023-01-31; disposing with cbExpireAsset keeps that
			// date and adds a message.
			Sql("UPDATE ASSETMANAGEMENT.ASSET SET EXPIREDATE = '2023-01-31' WHERE ASSETKEY = 3");
			Ok(Host.Rule("Rule_swpDisposal"));
			Host.Set("EBDisposalDate", "2023-06-30");
			Ok(Host.Rule("DefaultUpdateRule"));
			Host.Set("cbExpireAsset", "true");
			Ok(Host.Rule("DisposalConfirmRule"));
			Assert.Contains(Host.Messages, m => m.Contains("The asset is already expired."));
			Assert.Equal(1L, System.Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM ASSETMANAGEMENT.ASSET WHERE ASSETKEY = 3 AND EXPIREDATE = '2023-01-31'", null)));
		}
	}
}
