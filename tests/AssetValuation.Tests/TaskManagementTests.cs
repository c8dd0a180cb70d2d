/*
 * Tests TaskManagement.AddServer and the two AddBatchProcess overloads against the
 * batch-processing tables. The constructor empties those tables, so each test's counts start from
 * zero. Add builds the time schedule, task and schedule, and lets the test change any of them
 * before passing all three to the overload under test. Schedules counts schedule rows joined to
 * their server, task and time schedule, so a row counts only when all four keys match. The tests
 * check the stored rows and the wording that begins each failure description.
 */
using System;
using System.Collections.Generic;
using Welririx.AssetManagement.AssetValuation;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Resources;
using Xunit;

namespace AssetValuation.Tests
{
	public class TaskManagementTests : HostTest
	{
		public TaskManagementTests()
		{
			// xUnit builds a new instance per test, so each test starts with no schedules, tasks
			// or time schedules.
			Sql("TRUNCATE CORE_BATCHPROCESSING.SCHEDULE, CORE_BATCHPROCESSING.TASK, CORE_BATCHPROCESSING.TIMESCHEDULE");
			// The LOCAL row is kept because AFailedTimeScheduleOrTaskEndsWithItsOwnMessage
			// schedules on it by name.
			Sql("DELETE FROM CORE_BATCHPROCESSING.SERVER WHERE NAME <> 'LOCAL'");
		}

		T New<T>(string moniker) { return (T)ServerApplication.NewComponent(moniker, Host.User); }

		long Schedules(string where)
		{
			// The where text is appended as given and may use the aliases s, v, t and m; passing
			// TRUE counts every fully joined schedule.
			return Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM CORE_BATCHPROCESSING.SCHEDULE s JOIN CORE_BATCHPROCESSING.SERVER v ON v.SERVERKEY = s.SERVERKEY"
				+ " JOIN CORE_BATCHPROCESSING.TASK t ON t.TASKKEY = s.TASKKEY JOIN CORE_BATCHPROCESSING.TIMESCHEDULE m ON m.TIMESCHEDKEY = s.TIMESCHEDKEY WHERE " + where, null));
		}

		/// <summary>A one-off time schedule for 2030 and a depreciation task with its serialised settings.</summary>
		Result Add(Func<ITimeSchedule, ITask, ISchedule, Result> add)
		{
			ITimeSchedule time = New<ITimeSchedule>("Welririx.Resources.TimeSchedule");
			time.StartingDate = new DateTime(2030, 1, 1);
			time.ScheduleType = TimeScheduleType.OneOffDependent;
			ITask task = New<ITask>("Welririx.Core.BatchProcessing.Task");
			task.Moniker = "Welririx.AssetManagement.AssetValuation.ValuationDepreciation";
			// The settings are stored serialised in the task condition, where the first test finds
			// DepreciationRate 5 with LIKE.
			task.Condition = TaskManagement.GetSerialisedCondition(new AssetDepreciationBatchConfig { DepreciationRate = 5 });
			// The callback gets the prepared components, so it can override any of them before
			// adding.
			return add(time, task, New<ISchedule>("Welririx.Core.BatchProcessing.Schedule"));
		}

		[Fact]
		public void BatchProcessIsAddedOnAServerNamedByAddServer()
		{
			Result added = TaskManagement.AddServer("BATCH2", "8090", "/batch", "");
			Ok(added);
			Assert.False(added.IsNoDataFound);
			// The same name is added again with port 8091, and the count below expects exactly one
			// schedule on a BATCH2 server with that port.
			Ok(TaskManagement.AddServer("BATCH2", "8091", "/batch", ""));
			Ok(Add((time, task, schedule) => TaskManagement.AddBatchProcess("BATCH2", time, task, schedule)));
			// STARTDATE 2030-01-01 comes from the time schedule that Add prepares.
			Assert.Equal(1, Schedules("v.NAME = 'BATCH2' AND v.PORT = '8091' AND m.STARTDATE = '2030-01-01'"
				+ " AND t.CONDITION LIKE '%<AssetDepreciationBatchConfig %<DepreciationRate>5</DepreciationRate>%'"));
		}

		[Fact]
		public void AFailedTimeScheduleOrTaskEndsWithItsOwnMessage()
		{
			IServer server = New<IServer>("Welririx.Core.BatchProcessing.Server");
			server.Name = "LOCAL";
			server.CheckInDatabase();
			// Both overloads, by server name and by IServer, must give the same two failures.
			foreach (bool byName in new[] { true, false })
			{
				Func<ITimeSchedule, ITask, ISchedule, Result> add = (time, task, schedule) => byName ? TaskManagement.AddBatchProcess("LOCAL", time, task, schedule) : TaskManagement.AddBatchProcess(server, time, task, schedule);
				// DateTime.MinValue as the start date makes the time schedule step fail, and the
				// description must name that step.
				Result result = Add((time, task, schedule) => { time.StartingDate = DateTime.MinValue; return add(time, task, schedule); });
				Assert.StartsWith("The time schedule cannot be added:", result.Description);
				// A null moniker makes the task step fail instead, after a valid time schedule.
				result = Add((time, task, schedule) => { task.Moniker = null; return add(time, task, schedule); });
				Assert.StartsWith("The batch task cannot be added:", result.Description);
			}
			// No task row may remain from any of the four failed attempts.
			Assert.Equal(0L, Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM CORE_BATCHPROCESSING.TASK", null)));
		}

		[Fact]
		public void ScheduleOnAnUnknownServerGivesItsMessage()
		{
			IServer server = New<IServer>("Welririx.Core.BatchProcessing.Server");
			server.ServerKey = 999;
			Result result = Add((time, task, schedule) => TaskManagement.AddBatchProcess(server, time, task, schedule));
			Assert.Equal(ResultSeverity.Error, result.Severity);
			Assert.StartsWith("The schedule cannot be added:", result.Description);
			// With TRUE as the filter, every joined schedule is counted, so the failed add must
			// have stored none.
			Assert.Equal(0, Schedules("TRUE"));
		}
	}
}
