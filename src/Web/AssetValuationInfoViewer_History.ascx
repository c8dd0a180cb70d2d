<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Grid id="gHistory" runat="server" Caption="History" Bind="ValuationHistoryCollection" KeyField="AssetValuationHistoryKey">
	<wx:GridColumn id="gcHistoryKey" runat="server" Caption="History" Bind="AssetValuationHistoryKey" DataType="Int" />
	<wx:GridColumn id="gcHistoryRun" runat="server" Caption="Run" Bind="AssetValuationRun.AssetValuationRunNumberKey" DataType="Int" />
	<wx:GridColumn id="gcHistoryValuationDate" runat="server" Caption="Valued to" Bind="ValuationDate" DataType="Date" />
	<wx:GridColumn id="gcHistoryAccumulatedDepreciation" runat="server" Caption="Accumulated depreciation" Bind="AccumulatedDepreciation" DataType="Decimal" />
	<wx:GridColumn id="gcHistoryWrittenDownValue" runat="server" Caption="Written down value" Bind="WrittenDownValue" DataType="Decimal" />
	<wx:GridColumn id="gcHistoryResidualLife" runat="server" Caption="Residual life" Bind="ResidualLife" DataType="Double" />
</wx:Grid>
