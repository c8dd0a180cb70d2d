// Stand-in for the work orders of a sibling module (Welririx.WorkManagement): a work order on an asset, typed CAPITA
// (capital) or EXPENS (expense), with its completion date and cost lines, in schema WORKMANAGEMENT (stubs/Schema).
// Not the real module.
using System;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	public interface IWorkOrder : IComponent
	{
		string WorkOrderNumber { get; set; }
		int AssetKey { get; set; }
		string AssetValuationType { get; set; }
		DateTime CompletedDateTime { get; set; }
		bool IsCompleted { get; }
		decimal CostLinesTotal { get; }
	}

	[Table("WORKMANAGEMENT.WORKORDER")]
	public class WorkOrder : BusinessComponent, IWorkOrder
	{
		[Column("WONUMBER", Key = true)]
		public string WorkOrderNumber { get; set; }
		[Column("ASSETKEY")]
		public int AssetKey { get; set; }
		/// <summary>CAPITA or EXPENS.</summary>
		[Column("WOTYPE")]
		public string AssetValuationType { get; set; }
		[Column("COMPLETEDDTTM")]
		public DateTime CompletedDateTime { get; set; }
		public bool IsCompleted { get { return CompletedDateTime > DateTime.MinValue; } }

		/// <summary>The sum of the work order's cost lines.</summary>
		public decimal CostLinesTotal
		{
			get
			{
				object total = GetProvider().Scalar("SELECT SUM(COST) FROM WORKMANAGEMENT.WOCOSTLINE WHERE WONUMBER = @wo",
					new System.Collections.Generic.Dictionary<string, object> { { "wo", WorkOrderNumber } });
				return total is decimal ? (decimal)total : 0;
			}
		}
	}
}
