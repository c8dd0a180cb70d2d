/*
 * Gives each test class a fresh AppletHost. Its constructor truncates every table of the
 * assetmanagement_assetvaluation schema and restarts identities, so keys inserted by a test's
 * setup start at 1. Sql and Count send SQL through the host user's provider, binding the
 * positional arguments as @p0, @p1 and so on. Ok, View and Value read rule results and the top
 * view. xUnit builds a new instance for each test and disposes it afterwards, so every test runs
 * on its own host with freshly emptied tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Hosting;
using Xunit;

namespace AssetValuation.Tests
{
	/// <summary>Base of the tests: a host on emptied module tables, and a way to count rows.</summary>
	public abstract class HostTest : IDisposable
	{
		protected readonly AppletHost Host = new AppletHost();

		protected HostTest()
		{
			var tables = Host.User.GetProvider().Query("SELECT tablename FROM pg_tables WHERE schemaname = 'assetmanagement_assetvaluation'", null);
			string list = string.Join(", ", tables.Rows.Cast<System.Data.DataRow>().Select(r => "ASSETMANAGEMENT_ASSETVALUATION." + r[0]));
			// An empty schema gives an empty list, and the TRUNCATE is skipped because it would
			// have no table to name. CASCADE also empties tables that reference these.
			if (list.Length > 0) Sql("TRUNCATE " + list + " RESTART IDENTITY CASCADE");
		}

		protected int Sql(string sql, params object[] args)
		{
			// Argument i is bound under the name p<i>, so the SQL text refers to the first
			// argument as @p0.
			return Host.User.GetProvider().Execute(sql, args.Select((a, i) => new KeyValuePair<string, object>("p" + i, a)));
		}

		protected long Count(string table, string where = "TRUE", params object[] args)
		{
			return Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM ASSETMANAGEMENT_ASSETVALUATION." + table + " WHERE " + where,
				args.Select((a, i) => new KeyValuePair<string, object>("p" + i, a))));
		}

		protected void Ok(Result result)
		{
			Assert.True(result.IsSuccess, result.ToString());
		}

		/// <summary>
		/// Null when no applet is open, for example after a modal has saved and closed.
		/// </summary>
		protected string View { get { return Host.Top == null ? null : Host.Top.View.Url; } }

		protected string Value(string id)
		{
			return ((Welririx.UI.Web.Controls.ControlBase)Host.Top.View.Find(id)).Text;
		}

		/// <summary>The module's config names the ledger stand-in the scripts started (WELRIRIX_LEDGER_PORT).</summary>
		protected static void LedgerAtScriptPort()
		{
			string config = ServerApplication.Path + "/AssetValuation.config";
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(config);
			// Both the POSTJOURNALS and FINANCIALSTABPANE elements get the same URL. The port
			// comes from WELRIRIX_LEDGER_PORT, or a fixed fallback when that variable is unset.
			foreach (System.Xml.XmlElement node in doc.SelectNodes("//POSTJOURNALS | //FINANCIALSTABPANE"))
				node.SetAttribute("URL", "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WELRIRIX_LEDGER_PORT") ?? "55480") + "/assetvaluation.asmx");
			doc.Save(config);
		}

		public void Dispose() { Host.Dispose(); }
	}
}
