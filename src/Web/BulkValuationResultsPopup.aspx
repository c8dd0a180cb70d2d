<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.BulkValuationResultsPopup" %>
<wx:Grid id="gdErrors" runat="server" Caption="Valuations not updated">
	<wx:GridColumn id="gcValuation" runat="server" Caption="Valuation" Bind="gcValuation" />
	<wx:GridColumn id="gcError" runat="server" Caption="Error" Bind="gcError" />
</wx:Grid>
<wx:NavigationBar id="NBAssetDepreciationApplet" runat="server">
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="DefaultCloseRule" />
</wx:NavigationBar>
