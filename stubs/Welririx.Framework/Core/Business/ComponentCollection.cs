// Stand-in for the framework's component collections (Welririx.Core.Business): a list of components of one class.
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Security;

namespace Welririx.Core.Business
{
	public abstract class ComponentCollection : IComponent, IEnumerable
	{
		protected readonly List<object> Items = new List<object>();
		User user;

		public User CurrentUser
		{
			get { return user ?? User.Current; }
			set { user = value; }
		}

		/// <summary>The class name of the items.</summary>
		protected abstract string ItemMoniker { get; }

		public int Count { get { return Items.Count; } }
		public object this[int index] { get { return Items[index]; } }
		public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

		public DataProvider GetProvider() { return CurrentUser.GetProvider(); }

		/// <summary>Creates a new item and adds it to the collection.</summary>
		public virtual object NewChild()
		{
			object item = ServerApplication.NewComponent(ItemMoniker, CurrentUser);
			Items.Add(item);
			return item;
		}

		public void Clear() { Items.Clear(); }

		#region Load by criteria
		/// <summary>The most items a load by criteria reads; 0: all.</summary>
		public int MaxRecords { get; set; }
		public int MaxCollectionRecords { get { return MaxRecords; } set { MaxRecords = value; } }

		/// <summary>Reads the items that the criteria select, in the sort order (else by key); NoDataFound when there are none.
		/// The framework's outputs (select) are the items' own columns here.</summary>
		public Result Load(DBOperativeCollection select, DBOperativeCollection criteria, DBOperativeCollection sort)
		{
			Result result = Result.Success;
			Items.Clear();
			try
			{
				foreach (object key in QueryContext.SelectKeys(GetProvider(), Hosting.HostSettings.FindType(ItemMoniker), criteria, sort, MaxRecords))
				{
					BusinessComponent item = (BusinessComponent)NewChild();
					item.SetProperty(ComponentMap.NameOf(ComponentMap.For(item.GetType()).KeyProperty), key);
					result += item.LoadByKey();
				}
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
			return Items.Count == 0 && result.IsSuccess ? Result.NoDataFound : result;
		}

		public Result Load(DBOperativeCollection select, DBOperativeCollection criteria) { return Load(select, criteria, null); }

		public Result Load(DBOperativeCollection criteria) { return Load(null, criteria, null); }

		/// <summary>As above; the flag asks for the items' own values, which are always read here.</summary>
		public Result Load(DBOperativeCollection criteria, bool withValues) { return Load(null, criteria, null); }
		#endregion
		internal void Remove(object item) { Items.Remove(item); }

		#region The collection as a component: each operation on every item
		public ComponentBatchFlags BatchFlags { get; set; }
		public bool IsLoaded { get; protected set; }
		public string TablesProductFamily { get { return ItemMoniker.Substring("Welririx.".Length, ItemMoniker.LastIndexOf('.') - "Welririx.".Length); } }

		Result Each(Func<IComponent, Result> action)
		{
			Result result = Result.Success;
			foreach (IComponent item in Items) result += action(item);
			return result;
		}

		public virtual Result LoadByKey() { return Each(i => i.LoadByKey()); }
		public virtual Result Load() { return Each(i => i.Load()); }
		public virtual Result Add() { return Each(i => i.Add()); }
		public virtual Result Update() { return Each(i => i.Update()); }
		public virtual Result Delete() { return Each(i => i.Delete()); }
		public virtual Result CheckInDatabase() { return Each(i => i.CheckInDatabase()); }
		public Result BeginTransaction() { return GetProvider().BeginTransaction(); }
		public Result CommitTransaction() { return GetProvider().Commit(); }
		public Result RollBackTransaction() { return GetProvider().Rollback(); }
		public Result BeginTransaction(string name) { return GetProvider().BeginTransaction(name); }
		public Result CommitTransaction(string name) { return GetProvider().Commit(name); }
		public Result RollBackTransaction(string name) { return GetProvider().Rollback(name); }
		public object GetProperty(string path) { return Hosting.AppletHost.ReadPath(this, path); }
		public Result SetProperty(string path, object value) { return new Result(this, 1, ResultSeverity.Error, "A collection has no property " + path, null); }
		#endregion
	}
}
