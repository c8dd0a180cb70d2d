// Stand-in for the work orders of a sibling module (Welririx.WorkManagement): a work order on an asset, capital or not,
// with its completion date and cost, in schema WORKMANAGEMENT (stubs/Schema). Not the real module.
using System;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	public interface IWorkOrder : IComponent
	{
		string WorkOrderNumber { get; set; }
		int AssetKey { get; set; }
		bool IsCapital { get; set; }
		DateTime CompletedDateTime { get; set; }
		decimal ActualCost { get; set; }
	}

	[Table("WORKMANAGEMENT.WORKORDER")]
	public class WorkOrder : BusinessComponent, IWorkOrder
	{
		[Column("WONUMBER", Key = true)]
		public string WorkOrderNumber { get; set; }
		[Column("ASSETKEY")]
		public int AssetKey { get; set; }
		[Column("CAPITAL")]
		public bool IsCapital { get; set; }
		[Column("COMPLETEDDTTM")]
		public DateTime CompletedDateTime { get; set; }
		[Column("ACTUALCOST")]
		public decimal ActualCost { get; set; }
	}
}
