using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation
{
	#region IAssetValuationGroup
	/// <summary>
	/// A named group of valuations that are depreciated and revalued together.
	/// </summary>
	public interface IAssetValuationGroup : IComponent
	{
		int AssetValuationGroupKey { get; set; }
		string AssetValuationGroupID { get; set; }
		string Description { get; set; }
		int LastAssetValuationRun { get; set; }
		int NextScheduledRun { get; set; }
		IAssetValuationGroupItemCollection AssetValuationGroupAssetValuations { get; }
		bool ProcessCollectionsRecursively { get; set; }
		Result Inquire();
		Result LoadByID();
		Result AddValuationToGroup(int valuationKey);
	}
	#endregion

	#region AssetValuationGroup
	/// <summary>
	/// Component AssetValuationGroup, stored in ASSVALGROUP; its valuations in ASSVALGRPASSVALUE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALGROUP")]
	public class AssetValuationGroup : BusinessComponent, IAssetValuationGroup
	{
		[Column("GROUPKEY", Key = true, Generated = true)]
		public int AssetValuationGroupKey { get; set; }

		[Column("GROUPID")]
		public string AssetValuationGroupID { get; set; }

		[Column("DESCRIPTION")]
		public string Description { get; set; }

		/// <summary>The key of the group's last valuation run.</summary>
		[Column("LASTRUNKEY")]
		public int LastAssetValuationRun { get; set; }

		/// <summary>The key of the group's next scheduled run.</summary>
		[Column("NEXTRUNKEY")]
		public int NextScheduledRun { get; set; }

		/// <summary>When set, Add also adds the group's items.</summary>
		public bool ProcessCollectionsRecursively { get; set; }

		private AssetValuationGroupItemCollection m_Items;

		/// <summary>
		/// The group's items in component order: read from the database when first used after a load or
		/// an update, else kept in memory until the group is added.
		/// </summary>
		[Children("Welririx.AssetManagement.AssetValuation.AssetValuationGroupItem")]
		public IAssetValuationGroupItemCollection AssetValuationGroupAssetValuations
		{
			get
			{
				if (m_Items == null)
				{
					m_Items = (AssetValuationGroupItemCollection)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupItemCollection", CurrentUser);
					if (IsLoaded)
					{
						m_Items.LoadByGroup(AssetValuationGroupKey);
					}
				}
				return m_Items;
			}
		}

		#region LoadByID
		/// <summary>
		/// Loads the group by its ID; NoDataFound when there is none.
		/// </summary>
		public Result LoadByID()
		{
			m_Items = null;
			return LoadWhere("GROUPID = @id", new Dictionary<string, object> { { "id", AssetValuationGroupID } });
		}
		#endregion

		#region LoadByKey / Inquire
		public override Result LoadByKey()
		{
			m_Items = null;
			return base.LoadByKey();
		}

		/// <summary>
		/// Success when a group with this ID exists, NoDataFound when the ID is free.
		/// </summary>
		public Result Inquire()
		{
			try
			{
				return Exists(Map.Table, "GROUPID = @id", new Dictionary<string, object> { { "id", AssetValuationGroupID } }) ? Result.Success : Result.NoDataFound;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
		#endregion

		#region Add / Update
		/// <summary>
		/// Adds the group, then, with ProcessCollectionsRecursively, each of its items.
		/// </summary>
		public override Result Add()
		{
			Result result = base.Add();
			if (result.IsSuccess && ProcessCollectionsRecursively)
			{
				foreach (IAssetValuationGroupItem item in AssetValuationGroupAssetValuations)
				{
					item.AssetValuationGroup = this;
					result += item.Add();
				}
			}
			return result;
		}

		/// <summary>
		/// Saves the group; its items are read again when next used.
		/// </summary>
		public override Result Update()
		{
			Result result = base.Update();
			m_Items = null;
			return result;
		}
		#endregion

		#region AddValuationToGroup
		/// <summary>
		/// Adds the valuation at the end of the group; a valuation already in the group gives code 6011.
		/// </summary>
		public Result AddValuationToGroup(int valuationKey)
		{
			Dictionary<string, object> keys = new Dictionary<string, object> { { "groupkey", AssetValuationGroupKey }, { "valkey", valuationKey } };
			try
			{
				if (Exists("ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE", "GROUPKEY = @groupkey AND ASSVALKEY = @valkey", keys))
				{
					return new Result(this, 6011, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationGroup_ValuationAlreadyInGroup", this, valuationKey.ToString(), AssetValuationGroupID), null);
				}
				AssetValuationGroupItem item = (AssetValuationGroupItem)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationGroupItem", CurrentUser);
				item.AssetValuationGroup = this;
				item.AssetValuation.ValuationKey = valuationKey;
				item.ComponentOrder = Convert.ToInt32(GetProvider().Scalar("SELECT COUNT(*) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE WHERE GROUPKEY = @groupkey", keys)) + 1;
				return item.Add();
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
		#endregion
	}
	#endregion

	#region IAssetValuationGroupItem
	/// <summary>
	/// A valuation's place in a valuation group.
	/// </summary>
	public interface IAssetValuationGroupItem : IComponent
	{
		int AssetValuationGroupItemKey { get; set; }
		IAssetValuationGroup AssetValuationGroup { get; set; }
		IAssetValuation AssetValuation { get; set; }
		int ComponentOrder { get; set; }
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
	}
	#endregion

	#region IAssetValuationGroupItemCollection
	public interface IAssetValuationGroupItemCollection : System.Collections.IEnumerable
	{
		int Count { get; }
		object NewChild();
		Result UpdateAll();
		int MaxCollectionRecords { get; set; }
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria, bool withValues);
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}
	#endregion

	#region AssetValuationGroupItemCollection
	/// <summary>
	/// The items of a valuation group.
	/// </summary>
	public class AssetValuationGroupItemCollection : ComponentCollection, IAssetValuationGroupItemCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuationGroupItem"; }
		}

		/// <summary>
		/// Reads the group's items in component order.
		/// </summary>
		internal Result LoadByGroup(int groupKey)
		{
			Result result = Result.Success;
			Items.Clear();
			DataTable keys = GetProvider().Query("SELECT ITEMKEY FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE WHERE GROUPKEY = @groupkey ORDER BY COMPORDER, ITEMKEY",
				new Dictionary<string, object> { { "groupkey", groupKey } });
			foreach (DataRow row in keys.Rows)
			{
				AssetValuationGroupItem item = (AssetValuationGroupItem)NewChild();
				item.AssetValuationGroupItemKey = Convert.ToInt32(row[0]);
				result += item.LoadByKey();
			}
			return result;
		}

		/// <summary>
		/// Saves every item.
		/// </summary>
		public Result UpdateAll()
		{
			return Update();
		}

	}
	#endregion

	#region IAssetValuationGroupCollection
	public interface IAssetValuationGroupCollection : IComponent, System.Collections.IEnumerable
	{
		int Count { get; }
		object this[int index] { get; }
		System.Collections.IList List { get; }
		void Add(IComponent group);
		Result Load(Welririx.Core.Data.DBOperativeCollection criteria);
	}
	#endregion

	#region AssetValuationGroupCollection
	/// <summary>
	/// A list of valuation groups, such as the groups one run works on.
	/// </summary>
	public class AssetValuationGroupCollection : ComponentCollection, IAssetValuationGroupCollection
	{
		protected override string ItemMoniker
		{
			get { return "Welririx.AssetManagement.AssetValuation.AssetValuationGroup"; }
		}

		public System.Collections.IList List { get { return Items; } }

		public void Add(IComponent group)
		{
			Items.Add(group);
		}
	}
	#endregion

	#region AssetValuationGroupItem
	/// <summary>
	/// Component AssetValuationGroupItem, stored in ASSVALGRPASSVALUE.
	/// </summary>
	[Table("ASSETMANAGEMENT_ASSETVALUATION.ASSVALGRPASSVALUE")]
	public class AssetValuationGroupItem : BusinessComponent, IAssetValuationGroupItem
	{
		[Column("ITEMKEY", Key = true, Generated = true)]
		public int AssetValuationGroupItemKey { get; set; }

		[Reference("GROUPKEY", "Welririx.AssetManagement.AssetValuation.AssetValuationGroup")]
		public IAssetValuationGroup AssetValuationGroup { get { return (IAssetValuationGroup)GetReference("AssetValuationGroup"); } set { SetReference("AssetValuationGroup", value); } }

		[Reference("ASSVALKEY", "Welririx.AssetManagement.AssetValuation.AssetValuation")]
		public IAssetValuation AssetValuation { get { return (IAssetValuation)GetReference("AssetValuation"); } set { SetReference("AssetValuation", value); } }

		[Column("COMPORDER")]
		public int ComponentOrder { get; set; }
	}
	#endregion
}
