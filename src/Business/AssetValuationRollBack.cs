using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Security;

namespace Welririx.AssetManagement.AssetValuation
{
	#region AssetValuationRollbackBatchConfig
	/// <summary>
	/// The condition of the task AssetValuationRollBack: the run to roll back.
	/// </summary>
	[Serializable]
	public class AssetValuationRollbackBatchConfig
	{
		public int AssetValuationRunKey { get; set; }
	}
	#endregion

	#region AssetValuationRollBack
	/// <summary>
	/// The batch task that undoes a valuation run.
	/// </summary>
	public class AssetValuationRollBack : IWelririxBatchTask
	{
		private const string m_Schema = "ASSETMANAGEMENT_ASSETVALUATION.";

		/// <summary>
		/// The condition is an AssetValuationRollbackBatchConfig. When the run can still be rolled back, each valuation it
		/// changed gets back its values from the history row the run left; the run's depreciations, revaluations and
		/// history rows are deleted, and the run is marked rolled back; all in one transaction.
		/// </summary>
		public Result Execute(string condition)
		{
			Result result = Result.Success;
			User user = User.Current;
			AssetValuationRollbackBatchConfig config = (AssetValuationRollbackBatchConfig)new XmlSerializer(typeof(AssetValuationRollbackBatchConfig)).Deserialize(new StringReader(condition));
			IAssetValuationRun run = (IAssetValuationRun)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun", user);
			run.AssetValuationRunNumberKey = config.AssetValuationRunKey;
			result += run.LoadByKey();
			if (result.IsNoDataFound)
			{
				return new Result(this, 1, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("AssetValuationRollBack_NoRun", this, config.AssetValuationRunKey.ToString()), null);
			}
			result += new AssetValuationFunctions(user).Validation.IsRollBackPossible(run);
			if (!result.IsSuccess)
			{
				return result;
			}
			result += run.BeginTransaction();
			try
			{
				Dictionary<string, object> key = new Dictionary<string, object> { { "run", run.AssetValuationRunNumberKey } };
				foreach (System.Data.DataRow row in user.GetProvider().Query("SELECT HISTKEY FROM " + m_Schema + "ASSVALHIST WHERE RUNKEY = @run ORDER BY HISTKEY", key).Rows)
				{
					ValuationHistory history = (ValuationHistory)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.ValuationHistory", user);
					history.AssetValuationHistoryKey = Convert.ToInt32(row[0]);
					result += history.LoadByKey();
					result += Restore(history, user);
				}
				user.GetProvider().Execute("DELETE FROM " + m_Schema + "ASSDEPRE WHERE RUNKEY = @run", key);
				user.GetProvider().Execute("DELETE FROM " + m_Schema + "ASSREVAL WHERE RUNKEY = @run", key);
				user.GetProvider().Execute("DELETE FROM " + m_Schema + "ASSVALHIST WHERE RUNKEY = @run", key);
				run.StatusComplete = AssetValuationRunStatus.RolledBack;
				result += run.Update();
			}
			catch (Exception ex)
			{
				result += new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
			result += result.IsSuccess ? run.CommitTransaction() : run.RollBackTransaction();
			return result;
		}

		/// <summary>
		/// Gives the valuation back the values it had before the run.
		/// </summary>
		private Result Restore(ValuationHistory history, User user)
		{
			AssetValuation valuation = (AssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", user);
			valuation.ValuationKey = history.ValuationKey;
			Result result = valuation.LoadByKey();
			history.GiveBack(valuation);
			result += valuation.UpdateRestored();
			return result;
		}
	}
	#endregion
}
