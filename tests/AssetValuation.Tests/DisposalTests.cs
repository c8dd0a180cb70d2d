/*
 * Covers a disposal entered while creating a valuation, the run viewer, and the depreciation
 * amounts for straight line and diminishing value. SaveDisposedTownHall only reaches the
 * confirmation page. OK there commits the valuation, both depreciations and a disposal run, while
 * cancel writes nothing. The Depreciation property calls CalculateDepreciationAmount directly on a
 * new AssetValuationFunctions for the host's user.
 */
using Welririx.AssetManagement.AssetValuation;
using Xunit;

namespace AssetValuation.Tests
{
	public class DisposalTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		public DisposalTests()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK VALUES ('B1', 'Main book', 3, 3)");
		}

		/// <summary>The Town Hall bought 2021-01-01 for 10000 (residual 1000, 9 years straight line), sold 2022-06-30 for 9000.</summary>
		void SaveDisposedTownHall()
		{
			Ok(Host.Open(NS + "AssetValuationApplet", 200, 3));
			Host.Set("EBBookID", "B1");
			Host.Set("EBAcquisitionDate", "2021-01-01");
			Host.Set("EBInitialCost", "10000");
			Host.Set("EBResidualValue", "1000");
			Host.Set("EBExpectedLife", "9");
			Host.Set("EBDisposalDate", "2022-06-30");
			Host.Set("EBDisposalValue", "9000");
			Ok(Host.Rule("OnSave"));
			// Nothing is stored yet, because the confirmation page decides whether the save goes
			// ahead, as CancelledDisposalWritesNothing shows.
			Assert.Equal("/Depreciation/AssetDepreciationsConfirmApplet.aspx", View);
		}

		[Fact]
		public void DisposalOnCreateCommitsTheDepreciationsWithADisposalRun()
		{
			SaveDisposedTownHall();
			Ok(Host.Rule("RecalcDeprecConfirmOKRule"));
			Assert.Equal("/CreateAssetValuationSaved.aspx", View);
			// 1000 a year: 2021 in full, then 181 of 365 days of 2022
			Assert.Equal(1, Count("ASSVALRUN", "RUNTYPE = 1 AND STATUS = 2 AND RUNDATE = '2022-06-30' AND DEPRECCOUNT = 2 AND VALCOUNT = 1"));
			Assert.Equal(1, Count("ASSDEPRE", "DEPRECDATE = '2021-12-31' AND DEPRECAMT = 1000 AND WRITEDNVAL = 9000 AND RUNKEY = 1"));
			Assert.Equal(1, Count("ASSDEPRE", "DEPRECDATE = '2022-06-30' AND DEPRECAMT = 495.89 AND ACCDEPREC = 1495.89 AND RUNKEY = 1"));
			// The written down value is 10000 - 1495.89 = 8504.11. Selling for 9000 gives a profit
			// of 9000 - 8504.11 = 495.89, and the valuation date becomes the disposal date.
			Assert.Equal(1, Count("ASSVALUE", "ACCDEPREC = 1495.89 AND WRITEDNVAL = 8504.11 AND PROFITLOSS = 495.89 AND VALDATE = '2022-06-30' AND RUNKEY = 1"));
			// The history row keeps the values from before the run: the full cost of 10000 as
			// written down value and no accumulated depreciation.
			Assert.Equal(1, Count("ASSVALHIST", "RUNKEY = 1 AND WRITEDNVAL = 10000 AND ACCDEPREC IS NULL"));
		}

		[Fact]
		public void CancelledDisposalWritesNothing()
		{
			SaveDisposedTownHall();
			Ok(Host.Rule("RecalcDeprecConfirmCancelRule"));
			Assert.Equal("/AssetValuation.aspx", View);
			Assert.Equal(0, Count("ASSVALUE") + Count("ASSVALRUN") + Count("ASSDEPRE"));
		}

		[Fact]
		public void RunViewerShowsTheRun()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALRUN (RUNDATE, RUNTYPE, STATUS, DEPRECCOUNT) VALUES ('2022-06-30', 1, 1, 3)");
			Ok(Host.Open(NS + "AssetValuationRunViewerApplet", 1));
			Assert.Equal("/AssetValuationRunViewer.aspx", View);
			// A run with status 1 shows as Running, and its DEPRECCOUNT of 3 appears in
			// ebDepreceiations.
			Assert.Equal("Running", Value("ebStatus"));
			Assert.Equal("2022-06-30", Value("ebRevalDepreDate"));
			Assert.Equal("3", Value("ebDepreceiations"));
		}

		AssetValuationFunctions.DepreciationFunctions Depreciation { get { return new AssetValuationFunctions(Host.User).Depreciation; } }

		[Fact]
		public void StraightLineTakesCostLessResidualOverTheLife()
		{
			var valuation = new Welririx.AssetManagement.AssetValuation.AssetValuation { DepreciationType = DepreciationMethod.Straight };
			// (10000 - 1000) / 9 = 1000 a year; past the life no more than 9000
			Assert.Equal(2500m, Depreciation.CalculateDepreciationAmount(valuation, 10000, 0, 2.5m, 9, 1000));
			Assert.Equal(9000m, Depreciation.CalculateDepreciationAmount(valuation, 10000, 0, 12, 9, 1000));
		}

		[Fact]
		public void DiminishingValueTakesTheRateOfTheWrittenDownValue()
		{
			var valuation = new Welririx.AssetManagement.AssetValuation.AssetValuation { DepreciationType = DepreciationMethod.Diminish };
			// 20%: 10000 -> 8000 -> 6400, half a year of 1280 -> 5760; with residual 7000 no more than 3000
			Assert.Equal(4240m, Depreciation.CalculateDepreciationAmount(valuation, 10000, 20, 2.5m, 0, 0));
			Assert.Equal(3000m, Depreciation.CalculateDepreciationAmount(valuation, 10000, 20, 2.5m, 0, 7000));
		}
	}
}
