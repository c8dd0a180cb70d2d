/*
 * Creates books through the book applet and checks the outcomes: a saved page with one matching
 * row, and a viewer showing the saved fields. It also checks that an unknown code opens no window,
 * and that a duplicate or empty code is refused with no extra row written. CreateBook fills in the
 * code and description and saves, leaving the saved page open for the next step.
 */
using Welririx.Core;
using Xunit;

namespace AssetValuation.Tests
{
	public class BookTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		void CreateBook(string code, string description)
		{
			Ok(Host.Open(NS + "AssetValuationBookApplet"));
			Ok(Host.Set("EBCode", code));
			Ok(Host.Set("EBDescription", description));
			Ok(Host.Rule("OnSave"));
		}

		[Fact]
		public void CreateBookSavesOneRowAndShowsSavedPage()
		{
			CreateBook("B1", "Main book");
			Assert.Equal("/Book/AssetValuationBookSaved.aspx", View);
			// @p0 and @p1 take the extra arguments in order, here B1 and Main book.
			Assert.Equal(1, Count("ASSVALBOOK", "BOOKCODE = @p0 AND DESCRIPTION = @p1", "B1", "Main book"));
		}

		[Fact]
		public void ViewerShowsTheSavedBook()
		{
			CreateBook("B1", "Main book");
			Ok(Host.Rule("OpenInfoViewer"));
			Assert.Equal("/Book/AssetValuationBookViewer.aspx", View);
			Assert.Equal("B1", Value("ebAssetValuationBookCode"));
			Assert.Equal("Main book", Value("ebDescription"));
		}

		[Fact]
		public void ViewerOpensNoWindowForAnUnknownCode()
		{
			Ok(Host.Open(NS + "AssetValuationBookViewerApplet", "NOPE"));
			Assert.Null(Host.Top);
		}

		[Fact]
		public void DuplicateCodeIsRefusedAndWritesNoSecondRow()
		{
			CreateBook("B1", "Main book");
			// CreateNewBookRule starts a fresh form from the saved page. Reusing B1 must give an
			// error while the create page stays open.
			Ok(Host.Rule("CreateNewBookRule"));
			Host.Set("EBCode", "B1");
			Result result = Host.Rule("OnSave");
			Assert.Equal(ResultSeverity.Error, result.Severity);
			Assert.Contains("already exists", result.Description);
			Assert.Equal("/Book/AssetValuationBook.aspx", View);
			Assert.Equal(1, Count("ASSVALBOOK"));
		}

		[Fact]
		public void EmptyCodeWritesNothingAndShowsRequiredMessage()
		{
			Ok(Host.Open(NS + "AssetValuationBookApplet"));
			Ok(Host.Rule("OnSave"));
			Assert.Contains(Host.Messages, m => m.Contains("EBCode") && m.Contains("required"));
			Assert.Equal(0, Count("ASSVALBOOK"));
		}
	}
}
