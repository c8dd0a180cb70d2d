<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationInfoViewer_Depreciation" %>
<wx:Grid id="GDAssetValuationInfoViewer_Depreciation0" runat="server" Caption="Depreciations" Bind="ValuationDepreciation" KeyField="DepreciationKey">
	<wx:GridColumn id="gcDepreciationKey" runat="server" Caption="Depreciation" Bind="DepreciationKey" DataType="Int" />
	<wx:GridColumn id="GDColRunNumber" runat="server" Caption="Run" Bind="AssetValuationRun.AssetValuationRunNumberKey" DataType="Int" />
	<wx:GridColumn id="GDColCalculatedThroughDate" runat="server" Caption="Calculated through" Bind="CalculatedThroughDate" DataType="Date" />
	<wx:GridColumn id="GDColCalculatedDepreciationAmount" runat="server" Caption="Depreciation" Bind="CalculatedDepreciationAmount" DataType="Decimal" />
	<wx:GridColumn id="GDColAccumulatedDepreciation" runat="server" Caption="Accumulated depreciation" Bind="AccumulatedDepreciation" DataType="Decimal" />
	<wx:GridColumn id="GDColWrittenDownValue" runat="server" Caption="Written down value" Bind="WrittenDownValue" DataType="Decimal" />
</wx:Grid>
