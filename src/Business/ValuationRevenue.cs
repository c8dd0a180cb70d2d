/*
 * Stores the revenues a valuation earns in ASSVALREVENUE, each with a description and a charge
 * rate. The collection remembers the valuation key it was last loaded for, and its NewChild stamps
 * that key on every new revenue. LoadByValuation therefore has to run before revenues are added,
 * or they get key 0. It reads the revenue keys in key order and loads each revenue by its key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IValuationRevenue
	/// <summary>
	/// A revenue a valuation earns: its description and charge rate.
	/// </summary>
	public interface IValuationRevenue : IComponent
	{
		int RevenueKey { get; set; }
		IAssetValuation Valuation { get; set; }
		string Description { get; set; }
		decimal ChargeRate { get; set; }
	}
	#endregion

	#region ValuationRevenue
	/// <summary>
	/// Component ValuationRevenue, stored in ASSVALREVENUE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALREVENUE")]
	public class ValuationRevenue : BusinessComponent, IValuationRevenue
	{
		[Column("REVENUEKEY", Key = true, Generated = true)]
		public int RevenueKey { get; set; }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation Valuation { get { return (IAssetValuation)GetReference("Valuation"); } set { SetReference("Valuation", value); } }

		[Column("DESCRIPTION")]
		public string Description { get; set; }

		[Column("CHARGERATE")]
		public decimal ChargeRate { get; set; }
	}
	#endregion

	#region ValuationRevenueCollection
	/// <summary>
	/// The revenues of a valuation; a new one belongs to that valuation.
	/// </summary>
	public class ValuationRevenueCollection : ComponentCollection
	{
		private int m_ValuationKey;

		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.ValuationRevenue"; }
		}

		public override object NewChild()
		{
			IValuationRevenue revenue = (IValuationRevenue)base.NewChild();
			// Writes the key onto the revenue's referenced valuation rather than assigning a
			// valuation component.
			revenue.Valuation.ValuationKey = m_ValuationKey;
			return revenue;
		}

		/// <summary>
		/// Reads the valuation's revenues.
		/// </summary>
		internal Result LoadByValuation(int valuationKey)
		{
			Result result = Result.Success;
			// Set before the query, so NewChild uses this valuation even if a row below fails to
			// load.
			m_ValuationKey = valuationKey;
			Items.Clear();
			DataTable keys = GetProvider().Query("SELECT REVENUEKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALREVENUE WHERE ASSVALKEY = @key ORDER BY REVENUEKEY",
				new Dictionary<string, object> { { "key", valuationKey } });
			foreach (DataRow row in keys.Rows)
			{
				// Calls base.NewChild and skips the override's key stamp, because LoadByKey fills
				// the valuation from the stored row.
				ValuationRevenue revenue = (ValuationRevenue)base.NewChild();
				revenue.RevenueKey = Convert.ToInt32(row[0]);
				result += revenue.LoadByKey();
			}
			return result;
		}
	}
	#endregion
}
