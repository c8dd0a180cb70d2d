// Stand-in for the framework's schema queries (Welririx.Core.Data): a schema of component classes named by common
// ID, and a data source that selects values by common ID under criteria, joined along the classes' references.
using System;
using System.Data;
using System.Linq;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
	/// <summary>The classes a query runs over; the first is the one the paths start at.</summary>
	public class CDBSchema
	{
		internal string Family;
		internal Type Root;
	}

	public class SchemaLoader
	{
		public Result GenerateSchemaByCommonID(string family, string name, ref CDBSchema schema)
		{
			schema = new CDBSchema { Family = family, Root = QueryContext.ResolveClass(family, name) };
			return Result.Success;
		}

		/// <summary>Another class of the schema: it is joined through the first class's references.</summary>
		public Result AddToSchemaByCommonID(string family, string name, ref CDBSchema schema)
		{
			QueryContext.ResolveClass(family, name);
			return Result.Success;
		}
	}

	public class DataSource
	{
		CDBSchema schema;
		DataProvider provider;

		public Result Init(CDBSchema schema, DataProvider provider)
		{
			this.schema = schema;
			this.provider = provider;
			return Result.Success;
		}

		/// <summary>Selects the output values under the criteria into one table.</summary>
		public Result Select_AsSingleTable(DBOperativeCollection outputs, DBOperativeCollection criteria, ref DataSetPager pager)
		{
			try
			{
				string[] columns = outputs.OfType<IDOperativeByCommonID>().Select(o => o.Path).ToArray();
				pager = new DataSetPager();
				pager.Tables.Add(QueryContext.Select(provider, schema.Root, schema.Family, columns, criteria, outputs.IsDistinctSelection));
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}
	}
}

namespace Welririx.Core.Data.Paging
{
	/// <summary>The tables a select gives.</summary>
	public class DataSetPager : DataSet { }
}
