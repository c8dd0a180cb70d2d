using System;
using Welririx.Core;
using Welririx.Core.Security;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationCalculationParameters
	/// <summary>
	/// What a depreciation calculation carries from one period to the next.
	/// </summary>
	[Serializable]
	public class AssetValuationCalculationParameters
	{
		/// <summary>"Y" when the calculation stops at the to-be-sold date.</summary>
		public string IsDepreciationHeldForSale { get; set; }
		/// <summary>"Y" when the calculation runs to the disposal date.</summary>
		public string IsDepreciationForDisposal { get; set; }
	}
	#endregion

	#region AssetDepreciationBatchConfig
	/// <summary>
	/// The settings of a depreciation calculation.
	/// </summary>
	[Serializable]
	public class AssetDepreciationBatchConfig
	{
		public double DepreciationRate { get; set; }
		public DateTime CalculatedThroughDate { get; set; }
		public DateTime EffectiveDate { get; set; }
	}
	#endregion

	#region Depreciation exceptions
	/// <summary>
	/// A depreciation calculation that cannot go on; InnerResult says why.
	/// </summary>
	public class DepreciationException : Exception
	{
		public DepreciationException(Result innerResult) : base(innerResult.Description) { InnerResult = innerResult; }
		public Result InnerResult { get; private set; }
	}

	/// <summary>
	/// A depreciation calculation that failed in a way that stops the whole run.
	/// </summary>
	public class DepreciationCriticalException : Exception
	{
		public DepreciationCriticalException(Result innerResult) : base(innerResult.Description) { InnerResult = innerResult; }
		public Result InnerResult { get; private set; }
	}
	#endregion

	#region AssetValuationFunctions
	/// <summary>
	/// The module's shared rules: validation, valuation runs, valuation values, accounting periods and
	/// depreciation. The disposal depreciation parts come with the depreciation calculation.
	/// </summary>
	public class AssetValuationFunctions
	{
		public AssetValuationFunctions(User user)
		{
			Validation = new ValidationFunctions(user);
			Run = new RunFunctions();
			AssetValuation = new ValuationFunctions();
			Period = new PeriodFunctions();
			Depreciation = new DepreciationFunctions();
		}

		public ValidationFunctions Validation { get; private set; }
		public RunFunctions Run { get; private set; }
		public ValuationFunctions AssetValuation { get; private set; }
		public PeriodFunctions Period { get; private set; }
		public DepreciationFunctions Depreciation { get; private set; }

		#region Validation
		public class ValidationFunctions
		{
			private readonly User m_User;

			public ValidationFunctions(User user) { m_User = user; }

			/// <summary>
			/// A new valuation needs a stored book and asset, and is not disposed of before it was acquired.
			/// </summary>
			public Result ValidateAssetValuation(IAssetValuation valuation)
			{
				IAssetValuationBook book = (IAssetValuationBook)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationBook", m_User);
				book.Code = valuation.BookID.Code;
				Result found = book.LoadByKey();
				if (found.HasFailed || found.IsNoDataFound)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuation_InvalidBook", valuation, valuation.BookID.Code), null);
				}
				IAsset asset = (IAsset)ServerApplication.NewComponent("Welririx.AssetManagement.Asset", m_User);
				asset.AssetKey = valuation.Asset.AssetKey;
				found = asset.LoadByKey();
				if (found.HasFailed || found.IsNoDataFound)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuation_InvalidAsset", valuation, valuation.Asset.AssetKey.ToString()), null);
				}
				if (valuation.DisposalDate > DateTime.MinValue && valuation.DisposalDate < valuation.AcquisitionDate)
				{
					return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuation_DisposalBeforeAcquisition", valuation), null);
				}
				return Result.Success;
			}
		}
		#endregion

		#region Run
		public class RunFunctions
		{
			public IAssetValuationRun StartValuationRun(DateTime runDate, IAssetValuationGroup group, AssValRunType runType, DateTime start, DateTime end)
			{
				throw new NotImplementedException("Valuation runs come with the depreciation calculation.");
			}

			public Result CompleteValuationRun(IAssetValuationRun run, int count, int status)
			{
				throw new NotImplementedException("Valuation runs come with the depreciation calculation.");
			}
		}
		#endregion

		#region AssetValuation
		public class ValuationFunctions
		{
			public Result SetAssetValuationValues(AssetValuationCalculationParameters parameters, IAssetValuation valuation)
			{
				throw new NotImplementedException("Valuation values come with the depreciation calculation.");
			}

			public Result SetProfitLossWdvOnDisposal(IAssetValuation valuation)
			{
				throw new NotImplementedException("Disposal values come with the depreciation calculation.");
			}
		}
		#endregion

		#region Period
		public class PeriodFunctions
		{
			public DateTime GetAccountPeriodEndDateByDate(DateTime date)
			{
				throw new NotImplementedException("Accounting periods come with the depreciation calculation.");
			}
		}
		#endregion

		#region Depreciation
		public class DepreciationFunctions
		{
			public void GetCalculatedDepreciations(IAssetValuation valuation, AssetDepreciationBatchConfig config, IValuationDepreciationCollection depreciations, AssetValuationCalculationParameters parameters)
			{
				throw new NotImplementedException("The depreciation calculation comes with its own issue.");
			}
		}
		#endregion
	}
	#endregion
}
