/*
 * Drives the asset valuation info viewer through the host: opening it on a valuation key,
 * switching tabs with their Rule_swp rules, and checking what each tab shows or refuses. The
 * constructor empties LEDGER.POSTING and seeds book B1 with three valuations. HostTest restarts
 * the schema's identities, so these valuations get keys 1 to 3, the keys the tests use. Grid and
 * Column read a grid's state from the top view.
 */
using System;
using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class InfoViewerTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		/// <summary>Book B1; valuations 1 and 2 of asset 3 (straight line, diminishing value) and 3 of asset 4; the financials
		/// tab asks the ledger stand-in the scripts started (WELRIRIX_LEDGER_PORT).</summary>
		public InfoViewerTests()
		{
			// LEDGER.POSTING lies outside the schema that HostTest empties, so it is cleared here.
			Sql("TRUNCATE LEDGER.POSTING");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			// Rows 1 and 3 are type 1 with a 10-year life and no rate. Row 2 is type 3 with rate
			// 20 and no life. The first test checks that the life box, and then the rate box, is
			// required.
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, EXPLIFE, DEPRECRATE, ACQDATE, INITCOST, WRITEDNVAL)
				VALUES (200, 3, 'B1', 1, 10, NULL, '2022-01-01', 10000, 10000), (200, 3, 'B1', 3, NULL, 20, '2022-01-01', 8000, 8000), (200, 4, 'B1', 1, 10, NULL, '2022-01-01', 5000, 5000)");
			LedgerAtScriptPort();
		}

		Grid Grid(string id) { return (Grid)Host.Top.View.Find(id); }

		/// <summary>
		/// Returns the cell values in grid row order, so a whole column can be compared with an
		/// expected array.
		/// </summary>
		object[] Column(string grid, string column) { return Grid(grid).State.Rows.Select(r => r.Cells[column].Value).ToArray(); }

		[Fact]
		public void ViewerShowsTheValuationAndFillsEachTabFromItsView()
		{
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", 1));
			Assert.Equal("/AssetValuationInfoViewer.aspx", View);
			Assert.Equal("Valuation 1", Value("gbTitle"));
			// Each entry is a tab name and a control id; the control should appear in the host's
			// Show dump once the tab's Rule_swp rule has run.
			string[] tabs = { "Details EBAcquisitionDate", "Depreciation GDAssetValuationInfoViewer_Depreciation0", "Revaluations Grid1",
				"Revenue GDAssetValuationInfoViewer_Revenue0", "History gHistory", "Expenditure GDAssetValuationInfoViewer_Expenditures0",
				"Disposal EBDisposalDate", "HeldForSale EBToBeSoldDate", "Comments EBComments", "Financials grFinancials",
				"RelatedRecords gLinkedAssetValuations", "FinancialSummary gOtherValuations" };
			foreach (string[] tab in tabs.Select(t => t.Split(' ')))
			{
				Ok(Host.Rule("Rule_swp" + tab[0]));
				string[] shown = Host.Show().Split('\n');
				// The active tab's rule line in the dump ends with the shown marker. The control
				// id must start a line and be followed by a space or a colon.
				Assert.Contains(shown, l => l.EndsWith("rule Rule_swp" + tab[0] + "  <- shown"));
				Assert.Contains(shown, l => l.StartsWith(tab[1] + " ") || l.StartsWith(tab[1] + ":"));
			}
			Ok(Host.Rule("Rule_swpDetails"));
			Assert.True(((ControlBase)Host.Top.View.Find("EBExpectedLife")).Required);
			Ok(Host.Rule("Rule_swpExpenditure"));
			Assert.Equal(new object[] { "1001" }, Column("GDAssetValuationInfoViewer_Expenditures0", "gcWorkNum"));
			// InfoNext moves to valuation 2, whose type-3 depreciation makes the rate box required
			// instead of the life box.
			Ok(Host.Rule("InfoNext"));
			Assert.Equal("Valuation 2", Value("gbTitle"));
			Assert.True(((ControlBase)Host.Top.View.Find("EBDeprecRate")).Required);
		}

		[Fact]
		public void RevenueWithADescriptionTheValuationHasIsRefused()
		{
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", 1));
			Ok(Host.Rule("Rule_swpRevenue"));
			// The same Rent revenue is added twice. The results are not asserted with Ok because
			// the second add is expected to fail with the message checked below.
			for (int i = 0; i < 2; i++)
			{
				Host.Set("GDAssetValuationInfoViewer_Revenue0!GDColDescription", "Rent");
				Host.Set("GDAssetValuationInfoViewer_Revenue0!GDColChargeRate", "120");
				Host.Rule("AddGridRowsRule");
			}
			Assert.Contains("already has a revenue", Host.LastResult.Description);
			Assert.Equal(1, Count("ASSVALREVENUE", "ASSVALKEY = 1 AND DESCRIPTION = 'Rent'"));

			// The same with the viewer opened on the key as text
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", "1"));
			Ok(Host.Rule("Rule_swpRevenue"));
			Host.Set("GDAssetValuationInfoViewer_Revenue0!GDColDescription", "Rent");
			Host.Set("GDAssetValuationInfoViewer_Revenue0!GDColChargeRate", "120");
			Assert.Contains("already has a revenue", Host.Rule("AddGridRowsRule").Description);
			// Still one Rent row: the row from the first attempt also blocks the viewer opened
			// with a text key.
			Assert.Equal(1, Count("ASSVALREVENUE", "ASSVALKEY = 1 AND DESCRIPTION = 'Rent'"));
		}

		[Fact]
		public void FinancialSummaryListsTheValuationsLinkedEitherWay()
		{
			// Valuation 1 is the source of the link to 2 and the target of the link from 3. The
			// summary lists both linked keys, 2 then 3.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALLINK (ASSVALKEY, LINKASSVALKEY, FROMDATE) VALUES (1, 2, '2022-01-01'), (3, 1, NULL)");
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", 1));
			Ok(Host.Rule("Rule_swpFinancialSummary"));
			Assert.Equal(new object[] { 2, 3 }, Column("gLinkedValuations", "gcLinkedValuationKey"));
		}

		[Fact]
		public void LinkToItselfIsRefusedOnTheValuationCell()
		{
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", 1));
			Ok(Host.Rule("Rule_swpRelatedRecords"));
			Host.Set("gLinkedAssetValuations!gcValuationNum", "1");
			Ok(Host.Rule("AddLinkedAssetValuation"));
			// The refusal appears as a validation message on the valuation cell, while the rule
			// result itself still succeeds.
			Assert.Contains("validation gLinkedAssetValuations!gcValuationNum: A valuation cannot be linked to itself.", Host.Messages);
			Assert.Equal(0, Count("ASSVALLINK"));
		}

		[Fact]
		public void FinancialsTabShowsTheLedgerRowsOfTheAssetInTheBook()
		{
			// Two ledger rows in B1, for assets 3 and 4. Valuation 1 is of asset 3, so only the
			// 1000 row should appear.
			Sql(@"INSERT INTO LEDGER.POSTING (JRNLKEY, RUNKEY, ASSETKEY, BOOKCODE, TRANSDATE, BUDGETNO, DEBITCREDIT, AMOUNT, POSTEDDTTM)
				VALUES (1, 1, 3, 'B1', '2022-12-31', '6100-B1', 'D', 1000, now()), (2, 1, 4, 'B1', '2022-12-31', '6100-B1', 'D', 500, now())");
			Ok(Host.Open(NS + "AssetValuationInfoViewerApplet", 1));
			Ok(Host.Rule("Rule_swpFinancials"));
			Assert.Equal(new object[] { 1000m }, Column("grFinancials", "gcAmount"));
			// Columns[1] is the second column of the grid.
			Assert.Equal("Budget number", Grid("grFinancials").Columns[1].Caption);
		}
	}
}
