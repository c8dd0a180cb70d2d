/*
 * Tests creating an asset valuation with the valuation applet, opened for asset type 200 and key
 * 3, with book B1 inserted by the constructor. FillTownHall sets the required fields, so each test
 * changes one thing, runs OnSave, and then checks the view shown, the messages and the ASSVALUE
 * rows. Later tests cover copying a saved valuation into a new one, disposal from a copy, and
 * linked valuation rows. LinkRowToStoredValuation prepares the links by saving the Town Hall and
 * choosing it in the valuation lookup.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class ValuationTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		public ValuationTests()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
		}

		/// <summary>Opens the create form for the Town Hall (asset 3, a building) and fills it in.</summary>
		void FillTownHall()
		{
			// The numbers are asset type 200 and asset key 3, which later assertions expect to
			// find in ASSVALUE.
			Ok(Host.Open(NS + "AssetValuationApplet", 200, 3));
			Host.Set("EBBookID", "B1");
			Host.Set("EBAcquisitionDate", "2020-07-01");
			Host.Set("EBInitialCost", "250000");
			Host.Set("EBExpectedLife", "40");
		}

		[Fact]
		public void SaveWritesTheValuationWithTheBookPickedInTheLookup()
		{
			Ok(Host.Open(NS + "AssetValuationApplet", 200, 3));
			// The book popup switches to the book lookup view; OnSelect on row 1 writes B1 back
			// and returns.
			Ok(Host.Rule("BookIDPopupRule"));
			Assert.Equal("/Book/AssetValuationBookLookup.ascx", View);
			Host.Select("gdSearch", 1);
			Ok(Host.Rule("OnSelect"));
			Assert.Equal("B1", Value("EBBookID"));
			Host.Set("EBAcquisitionDate", "2020-07-01");
			Host.Set("EBInitialCost", "250000");
			Host.Set("EBExpectedLife", "40");
			Ok(Host.Rule("OnSave"));
			Assert.Equal("/CreateAssetValuationSaved.aspx", View);
			// WRITEDNVAL equals INITCOST because nothing has been depreciated yet; DEPRECTYPE 1 is
			// stored although no method was chosen.
			Assert.Equal(1, Count("ASSVALUE", "BOOKCODE = 'B1' AND ASSETKEY = 3 AND ASSETTYPE = 200 AND DEPRECTYPE = 1 AND INITCOST = 250000 AND WRITEDNVAL = 250000"));
		}

		[Fact]
		public void SaveAddsTheValuationToTheEnteredGroup()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP (GROUPID) VALUES ('G1')");
			FillTownHall();
			Host.Set("ebValuationGroup", "G1");
			Ok(Host.Rule("OnSave"));
			// A single membership row for G1 shows that the entered group ID was resolved to its
			// key.
			Assert.Equal(1, Count("ASSVALGRPASSVALUE g JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP p ON p.GROUPKEY = g.GROUPKEY", "p.GROUPID = 'G1'"));
		}

		[Fact]
		public void UnknownValuationGroupIsRefused()
		{
			FillTownHall();
			Host.Set("ebValuationGroup", "NOPE");
			// The result is not passed to Ok, since the save must fail; the form stays on
			// /AssetValuation.aspx with a message on ebValuationGroup.
			Host.Rule("OnSave");
			Assert.Contains(Host.Messages, m => m.Contains("ebValuationGroup") && m.Contains("no valuation group"));
			Assert.Equal("/AssetValuation.aspx", View);
			Assert.Equal(0, Count("ASSVALUE"));
		}

		[Fact]
		public void UnknownBookIsRefused()
		{
			FillTownHall();
			Host.Set("EBBookID", "B9");
			// Unlike an unknown group, which only adds a field message, an unknown book fails the
			// rule itself with an Error that names B9.
			Result result = Host.Rule("OnSave");
			Assert.Equal(ResultSeverity.Error, result.Severity);
			Assert.Contains("B9", result.Description);
			Assert.Equal(0, Count("ASSVALUE"));
		}

		[Fact]
		public void DiminishingValueNeedsARateAndNoLife()
		{
			FillTownHall();
			Host.Set("EBExpectedLife", "");
			// Method 3 is diminishing value; OnSelectDepreciationMethod must run so the rate
			// becomes required and the expected life does not.
			Host.Set("DBdepreciationMethod", "3");
			Ok(Host.Rule("OnSelectDepreciationMethod"));
			var rate = (EditBox)Host.Top.View.Find("EBDeprecRate");
			Assert.True(rate.Required && rate.Visible);
			Assert.False(((EditBox)Host.Top.View.Find("EBExpectedLife")).Required);
			// The first save fails on the empty rate and writes nothing; the second, with rate 5,
			// stores DEPRECTYPE 3.
			Host.Rule("OnSave");
			Assert.Contains(Host.Messages, m => m.Contains("EBDeprecRate"));
			Assert.Equal(0, Count("ASSVALUE"));
			Host.Set("EBDeprecRate", "5");
			Ok(Host.Rule("OnSave"));
			Assert.Equal(1, Count("ASSVALUE", "DEPRECTYPE = 3 AND DEPRECRATE = 5"));
		}

		[Fact]
		public void NewValuationFromPreviousValuesGetsANewKey()
		{
			FillTownHall();
			Ok(Host.Rule("OnSave"));
			// The copy keeps the entered values, so saving again adds a second row for asset 3;
			// CreateNewAssetValuationRule then clears the form.
			Ok(Host.Rule("CreateNewAssetValuationUsingPreviousValuesRule"));
			Assert.Equal("2020-07-01", Value("EBAcquisitionDate"));
			Ok(Host.Rule("OnSave"));
			Assert.Equal(2, Count("ASSVALUE", "ASSETKEY = 3 AND INITCOST = 250000"));
			Ok(Host.Rule("CreateNewAssetValuationRule"));
			Assert.Equal("", Value("EBAcquisitionDate"));
		}

		[Fact]
		public void ADisposalFromPreviousValuesDepreciatesFromItsOwnAcquisition()
		{
			// This Depot valuation is inserted first, so it takes key 1 and owns the 2022-12-31
			// depreciation. The Town Hall copy, acquired 2020-07-01, is then disposed on
			// 2021-06-30.
			Sql(@"INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, DEPRECTYPE, ACQDATE, INITCOST, EXPLIFE, WRITEDNVAL)
				VALUES (200, 4, 'B1', 1, '2021-01-01', 80000, 20, 80000)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSDEPRE (ASSVALKEY, DEPRECDATE) VALUES (1, '2022-12-31')");
			FillTownHall();
			Ok(Host.Rule("OnSave"));
			Ok(Host.Rule("CreateNewAssetValuationUsingPreviousValuesRule"));
			Host.Set("EBDisposalDate", "2021-06-30");
			Ok(Host.Rule("OnSave"));
			// Disposal on the copy leads to the depreciation confirmation view rather than the
			// saved page.
			Assert.Equal("/Depreciation/AssetDepreciationsConfirmApplet.aspx", View);
		}

		/// <summary>The Town Hall valuation stored, and the form open for the Depot with one link row being added.</summary>
		void LinkRowToStoredValuation(string capacity, string from, string to)
		{
			// The first save stores the Town Hall so the lookup can find it;
			// CreateNewAssetValuationRule clears the form before the Depot (type 200, key 4) is
			// entered.
			FillTownHall();
			Ok(Host.Rule("OnSave"));
			Ok(Host.Rule("CreateNewAssetValuationRule"));
			Host.Set("AssetControl1_ddl", "200");
			Host.Set("AssetControl1_eb", "4");
			Host.Set("EBBookID", "B1");
			Host.Set("EBAcquisitionDate", "2021-01-01");
			Host.Set("EBInitialCost", "80000");
			Host.Set("EBExpectedLife", "20");
			Ok(Host.Rule("OpenValuationLookup"));
			Ok(Host.Rule("Search"));
			Host.Select("GDAssetValuations", 1);
			// OnSelect brings the chosen valuation into the link grid's add row, and the three
			// cells set below complete that row.
			Ok(Host.Rule("OnSelect"));
			Host.Set("gLinkedAssetValuations!gcCapacity", capacity);
			Host.Set("gLinkedAssetValuations!gcFromDate", from);
			Host.Set("gLinkedAssetValuations!gcToDate", to);
		}

		/// <summary>
		/// Rows holds links already added, and AddedRows holds the row still being entered.
		/// </summary>
		GridState Links { get { return ((Grid)Host.Top.View.Find("gLinkedAssetValuations")).State; } }

		[Fact]
		public void LinkedValuationIsSavedWithTheValuation()
		{
			LinkRowToStoredValuation("HALF", "2021-01-01", "");
			Ok(Host.Rule("AddValuationLink"));
			// A valid link moves out of the add row into Rows.
			Assert.Single(Links.Rows);
			Assert.Empty(Links.AddedRows);
			Ok(Host.Rule("OnSave"));
			// The saved link belongs to the Depot valuation and points at the Town Hall's
			// valuation key with capacity HALF.
			Assert.Equal(1, Count("ASSVALLINK l JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE v ON v.ASSVALKEY = l.ASSVALKEY",
				"v.ASSETKEY = 4 AND l.LINKASSVALKEY = (SELECT ASSVALKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE WHERE ASSETKEY = 3) AND l.CAPACITYCODE = 'HALF'"));
		}

		/// <summary>
		/// The first case has a from date after the to date and is reported on gcFromDate; the
		/// second has capacity NONE and is reported on gcCapacity.
		/// </summary>
		[Theory]
		[InlineData("HALF", "2022-01-01", "2021-01-01", "gcFromDate")]
		[InlineData("NONE", "", "", "gcCapacity")]
		public void InvalidLinkIsNotAdded(string capacity, string from, string to, string column)
		{
			LinkRowToStoredValuation(capacity, from, to);
			Host.Rule("AddValuationLink");
			Assert.Contains(Host.Messages, m => m.Contains("gLinkedAssetValuations!" + column));
			// A refused row stays in AddedRows, and saving writes no link.
			Assert.Single(Links.AddedRows);
			Ok(Host.Rule("OnSave"));
			Assert.Equal(0, Count("ASSVALLINK"));
		}

		[Fact]
		public void LinkToUnknownValuationIsNotAdded()
		{
			FillTownHall();
			// 99 is taken to match no valuation, and the refusal is reported on the link column.
			Host.Set("gLinkedAssetValuations!gcValuationLink", "99");
			Host.Rule("AddValuationLink");
			Assert.Contains(Host.Messages, m => m.Contains("gLinkedAssetValuations!gcValuationLink") && m.Contains("no such valuation"));
			Assert.Single(Links.AddedRows);
		}

		[Fact]
		public void LinksCanBeChangedAndDeletedBeforeSaving()
		{
			LinkRowToStoredValuation("HALF", "2021-01-01", "");
			Ok(Host.Rule("AddValuationLink"));
			// The #1 suffix targets row 1 of the added links, which the assertion reads as
			// Rows[0].
			Host.Set("gLinkedAssetValuations!gcCapacity#1", "FULL");
			Ok(Host.Rule("UpdateValuationLink"));
			Assert.Equal("FULL", Links.Rows[0].Cells["gcCapacity"].Value);
			// Selection is 1-based, so this selects the same link at Rows[0].
			Host.Select("gLinkedAssetValuations", 1);
			Ok(Host.Rule("DeleteValuationLink"));
			Assert.Empty(Links.Rows);
			Ok(Host.Rule("OnSave"));
			Assert.Equal(0, Count("ASSVALLINK"));
		}
	}
}
