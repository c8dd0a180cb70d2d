<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Button id="btnAddRevaluation" runat="server" Text="Add revaluation" Rule="OnAddRevaluation" />
<wx:Grid id="Grid1" runat="server" Caption="Revaluations" Bind="Revaluation" KeyField="AssetRevaluationKey" DoubleClickRule="OnChgRevaluation">
	<wx:GridColumn id="gcRevaluationKey" runat="server" Caption="Revaluation" Bind="AssetRevaluationKey" DataType="Int" />
	<wx:GridColumn id="gcValuatedDateTime" runat="server" Caption="Valued" Bind="ValuatedDateTime" DataType="Date" />
	<wx:GridColumn id="gcRevaluationMethod" runat="server" Caption="Method" Bind="RevaluationMethod" />
	<wx:GridColumn id="gcMarketValue" runat="server" Caption="Market value" Bind="MarketValue" DataType="Decimal" />
	<wx:GridColumn id="gcJournalDate" runat="server" Caption="Journal date" Bind="JournalDate" DataType="Date" />
</wx:Grid>
