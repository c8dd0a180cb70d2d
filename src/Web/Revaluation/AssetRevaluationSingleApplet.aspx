<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetRevaluationSingleApplet" %>
<wx:NavigationBar id="navBar" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Revalue" Rule="SaveSingle" />
	<wx:Button id="btnRecalculate" runat="server" Text="Recalculate values" Rule="ReCalculateValues" />
	<wx:Button id="btnCancel" runat="server" Text="Cancel" Rule="CloseView" />
</wx:NavigationBar>
<wx:DropDownBox id="RevaluationMethod" runat="server" Caption="Method" Bind="Revaluation.RevaluationMethod" ChangeRule="OnRevaluationMethodChange">
	<wx:DropDownItem runat="server" Text="Market" Value="1" />
	<wx:DropDownItem runat="server" Text="Gross" Value="2" />
</wx:DropDownBox>
<wx:EditBox id="ebValuatedDateTime" runat="server" Caption="Valued at" DataType="Date" Required="true" Bind="Revaluation.ValuatedDateTime" />
<wx:EditBox id="ebJobNumber" runat="server" Caption="Job number" Bind="Revaluation.JobNumber" />
<wx:EditBox id="ebValuedBy" runat="server" Caption="Valued by" Bind="Revaluation.ValuedBy" />
<wx:EditBox id="ebReplacementCost" runat="server" Caption="Replacement cost" DataType="Decimal" Bind="Revaluation.ReplacementCost" />
<wx:EditBox id="ebMarketValue" runat="server" Caption="Market value" DataType="Decimal" Bind="Revaluation.MarketValue" />
<wx:EditBox id="ebAccumulatedDepreciation" runat="server" Caption="Accumulated depreciation" DataType="Decimal" Enabled="false" Bind="Revaluation.AccumulatedDepreciation" />
<wx:EditBox id="ebCondition" runat="server" Caption="Condition" Bind="Revaluation.Condition" />
<wx:EditBox id="ebNewExpectedLife" runat="server" Caption="New expected life (0: unchanged)" DataType="Double" Bind="Revaluation.NewExpectedLife" />
<wx:EditBox id="ebNewResidualValue" runat="server" Caption="New residual value (0: unchanged)" DataType="Decimal" Bind="Revaluation.NewResidualValue" />
<wx:CheckBox id="cbForceRV" runat="server" Caption="Residual value 0" />
<wx:EditBox id="ebNewDepreciationRate" runat="server" Caption="New depreciation rate" DataType="Double" Visible="false" Bind="Revaluation.NewDepreciationRate" />
