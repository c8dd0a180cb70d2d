// Stand-in for the batch manager, a server that runs other programs' tasks (Welririx.Core.BatchProcessing, the time
// schedules of Welririx.Resources, the default server of Welririx.Core.ConfigurationNew.Derived.BatchManager):
// servers, time schedules, tasks and schedules are stored in schema CORE_BATCHPROCESSING (stubs/Schema), and a task
// runs in-process: the class its moniker names is created and handed the task's condition. Not the real server.
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Resources;
using Welririx.UI.Web;

namespace Welririx.Resources
{
	#region TimeSchedule
	public enum TimeScheduleType { OneOffDependent = 1, DailyEvery24Hours = 2, MONTHLY = 3 }

	/// <summary>When a schedule's task runs: from StartingDate, once or repeatedly.</summary>
	public interface ITimeSchedule : Welririx.Core.Business.IComponent
	{
		int TimeScheduleKey { get; set; }
		DateTime StartingDate { get; set; }
		int SkipDays { get; set; }
		TimeScheduleType ScheduleType { get; set; }
	}

	[Table("CORE_BATCHPROCESSING.TIMESCHEDULE")]
	public class TimeSchedule : BusinessComponent, ITimeSchedule
	{
		[Column("TIMESCHEDKEY", Key = true, Generated = true)]
		public int TimeScheduleKey { get; set; }
		[Column("STARTDATE")]
		public DateTime StartingDate { get; set; }
		[Column("SKIPDAYS")]
		public int SkipDays { get; set; }
		[Column("SCHEDTYPE")]
		public TimeScheduleType ScheduleType { get; set; }

		/// <summary>Moves the start to the next run of a repeating schedule; false for a one-off.</summary>
		internal bool MoveToNextRun()
		{
			if (ScheduleType == TimeScheduleType.OneOffDependent) return false;
			StartingDate = ScheduleType == TimeScheduleType.MONTHLY ? StartingDate.AddMonths(1) : StartingDate.AddDays(1 + SkipDays);
			return true;
		}
	}
	#endregion
}

namespace Welririx.Core.BatchProcessing
{
	#region Server
	/// <summary>A batch manager server, known by its name.</summary>
	public interface IServer : IComponent
	{
		int ServerKey { get; set; }
		string Name { get; set; }
		string Port { get; set; }
		string Path { get; set; }
		Result AddServer();
		Result UpdateServer();
	}

	[Table("CORE_BATCHPROCESSING.SERVER")]
	public class Server : BusinessComponent, IServer
	{
		[Column("SERVERKEY", Key = true, Generated = true)]
		public int ServerKey { get; set; }
		[Column("NAME")]
		public string Name { get; set; }
		[Column("PORT")]
		public string Port { get; set; }
		[Column("PATH")]
		public string Path { get; set; }

		/// <summary>Finds the server of this name: Success with its key, NoDataFound when there is none.</summary>
		public override Result CheckInDatabase()
		{
			try
			{
				object key = GetProvider().Scalar("SELECT SERVERKEY FROM CORE_BATCHPROCESSING.SERVER WHERE NAME = @name", new Dictionary<string, object> { { "name", Name } });
				if (key == null) return Result.NoDataFound;
				ServerKey = Convert.ToInt32(key);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 1, ResultSeverity.SystemError, null, ex);
			}
		}

		public Result AddServer() { return Add(); }
		public Result UpdateServer() { return Update(); }
	}
	#endregion

	#region Task
	/// <summary>A task: the class that runs it (Moniker) and what it is given (Condition).</summary>
	public interface ITask : IComponent
	{
		int TaskKey { get; set; }
		string Moniker { get; set; }
		string TaskName { get; set; }
		string Condition { get; set; }
	}

	[Table("CORE_BATCHPROCESSING.TASK")]
	public class Task : BusinessComponent, ITask
	{
		[Column("TASKKEY", Key = true, Generated = true)]
		public int TaskKey { get; set; }
		[Column("MONIKER")]
		public string Moniker { get; set; }
		[Column("TASKNAME")]
		public string TaskName { get; set; }
		[Column("CONDITION")]
		public string Condition { get; set; }
	}

	/// <summary>A class that the batch manager runs as a task, handing it the task's condition.</summary>
	public interface IWelririxBatchTask
	{
		Result Execute(string condition);
	}
	#endregion

	#region Schedule
	public enum BatchScheduleStatus { NeverRun = 0, Unscheduled = 1, READY = 2, Completed = 3, Failed = 4 }

	/// <summary>A task on a server at the times of a time schedule, with the outcome of its last run.</summary>
	public interface ISchedule : IComponent
	{
		int ScheduleKey { get; set; }
		ITask Task { get; set; }
		IServer Server { get; set; }
		ITimeSchedule TimeSchedule { get; set; }
		BatchScheduleStatus ScheduleStatus { get; set; }
		DateTime LastRun { get; set; }
		string Outcome { get; set; }
	}

	[Table("CORE_BATCHPROCESSING.SCHEDULE")]
	public class Schedule : BusinessComponent, ISchedule
	{
		[Column("SCHEDKEY", Key = true, Generated = true)]
		public int ScheduleKey { get; set; }
		[Reference("TASKKEY", "Welririx.Core.BatchProcessing.Task")]
		public ITask Task { get { return (ITask)GetReference("Task"); } set { SetReference("Task", value); } }
		[Reference("SERVERKEY", "Welririx.Core.BatchProcessing.Server")]
		public IServer Server { get { return (IServer)GetReference("Server"); } set { SetReference("Server", value); } }
		[Reference("TIMESCHEDKEY", "Welririx.Resources.TimeSchedule")]
		public ITimeSchedule TimeSchedule { get { return (ITimeSchedule)GetReference("TimeSchedule"); } set { SetReference("TimeSchedule", value); } }
		[Column("STATUS")]
		public BatchScheduleStatus ScheduleStatus { get; set; }
		[Column("LASTRUN")]
		public DateTime LastRun { get; set; }
		[Column("OUTCOME")]
		public string Outcome { get; set; }

		/// <summary>A server given by name alone is found by its name first.</summary>
		public override Result Add()
		{
			if (NullDefault.IsNull(Server.ServerKey) && Server.Name != null) Server.CheckInDatabase();
			return base.Add();
		}

		/// <summary>Loads the schedule of the task on the server.</summary>
		public Result LoadByTask(int taskKey, int serverKey)
		{
			return LoadWhere("TASKKEY = @task AND SERVERKEY = @server", new Dictionary<string, object> { { "task", taskKey }, { "server", serverKey } });
		}
	}
	#endregion

	#region BatchManagerProxy
	/// <summary>The application's line to the batch manager, which here runs the tasks in-process.</summary>
	public static class BatchManagerProxy
	{
		/// <summary>Runs the schedule's task now; a task class that cannot be made throws a ResultException.</summary>
		public static void EnqueueWelririxBatchTask(ISchedule schedule)
		{
			Result result = Run((Schedule)schedule);
			if (result.Code == NoTaskClass) throw new ResultException(result);
		}

		/// <summary>Runs the tasks of the schedules that are due, oldest first.</summary>
		public static IList<ISchedule> RunDueSchedules(User user)
		{
			List<ISchedule> run = new List<ISchedule>();
			DataTable due = user.GetProvider().Query("SELECT s.SCHEDKEY FROM CORE_BATCHPROCESSING.SCHEDULE s JOIN CORE_BATCHPROCESSING.TIMESCHEDULE t ON t.TIMESCHEDKEY = s.TIMESCHEDKEY"
				+ " WHERE s.STATUS IN (@never, @unscheduled, @ready) AND t.STARTDATE <= @now ORDER BY t.STARTDATE, s.SCHEDKEY", new Dictionary<string, object> {
				{ "never", (int)BatchScheduleStatus.NeverRun }, { "unscheduled", (int)BatchScheduleStatus.Unscheduled }, { "ready", (int)BatchScheduleStatus.READY }, { "now", DateTime.Now } });
			foreach (DataRow row in due.Rows)
			{
				Schedule schedule = (Schedule)ServerApplication.NewComponent("Welririx.Core.BatchProcessing.Schedule", user);
				schedule.ScheduleKey = Convert.ToInt32(row[0]);
				if (schedule.LoadByKey().IsNoDataFound) continue;
				Run(schedule);
				run.Add(schedule);
			}
			return run;
		}

		const int NoTaskClass = 404;

		/// <summary>Runs the task and stores the outcome; a repeating schedule moves on to its next run.</summary>
		static Result Run(Schedule schedule)
		{
			ITask task = schedule.Task;
			IWelririxBatchTask runner = ServerApplication.NewComponent(task.Moniker ?? "", schedule.CurrentUser) as IWelririxBatchTask;
			Result result;
			if (runner == null) result = new Result(schedule, NoTaskClass, ResultSeverity.Error, "No batch task class " + task.Moniker, null);
			else
			{
				try { result = runner.Execute(task.Condition) ?? Result.Success; }
				catch (Exception ex) { result = new Result(schedule, 1, ResultSeverity.Error, null, ex); }
			}
			schedule.LastRun = DateTime.Now;
			schedule.Outcome = result.ToString();
			TimeSchedule time = (TimeSchedule)schedule.TimeSchedule;
			if (time.MoveToNextRun())
			{
				schedule.ScheduleStatus = BatchScheduleStatus.READY;
				time.Update();
			}
			else schedule.ScheduleStatus = result.IsSuccess ? BatchScheduleStatus.Completed : BatchScheduleStatus.Failed;
			schedule.Update();
			return result;
		}
	}
	#endregion

	#region BatchManagerStatusApplet
	/// <summary>Shows a task's schedule on a server: its status and the outcome of its last run.</summary>
	public class BatchManagerStatusApplet : ChildVisualApplet
	{
		public Result InitView(int taskKey, int serverKey, bool modal)
		{
			Schedule schedule = (Schedule)ServerApplication.NewComponent("Welririx.Core.BatchProcessing.Schedule", CurrentUser);
			Result result = schedule.LoadByTask(taskKey, serverKey);
			CompList.Add(schedule, "Schedule");
			if (result.IsSuccess && !result.IsNoDataFound)
				result += modal ? OpenModalWindow("/BatchManagerStatus.aspx", 500, 300, "Batch task") : OpenWindow("/BatchManagerStatus.aspx");
			return result;
		}

		public Result Close() { return CloseView(); }
	}
	#endregion
}

namespace Welririx.Core.ConfigurationNew.Derived.BatchManager
{
	using Welririx.Core.BatchProcessing;

	/// <summary>The batch manager settings.</summary>
	public static class BatchManagerConfig
	{
		/// <summary>The server named by the host's settings (Welririx.BatchServer); null when there is no such server.</summary>
		public static IServer GetDefaultServer(User user)
		{
			IServer server = (IServer)ServerApplication.NewComponent("Welririx.Core.BatchProcessing.Server", user);
			server.Name = Hosting.HostSettings.BatchServer;
			Result found = server.CheckInDatabase();
			if (found.HasFailed || found.IsNoDataFound) return null;
			return server.LoadByKey().IsSuccess ? server : null;
		}
	}
}
