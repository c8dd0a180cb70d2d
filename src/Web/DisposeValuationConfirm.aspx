<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.DisposeValuationConfirm" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Disposal options">
	<wx:Label id="tbDeleteConfirm" runat="server" Text="Dispose of the valuation with its depreciations up to the disposal date?" />
	<wx:Label id="lblBooks" runat="server" Caption="Books" />
	<wx:Label id="lblWorkOrders" runat="server" Caption="Open work orders" />
	<wx:Label id="lblInspections" runat="server" Caption="Open inspections" />
	<wx:Label id="lblServiceRequests" runat="server" Caption="Open service requests" />
	<wx:CheckBox id="cbExpireAsset" runat="server" Caption="Expire the asset" />
	<wx:CheckBox id="cbRemoveValuation" runat="server" Caption="Remove the valuation from its groups" />
</wx:GroupBox>
<wx:Grid id="ValuationDepreciationCollectionGrid" runat="server" Caption="Depreciations" Bind="RecalculatedDepreciations">
	<wx:GridColumn id="gcCalculatedThroughDate" runat="server" Caption="Calculated through" Bind="CalculatedThroughDate" DataType="Date" />
	<wx:GridColumn id="gcCalculatedDepreciationAmount" runat="server" Caption="Depreciation" Bind="CalculatedDepreciationAmount" DataType="Decimal" />
	<wx:GridColumn id="gcWrittenDownValue" runat="server" Caption="Written down value" Bind="WrittenDownValue" DataType="Decimal" />
</wx:Grid>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="OkButton" runat="server" Text="OK" Rule="DisposalConfirmRule" />
	<wx:Button id="CancelButton" runat="server" Text="Cancel" Rule="RecalcDeprecConfirmCancelRule" />
</wx:NavigationBar>
