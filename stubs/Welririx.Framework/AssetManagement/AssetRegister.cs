// Stand-in for the asset register, a sibling module (Welririx.AssetManagement): asset types, assets, asset groups,
// capacities and service statuses, stored in schema ASSETMANAGEMENT (stubs/Schema). Not the real module.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// Maps asset register rows to business components through the Table, Column and Reference
	/// attributes, and reads and sets referenced rows through GetReference and SetReference under
	/// the property's name. Asset and Building both map ASSETMANAGEMENT.ASSET. Asset maps
	/// EXPIREDATE twice: ExpireDateTime, the roadway interface's name for it, is the column marked
	/// ReadOnly. Family builds a new AssetFamily from FamilyId on each read, and Detail answers the
	/// asset itself. WorkOrders creates and loads a fresh work order collection by asset key on
	/// every read.
	/// </summary>
	public class AssetFamily
	{
		public string Id { get; set; }
	}

	public interface IAssetType : IComponent
	{
		int AssetType { get; set; }
		string Description { get; set; }
		string ComponentMoniker { get; set; }
		AssetFamily Family { get; }
		bool IsSystemType();
	}

	[Table("ASSETMANAGEMENT.ASSETTYPE")]
	public class AssetType : BusinessComponent, IAssetType
	{
		int assetType;

		[Column("ASSETTYPE", Key = true)]
		int IAssetType.AssetType { get { return assetType; } set { assetType = value; } }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
		/// <summary>The class of the type's assets.</summary>
		[Column("COMPMONIKER")]
		public string ComponentMoniker { get; set; }
		[Column("SYSTEMTYPE")]
		public bool SystemType { get; set; }
		[Column("FAMILYID")]
		public string FamilyId { get; set; }

		public AssetFamily Family { get { return new AssetFamily { Id = FamilyId }; } }
		public bool IsSystemType() { return SystemType; }
	}

	public interface IAsset : IComponent
	{
		int AssetKey { get; set; }
		string AssetID { get; set; }
		DateTime? ExpireDate { get; set; }
		IAssetType AssetType { get; set; }
		Welririx.Core.Security.Employee ExpiredBy { get; set; }
		Result UpdateAsset();
		/// <summary>The component that holds the asset's details (its expiry among them).</summary>
		IComponent Detail { get; }
		/// <summary>The work orders on the asset.</summary>
		System.Collections.IEnumerable WorkOrders { get; }
	}

	[Table("ASSETMANAGEMENT.ASSET")]
	public class Asset : BusinessComponent, IAsset, Roadway.IRoadwayAsset
	{
		[Column("ASSETKEY", Key = true, Generated = true)]
		public int AssetKey { get; set; }
		[Column("ASSETID")]
		public string AssetID { get; set; }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
		[Column("EXPIREDATE")]
		public DateTime? ExpireDate { get; set; }
		/// <summary>The roadway register's name of the expiry date.</summary>
		[Column("EXPIREDATE", ReadOnly = true)]
		public DateTime? ExpireDateTime { get { return ExpireDate; } set { ExpireDate = value; } }

		[Reference("ASSETTYPE", "Welririx.AssetManagement.AssetType")]
		public IAssetType AssetType { get { return (IAssetType)GetReference("AssetType"); } set { SetReference("AssetType", value); } }
		[Reference("SERVICESTATUS", "Welririx.AssetManagement.ServiceStatus")]
		public ServiceStatus ServiceStatus { get { return (ServiceStatus)GetReference("ServiceStatus"); } set { SetReference("ServiceStatus", value); } }
		/// <summary>The employee who expired the asset.</summary>
		[Reference("EXPIREDBY", "Welririx.Core.Security.Employee")]
		public Welririx.Core.Security.Employee ExpiredBy { get { return (Welririx.Core.Security.Employee)GetReference("ExpiredBy"); } set { SetReference("ExpiredBy", value); } }

		public Result UpdateAsset() { return Update(); }

		/// <summary>The asset holds its details itself.</summary>
		public IComponent Detail { get { return this; } }

		public System.Collections.IEnumerable WorkOrders
		{
			get
			{
				Welririx.WorkManagement.WorkOrderCollection workOrders = (Welririx.WorkManagement.WorkOrderCollection)ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrderCollection", CurrentUser);
				workOrders.LoadByAsset(AssetKey);
				return workOrders;
			}
		}
	}

	[Table("ASSETMANAGEMENT.SERVICESTATUS")]
	public class ServiceStatus : BusinessComponent
	{
		[Column("CODE", Key = true)]
		public string Code { get; set; }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
	}

	public interface IAssetGroup : IComponent
	{
		int GroupKey { get; set; }
		string AssetGroupID { get; set; }
	}

	[Table("ASSETMANAGEMENT.ASSETGROUP")]
	public class AssetGroup : BusinessComponent, IAssetGroup
	{
		[Column("GROUPKEY", Key = true, Generated = true)]
		public int GroupKey { get; set; }
		[Column("GROUPID")]
		public string AssetGroupID { get; set; }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
	}

	[Table("ASSETMANAGEMENT.ASSETGROUPITEM")]
	public class AssetGroupItem : BusinessComponent
	{
		[Column("ITEMKEY", Key = true, Generated = true)]
		public int ItemKey { get; set; }
		[Reference("GROUPKEY", "Welririx.AssetManagement.AssetGroup")]
		public IAssetGroup AssetGroup { get { return (IAssetGroup)GetReference("AssetGroup"); } set { SetReference("AssetGroup", value); } }
		[Reference("ASSETKEY", "Welririx.AssetManagement.Asset")]
		public IAsset Asset { get { return (IAsset)GetReference("Asset"); } set { SetReference("Asset", value); } }
	}

	public interface ICapacity : IComponent
	{
		string Code { get; set; }
		Result Clear();
	}

	[Table("ASSETMANAGEMENT.CAPACITY")]
	public class Capacity : BusinessComponent, ICapacity
	{
		[Column("CODE", Key = true)]
		public string Code { get; set; }
		[Column("DESCRIPTION")]
		public string Description { get; set; }
	}
}

namespace Welririx.AssetManagement.Roadway
{
	public interface IRoadwayAsset
	{
		DateTime? ExpireDateTime { get; set; }
	}
}

namespace Welririx.AssetManagement.Buildings
{
	/// <summary>The building register's view of an asset: its service status.</summary>
	[Table("ASSETMANAGEMENT.ASSET")]
	public class Building : BusinessComponent
	{
		[Column("ASSETKEY", Key = true, Generated = true)]
		public int AssetKey { get; set; }
		[Reference("SERVICESTATUS", "Welririx.AssetManagement.ServiceStatus")]
		public ServiceStatus ServiceStatus { get { return (ServiceStatus)GetReference("ServiceStatus"); } set { SetReference("ServiceStatus", value); } }
		/// <summary>The employee who expired the asset.</summary>
		[Reference("EXPIREDBY", "Welririx.Core.Security.Employee")]
		public Welririx.Core.Security.Employee ExpiredBy { get { return (Welririx.Core.Security.Employee)GetReference("ExpiredBy"); } set { SetReference("ExpiredBy", value); } }

		public Result UpdateAsset() { return Update(); }
	}
}
