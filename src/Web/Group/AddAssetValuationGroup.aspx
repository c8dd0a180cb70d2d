<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AddAssetValuationGroup" %>
<wx:NavigationBar id="NBAddAssetValuationGroup" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="Save" />
	<wx:Button id="btnAddValuations" runat="server" Text="Add valuations" Rule="AssetLookupPopup" />
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
<wx:EditBox id="ebAssetValuationGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroup.AssetValuationGroupID" />
<wx:EditBox id="ebDescription" runat="server" Caption="Description" Bind="AssetValuationGroup.Description" />
<wx:Grid id="gridAssets" runat="server" Caption="Valuations" Bind="AssetValuationGroup.AssetValuationGroupAssetValuations" KeyField="AssetValuationGroupItemKey" MultiSelect="true" AfterDeleteRule="AfterDeleteInGrid">
	<wx:GridColumn id="gcOrder" runat="server" Caption="Order" Bind="ComponentOrder" />
	<wx:GridColumn id="gcValuationKey" runat="server" Caption="Valuation" Bind="AssetValuation.ValuationKey" />
	<wx:GridColumn id="gcUnitDescription" runat="server" Caption="Asset" Bind="AssetValuation.Asset.Description" />
</wx:Grid>
