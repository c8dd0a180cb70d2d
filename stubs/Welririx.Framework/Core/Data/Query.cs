// Stand-in for the framework's query model (Welririx.Core.Data): criteria by common ID ("family", "Class.Ref.Property"),
// sub-queries and typed predicates, turned into parameterised PostgreSQL over the component classes' tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Welririx.Core.Business;
using Welririx.Hosting;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal = 0, NotEqual = 1, Like = 2, In = 3, EqualToList = 4, GreaterThan = 5, GreaterThanOrEqual = 6, GreaterEqual = GreaterThanOrEqual,
		LessThan = 7, LessThanOrEqual = 8, LessThanEqual = LessThanOrEqual, LessEqual = LessThanOrEqual, NotNull = 11, IsNull = 12
	}

	/// <summary>How the criteria of a nested collection are joined.</summary>
	public enum Concatinator { None, And, Or }
	public enum OrderByDirection { Ascending, Descending }

	/// <summary>One criterion or selected value of a query.</summary>
	public abstract class DBOperative
	{
		internal abstract string ToSql(QueryContext query);
	}

	/// <summary>A value named by common ID: family "AssetManagement.AssetValuation", path "AssetValuation.BookID.Code".
	/// A comparison with no value (null, empty, a no-value marker) filters nothing.</summary>
	public class IDOperativeByCommonID : DBOperative
	{
		public string Family { get; private set; }
		public string Path { get; private set; }
		public ComparisonOperator Operator { get; private set; }
		public object Value { get; private set; }
		/// <summary>Of a sort order: the direction.</summary>
		public OrderByDirection Direction { get; private set; }
		readonly bool comparison;

		public IDOperativeByCommonID(string family, string path)
		{
			Family = family;
			Path = path;
		}

		public IDOperativeByCommonID(string family, string path, ComparisonOperator op, object value) : this(family, path)
		{
			Operator = op;
			Value = value;
			comparison = true;
		}

		public IDOperativeByCommonID(string family, string path, OrderByDirection direction) : this(family, path)
		{
			Direction = direction;
		}

		internal override string ToSql(QueryContext query)
		{
			string column = query.Column(Family, Path);
			if (!comparison) return column;
			if (Operator == ComparisonOperator.IsNull || Operator == ComparisonOperator.NotNull) return column + (Operator == ComparisonOperator.IsNull ? " IS NULL" : " IS NOT NULL");
			DBSubQuery sub = Value as DBSubQuery;
			if (sub != null) return column + (Operator == ComparisonOperator.In ? " IN " : " = ") + sub.ToSql(query);
			if (NullDefault.IsNull(Value)) return "TRUE";
			if (Operator == ComparisonOperator.In || Operator == ComparisonOperator.EqualToList)
				return column + " IN (" + string.Join(", ", ((IEnumerable)Value).Cast<object>().Select(query.Parameter)) + ")";
			return column + QueryContext.Sql(Operator) + query.Parameter(Value);
		}
	}

	/// <summary>A sub-query over common IDs, used with ComparisonOperator.In.</summary>
	public class DBSubQuery
	{
		readonly List<IDOperativeByCommonID> selects = new List<IDOperativeByCommonID>();
		readonly DBOperativeCollection wheres = new DBOperativeCollection();

		public void AddSelect(IDOperativeByCommonID select) { selects.Add(select); }
		public void AddWhere(DBOperative where) { wheres.Add(where); }

		internal string ToSql(QueryContext outer)
		{
			IDOperativeByCommonID first = selects[0];
			QueryContext query = new QueryContext(QueryContext.ResolveClass(first.Family, first.Path.Split('.')[0]), outer);
			string columns = string.Join(", ", selects.Select(s => s.ToSql(query)));
			string where = wheres.ToSql(query);
			return "(SELECT " + columns + query.From + (where.Length > 0 ? " WHERE " + where : "") + ")";
		}
	}

	/// <summary>Criteria in brackets, joined by AND or OR.</summary>
	public class IDOpNestCollection : DBOperative
	{
		readonly DBOperativeCollection criteria;
		readonly Concatinator join;

		public IDOpNestCollection(DBOperativeCollection criteria, Concatinator join, Concatinator next)
		{
			this.criteria = criteria;
			this.join = join;
		}

		internal override string ToSql(QueryContext query)
		{
			return "(" + string.Join(join == Concatinator.Or ? " OR " : " AND ", criteria.Select(o => "(" + o.ToSql(query) + ")")) + ")";
		}
	}

	/// <summary>A criterion written as SQL; the query's table named bare ("ASSDEPRE.RECLNO") is the query's own row.</summary>
	public class IDOpFreeForm : DBOperative
	{
		readonly string sql;
		public IDOpFreeForm(string sql) { this.sql = sql; }
		internal override string ToSql(QueryContext query) { return query.Qualify(sql); }
	}

	/// <summary>Criteria joined by AND; Add&lt;T&gt; takes a predicate on a component interface reached from the query's class.</summary>
	public class DBOperativeCollection : List<DBOperative>
	{
		/// <summary>Of selected values: each distinct row once.</summary>
		public bool IsDistinctSelection { get; set; }

		public void Add<T>(Expression<Func<T, bool>> predicate)
		{
			Add(new PredicateOperative(typeof(T), predicate.Body, predicate.Parameters[0]));
		}

		internal string ToSql(QueryContext query)
		{
			return string.Join(" AND ", this.Select(o => "(" + o.ToSql(query) + ")"));
		}
	}

	/// <summary>The query a search builds: the criteria an applet adds to it.</summary>
	public class SqlBuilder
	{
		readonly DBOperativeCollection wheres = new DBOperativeCollection();
		public DBOperativeCollection Wheres { get { return wheres; } }
		public void AddWhere(DBOperative where) { wheres.Add(where); }
		public void AddWhere(IEnumerable<DBOperative> criteria) { wheres.AddRange(criteria); }
	}

	/// <summary>A typed predicate (comparisons, null checks, and/or) over the properties of a component interface.</summary>
	internal class PredicateOperative : DBOperative
	{
		readonly Type target;
		readonly Expression body;
		readonly ParameterExpression parameter;

		public PredicateOperative(Type target, Expression body, ParameterExpression parameter)
		{
			this.target = target;
			this.body = body;
			this.parameter = parameter;
		}

		internal override string ToSql(QueryContext query)
		{
			return Translate(body, query, query.PathTo(target));
		}

		string Translate(Expression e, QueryContext query, string path)
		{
			while (e.NodeType == ExpressionType.Convert) e = ((UnaryExpression)e).Operand;
			BinaryExpression binary = e as BinaryExpression;
			if (binary != null)
			{
				if (binary.NodeType == ExpressionType.OrElse || binary.NodeType == ExpressionType.AndAlso)
					return "(" + Translate(binary.Left, query, path) + (binary.NodeType == ExpressionType.OrElse ? " OR " : " AND ") + Translate(binary.Right, query, path) + ")";
				string left = Translate(binary.Left, query, path);
				object right = Value(binary.Right);
				if (right == null) return left + (binary.NodeType == ExpressionType.NotEqual ? " IS NOT NULL" : " IS NULL");
				Dictionary<ExpressionType, ComparisonOperator> ops = new Dictionary<ExpressionType, ComparisonOperator> {
					{ ExpressionType.Equal, ComparisonOperator.Equal }, { ExpressionType.NotEqual, ComparisonOperator.NotEqual },
					{ ExpressionType.GreaterThan, ComparisonOperator.GreaterThan }, { ExpressionType.GreaterThanOrEqual, ComparisonOperator.GreaterThanOrEqual },
					{ ExpressionType.LessThan, ComparisonOperator.LessThan }, { ExpressionType.LessThanOrEqual, ComparisonOperator.LessThanOrEqual } };
				return left + QueryContext.Sql(ops[binary.NodeType]) + query.Parameter(right);
			}
			MemberExpression member = e as MemberExpression;
			string steps = member == null ? null : Steps(member.Expression);
			if (steps != null)
				return query.ColumnOnPath(path + (path.Length > 0 && steps.Length > 0 ? "." : "") + steps, member.Member.Name);
			throw new NotSupportedException("Predicate part not supported: " + e);
		}

		/// <summary>The reference path from the parameter to the expression; null when it does not start at the parameter.</summary>
		string Steps(Expression e)
		{
			if (e == parameter) return "";
			MemberExpression member = e as MemberExpression;
			string steps = member == null ? null : Steps(member.Expression);
			return steps == null ? null : steps + (steps.Length > 0 ? "." : "") + member.Member.Name;
		}

		static object Value(Expression e)
		{
			while (e.NodeType == ExpressionType.Convert) e = ((UnaryExpression)e).Operand;
			return Expression.Lambda(e).Compile().DynamicInvoke();
		}
	}

	/// <summary>Builds the FROM clause with a join for each reference step, and the parameters.</summary>
	internal class QueryContext
	{
		readonly Type root;
		readonly QueryContext outer;
		readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
		readonly List<string> joins = new List<string>();
		readonly string rootAlias;
		public readonly List<KeyValuePair<string, object>> Parameters;

		public QueryContext(Type root, QueryContext outer = null)
		{
			this.root = root;
			this.outer = outer;
			Parameters = outer == null ? new List<KeyValuePair<string, object>>() : outer.Parameters;
			rootAlias = NewAlias();
			aliases[""] = rootAlias;
		}

		public Type Root { get { return root; } }

		int counter;
		string NewAlias()
		{
			QueryContext top = this;
			while (top.outer != null) top = top.outer;
			return "t" + (top.counter++);
		}

		/// <summary>The SQL with the root table's bare name as qualifier turned into the root's alias.</summary>
		public string Qualify(string sql)
		{
			string table = ComponentMap.For(root).Table;
			return System.Text.RegularExpressions.Regex.Replace(sql, @"(?<![\w.])" + table.Substring(table.LastIndexOf('.') + 1) + @"\.", rootAlias + ".",
				System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		public string From { get { return " FROM " + ComponentMap.For(root).Table + " " + rootAlias + string.Concat(joins); } }

		public string Parameter(object value)
		{
			string name = "p" + Parameters.Count;
			Parameters.Add(new KeyValuePair<string, object>(name, NullDefault.ToDb(value)));
			return "@" + name;
		}

		public static string Sql(ComparisonOperator op)
		{
			switch (op)
			{
				case ComparisonOperator.NotEqual: return " <> ";
				case ComparisonOperator.Like: return " LIKE ";
				case ComparisonOperator.GreaterThan: return " > ";
				case ComparisonOperator.GreaterThanOrEqual: return " >= ";
				case ComparisonOperator.LessThan: return " < ";
				case ComparisonOperator.LessThanOrEqual: return " <= ";
				default: return " = ";
			}
		}

		/// <summary>The component class of a family and class name: Welririx.{family}.{name}.</summary>
		public static Type ResolveClass(string family, string name)
		{
			Type type = HostSettings.FindType("Welririx." + family + "." + name);
			if (type == null || ComponentMap.For(type).Table == null) throw new ArgumentException("No component class " + name + " in family " + family);
			return type;
		}

		/// <summary>The property type at the end of a common ID path.</summary>
		public static Type PropertyType(string family, string path)
		{
			string[] names = path.Split('.');
			Type type = ResolveClass(family, names[0]);
			for (int i = 1; i < names.Length - 1; i++) type = HostSettings.FindType(ComponentMap.For(type).ReferenceOf(names[i]).Moniker);
			return BusinessComponent.FindProperty(type, names[names.Length - 1]).PropertyType;
		}

		/// <summary>The column of a common ID path that starts at the query's class.</summary>
		public string Column(string family, string path)
		{
			string[] names = path.Split('.');
			if (ResolveClass(family, names[0]) != root) throw new ArgumentException(path + " does not start at " + root.Name);
			return ColumnOnPath(string.Join(".", names, 1, names.Length - 2), names[names.Length - 1]);
		}

		/// <summary>The column of a property of the class reached by a reference path from the query's class.</summary>
		public string ColumnOnPath(string path, string property)
		{
			Type type = root;
			string alias = rootAlias, prefix = "";
			foreach (string step in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
			{
				ComponentMap map = ComponentMap.For(type);
				ReferenceAttribute reference = map.ReferenceOf(step);
				ChildrenAttribute children = map.ChildrenOf(step);
				if (reference == null && children == null) throw new ArgumentException(type.Name + " has no reference " + step);
				prefix += "." + step;
				Type next = HostSettings.FindType(reference != null ? reference.Moniker : children.Moniker);
				string nextAlias;
				if (!aliases.TryGetValue(prefix, out nextAlias))
				{
					nextAlias = NewAlias();
					aliases[prefix] = nextAlias;
					ComponentMap nextMap = ComponentMap.For(next);
					Type parent = type;
					if (reference != null)
						joins.Add(" LEFT JOIN " + nextMap.Table + " " + nextAlias + " ON " + alias + "." + reference.Column + " = " + nextAlias + "." + nextMap.KeyColumn.Name);
					else
						joins.Add(" LEFT JOIN " + nextMap.Table + " " + nextAlias + " ON " + nextAlias + "." + nextMap.References.First(r => HostSettings.FindType(r.Value.Moniker) == parent).Value.Column
							+ " = " + alias + "." + map.KeyColumn.Name);
				}
				type = next;
				alias = nextAlias;
			}
			ComponentMap last = ComponentMap.For(type);
			KeyValuePair<PropertyInfo, ColumnAttribute> column = last.Columns.FirstOrDefault(c => ComponentMap.NameOf(c.Key) == property);
			if (column.Value != null) return alias + "." + column.Value.Name;
			ReferenceAttribute fk = last.ReferenceOf(property);
			if (fk != null) return alias + "." + fk.Column;
			throw new ArgumentException(type.Name + " has no property " + property);
		}

		/// <summary>The shortest reference path from the query's class to a class that implements the type.</summary>
		public string PathTo(Type target)
		{
			Queue<KeyValuePair<Type, string>> queue = new Queue<KeyValuePair<Type, string>>();
			queue.Enqueue(new KeyValuePair<Type, string>(root, ""));
			while (queue.Count > 0)
			{
				KeyValuePair<Type, string> current = queue.Dequeue();
				if (target.IsAssignableFrom(current.Key)) return current.Value;
				if (current.Value.Split('.').Length > 3) continue;
				foreach (KeyValuePair<PropertyInfo, ReferenceAttribute> r in ComponentMap.For(current.Key).References)
				{
					Type next = HostSettings.FindType(r.Value.Moniker);
					string name = ComponentMap.NameOf(r.Key);
					if (next != null) queue.Enqueue(new KeyValuePair<Type, string>(next, current.Value.Length == 0 ? name : current.Value + "." + name));
				}
			}
			throw new ArgumentException(root.Name + " reaches no " + target.Name);
		}

		/// <summary>The keys of the class's rows under the criteria, in the sort order (else by key), at most max of them (0: all).</summary>
		public static List<object> SelectKeys(DataProvider provider, Type root, DBOperativeCollection criteria, DBOperativeCollection sort, int max)
		{
			QueryContext query = new QueryContext(root);
			string where = criteria == null ? "" : criteria.ToSql(query);
			string key = query.rootAlias + "." + ComponentMap.For(root).KeyColumn.Name;
			string order = sort == null ? key : string.Join(", ", sort.OfType<IDOperativeByCommonID>()
				.Select(o => o.ToSql(query) + (o.Direction == OrderByDirection.Descending ? " DESC" : "")));
			DataTable table = provider.Query("SELECT " + key + query.From + (where.Length > 0 ? " WHERE " + where : "") + " ORDER BY " + order
				+ (max > 0 ? " LIMIT " + max : ""), query.Parameters);
			return table.Rows.Cast<DataRow>().Select(r => r[0]).ToList();
		}

		/// <summary>Runs a query for the given columns (common ID paths) under the criteria; columns are named by path.</summary>
		public static DataTable Select(DataProvider provider, Type root, string family, IEnumerable<string> columns, DBOperativeCollection criteria, bool distinct = false)
		{
			QueryContext query = new QueryContext(root);
			string select = string.Join(", ", columns.Select(c => query.Column(family, c) + " AS \"" + c + "\""));
			string where = criteria.ToSql(query);
			string sql = "SELECT " + (distinct ? "DISTINCT " : "") + select + query.From + (where.Length > 0 ? " WHERE " + where : "")
				+ " ORDER BY " + (distinct ? "1" : query.rootAlias + "." + ComponentMap.For(root).KeyColumn.Name);
			return provider.Query(sql, query.Parameters);
		}
	}
}
