// Stand-in for the ledger's asset valuation web service (another program, not rebuilt): it takes a run's journal rows
// as posted into its own ledger table and answers an asset's posted rows. Hosted by the stand-in's own web server (Program.cs), which scripts/ledger.sh starts.
using System;
using System.Configuration;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using Npgsql;

namespace Welririx.LedgerService
{
	[XmlType(TypeName = "Welririx.Core.ResultSeverity", Namespace = "http://welririx.com/")]
	public enum ResultSeverity { Success, Info, Warning, UserError, Error, Fault }

	[XmlType(TypeName = "Welririx.Core.WebService.WebServiceResult", Namespace = "http://welririx.com/")]
	public class WebServiceResult
	{
		public int Code;
		public DateTime Date;
		public ResultSeverity Severity;
		public string Message;
		public string Reference;
	}

	[XmlType(TypeName = "Welririx.UI.Web.Controls.DataType", Namespace = "http://welririx.com/")]
	public enum DataType { Int, Double, Decimal, String, Float, Short, Timestamp, Boolean, Enumerated }

	/// <summary>A column of the rows answered: what the caller's grid shows.</summary>
	[XmlType(TypeName = "Welririx.AssetManagement.AssetValuation.wsGridColumn", Namespace = "http://welririx.com/")]
	public class wsGridColumn
	{
		public string ID;
		public string DisplayName;
		public string Bind;
		public DataType DataType;
	}

	[WebService(Namespace = "http://welririx.com/")]
	[WebServiceBinding(Name = "AssetValuationSoap", Namespace = "http://welririx.com/")]
	public class AssetValuation : WebService
	{
		static NpgsqlConnection Open()
		{
			string connection = Environment.GetEnvironmentVariable("WELRIRIX_CONNECTION");
			if (string.IsNullOrEmpty(connection)) connection = ConfigurationManager.AppSettings["Welririx.ConnectionString"];
			// No pooled connections: the test and host scripts drop and create the database anew.
			NpgsqlConnection db = new NpgsqlConnection(connection + ";Pooling=false");
			db.Open();
			return db;
		}

		/// <summary>
		/// Takes the run's journal rows that are not yet posted as posted; an Error when the run has no journal rows.
		/// </summary>
		[WebMethod]
		public WebServiceResult PostJournalEntries(int AssValRunKey, string ticket)
		{
			using (NpgsqlConnection db = Open())
			{
				NpgsqlCommand count = new NpgsqlCommand("SELECT COUNT(*) FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNL WHERE RUNKEY = @run", db);
				count.Parameters.AddWithValue("run", AssValRunKey);
				if (Convert.ToInt64(count.ExecuteScalar()) == 0) return Answer(ResultSeverity.Error, 1, "Run " + AssValRunKey + " has no journal entries.");
				NpgsqlCommand post = new NpgsqlCommand("INSERT INTO LEDGER.POSTING (JRNLKEY, RUNKEY, ASSETKEY, BOOKCODE, TRANSDATE, BUDGETNO, DEBITCREDIT, AMOUNT, POSTEDDTTM)"
					+ " SELECT J.JRNLKEY, J.RUNKEY, V.ASSETKEY, V.BOOKCODE, J.TRANSDATE, J.BUDGETNO, J.DEBITCREDIT, J.AMOUNT, now()"
					+ " FROM ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNL J JOIN ASSETMANAGEMENT_ASSETVALUATION.ASSVALUE V ON V.ASSVALKEY = J.ASSVALKEY"
					+ " WHERE J.RUNKEY = @run AND NOT EXISTS (SELECT 1 FROM LEDGER.POSTING P WHERE P.JRNLKEY = J.JRNLKEY)", db);
				post.Parameters.AddWithValue("run", AssValRunKey);
				return Answer(ResultSeverity.Success, 0, post.ExecuteNonQuery() + " journal entries posted.");
			}
		}

		/// <summary>
		/// The posted rows of the asset's valuations in the book, and the descriptions of their columns.
		/// </summary>
		[WebMethod]
		public WebServiceResult GetAssetFinancialTransactions(int AssetKey, string BookID, [XmlArrayItem("wsGridColumn", IsNullable = false)] ref wsGridColumn[] ColumnsInfo, ref DataSet FinancialData)
		{
			using (NpgsqlConnection db = Open())
			{
				NpgsqlCommand select = new NpgsqlCommand("SELECT TRANSDATE AS \"gcTransDate\", BUDGETNO AS \"gcBudgetNo\", DEBITCREDIT AS \"gcDebitCredit\", AMOUNT AS \"gcAmount\", RUNKEY AS \"gcRun\" FROM LEDGER.POSTING"
					+ " WHERE ASSETKEY = @asset AND BOOKCODE = @book ORDER BY TRANSDATE, POSTINGKEY", db);
				select.Parameters.AddWithValue("asset", AssetKey);
				select.Parameters.AddWithValue("book", BookID ?? "");
				DataTable rows = new DataTable("FINANCIALS");
				using (NpgsqlDataReader reader = select.ExecuteReader()) rows.Load(reader);
				FinancialData = new DataSet("FinancialData");
				FinancialData.Tables.Add(rows);
				ColumnsInfo = new[] {
					new wsGridColumn { ID = "gcTransDate", DisplayName = "Date", Bind = "gcTransDate", DataType = DataType.Timestamp },
					new wsGridColumn { ID = "gcBudgetNo", DisplayName = "Budget number", Bind = "gcBudgetNo", DataType = DataType.String },
					new wsGridColumn { ID = "gcDebitCredit", DisplayName = "Debit/credit", Bind = "gcDebitCredit", DataType = DataType.String },
					new wsGridColumn { ID = "gcAmount", DisplayName = "Amount", Bind = "gcAmount", DataType = DataType.Decimal },
					new wsGridColumn { ID = "gcRun", DisplayName = "Run", Bind = "gcRun", DataType = DataType.Int } };
				return Answer(ResultSeverity.Success, 0, rows.Rows.Count + " rows.");
			}
		}

		static WebServiceResult Answer(ResultSeverity severity, int code, string message)
		{
			return new WebServiceResult { Code = code, Date = DateTime.Now, Severity = severity, Message = message };
		}
	}
}
