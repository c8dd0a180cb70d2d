// Stand-in for the framework's database session (Welririx.Core.Data): one PostgreSQL connection through Npgsql,
// with transactions that nest by count (begin/commit) and a rollback that undoes all.
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace Welririx.Core.Data
{
	public class DataProvider : IDisposable
	{
		readonly string connectionString;
		NpgsqlConnection connection;
		NpgsqlTransaction transaction;
		int depth;

		public DataProvider(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public NpgsqlConnection Connection
		{
			get
			{
				if (connection == null)
				{
					connection = new NpgsqlConnection(connectionString);
					connection.Open();
				}
				return connection;
			}
		}

		public bool InTransaction { get { return transaction != null; } }

		public Result BeginTransaction()
		{
			try
			{
				if (depth == 0) transaction = Connection.BeginTransaction();
				depth++;
				return Result.Success;
			}
			catch (Exception ex) { return new Result(this, 1, ResultSeverity.SystemError, null, ex); }
		}

		public Result BeginTransaction(string name) { return BeginTransaction(); }

		public Result Commit()
		{
			if (depth == 0) return Result.Success;
			try
			{
				depth--;
				if (depth == 0)
				{
					transaction.Commit();
					transaction = null;
				}
				return Result.Success;
			}
			catch (Exception ex) { transaction = null; depth = 0; return new Result(this, 1, ResultSeverity.SystemError, null, ex); }
		}

		public Result Commit(string name) { return Commit(); }

		public Result Rollback()
		{
			if (transaction != null)
			{
				try { transaction.Rollback(); } catch (InvalidOperationException) { }
				transaction = null;
			}
			depth = 0;
			return Result.Success;
		}

		public Result Rollback(string name) { return Rollback(); }

		public NpgsqlCommand Command(string sql, IEnumerable<KeyValuePair<string, object>> parameters)
		{
			NpgsqlCommand command = new NpgsqlCommand(sql, Connection, transaction);
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> p in parameters)
					command.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
			}
			return command;
		}

		/// <summary>Runs a command; a database error rolls the transaction back, as PostgreSQL aborts it.</summary>
		T Run<T>(string sql, IEnumerable<KeyValuePair<string, object>> parameters, Func<NpgsqlCommand, T> run)
		{
			try
			{
				using (NpgsqlCommand command = Command(sql, parameters)) return run(command);
			}
			catch (PostgresException) { Rollback(); throw; }
		}

		public int Execute(string sql, IEnumerable<KeyValuePair<string, object>> parameters)
		{
			return Run(sql, parameters, c => c.ExecuteNonQuery());
		}

		public object Scalar(string sql, IEnumerable<KeyValuePair<string, object>> parameters)
		{
			return Run(sql, parameters, c => c.ExecuteScalar());
		}

		public DataTable Query(string sql, IEnumerable<KeyValuePair<string, object>> parameters)
		{
			return Run(sql, parameters, c =>
			{
				DataTable table = new DataTable();
				using (NpgsqlDataReader reader = c.ExecuteReader()) table.Load(reader);
				return table;
			});
		}

		public void Dispose()
		{
			Rollback();
			if (connection != null) connection.Dispose();
			connection = null;
		}
	}
}
