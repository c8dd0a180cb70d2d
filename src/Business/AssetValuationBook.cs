using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationBookDateRestrictions
	/// <summary>
	/// The dates a book allows for revaluations and depreciations.
	/// </summary>
	public enum AssetValuationBookDateRestrictions
	{
		noRevaluations = 1,
		pastOnly = 2,
		anyDate = 3,
		fixedDate = 4
	}
	#endregion

	#region IAssetValuationBook
	/// <summary>
	/// A valuation book: the set of books a valuation is kept in, keyed by Code.
	/// </summary>
	public interface IAssetValuationBook : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
		AssetValuationBookDateRestrictions RevalDateOptions { get; set; }
		AssetValuationBookDateRestrictions DeprecDateOptions { get; set; }
	}
	#endregion

	#region AssetValuationBook
	/// <summary>
	/// Component AssetValuationBook, stored in ASSVALBOOK.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALBOOK")]
	public class AssetValuationBook : BusinessComponent, IAssetValuationBook
	{
		public AssetValuationBook()
		{
			RevalDateOptions = AssetValuationBookDateRestrictions.anyDate;
			DeprecDateOptions = AssetValuationBookDateRestrictions.anyDate;
		}

		[Column("BOOKCODE", Key = true)]
		public string Code { get; set; }

		[Column("DESCRIPTION")]
		public string Description { get; set; }

		[Column("REVALDATEOPT")]
		public AssetValuationBookDateRestrictions RevalDateOptions { get; set; }

		[Column("DEPRECDATEOPT")]
		public AssetValuationBookDateRestrictions DeprecDateOptions { get; set; }

		#region Delete
		/// <summary>
		/// A book that a valuation still uses is not deleted: code 6012.
		/// </summary>
		public override Result Delete()
		{
			if (Exists("ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE", "BOOKCODE = @code", new Dictionary<string, object> { { "code", Code } }))
			{
				return new Result(this, 6012, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationBook_BookInUse", this, Code), null);
			}
			return base.Delete();
		}
		#endregion
	}
	#endregion
}
