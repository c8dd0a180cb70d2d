<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationGroupViewer" %>
<wx:NavigationBar id="NBAssetValuationGroupViewer" runat="server">
	<wx:Button id="btnPrevious" runat="server" Text="Previous" Rule="InfoPrevious" />
	<wx:Button id="btnNext" runat="server" Text="Next" Rule="InfoNext" />
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="UpdateRule" />
	<wx:Button id="btnAddValuations" runat="server" Text="Add valuations" Rule="AssetLookupPopup" />
	<wx:Button id="btnDeleteValuations" runat="server" Text="Remove valuations" Rule="DeleteAssetValuationsRule" />
</wx:NavigationBar>
<wx:EditBox id="ebAssetValuationGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroup.AssetValuationGroupID" Enabled="false" />
<wx:EditBox id="ebDescription" runat="server" Caption="Description" Bind="AssetValuationGroup.Description" />
<wx:EditBox id="ebTotalWDV" runat="server" Caption="Total written down value" Enabled="false" />
<wx:EditBox id="ebAccumulatedDepreciation" runat="server" Caption="Accumulated depreciation" Enabled="false" />
<wx:EditBox id="ebTotalCapitalExpenditure" runat="server" Caption="Total capital expenditure" Enabled="false" />
<wx:EditBox id="ebTotalMaintenanceExpenditure" runat="server" Caption="Total maintenance expenditure" Enabled="false" />
<wx:Grid id="gridAssets" runat="server" Caption="Valuations" Bind="AssetValuationGroup.AssetValuationGroupAssetValuations" KeyField="AssetValuationGroupItemKey" MultiSelect="true" RearrangeRule="GridRearrangeClosed">
	<wx:GridColumn id="gcItemKey" runat="server" Caption="Item" Bind="AssetValuationGroupItemKey" />
	<wx:GridColumn id="gcOrder" runat="server" Caption="Order" Bind="ComponentOrder" DataType="Int" />
	<wx:GridColumn id="gcValuationKey" runat="server" Caption="Valuation" Bind="AssetValuation.ValuationKey" LinkRule="OpenAssetValuationInfoviewer" />
	<wx:GridColumn id="gcAsset" runat="server" Caption="Asset" Bind="AssetValuation.Asset.Description" />
	<wx:GridColumn id="gcWDV" runat="server" Caption="Written down value" Bind="AssetValuation.WrittenDownValue" />
</wx:Grid>
