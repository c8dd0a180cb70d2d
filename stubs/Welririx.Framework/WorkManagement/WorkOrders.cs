// Stand-in for the work orders of a sibling module (Welririx.WorkManagement): a work order on an asset, typed CAPITA
// (capital) or EXPENS (expense), with its completion date, cost lines, maintenance type, activity
// and comments, in schema WORKMANAGEMENT (stubs/Schema).
// Not the real module.
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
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
		string Comments { get; set; }
		MaintenanceType MaintenanceType { get; set; }
		Activity Activity { get; set; }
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
		[Column("COMMENTS")]
		public string Comments { get; set; }
		[Reference("MAINTTYPE", "Welririx.WorkManagement.MaintenanceType")]
		public MaintenanceType MaintenanceType { get { return (MaintenanceType)GetReference("MaintenanceType"); } set { SetReference("MaintenanceType", value); } }
		[Reference("ACTCODE", "Welririx.WorkManagement.Activity")]
		public Activity Activity { get { return (Activity)GetReference("Activity"); } set { SetReference("Activity", value); } }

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

	[Table("WORKMANAGEMENT.MAINTTYPE")]
	public class MaintenanceType : BusinessComponent
	{
		[Column("CODE", Key = true)]
		public string Code { get; set; }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
	}

	[Table("WORKMANAGEMENT.ACTIVITY")]
	public class Activity : BusinessComponent
	{
		[Column("ACTCODE", Key = true)]
		public string ActivityCode { get; set; }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
	}

	/// <summary>The work orders of an asset.</summary>
	public class WorkOrderCollection : ComponentCollection
	{
		protected override string ItemMoniker { get { return "Welririx.WorkManagement.WorkOrder"; } }

		internal Result LoadByAsset(int assetKey)
		{
			Result result = Result.Success;
			Clear();
			DataTable keys = GetProvider().Query("SELECT WONUMBER FROM WORKMANAGEMENT.WORKORDER WHERE ASSETKEY = @asset ORDER BY WONUMBER",
				new Dictionary<string, object> { { "asset", assetKey } });
			foreach (DataRow row in keys.Rows)
			{
				WorkOrder workOrder = (WorkOrder)NewChild();
				workOrder.WorkOrderNumber = (string)row[0];
				result += workOrder.LoadByKey();
			}
			return result;
		}
	}
}
