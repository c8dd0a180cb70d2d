<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationGroupMenuPage" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Asset Valuation Group">
	<wx:TextTemplate id="TextTemplate1" runat="server" Caption="Group ID" Bind="AssetValuationGroup.AssetValuationGroupID" />
	<wx:TextTemplate id="TextTemplate2" runat="server" Caption="Description" Bind="AssetValuationGroup.Description" />
</wx:GroupBox>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnView" runat="server" Text="View the group" Rule="OpenInfoviewer" />
	<wx:Button id="btnDepreciate" runat="server" Text="Depreciate" Rule="EnterRecalculationDetails" />
	<wx:Button id="btnRevalue" runat="server" Text="Revalue" Rule="EnterRevaluationDetails" />
	<wx:Button id="btnNewGroup" runat="server" Text="New group" Rule="SetToCreateGroupApplet" />
</wx:NavigationBar>
