<%-- Stand-in view of the batch manager's task status (not the real one). --%>
<%@ Page language="c#" Inherits="Welririx.UI.Web.Controls.Page" %>
<wx:GroupBox id="gbTask" runat="server" Text="Batch task">
	<wx:EditBox id="ebTaskKey" runat="server" Caption="Task" Bind="Schedule.Task.TaskKey" Enabled="false" />
	<wx:EditBox id="ebTaskName" runat="server" Caption="Name" Bind="Schedule.Task.TaskName" Enabled="false" />
	<wx:EditBox id="ebServer" runat="server" Caption="Server" Bind="Schedule.Server.Name" Enabled="false" />
	<wx:EditBox id="ebStarting" runat="server" Caption="Next run" Bind="Schedule.TimeSchedule.StartingDate" Enabled="false" />
	<wx:DropDownBox id="ddStatus" runat="server" Caption="Status" Bind="Schedule.ScheduleStatus" Enabled="false">
		<wx:DropDownItem runat="server" Text="Never run" Value="0" />
		<wx:DropDownItem runat="server" Text="Unscheduled" Value="1" />
		<wx:DropDownItem runat="server" Text="Ready" Value="2" />
		<wx:DropDownItem runat="server" Text="Completed" Value="3" />
		<wx:DropDownItem runat="server" Text="Failed" Value="4" />
	</wx:DropDownBox>
	<wx:EditBox id="ebLastRun" runat="server" Caption="Last run" Bind="Schedule.LastRun" Enabled="false" />
	<wx:EditBox id="ebOutcome" runat="server" Caption="Outcome" Bind="Schedule.Outcome" Enabled="false" />
</wx:GroupBox>
<wx:NavigationBar id="navBar" runat="server">
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
