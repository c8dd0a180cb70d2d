<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetRevaluationCommitPage" %>
<wx:GroupBox id="GroupBox4" runat="server" Text="Asset Revaluation">
	<wx:TextTemplate id="TextTemplate1" runat="server" Text="A revaluation run was started for the groups below; the batch manager runs it as scheduled." />
	<wx:Grid id="grdSelectedGroupIDs" runat="server" Caption="Valuation groups" KeyField="AssetValuationGroupKey">
		<wx:GridColumn id="gcGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroupID" />
		<wx:GridColumn id="gcGroupDescription" runat="server" Caption="Description" Bind="Description" />
	</wx:Grid>
</wx:GroupBox>
<wx:NavigationBar id="NBAssetRevaluationApplet" runat="server">
	<wx:Button id="btnRun" runat="server" Text="View the run" Rule="OpenRunInfoViewer" />
	<wx:Button id="btnGroup" runat="server" Text="View the group" Rule="OpenInfoviewer" />
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
