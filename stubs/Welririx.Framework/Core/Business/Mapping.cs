// Stand-in for the framework's persistence metadata (Welririx.Core.Business): attributes that tie a component
// class to its table, columns, references and child collections.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Welririx.Core.Business
{
	/// <summary>The table of a component class, "SCHEMA.TABLE".</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TableAttribute : Attribute
	{
		public string Name { get; private set; }
		public TableAttribute(string name) { Name = name; }
	}

	/// <summary>A property stored in a column; Key marks the key, Generated a key the database gives on Add.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ColumnAttribute : Attribute
	{
		public string Name { get; private set; }
		public bool Key { get; set; }
		public bool Generated { get; set; }
		/// <summary>Read from a column that another property stores.</summary>
		public bool ReadOnly { get; set; }
		public ColumnAttribute(string name) { Name = name; }
	}

	/// <summary>A property that holds another component, stored as that component's key in a column.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ReferenceAttribute : Attribute
	{
		public string Column { get; private set; }
		public string Moniker { get; private set; }
		public ReferenceAttribute(string column, string moniker) { Column = column; Moniker = moniker; }
	}

	/// <summary>A property that holds the child components whose reference points back at this component.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ChildrenAttribute : Attribute
	{
		public string Moniker { get; private set; }
		public ChildrenAttribute(string moniker) { Moniker = moniker; }
	}

	/// <summary>The columns, key and references of a component class, read once from its attributes.</summary>
	public class ComponentMap
	{
		static readonly Dictionary<Type, ComponentMap> maps = new Dictionary<Type, ComponentMap>();

		public string Table { get; private set; }
		public List<KeyValuePair<PropertyInfo, ColumnAttribute>> Columns { get; private set; }
		public List<KeyValuePair<PropertyInfo, ReferenceAttribute>> References { get; private set; }
		public List<KeyValuePair<PropertyInfo, ChildrenAttribute>> Children { get; private set; }
		public PropertyInfo KeyProperty { get; private set; }
		public ColumnAttribute KeyColumn { get; private set; }

		public static ComponentMap For(Type type)
		{
			lock (maps)
			{
				ComponentMap map;
				if (!maps.TryGetValue(type, out map))
				{
					map = new ComponentMap();
					TableAttribute table = (TableAttribute)type.GetCustomAttributes(typeof(TableAttribute), true).FirstOrDefault();
					map.Table = table == null ? null : table.Name;
					map.Columns = new List<KeyValuePair<PropertyInfo, ColumnAttribute>>();
					map.References = new List<KeyValuePair<PropertyInfo, ReferenceAttribute>>();
					map.Children = new List<KeyValuePair<PropertyInfo, ChildrenAttribute>>();
					foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
					{
						ColumnAttribute column = (ColumnAttribute)p.GetCustomAttributes(typeof(ColumnAttribute), true).FirstOrDefault();
						if (column != null)
						{
							map.Columns.Add(new KeyValuePair<PropertyInfo, ColumnAttribute>(p, column));
							if (column.Key) { map.KeyProperty = p; map.KeyColumn = column; }
						}
						ReferenceAttribute reference = (ReferenceAttribute)p.GetCustomAttributes(typeof(ReferenceAttribute), true).FirstOrDefault();
						if (reference != null) map.References.Add(new KeyValuePair<PropertyInfo, ReferenceAttribute>(p, reference));
						ChildrenAttribute children = (ChildrenAttribute)p.GetCustomAttributes(typeof(ChildrenAttribute), true).FirstOrDefault();
						if (children != null) map.Children.Add(new KeyValuePair<PropertyInfo, ChildrenAttribute>(p, children));
					}
					maps[type] = map;
				}
				return map;
			}
		}

		/// <summary>A property's name; an explicit interface implementation goes by its interface member's name.</summary>
		public static string NameOf(PropertyInfo property)
		{
			return property.Name.Substring(property.Name.LastIndexOf('.') + 1);
		}

		public ChildrenAttribute ChildrenOf(string property)
		{
			return Children.Where(r => NameOf(r.Key) == property).Select(r => r.Value).FirstOrDefault();
		}

		public ReferenceAttribute ReferenceOf(string property)
		{
			return References.Where(r => NameOf(r.Key) == property).Select(r => r.Value).FirstOrDefault();
		}
	}
}
