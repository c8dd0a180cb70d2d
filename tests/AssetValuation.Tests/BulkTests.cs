/*
 * Runs the valuation lookup's bulk actions on two ticked valuations: adding them to a group,
 * removing them from their groups, and disposing of both. The constructor seeds the data and
 * leaves the lookup open with both rows ticked, so each test starts directly with the action rule.
 * The dispose tests show that a bulk disposal writes for every valuation or for none.
 */
using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class BulkTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Valuations 1 (Town Hall) and 2 (Depot) of book B1, straight line over 10 years from 2022-01-01;
		/// valuation 1 in group G1; both ticked in the valuation lookup.</summary>
		public BulkTests()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, EXPLIFE, ACQDATE, INITCOST, WRITEDNVAL)
				VALUES (200, 3, 'B1', 1, 10, '2022-01-01', 10000, 10000), (200, 4, 'B1', 1, 10, '2022-01-01', 10000, 10000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1)");
			// Asset expiry is cleared first, so the expiry checked after a disposal can only come
			// from the disposal itself.
			Sql("UPDATE ASSETMANAGEMENT.ASSET SET EXPIREDATE = NULL, EXPIREDBY = NULL WHERE ASSETKEY IN (3, 4)");
			Ok(Host.Open(NS + "AssetValuationLookupApplet"));
			Ok(Host.Rule("Search"));
			Host.Select("GDAssetValuations", 1, 2);
		}

		[Fact]
		public void AddToGroupListsTheValuationAlreadyInItAndAddsTheOther()
		{
			Ok(Host.Rule("OnAddToValuationGroup"));
			Host.Select("gdResults", 1);
			Ok(Host.Rule("OnSelect"));
			Assert.Equal("/BulkValuationResultsPopup.aspx", View);
			// Valuation 1 is already in G1, so it is listed in the errors grid. Valuation 2 is
			// added after it with order 2.
			Assert.Equal(new object[] { "1" }, ((Grid)Host.Top.View.Find("gdErrors")).State.Rows.Select(r => r.Cells["gcValuation"].Value));
			Assert.Equal(1, Count("ASSVALGRPASSVALUE", "ASSVALKEY = 2 AND COMPORDER = 2"));
		}

		[Fact]
		public void RemoveFromGroupsEmptiesTheirGroups()
		{
			Ok(Host.Rule("OnRemoveFromValuationGroups"));
			Assert.Equal(0, Count("ASSVALGRPASSVALUE"));
		}

		[Fact]
		public void DisposeCarriesTheDisposalAndItsDepreciationsToEachAndExpiresTheAssets()
		{
			Ok(Host.Rule("OnDisposeValuations"));
			Assert.Equal("1", Value("lblWorkOrders"));
			Host.Set("ebDisposalDate", "2022-12-31");
			Host.Set("ebDisposalValue", "500");
			Host.Set("cbExpireAsset", "true");
			Ok(Host.Rule("DefaultSaveRule"));
			Assert.Contains(Host.Messages, m => m.Contains("2 valuation(s) disposed of"));
			// Straight line over 10 years takes 1000 for 2022, leaving 9000. A sale for 500 then
			// gives 500 - 9000 = -8500.
			Assert.Equal(2, Count("ASSVALUE", "DISPDATE = '2022-12-31' AND DISPVAL = 500 AND ACCDEPREC = 1000 AND WRITEDNVAL = 9000 AND PROFITLOSS = -8500"));
			Assert.Equal(2, Count("ASSDEPRE", "DEPRECDATE = '2022-12-31'"));
			Assert.Equal(2L, System.Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM ASSETMANAGEMENT.ASSET WHERE ASSETKEY IN (3, 4) AND EXPIREDATE IS NOT NULL AND EXPIREDBY = '1'", null)));
		}

		[Fact]
		public void ADisposeWhereOneValuationFailsChangesNothing()
		{
			// An acquisition in 2016 is the same change that DepreciationTests expects to fail for
			// a missing 2016 fiscal year. Here valuation 1 must not be written either: no
			// disposal, depreciation or run is left.
			Sql("UPDATE ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE SET ACQDATE = '2016-01-01' WHERE ASSVALKEY = 2");
			Ok(Host.Rule("OnDisposeValuations"));
			Host.Set("ebDisposalDate", "2022-12-31");
			Ok(Host.Rule("DefaultSaveRule"));
			Assert.Equal("/BulkValuationResultsPopup.aspx", View);
			Assert.Equal(0, Count("ASSVALUE", "DISPDATE IS NOT NULL"));
			Assert.Equal(0, Count("ASSDEPRE"));
			Assert.Equal(0, Count("ASSVALRUN"));
		}
	}
}
