using System;
using Welririx.Core;
using Welririx.AssetManagement.AssetValuation;
using Welririx.Core.BatchProcessing;
using Welririx.Core.ConfigurationNew.Derived.BatchManager;
using Welririx.Resources;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement.AssetValuation
{
	/// <summary>
	/// This applet is executed when a user wants to roll back an asset valuation run.
	/// </summary>
	public class AssetValuationRollbackApplet: UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// Key under which the loaded run is stored in CompList; InitialLoad and RollbackRunNumber
		/// read it back by this same name.
		/// </summary>
		private const string m_BoundAssetRun = "AssetValuationRun";

		#region Page Url
		protected override string PageUrl
		{
			get { return this.PagePath + "/AssetValuationRollback.aspx"; }
		}
		#endregion

		public AssetValuationRollbackApplet()
		{
		}

		#region CleanupSessionVariables
		/// <summary>
		/// Cleans the session variables set in this applet.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
		}
		#endregion

		/// <summary>
		/// This method is invoked when the applet starts if the applet
		/// is called without a key and thus the initial view page is passed in.
		/// </summary>
		public override Result InitView()
		{
			Result result = Result.Success;

			result += base.SetViewPage(PageUrl);

			return result;
		}

		/// <summary>
		/// This method is invoked when the applet starts if the applet is called with
		/// the key of an asset valuation run. 
		/// </summary>
		public override Result InitView(object key)
		{
			Result res = Result.Success;
			
			try
			{
				// Throws if the key is not a boxed int; the catch below then shows the error box
				// instead of the page.
				int batchKey = (int)key;
				IAssetValuationRun batchRun = (IAssetValuationRun)NewComponent("Welririx.AssetManagement.AssetValuation.AssetValuationRun");
				batchRun.AssetValuationRunNumberKey = batchKey;
				res = batchRun.LoadByKey();
				// The run is added even when loading fails, so CompList holds it either way.
				this.CompList.Add(batchRun, m_BoundAssetRun);

				if (res.IsSuccess)
				{
					res += base.SetViewPage(PageUrl);
					return res;
				}
				else
				{
					// Turns a failed load into an exception so it reaches the same error box as a
					// bad key.
					throw new Exception(res.Description);
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox (ex);
			}
			
			return res;
		}

		/// <summary>
		/// Triggered after the applet is loaded. 
		/// Sets the confirmation text on the confirm dialog and updates the processing method fields on the rollback page.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			try
			{
				IAssetValuationRun batchRun = (IAssetValuationRun)this.CompList.GetByID (m_BoundAssetRun);	

				// This applet serves both the confirm dialog and the rollback page, so the view
				// page decides which fields to fill.
				if(base.Page.ViewPage.Equals("ConfirmDialog.aspx"))
				{
					Label DeleteLabel = (Label)this.FindControl("tbDeleteConfirm");
					if(DeleteLabel != null)
					{
						// Run number 42 gives "Rollback asset valuation run number: 42?.".
						DeleteLabel.Text = "Rollback asset valuation run number: " + batchRun.AssetValuationRunNumberKey.ToString() +"?.";
					}
				}

				res += base.InitialLoad();

				//check the current view page
				if (base.Page.ViewPage.Equals("AssetValuationRollback.aspx"))
				{
					if (res.IsSuccess)
					{
						// Sets the date field's enabled state from the radio button's first value,
						// so the field matches the option shown on first display.
						res += this.OnProcessingMethodChange();
					}

				}

			}
			catch (Exception ex)
			{
				base.OpenErrorBox (ex);
			}

			return res;
		}

		/// <summary>
		/// Triggered from the Processing Method option button when the value changes between "Now" and "Scheduled".
		/// </summary>
		public Result OnProcessingMethodChange()
		{
			// 0 means "Now"; any other value means "Scheduled". int.Parse throws if the control's
			// value is not numeric.
			if((int.Parse(GetControlValue("rbProcessingMethod").ToString()))==0)
			{
				//make date field not editable
				SetControlAttribute("ebScheduledDate", "Enabled", "enabled", "False");
			}
			else
			{
				//make date field editable
				SetControlAttribute("ebScheduledDate", "Enabled", "enabled", "True");
			}

			return Result.Success;
		}

		/// <summary>
		/// Triggered when the user clicks on Ok button on the view page.
		/// </summary>
		public Result Save()
		{
			Result res = Result.Success;
			try
			{
				//Must Ask the user that they are sure.
				res = OpenModalWindow(this.PagePath + "/ConfirmDialog.aspx",600 , 286, "Are you sure?");
			}
			catch(Exception ex)
			{
				res =  new Result(1, ResultSeverity.Error, ex);
			}
			return res;
		}

		/// <summary>
		/// Called after the user clicked the cancel button on the question dialog.
		/// </summary>
		public Result ConfirmCancelRule()
		{
			return this.CloseView (false);
		}

		/// <summary>
		/// Called after the user clicked the OK button on the question dialog.
		/// </summary>
		public Result ConfirmOKRule()
		{
			// Closes the dialog and names RollbackRunNumber as the next step.
			return this.CloseModalView ("RollbackRunNumber");
		}

		/// <summary>
		/// Queues the rollback of the bound run on the default batch server, either now or from the
		/// entered date, then shows the commit page if that worked.
		/// </summary>
		public Result RollbackRunNumber()
		{
			Result res = Result.Success;
			IAssetValuationRun batchRun = (IAssetValuationRun)this.CompList.GetByID(m_BoundAssetRun);

			AssetValuationRollbackBatchConfig batchConfig = new AssetValuationRollbackBatchConfig();
			batchConfig.AssetValuationRunKey = batchRun.AssetValuationRunNumberKey;

			ITask task = (ITask)NewComponent ("Welririx.Core.BatchProcessing.Task");
			//Moniker to the Assembly/Application which will execute the task on the batch Manager Server
			task.Moniker = "Welririx.AssetManagement.AssetValuation.AssetValuationRollBack";
			//Any Identifier to label the task
			task.TaskName = "AssetValuationRollback - " + batchRun.AssetValuationRunNumberKey.ToString();
			//Get the serialized format of the Condition
			task.Condition = TaskManagement.GetSerialisedCondition(batchConfig);

			//Get the Batch Manager Configuration
			IServer batchProcessingServer = BatchManagerConfig.GetDefaultServer(this.CurrentUser);

			// With no server the result becomes a warning, which skips scheduling; the page stays
			// where it is and the user sees the message.
			if(batchProcessingServer == null)
			{
				string noServerMessage = Welririx.Core.ServerApplication.Strings.LoadLocalString ("NoBatchManagerServer",  this);
				res = res + new Result (this, 100, ResultSeverity.Warning, noServerMessage);
			}

			if (res.IsSuccess)
			{						
				ITimeSchedule TimeSchedule = (ITimeSchedule)NewComponent ("Welririx.Resources.TimeSchedule");
				ISchedule schedule = (ISchedule)NewComponent ("Welririx.Core.BatchProcessing.Schedule");
				schedule.Task = task;
				schedule.Server = batchProcessingServer;

				// Read again here because the option may have changed since the page first loaded.
				if((int.Parse(GetControlValue("rbProcessingMethod").ToString()))==0)
				{
					// Starts at the current time and the task is also enqueued straight away, so
					// it runs without waiting for the schedule.
					TimeSchedule.StartingDate = DateTime.Now;
					TimeSchedule.SkipDays = 0;
					TimeSchedule.ScheduleType = TimeScheduleType.OneOffDependent;
					schedule.TimeSchedule = TimeSchedule;
					schedule.ScheduleStatus = BatchScheduleStatus.Unscheduled;

					res = TaskManagement.AddBatchProcess(batchProcessingServer,TimeSchedule, task, schedule);
					if (res.IsSuccess)
					{
						BatchManagerProxy.EnqueueWelririxBatchTask (schedule);

						// Opens the status applet for this task on the chosen server.
						res = res + this.CallChildApplet("Welririx.Core.BatchProcessing.BatchManagerStatusApplet", null, new object[]{schedule.Task.TaskKey,schedule.Server.ServerKey, true});
					}
					else
					{
						// Replaces the failed result with a fixed message and returns before the
						// commit page is set.
						res = new Result (21, ResultSeverity.Error, "Error while adding the Schedule object. The batch process will not be run");
						return res;
					}
				}
				else
				{
					// An empty or unreadable date, or one that parses to DateTime.MinValue, gives
					// the warning.
					DateTime scheduledDate;
					if (!DateTime.TryParse(Convert.ToString(GetControlValue("ebScheduledDate")), out scheduledDate) || scheduledDate == DateTime.MinValue)
					{
						res = new Result (21, ResultSeverity.Warning, "Invalid Scheduled Date");
						return res;
					}
					TimeSchedule.StartingDate = scheduledDate;
					TimeSchedule.ScheduleType = TimeScheduleType.MONTHLY;
					schedule.TimeSchedule = TimeSchedule;			

					res = TaskManagement.AddBatchProcess(batchProcessingServer,TimeSchedule, task, schedule);
				}
			}
			// Reached after either branch; the commit page appears only when the result is still a
			// success.
			if(res.IsSuccess)
			{
				this.SetViewPage(this.PagePath + "/AssetRollbackCommitApplet.aspx");
			}

			return res;
		}
	}
}
