// Stand-in for the framework's component collections (Welririx.Core.Business): a list of components of one class.
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core.Data;
using Welririx.Core.Security;

namespace Welririx.Core.Business
{
	public abstract class ComponentCollection : IEnumerable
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
	}
}
