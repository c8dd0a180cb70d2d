// Stand-in for the framework's CompList (Welririx.Core.Business): the components an applet's views bind to, by id.
using System;
using System.Collections.Generic;
using Welririx.Core.Security;

namespace Welririx.Core.Business
{
	public class ComponentList
	{
		readonly Dictionary<string, object> components = new Dictionary<string, object>();
		readonly User user;

		public ComponentList(User user) { this.user = user; }

		/// <summary>The component under the id; null when there is none.</summary>
		public IComponent GetByID(string id)
		{
			object component;
			return id != null && components.TryGetValue(id, out component) ? component as IComponent : null;
		}

		public T GetById<T>(string id) where T : class { return GetByID(id) as T; }

		/// <summary>Adds the component under the id; one already there is replaced.</summary>
		public Result Add(object component, string id)
		{
			components[id] = component;
			return Result.Success;
		}

		public Result Add(string id, IComponent component) { return Add((object)component, id); }

		public Result Add(string moniker, string id)
		{
			return Add(ServerApplication.NewComponent(moniker, user), id);
		}

		public Result Remove(object component, string id)
		{
			components.Remove(id);
			return Result.Success;
		}

		public Result Clear()
		{
			components.Clear();
			return Result.Success;
		}

		public IEnumerable<string> Ids { get { return components.Keys; } }
	}
}
