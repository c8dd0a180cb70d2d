/*
 * Drives the book lookup applet against two books, B1 (Main book) and B2 (Tax book). It searches
 * with and without a description filter, opens the lookup on a code, and deletes books with a
 * confirmation or a cancel. It also checks that a book still used by a valuation is not deleted,
 * and that the add button leads to creating a new book. Codes reads the book codes back from the
 * search grid in row order, and the assertions compare against that list.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class BookLookupTests : HostTest
	{
		const string Lookup = "Welririx.AssetManagement.AssetValuation.AssetValuationBookLookupApplet";

		/// <summary>
		/// xUnit builds a new instance for each test, so both books are inserted before every test.
		/// The assertions rely on the grid listing them in the order B1, B2.
		/// </summary>
		public BookLookupTests()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3), ('B2', 'Tax book', 3, 3)");
		}

		string[] Codes()
		{
			return ((Grid)Host.Top.View.Find("gdSearch")).State.Rows.Select(r => (string)r.Cells["AssetValuationBook.Code"].Value).ToArray();
		}

		[Fact]
		public void SearchFindsBooksByTheLookupFields()
		{
			Ok(Host.Open(Lookup));
			Ok(Host.Rule("Search"));
			Assert.Equal(new[] { "B1", "B2" }, Codes());
			// The % works as a wildcard here, so 'Tax%' matches only 'Tax book' and leaves B2
			// alone in the grid.
			Host.Set("ebDescription", "Tax%");
			Ok(Host.Rule("Search"));
			Assert.Equal(new[] { "B2" }, Codes());
			Assert.False(Host.Top.View.Find("btnSelect").Visible);
		}

		[Fact]
		public void LookupOpenedWithACodeSearchesThatCode()
		{
			Ok(Host.Open(Lookup, "B2"));
			Assert.Equal(new[] { "B2" }, Codes());
		}

		[Fact]
		public void ConfirmedDeleteRemovesTheSelectedBooks()
		{
			Ok(Host.Open(Lookup));
			Ok(Host.Rule("Search"));
			// Row 2 is B2, so after the confirmation only B1 is left, both in the grid and in the
			// table. The confirm text is expected to contain 1, matching the single row selected.
			Host.Select("gdSearch", 2);
			Ok(Host.Rule("DeleteAssetValuationBooksRule"));
			Assert.Equal("/DeleteConfirm.aspx", View);
			Assert.Contains("1", Value("tbDeleteConfirm"));
			Ok(Host.Rule("DeleteConfirmOKRule"));
			Assert.Equal(new[] { "B1" }, Codes());
			Assert.Equal(1, Count("ASSVALBOOK"));
		}

		[Fact]
		public void CancelledDeleteKeepsTheBooks()
		{
			Ok(Host.Open(Lookup));
			Ok(Host.Rule("Search"));
			Host.Select("gdSearch", 1, 2);
			Ok(Host.Rule("DeleteAssetValuationBooksRule"));
			Ok(Host.Rule("DeleteConfirmCancelRule"));
			Assert.Equal("/Book/AssetValuationBookLookup.ascx", View);
			Assert.Equal(2, Count("ASSVALBOOK"));
		}

		[Fact]
		public void BookInUseIsNotDeleted()
		{
			// A valuation row referencing B1 makes the confirmed delete fail with code 6012 and a
			// description naming B1. Neither book is removed.
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (BOOKCODE) VALUES ('B1')");
			Ok(Host.Open(Lookup));
			Ok(Host.Rule("Search"));
			Host.Select("gdSearch", 1);
			Ok(Host.Rule("DeleteAssetValuationBooksRule"));
			Result result = Host.Rule("DeleteConfirmOKRule");
			Assert.Equal(6012, result.Code);
			Assert.Contains("B1", result.Description);
			Assert.Equal(2, Count("ASSVALBOOK"));
		}

		[Fact]
		public void DeleteWithNothingSelectedAsksForASelection()
		{
			Ok(Host.Open(Lookup));
			Ok(Host.Rule("Search"));
			Ok(Host.Rule("DeleteAssetValuationBooksRule"));
			Assert.Equal("/Book/AssetValuationBookLookup.ascx", View);
			Assert.Contains(Host.Messages, m => m.Contains("Select an item"));
		}

		[Fact]
		public void AddOpensTheCreatePageWithANewBook()
		{
			Ok(Host.Open(Lookup));
			Ok(Host.Rule("AddAssetValuationBook"));
			Assert.Equal("/Book/AssetValuationBook.aspx", View);
			Host.Set("EBCode", "B3");
			Ok(Host.Rule("OnSave"));
			Assert.Equal("/Book/AssetValuationBookSaved.aspx", View);
			Assert.Equal(1, Count("ASSVALBOOK", "BOOKCODE = 'B3'"));
		}
	}
}
