<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.LookupAssetValuationGroupsControl" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnSearch" runat="server" Text="Search" Rule="Search" />
	<wx:Button id="btnClear" runat="server" Text="Clear" Rule="ClearForm" />
</wx:NavigationBar>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server">
	<wx:EditBox id="ebAssetValuationGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroup.AssetValuationGroupID" />
	<wx:EditBox id="ebDescription" runat="server" Caption="Description" Bind="AssetValuationGroup.Description" />
	<wx:Grid id="gdSearch" runat="server" KeyField="AssetValuationGroup.AssetValuationGroupKey" MultiSelect="true">
		<wx:GridColumn id="gcGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroup.AssetValuationGroupID" />
		<wx:GridColumn id="gcDescription" runat="server" Caption="Description" Bind="AssetValuationGroup.Description" />
	</wx:Grid>
</wx:SearchGridLayout>
