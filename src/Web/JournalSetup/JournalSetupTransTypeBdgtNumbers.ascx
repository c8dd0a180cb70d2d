<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.JournalSetupTransTypeBdgtNumbers" %>
<wx:GroupArea id="gaMain" runat="server">
	<wx:EditBox id="ebTranGroupType" runat="server" Caption="Transaction" Enabled="false" />
	<wx:EditBox id="ebDebitBudgetNo" runat="server" Caption="Debit budget number" Bind="AssetValuationJournalSetup.DebitBudgetNumberFormula.HandlerDisplayName" Enabled="false" />
	<wx:EditBox id="ebCreditBudgetNo" runat="server" Caption="Credit budget number" Bind="AssetValuationJournalSetup.CreditBudgetNumberFormula.HandlerDisplayName" Enabled="false" />
</wx:GroupArea>
