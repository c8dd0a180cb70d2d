<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.JournalSetupTransBgtNumbersPopup" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="button1" runat="server" Text="Save" Rule="DefaultSaveRule" />
	<wx:Button id="button2" runat="server" Text="Cancel" Rule="CloseView" />
</wx:NavigationBar>
<wx:GroupArea id="gaMain" runat="server">
	<wx:Label id="Label1" runat="server" Text="Budget number formulas" />
	<wx:EditBox id="ebTranGroupType" runat="server" Caption="Transaction" Enabled="false" />
	<wx:EditBox id="ebDebitBudgetNo" runat="server" Caption="Debit budget number" Bind="AssetValuationJournalSetup.DebitBudgetNumberFormula.HandlerDisplayName" LookupRule="BillingBgtNo" />
	<wx:EditBox id="ebDebitBudgetNoID" runat="server" Caption="Debit formula" Bind="AssetValuationJournalSetup.DebitBudgetNumberFormula.HandlerKey" Enabled="false" />
	<wx:EditBox id="ebCreditBudgetNo" runat="server" Caption="Credit budget number" Bind="AssetValuationJournalSetup.CreditBudgetNumberFormula.HandlerDisplayName" LookupRule="BillingBgtNo" />
	<wx:EditBox id="ebCreditBudgetNoID" runat="server" Caption="Credit formula" Bind="AssetValuationJournalSetup.CreditBudgetNumberFormula.HandlerKey" Enabled="false" />
</wx:GroupArea>
