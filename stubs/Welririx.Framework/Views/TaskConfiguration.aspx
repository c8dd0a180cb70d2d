<%-- Stand-in view of the framework's batch-task screen (not the real one). --%>
<%@ Page language="c#" Inherits="Welririx.Core.BatchProcessing.TaskConfigurationPage" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnOK" runat="server" Text="OK" Rule="OK" />
</wx:NavigationBar>
<wx:EditBox id="ebCondition" runat="server" Caption="Condition" Enabled="false" />
<wx:UserControlContainer id="uccTaskConfig" runat="server" />
