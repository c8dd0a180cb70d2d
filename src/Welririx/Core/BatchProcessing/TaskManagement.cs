/*
 * Registers batch processing objects. AddServer inserts or updates a server record, and the
 * AddBatchProcess overloads save a time schedule, a task and a schedule, each in its own provider
 * transaction, then link the schedule to the saved task, the time schedule and a server.
 * GetSerialisedCondition turns a condition object into XML text. Error messages are loaded as
 * localized strings using an asset valuation component as the string source. Failures come back as
 * Result values, except in GetSerialisedCondition, which wraps the error and rethrows it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.AssetManagement.AssetValuation;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using System.Xml.Serialization;
using System.Web.UI;


namespace Welririx.Core.BatchProcessing
{
	/// <summary>
	/// 
	/// Summary description for TaskManagement: Contains Asset Valuation Module Specific Batch Operations
	/// </summary>
	public class TaskManagement
	{
		
		#region Handle Add Batch Process
		/// <summary>
		/// Add a new Server
		/// </summary>
		public static Result AddServer(string ServerName, string ServerPort, string ServerPath, string ConfigFilePath)
		{
			Result result = Result.Success;
			try
			{
				// Only name, port and path are set before the database lookup, so these are what
				// CheckInDatabase can match on.
				IServer iServer = (IServer)ServerApplication.NewComponent("Welririx.Core.BatchProcessing.Server", UserSecurityService.CurrentUser);
				iServer.Name = ServerName;
				iServer.Port = ServerPort;
				iServer.Path = ServerPath;
				// A lookup that fails, finds nothing or does not succeed all lead to an insert;
				// only a clean hit leads to an update. The returned result is that of the add or
				// update.
				result = iServer.CheckInDatabase();
				if (result.HasFailed || result.IsNoDataFound || !result.IsSuccess)
					result = iServer.AddServer();
				else
					result = iServer.UpdateServer();
			}

			catch (Exception e)
			{
				// Any exception from creating, checking, adding or updating is turned into an
				// UndefinedErrorMsg result that carries the exception.
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, e);
			}

			return result;
		}



		public static Result AddBatchProcess(string ServerName, ITimeSchedule oTimeSchedule, ITask oTask, ISchedule oSchedule)
        {
            // Delegates with empty strings for port, path and config file path.
            return AddBatchProcess(ServerName, "", "", "", oTimeSchedule, oTask, oSchedule);
        }

        /// <summary>
        /// The time schedule, task and schedule are saved in three separate transactions in that
        /// order, because the schedule refers to the other two. A step that fails ends the method
        /// with its error; the earlier ones stay committed.
        /// </summary>
        public static Result AddBatchProcess(string ServerName, string ServerPort, string ServerPath, string ConfigFilePath, ITimeSchedule oTimeSchedule, ITask oTask, ISchedule oSchedule)
		{
			Result result = Result.Success;
			// The transaction is opened before the try, so only exceptions from Add, Commit or the
			// message loading reach the catch and its rollback.
			oTimeSchedule.GetProvider().BeginTransaction();
			try
			{
				result = oTimeSchedule.Add();
				if (result.IsSuccess)
					oTimeSchedule.GetProvider().Commit();
				else
				{
					oTimeSchedule.GetProvider().Rollback();
					IAssetValuation obj = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
					string message = "";
					ServerApplication.Strings.LoadLocalString(ref message, obj, "TaskManagement_TimeSchedule", new string[] { result.Description });
					// The time schedule error keeps the original result code and wraps the
					// original description in the localized message; the task and schedule errors
					// below use UndefinedErrorMsg instead.
					result = new Result(result.Code, ResultSeverity.Error, message);
					return result;
				}
			}
			catch (Exception ex)
			{
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, ex);
				oTimeSchedule.GetProvider().Rollback();
				return result;
			}

			oTask.GetProvider().BeginTransaction();
			try
			{
				result = oTask.Add();
				if (result.IsSuccess)
				{
					oTask.GetProvider().Commit();
				}
				else
				{
					oTask.GetProvider().Rollback();
					IAssetValuation obj = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
					string message = "";
					ServerApplication.Strings.LoadLocalString(ref message, obj, "TaskManagement_TaskCannotBeAdded", new string[] { result.Description });
					result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, message);
					return result;
				}
			}
			catch (Exception ex)
			{
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, ex);
				oTask.GetProvider().Rollback();
				return result;
			}

            // The schedule is linked only after the task and time schedule are committed. Only the
            // name of the schedule's existing Server object is set, so oSchedule.Server must
            // already be non-null.
            oSchedule.Task = oTask;
            oSchedule.Server.Name = ServerName;
			oSchedule.TimeSchedule = oTimeSchedule;
			oSchedule.GetProvider().BeginTransaction();
			try
			{
				result = oSchedule.Add();
				if (result.IsSuccess)
				{
					oSchedule.GetProvider().Commit();
				}
				else
				{
					oSchedule.GetProvider().Rollback();
					IAssetValuation obj = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
					string message = "";
					ServerApplication.Strings.LoadLocalString(ref message, obj, "TaskManagement_ScheduleCannotBeAdded", new string[] { result.Description });
					// No early return here; the error result reaches the final return unchanged.
					result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, message);
				}
			}
			catch (Exception ex)
			{
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, ex);
				oSchedule.GetProvider().Rollback();
				return result;
			}
			return result;

		}

		/// <summary>
		/// Same three-step sequence as the name-based overload, but the whole server object is
		/// assigned to the schedule.
		/// </summary>
		public static Result AddBatchProcess(IServer oServer, ITimeSchedule oTimeSchedule, ITask oTask, ISchedule oSchedule)
		{
			Result result = Result.Success;
			oTimeSchedule.GetProvider().BeginTransaction();
			try
			{
				result = oTimeSchedule.Add();
				if (result.IsSuccess)
					oTimeSchedule.GetProvider().Commit();
				else
				{
					oTimeSchedule.GetProvider().Rollback();
					IAssetValuation obj = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
					string message = "";
					ServerApplication.Strings.LoadLocalString(ref message, obj, "TaskManagement_TimeSchedule", new string[] { result.Description });
					result = new Result(result.Code, ResultSeverity.Error, message);
					return result;
				}
			}
			catch (Exception ex)
			{
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, ex);
				oTimeSchedule.GetProvider().Rollback();
				return result;
			}

			oTask.GetProvider().BeginTransaction();
			try
			{
				result = oTask.Add();
				if (result.IsSuccess)
				{
					oTask.GetProvider().Commit();
				}
				else
				{
					oTask.GetProvider().Rollback();
					IAssetValuation obj = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
					string message = "";
					ServerApplication.Strings.LoadLocalString(ref message, obj, "TaskManagement_TaskCannotBeAdded", new string[] { result.Description });
					result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, message);
					return result;
				}
			}
			catch (Exception ex)
			{
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, ex);
				oTask.GetProvider().Rollback();
				return result;
			}

			oSchedule.Task = oTask;
			oSchedule.Server = oServer;
			oSchedule.TimeSchedule = oTimeSchedule;
			oSchedule.GetProvider().BeginTransaction();
			try
			{
				result = oSchedule.Add();
				if (result.IsSuccess)
				{
					oSchedule.GetProvider().Commit();
				}
				else
				{
					oSchedule.GetProvider().Rollback();
					IAssetValuation obj = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
					string message = "";
					ServerApplication.Strings.LoadLocalString(ref message, obj, "TaskManagement_ScheduleCannotBeAdded", new string[] { result.Description });
					result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, message);
				}
			}
			catch (Exception ex)
			{
				result = new Result(SystemError.UndefinedErrorMsg, ResultSeverity.Error, ex);
				oSchedule.GetProvider().Rollback();
				return result;
			}
			return result;

		}
		#endregion

		public static Result RemoveBatchProcess()
		{
			return Result.Success;
		}
	
		public static string GetSerialisedCondition(object oCondition)
		{
			try
			{
				// The serializer is built from the runtime type, so a derived condition is written
				// with its own members; a null condition throws inside the try and is handled by
				// the catch.
				XmlSerializer ser = new XmlSerializer(oCondition.GetType());
				StringBuilder sb = new StringBuilder();
				System.IO.StringWriter sw = new System.IO.StringWriter(sb);
				ser.Serialize(sw, oCondition);
				return sb.ToString();
			}
			catch (Exception e)
			{ 
				IAssetValuation assetValuationComp = (IAssetValuation)ServerApplication.NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuation", UserSecurityService.CurrentUser);
				string errorMessage = "";
				ServerApplication.Strings.LoadLocalString(ref errorMessage, assetValuationComp, "TaskManagement_ErrorOccured");
				// The original exception is kept as the inner exception under a localized message.
				throw new Exception(errorMessage, e);
			}
		}
	}
}
