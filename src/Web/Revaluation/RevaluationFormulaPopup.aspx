<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.RevaluationFormulaPopup" %>
<wx:NavigationBar id="PageNavBar" runat="server">
	<wx:Button id="button1" runat="server" Text="Select" Rule="OnNavSelect" />
	<wx:Button id="button2" runat="server" Text="New" Rule="OnNewCalculation" />
	<wx:Button id="button3" runat="server" Text="Edit" Rule="OnEditCalculation" />
</wx:NavigationBar>
<wx:Grid id="CalcGrid" runat="server" DeleteRule="OnDeleteCalculation">
	<wx:GridColumn id="dispName" runat="server" Caption="Formula" Bind="dispName" />
	<wx:GridColumn id="intName" runat="server" Caption="Key" Bind="intName" />
</wx:Grid>
