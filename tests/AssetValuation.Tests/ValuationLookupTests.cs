/*
 * Tests the valuation lookup applet, which the constructor opens after inserting two books, four
 * valuations and one valuation group. Found runs the Search rule and reads the valuation keys from
 * the result grid in row order, so each test sets filter fields and compares the keys returned.
 * Other tests check that a row chosen in a popup is copied back into its field, and that the
 * chosen asset type enables or disables fields.
 */
using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class ValuationLookupTests : HostTest
	{
		const string Lookup = "Welririx.AssetManagement.AssetValuation.AssetValuationLookupApplet";

		/// <summary>Valuations 1-4 of assets 1-4: Main Road, the expired Old Bridge Road, Town Hall (in service),
		/// Depot (out of service); valuation 3 in valuation group G1, the second book only for valuation 4.</summary>
		public ValuationLookupTests()
		{
			// Valuations 1-3 use book B1 and only valuation 4 uses B2, so filtering on B2 isolates
			// valuation 4.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3), ('B2', 'Tax book', 3, 3)");
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, INITCOST)
				VALUES (100, 1, 'B1', 1, 1000), (100, 2, 'B1', 1, 2000), (200, 3, 'B1', 1, 3000), (200, 4, 'B2', 3, 4000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			// GROUPKEY 1 and ASSVALKEY 3 assume that keys count from 1 in insertion order, which
			// puts valuation 3 in group G1.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 3, 1)");
			Ok(Host.Open(Lookup));
		}

		int[] Found()
		{
			Ok(Host.Rule("Search"));
			// Each cell value is unboxed to int, so the column must hold int values.
			return ((Grid)Host.Top.View.Find("GDAssetValuations")).State.Rows.Select(r => (int)r.Cells["AssetValuation.ValuationKey"].Value).ToArray();
		}

		[Fact]
		public void SearchFindsActiveAssetsValuationsByTheFields()
		{
			// With no filters, valuation 2 is left out because its asset is expired; setting
			// ddbStatus to Expired returns only it.
			Assert.Equal(new[] { 1, 3, 4 }, Found());
			Host.Set("ebBookID", "B2");
			Assert.Equal(new[] { 4 }, Found());
			Host.Set("ebBookID", "");
			Host.Set("ddbStatus", "Expired");
			Assert.Equal(new[] { 2 }, Found());
			Assert.False(Host.Top.View.Find("btnSelect").Visible);
		}

		[Fact]
		public void AssetGroupValuationGroupAndServiceStatusFilterTheSearch()
		{
			Host.Set("ebAssetGroup", "CIVIC");
			Assert.Equal(new[] { 3, 4 }, Found());
			Host.Set("ebAssetGroup", "");
			// G% acts as a pattern and matches G1, whose only member is valuation 3.
			Host.Set("ebAssetValGrp", "G%");
			Assert.Equal(new[] { 3 }, Found());
			Host.Set("ebAssetValGrp", "");
			Host.Set("AssetControl1_ddl", "200");
			// OnAssetTypeSelect must run after the type is set; only then is ebServiceStatus
			// expected to be enabled.
			Ok(Host.Rule("OnAssetTypeSelect"));
			Assert.True(((EditBox)Host.Top.View.Find("ebServiceStatus")).Enabled);
			// OUT keeps the out-of-service Depot (valuation 4) and drops the in-service Town Hall.
			Host.Set("ebServiceStatus", "OUT");
			Assert.Equal(new[] { 4 }, Found());
		}

		[Theory]
		[InlineData("BookLookupPopup", "gdSearch", "ebBookID", "B1")]
		[InlineData("OnAssetGroupPopup", "gdResults", "ebAssetGroup", "CIVIC")]
		[InlineData("OnValuationGroupPopup", "gdResults", "ebAssetValGrp", "G1")]
		public void PopupsFillTheirFields(string popup, string grid, string field, string expected)
		{
			Ok(Host.Rule(popup));
			Ok(Host.Rule("Search"));
			// Row 1 of each popup grid must hold the expected value, and OnSelect returns to the
			// lookup view with the field filled.
			Host.Select(grid, 1);
			Ok(Host.Rule("OnSelect"));
			Assert.Equal("/AssetValuationLookup.ascx", View);
			Assert.Equal(expected, Value(field));
		}

		[Fact]
		public void RoadwayTypeDisablesTheLocationFields()
		{
			Host.Set("AssetControl1_ddl", "100");
			// Type 100 leaves only valuation 1, since valuation 2's asset is expired.
			Ok(Host.Rule("OnAssetTypeSelect"));
			Assert.False(((EditBox)Host.Top.View.Find("ebArea")).Enabled);
			Assert.Equal(new[] { 1 }, Found());
		}
	}
}
