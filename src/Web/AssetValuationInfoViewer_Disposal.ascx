<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:EditBox id="EBDisposalDate" runat="server" Caption="Disposal date" Bind="AssetValuation.DisposalDate" DataType="Date" />
<wx:EditBox id="EBDisposalValue" runat="server" Caption="Disposal value" Bind="AssetValuation.DisposalValue" DataType="Decimal" />
<wx:EditBox id="EBProfitLoss" runat="server" Caption="Profit/loss" Bind="AssetValuation.ProfitLoss" DataType="Decimal" Enabled="false" />
<wx:EditBox id="EBDisposalDescription" runat="server" Caption="Disposal description" Bind="AssetValuation.DisposalDescription" />
