using System;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IMovementDataRun
	/// <summary>
	/// The settings of a movement-data task as its configuration control shows them.
	/// </summary>
	public interface IMovementDataRun : IComponent
	{
		IAssetValuation AssetValuation { get; }
		IAssetValuationGroup AssetValuationGroup { get; }
		IAssetValuationBook BookID { get; }
		/// <summary>The date on or from which the delete task removes movements.</summary>
		DateTime DeleteFromDate { get; set; }
	}
	#endregion

	#region MovementDataRun
	/// <summary>
	/// Component MovementDataRun, kept in memory (it has no table): the valuation, valuation group, book and
	/// delete-from date of a task.
	/// </summary>
	public class MovementDataRun : BusinessComponent, IMovementDataRun
	{
		private readonly IAssetValuation m_AssetValuation = new AssetValuation();
		private readonly IAssetValuationGroup m_AssetValuationGroup = new AssetValuationGroup();
		private readonly IAssetValuationBook m_BookID = new AssetValuationBook();

		public IAssetValuation AssetValuation { get { return m_AssetValuation; } }
		public IAssetValuationGroup AssetValuationGroup { get { return m_AssetValuationGroup; } }
		public IAssetValuationBook BookID { get { return m_BookID; } }
		public DateTime DeleteFromDate { get; set; }
	}
	#endregion
}
