// Stand-in for the framework's SQL helper (Welririx.Core.DataServices) and its parameters (Welririx.Core.Data):
// runs the given SQL with named parameters on the user's database session.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.Data;

namespace Welririx.Core.Data
{
	public class DBParameter
	{
		public DBParameter(string name, object value) { Name = name; Value = value; }
		public string Name { get; private set; }
		public object Value { get; private set; }
	}

	public class DBParameterCollection : List<DBParameter> { }
}

namespace Welririx.Core
{
	public static class DataServices
	{
		/// <summary>Runs a query; its rows come back as the first table of the data set.</summary>
		public static Result ExecSQL(DataProvider provider, string sql, DBParameterCollection parameters, out DataSet data)
		{
			data = null;
			try
			{
				DataTable table = provider.Query(sql, parameters.Select(p => new KeyValuePair<string, object>(p.Name.TrimStart('@'), NullDefault.ToDb(p.Value))));
				data = new DataSet();
				data.Tables.Add(table);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(provider, 1, ResultSeverity.SystemError, null, ex);
			}
		}
	}
}
