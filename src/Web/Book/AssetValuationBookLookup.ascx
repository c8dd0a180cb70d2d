<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.LookupAssetValuationBooksControl" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="button1" runat="server" Text="Search" Rule="Search" />
	<wx:Button id="btnClear" runat="server" Text="Clear" Rule="ClearForm" />
	<wx:Button id="btnSelect" runat="server" Text="Select" Rule="OnSelect" />
	<wx:Button id="btnAdd" runat="server" Text="Add" Rule="AddAssetValuationBook" />
	<wx:Button id="btnDelete" runat="server" Text="Delete" Rule="DeleteAssetValuationBooksRule" />
</wx:NavigationBar>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server">
	<wx:EditBox id="ebAssetValuationBookID" runat="server" Caption="Code" Bind="AssetValuationBook.Code" />
	<wx:EditBox id="ebDescription" runat="server" Caption="Description" Bind="AssetValuationBook.Description" />
	<wx:Grid id="gdSearch" runat="server" KeyField="AssetValuationBook.Code" MultiSelect="true" DoubleClickRule="OnDoubleClickGridItem">
		<wx:GridColumn id="gcGroupID" runat="server" Caption="Code" Bind="AssetValuationBook.Code" />
		<wx:GridColumn id="gcDescription" runat="server" Caption="Description" Bind="AssetValuationBook.Description" />
	</wx:Grid>
</wx:SearchGridLayout>
