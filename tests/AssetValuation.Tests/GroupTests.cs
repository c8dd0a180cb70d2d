/*
 * Creates, views, reorders and searches valuation groups built from two valuations of book B1. The
 * constructor inserts them with written down values 240000 and 76000 and accumulated depreciation
 * 10000 and 4000. NewGroupWithBothValuations picks both through the lookup on the create form,
 * while StoredGroup writes G1 with both directly into the tables in order 1, 2. Several tests
 * check that a refused change leaves the stored rows as they were.
 */
using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class GroupTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		public GroupTests()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, INITCOST, WRITEDNVAL, ACCDEPREC)
				VALUES (200, 3, 'B1', 250000, 240000, 10000), (200, 4, 'B1', 80000, 76000, 4000)");
		}

		/// <summary>Opens the create form with the ID and picks both valuations in the valuation lookup.</summary>
		void NewGroupWithBothValuations(string id)
		{
			Ok(Host.Open(NS + "AssetValuationGroupApplet"));
			Host.Set("ebAssetValuationGroupID", id);
			Ok(Host.Rule("AssetLookupPopup"));
			Ok(Host.Rule("Search"));
			Host.Select("GDAssetValuations", 1, 2);
			Ok(Host.Rule("OnSelect"));
		}

		void StoredGroup()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID, DESCRIPTION) VALUES ('G1', 'Civic')");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE (GROUPKEY, ASSVALKEY, COMPORDER) VALUES (1, 1, 1), (1, 2, 2)");
		}

		[Fact]
		public void SaveAddsTheGroupWithThePickedValuationsInOrder()
		{
			NewGroupWithBothValuations("G1");
			// Removing valuation 1 and picking it again appends it after valuation 2. Valuation 2
			// is therefore saved with order 1 and valuation 1 with order 2.
			Host.Select("gridAssets", 1);
			Ok(Host.Rule("AfterDeleteInGrid"));
			Ok(Host.Rule("AssetLookupPopup"));
			Ok(Host.Rule("Search"));
			Host.Select("GDAssetValuations", 1);
			Ok(Host.Rule("OnSelect"));
			Ok(Host.Rule("Save"));
			Assert.Equal("/Group/AssetValuationGroupMenuApplet.aspx", View);
			Assert.Equal(1, Count("ASSVALGRPASSVALUE", "ASSVALKEY = 2 AND COMPORDER = 1"));
			Assert.Equal(1, Count("ASSVALGRPASSVALUE", "ASSVALKEY = 1 AND COMPORDER = 2"));
		}

		[Fact]
		public void AnExistingGroupIDOrAnEmptyGroupIsRefused()
		{
			StoredGroup();
			NewGroupWithBothValuations("G1");
			Assert.Contains("G1 already exists", Host.Rule("Save").Description);
			// A fresh form for G2 with no valuation picked must fail as well. The counts show that
			// neither attempt added anything.
			Ok(Host.Open(NS + "AssetValuationGroupApplet"));
			Host.Set("ebAssetValuationGroupID", "G2");
			Assert.True(Host.Rule("Save").HasFailed);
			Assert.Equal(1, Count("ASSVALGROUP"));
			Assert.Equal(2, Count("ASSVALGRPASSVALUE"));
		}

		[Fact]
		public void TheMenuOpensTheViewerAndANewGroupForm()
		{
			StoredGroup();
			Ok(Host.Open(NS + "AssetValuationGroupMenuApplet", false, false, 1, "", "G1", "", 1));
			Assert.Equal("G1", Value("TextTemplate1"));
			Ok(Host.Rule("OpenInfoviewer"));
			Assert.Equal("/Group/AssetValuationGroupViewer.aspx", View);
			Host.Top.Applet.CloseView();
			Ok(Host.Rule("SetToCreateGroupApplet"));
			Assert.IsType(System.Type.GetType(NS + "AssetValuationGroupApplet, Welririx.AssetManagement.AssetValuation"), Host.Top.Applet);
			Assert.Equal("/Group/AddAssetValuationGroup.aspx", View);
		}

		[Fact]
		public void TheViewerShowsTotalsAndRemovesTickedValuations()
		{
			StoredGroup();
			Ok(Host.Open(NS + "AssetValuationGroupViewerApplet", 1));
			// The totals add both valuations: 240000 + 76000 = 316000 and 10000 + 4000 = 14000.
			Assert.Equal("316000.00", Value("ebTotalWDV"));
			Assert.Equal("14000.00", Value("ebAccumulatedDepreciation"));
			Host.Set("ebDescription", "Civic buildings");
			Ok(Host.Rule("UpdateRule"));
			// Swapping the order cells of rows 1 and 2 and then closing the rearrange stores
			// valuation 2 with order 1.
			Host.Set("gridAssets!gcOrder#1", "2");
			Host.Set("gridAssets!gcOrder#2", "1");
			Ok(Host.Rule("GridRearrangeClosed"));
			Assert.Equal(1, Count("ASSVALGRPASSVALUE", "ASSVALKEY = 2 AND COMPORDER = 1"));
			// Row 1 still holds valuation 1, as the later counts show. After answering Yes it is
			// removed, the total falls to 76000, and one row remains.
			Host.Select("gridAssets", 1);
			Ok(Host.Rule("DeleteAssetValuationsRule"));
			Ok(Host.Answer("Yes"));
			Assert.Equal(1, Count("ASSVALGROUP", "DESCRIPTION = 'Civic buildings'"));
			Assert.Equal(0, Count("ASSVALGRPASSVALUE", "ASSVALKEY = 1"));
			Assert.Equal("76000.00", Value("ebTotalWDV"));
			Assert.Single(((Grid)Host.Top.View.Find("gridAssets")).State.Rows);
		}

		[Fact]
		public void RemovingEveryValuationOfAGroupIsRefused()
		{
			StoredGroup();
			Ok(Host.Open(NS + "AssetValuationGroupViewerApplet", 1));
			Host.Select("gridAssets", 1, 2);
			Ok(Host.Rule("DeleteAssetValuationsRule"));
			Ok(Host.Answer("Yes"));
			// Ticking both would leave the group empty, so the removal is refused with a message
			// and both memberships stay.
			Assert.Contains(Host.Messages, m => m.Contains("at least one valuation"));
			Assert.Equal(2, Count("ASSVALGRPASSVALUE"));
		}

		[Fact]
		public void TheGroupSearchFiltersByID()
		{
			StoredGroup();
			// G2 is added so the ID filter has a row to leave out.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G2')");
			Ok(Host.Open(NS + "AssetValuationGroupLookupApplet"));
			Host.Set("ebAssetValuationGroupID", "G1");
			Ok(Host.Rule("Search"));
			Assert.Equal(new object[] { "G1" }, ((Grid)Host.Top.View.Find("gdSearch")).State.Rows.Select(r => r.Cells[0].Value));
		}
	}
}
