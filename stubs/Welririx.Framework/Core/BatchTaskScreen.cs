// Stand-in for the framework's batch-task configuration screen (Welririx.Core.BatchProcessing): it hosts a task's
// configuration control (an ITaskApplet) in a container, has the control check itself on OK, and keeps the
// control's config as the task's condition, shown read-only. Not the real framework.
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.BatchProcessing
{
	/// <summary>The applet of a task's configuration control.</summary>
	public interface ITaskApplet
	{
		Result InitViewEx(object key, UserControlContainer ucc);
		Result OnValidate();
		string TaskConfig { get; }
	}

	/// <summary>The view of the batch-task screen.</summary>
	public class TaskConfigurationPage : Page { }

	/// <summary>The batch-task screen, opened on a task applet's moniker and the task's condition ("" for a new task).</summary>
	public class TaskConfigurationApplet : VisualApplet
	{
		ITaskApplet task;

		public Result InitView(string taskMoniker) { return InitView(taskMoniker, ""); }

		public Result InitView(string taskMoniker, string condition)
		{
			SaveStateValue("TaskMoniker", taskMoniker);
			SaveStateValue("Condition", condition);
			return SetViewPage("/TaskConfiguration.aspx");
		}

		/// <summary>Opens the task applet on the condition in the screen's container.</summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			VisualApplet applet;
			result += SetControlValue("ebCondition", GetStateValue("Condition"));
			result += Host.CreateApplet((string)GetStateValue("TaskMoniker"), null, this, out applet);
			task = applet as ITaskApplet;
			if (task == null) return result + new Result(this, 1, ResultSeverity.Error, GetStateValue("TaskMoniker") + " is no task applet", null);
			result += task.InitViewEx(GetStateValue("Condition"), FindControl<UserControlContainer>("uccTaskConfig"));
			Host.Settle(applet);
			return result;
		}

		/// <summary>OK: the task applet checks its control; then its config is the task's condition.</summary>
		public Result OK()
		{
			Result result = task.OnValidate();
			if (result.IsSuccess)
			{
				SaveStateValue("Condition", task.TaskConfig);
				result += SetControlValue("ebCondition", task.TaskConfig);
			}
			return result;
		}
	}
}
