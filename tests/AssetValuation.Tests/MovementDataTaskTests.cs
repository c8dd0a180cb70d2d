/*
 * Tests the movement-data import and delete task pages as they are hosted in the batch task
 * configuration screen. OK saves the choices made in the pages as a MovementDataConfig XML
 * condition, which the tests look for in the host's Show dump. Reopening the screen with such XML
 * must refill the boxes. The constructor seeds book B1 and valuations 1 and 2.
 */
using Welririx.Core;
using Xunit;

namespace AssetValuation.Tests
{
	public class MovementDataTaskTests : HostTest
	{
		const string Screen = "Welririx.Core.BatchProcessing.TaskConfigurationApplet";
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		public MovementDataTaskTests()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE (ASSETTYPE, ASSETKEY, BOOKCODE, INITCOST) VALUES (200, 3, 'B1', 1000), (200, 4, 'B1', 2000)");
		}

		[Fact]
		public void TheImportTaskKeepsTheBookAndValuationPickedInTheLookups()
		{
			Ok(Host.Open(Screen, NS + "MovementDataTaskApplet"));
			Assert.Equal("/BatchProcesses/MovementDataTask.ascx", View);
			Ok(Host.Rule("OnValuationBookPopup"));
			Ok(Host.Rule("Search"));
			// Row 1 of the book search is B1. Row 2 of the valuation search is valuation 2, the
			// number expected in the XML.
			Host.Select("gdSearch", 1);
			Ok(Host.Rule("OnSelect"));
			Ok(Host.Rule("OnValuationPopup"));
			Ok(Host.Rule("Search"));
			Host.Select("GDAssetValuations", 2);
			Ok(Host.Rule("OnSelect"));
			Host.Set("ebValuationGroup", "5");
			Ok(Host.Rule("OK"));
			string shown = Host.Show();
			Assert.Contains("<ValuationNumber>2</ValuationNumber>", shown);
			Assert.Contains("<ValuationGroup>5</ValuationGroup>", shown);
			Assert.Contains("<BookID>B1</BookID>", shown);
		}

		[Fact]
		public void TheDeleteTaskKeepsItsDeleteFromDate()
		{
			Ok(Host.Open(Screen, NS + "MovementDataDeleteTaskApplet"));
			Host.Set("ebBookID", "B1");
			Host.Set("ebDeleteFromDate", "2024-07-01");
			Ok(Host.Rule("OK"));
			// The date entered as 2024-07-01 is stored with a midnight time part.
			Assert.Contains("<DeleteFromDate>2024-07-01T00:00:00</DeleteFromDate>", Host.Show());
		}

		[Fact]
		public void ReopenedOnItsConditionTheControlShowsIt()
		{
			Ok(Host.Open(Screen, NS + "MovementDataDeleteTaskApplet", "<MovementDataConfig><ValuationNumber>2</ValuationNumber>"
				+ "<ValuationGroup>5</ValuationGroup><BookID>B1</BookID><DeleteFromDate>2024-07-01T00:00:00</DeleteFromDate></MovementDataConfig>"));
			Assert.Equal("2", Value("ebValuation"));
			Assert.Equal("5", Value("ebValuationGroup"));
			Assert.Equal("B1", Value("ebBookID"));
			// The stored date-time is shown back without its time part.
			Assert.Equal("2024-07-01", Value("ebDeleteFromDate"));
		}

		[Fact]
		public void AConfigThePageRejectsIsRefused()
		{
			Ok(Host.Open(Screen, NS + "MovementDataDeleteTaskApplet"));
			Host.Set("ebBookID", "B1");
			// With no delete-from date entered, the page rejects the condition with code 101 and
			// no config is saved.
			Result result = Host.Rule("OK");
			Assert.Equal(101, result.Code);
			Assert.Equal("Error with Condition value.", result.Description);
			Assert.DoesNotContain("<MovementDataConfig", Host.Show());
		}
	}
}
