<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Grid id="GDAssetValuationInfoViewer_Expenditures0" runat="server" Caption="Expenditure">
	<wx:GridColumn id="gcWorkNum" runat="server" Caption="Work order" />
	<wx:GridColumn id="gcCompDate" runat="server" Caption="Completed" DataType="Date" />
	<wx:GridColumn id="gcMainDesc" runat="server" Caption="Maintenance type" />
	<wx:GridColumn id="gcWOComments" runat="server" Caption="Comments" />
	<wx:GridColumn id="gcTotalCost" runat="server" Caption="Total cost" DataType="Decimal" />
	<wx:GridColumn id="gcActCode" runat="server" Caption="Activity" />
	<wx:GridColumn id="gcActDesc" runat="server" Caption="Activity description" />
	<wx:GridColumn id="gcAssValType" runat="server" Caption="Valuation type" />
</wx:Grid>
