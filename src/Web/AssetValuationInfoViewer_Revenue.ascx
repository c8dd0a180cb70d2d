<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Grid id="GDAssetValuationInfoViewer_Revenue0" runat="server" Caption="Revenue" Bind="ValuationRevenue" KeyField="RevenueKey" AddRule="AddGridRowsRule" UpdateRule="UpdateGridRowsRule">
	<wx:GridColumn id="gcRevenueKey" runat="server" Caption="Revenue" Bind="RevenueKey" DataType="Int" />
	<wx:GridColumn id="GDColDescription" runat="server" Caption="Description" Bind="Description" />
	<wx:GridColumn id="GDColChargeRate" runat="server" Caption="Charge rate" Bind="ChargeRate" DataType="Decimal" />
</wx:Grid>
