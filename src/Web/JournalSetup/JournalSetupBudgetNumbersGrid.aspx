<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.JournalSetupBudgetNumbersGrid" %>
<wx:NavigationBar id="PageNavBar" runat="server">
	<wx:Button id="button1" runat="server" Text="Select" Rule="OnNavSelect" />
	<wx:Button id="button2" runat="server" Text="New" Rule="CodeNewCalculation" />
	<wx:Button id="button3" runat="server" Text="Edit" Rule="EditCalculation" />
</wx:NavigationBar>
<wx:Grid id="CalcGrid" runat="server" DeleteRule="OnDeleteCalculation">
	<wx:GridColumn id="dispName" runat="server" Caption="Formula" Bind="dispName" />
	<wx:GridColumn id="intName" runat="server" Caption="Key" Bind="intName" />
</wx:Grid>
