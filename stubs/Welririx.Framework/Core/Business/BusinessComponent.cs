// Stand-in for the framework's business component base (Welririx.Core.Business): persists a component class
// from the attributes on it (table, key, columns, references) on the user's database session.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core.Data;
using Welririx.Core.Security;

namespace Welririx.Core.Business
{
	[Flags]
	public enum ComponentBatchFlags { None = 0, Add = 1, Update = 2, Delete = 4, IgnoreAllValidation = 8, BatchApplyRights = 16 }

	public interface IReadOnlyComponent
	{
		Result Load();
		Result LoadByKey();
		object GetProperty(string path);
		DataProvider GetProvider();
	}

	public interface IComponent : IReadOnlyComponent
	{
		Result Add();
		Result Update();
		Result Delete();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
		Result SetProperty(string path, object value);
		Result CheckInDatabase();
		ComponentBatchFlags BatchFlags { get; set; }
		bool IsLoaded { get; }
		string TablesProductFamily { get; }
	}

	public abstract class BusinessComponent : IComponent
	{
		readonly Dictionary<string, object> references = new Dictionary<string, object>();
		User user;

		/// <summary>A generated int key starts as "no value" until Add gives it one.</summary>
		protected BusinessComponent()
		{
			if (Map.KeyColumn != null && Map.KeyColumn.Generated && Map.KeyProperty.PropertyType == typeof(int))
				Map.KeyProperty.SetValue(this, NullDefault.IntDefault, null);
		}

		public User CurrentUser
		{
			get { return user ?? User.Current; }
			set { user = value; }
		}

		public ComponentBatchFlags BatchFlags { get; set; }

		/// <summary>The family of the class's tables: its namespace without "Welririx.".</summary>
		public string TablesProductFamily { get { return GetType().Namespace.Substring("Welririx.".Length); } }
		public bool IsLoaded { get; protected set; }

		protected ComponentMap Map { get { return ComponentMap.For(GetType()); } }

		public DataProvider GetProvider() { return CurrentUser.GetProvider(); }
		public Result BeginTransaction() { return GetProvider().BeginTransaction(); }
		public Result CommitTransaction() { return GetProvider().Commit(); }
		public Result RollBackTransaction() { return GetProvider().Rollback(); }
		public Result BeginTransaction(string name) { return GetProvider().BeginTransaction(name); }
		public Result CommitTransaction(string name) { return GetProvider().Commit(name); }
		public Result RollBackTransaction(string name) { return GetProvider().Rollback(name); }

		#region References
		/// <summary>The component a reference property holds; a new one of the attribute's class when none is set.</summary>
		protected object GetReference(string property)
		{
			object value;
			if (!references.TryGetValue(property, out value))
			{
				value = ServerApplication.NewComponent(Map.ReferenceOf(property).Moniker, CurrentUser);
				references[property] = value;
			}
			return value;
		}

		protected void SetReference(string property, object value)
		{
			references[property] = value;
		}

		static object KeyOf(object component)
		{
			BusinessComponent business = component as BusinessComponent;
			if (business == null || business.Map.KeyProperty == null) return null;
			return business.Map.KeyProperty.GetValue(business, null);
		}

		static void SetKeyOf(object component, object key)
		{
			BusinessComponent business = component as BusinessComponent;
			if (business != null && business.Map.KeyProperty != null)
				business.Map.KeyProperty.SetValue(business, NullDefault.ConvertTo(key, business.Map.KeyProperty.PropertyType), null);
		}
		#endregion

		#region Properties by path
		/// <summary>The value at a property path such as "BookID.Code"; null when a step is missing.</summary>
		public object GetProperty(string path)
		{
			object current = this;
			foreach (string name in path.Split('.'))
			{
				if (current == null) return null;
				PropertyInfo p = FindProperty(current.GetType(), name);
				if (p == null) return null;
				current = p.GetValue(current, null);
			}
			return current;
		}

		public Result SetProperty(string path, object value)
		{
			string[] names = path.Split('.');
			object target = names.Length == 1 ? this : GetProperty(string.Join(".", names, 0, names.Length - 1));
			PropertyInfo p = target == null ? null : FindProperty(target.GetType(), names[names.Length - 1]);
			if (p == null || !p.CanWrite) return new Result(this, 1, ResultSeverity.Error, "No property " + path, null);
			p.SetValue(target, NullDefault.ConvertTo(value, p.PropertyType), null);
			return Result.Success;
		}

		/// <summary>A public property by name, else one of the type's interfaces' properties (explicitly implemented).</summary>
		public static PropertyInfo FindProperty(Type type, string name)
		{
			PropertyInfo p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (p == null)
				p = type.GetInterfaces().Select(i => i.GetProperty(name)).FirstOrDefault(x => x != null);
			return p;
		}
		#endregion

		#region Persistence
		protected string ColumnList
		{
			get { return string.Join(", ", Map.Columns.Select(c => c.Value.Name).Concat(Map.References.Select(r => r.Value.Column))); }
		}

		/// <summary>Fills the properties from a row read with ColumnList.</summary>
		protected void Fill(DataRow row)
		{
			foreach (KeyValuePair<PropertyInfo, ColumnAttribute> c in Map.Columns)
				c.Key.SetValue(this, NullDefault.ConvertTo(row[c.Value.Name], c.Key.PropertyType), null);
			foreach (KeyValuePair<PropertyInfo, ReferenceAttribute> r in Map.References)
			{
				object referenced = ServerApplication.NewComponent(r.Value.Moniker, CurrentUser);
				object key = row[r.Value.Column];
				references[ComponentMap.NameOf(r.Key)] = referenced;
				if (!NullDefault.IsNull(key))
				{
					SetKeyOf(referenced, key);
					BusinessComponent business = referenced as BusinessComponent;
					if (business != null && business.Map.Table != null) business.LoadByKey();
				}
			}
			IsLoaded = true;
		}

		/// <summary>Loads the row of the key property; Success with IsNoDataFound when there is none.</summary>
		public virtual Result LoadByKey()
		{
			return LoadWhere(Map.KeyColumn.Name + " = @key", new Dictionary<string, object> { { "key", NullDefault.ToDb(Map.KeyProperty.GetValue(this, null)) } });
		}

		/// <summary>Gives the component a new component's values.</summary>
		public Result Clear()
		{
			object fresh = Activator.CreateInstance(GetType());
			foreach (KeyValuePair<PropertyInfo, ColumnAttribute> c in Map.Columns.Where(c => !c.Value.ReadOnly && c.Key.CanWrite))
				c.Key.SetValue(this, c.Key.GetValue(fresh, null), null);
			references.Clear();
			IsLoaded = false;
			return Result.Success;
		}

		/// <summary>Loads the first row that the condition selects.</summary>
		protected Result LoadWhere(string condition, Dictionary<string, object> parameters)
		{
			try
			{
				DataTable table = GetProvider().Query("SELECT " + ColumnList + " FROM " + Map.Table + " WHERE " + condition, parameters);
				if (table.Rows.Count == 0) return Result.NoDataFound;
				Fill(table.Rows[0]);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		public virtual Result Load() { return LoadByKey(); }

		/// <summary>Loads the first row (by key) that the criteria select; NoDataFound when there is none.</summary>
		public Result Load(DBOperativeCollection criteria)
		{
			try
			{
				List<object> keys = QueryContext.SelectKeys(GetProvider(), GetType(), criteria, null, 1);
				if (keys.Count == 0) return Result.NoDataFound;
				SetKeyOf(this, keys[0]);
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
			return LoadByKey();
		}

		/// <summary>Loads the row with the next (or previous) key; NoDataFound past the last one.</summary>
		public Result LoadNeighbour(bool forward)
		{
			object next = NeighbourKey(forward);
			if (next == null) return Result.NoDataFound;
			SetKeyOf(this, next);
			return LoadByKey();
		}

		/// <summary>The next (or previous) key; null past the last one.</summary>
		public object NeighbourKey(bool forward)
		{
			return GetProvider().Scalar("SELECT " + Map.KeyColumn.Name + " FROM " + Map.Table + " WHERE " + Map.KeyColumn.Name + (forward ? " > " : " < ")
				+ "@key ORDER BY " + Map.KeyColumn.Name + (forward ? "" : " DESC") + " LIMIT 1",
				new Dictionary<string, object> { { "key", NullDefault.ToDb(Map.KeyProperty.GetValue(this, null)) } });
		}

		/// <summary>Success when the component's row is stored, NoDataFound when not; nothing is read into it.</summary>
		public virtual Result CheckInDatabase()
		{
			try
			{
				return Exists(Map.Table, Map.KeyColumn.Name + " = @key", new Dictionary<string, object> { { "key", NullDefault.ToDb(Map.KeyProperty.GetValue(this, null)) } })
					? Result.Success : Result.NoDataFound;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		protected Dictionary<string, object> ColumnValues(bool withKey)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach (KeyValuePair<PropertyInfo, ColumnAttribute> c in Map.Columns)
			{
				if ((c.Value.Key && c.Value.Generated && !withKey) || c.Value.ReadOnly) continue;
				values[c.Value.Name] = NullDefault.ToDb(c.Key.GetValue(this, null));
			}
			foreach (KeyValuePair<PropertyInfo, ReferenceAttribute> r in Map.References)
			{
				object referenced;
				references.TryGetValue(ComponentMap.NameOf(r.Key), out referenced);
				object key = referenced == null ? null : KeyOf(referenced);
				values[r.Value.Column] = key is int && (int)key == 0 ? DBNull.Value : NullDefault.ToDb(key);
			}
			return values;
		}

		/// <summary>Inserts the component; a generated key is read back into the key property.</summary>
		public virtual Result Add()
		{
			try
			{
				Dictionary<string, object> values = ColumnValues(false);
				string sql = "INSERT INTO " + Map.Table + " (" + string.Join(", ", values.Keys) + ") VALUES ("
					+ string.Join(", ", values.Keys.Select(k => "@" + k)) + ")";
				if (Map.KeyColumn.Generated)
				{
					object key = GetProvider().Scalar(sql + " RETURNING " + Map.KeyColumn.Name, values);
					Map.KeyProperty.SetValue(this, NullDefault.ConvertTo(key, Map.KeyProperty.PropertyType), null);
				}
				else
				{
					GetProvider().Execute(sql, values);
				}
				IsLoaded = true;
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		public virtual Result Update()
		{
			try
			{
				Dictionary<string, object> values = ColumnValues(true);
				string sql = "UPDATE " + Map.Table + " SET " + string.Join(", ", values.Keys.Where(k => k != Map.KeyColumn.Name).Select(k => k + " = @" + k))
					+ " WHERE " + Map.KeyColumn.Name + " = @" + Map.KeyColumn.Name;
				if (GetProvider().Execute(sql, values) == 0) return Result.NoDataFound;
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		public virtual Result Delete()
		{
			try
			{
				int count = GetProvider().Execute("DELETE FROM " + Map.Table + " WHERE " + Map.KeyColumn.Name + " = @key",
					new Dictionary<string, object> { { "key", NullDefault.ToDb(Map.KeyProperty.GetValue(this, null)) } });
				return count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		/// <summary>True when a row of this table matches the condition.</summary>
		protected bool Exists(string table, string condition, Dictionary<string, object> parameters)
		{
			return GetProvider().Scalar("SELECT 1 FROM " + table + " WHERE " + condition + " LIMIT 1", parameters) != null;
		}
		#endregion
	}
}
