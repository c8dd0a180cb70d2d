<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetDepreciationsConfirmApplet" %>
<wx:Grid id="ValuationDepreciationCollectionGrid" runat="server" Caption="Depreciations" Bind="RecalculatedDepreciations">
	<wx:GridColumn id="gcCalculatedThroughDate" runat="server" Caption="Calculated through" Bind="CalculatedThroughDate" DataType="Date" />
	<wx:GridColumn id="gcCalculatedDepreciationAmount" runat="server" Caption="Depreciation" Bind="CalculatedDepreciationAmount" DataType="Decimal" />
	<wx:GridColumn id="gcAccumulatedDepreciation" runat="server" Caption="Accumulated depreciation" Bind="AccumulatedDepreciation" DataType="Decimal" />
	<wx:GridColumn id="gcWrittenDownValue" runat="server" Caption="Written down value" Bind="WrittenDownValue" DataType="Decimal" />
</wx:Grid>
<wx:NavigationBar id="navBar" runat="server">
	<wx:Button id="OkButton" runat="server" Text="OK" Rule="RecalcDeprecConfirmOKRule" />
	<wx:Button id="CancelButton" runat="server" Text="Cancel" Rule="RecalcDeprecConfirmCancelRule" />
</wx:NavigationBar>
