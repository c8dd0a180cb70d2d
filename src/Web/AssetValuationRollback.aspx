<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationRollbackPage" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Roll back a valuation run">
	<wx:TextTemplate id="ttRunNumber" runat="server" Caption="Run" Bind="AssetValuationRun.AssetValuationRunNumberKey" />
</wx:GroupBox>
<wx:GroupBox id="GroupBox6" runat="server" Text="Processing">
	<wx:RadioButtonArray id="rbProcessingMethod" runat="server" Caption="Run" SelectedValue="0" ChangeRule="OnProcessingMethodChange">
		<wx:DropDownItem runat="server" Text="Now" Value="0" />
		<wx:DropDownItem runat="server" Text="Scheduled" Value="1" />
	</wx:RadioButtonArray>
	<wx:EditBox id="ebScheduledDate" runat="server" Caption="Scheduled for" DataType="Date" />
</wx:GroupBox>
<wx:NavigationBar id="NBAssetDepreciationApplet" runat="server">
	<wx:Button id="btnSave" runat="server" Text="OK" Rule="Save" />
</wx:NavigationBar>
