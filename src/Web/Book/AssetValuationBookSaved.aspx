<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationBookSaved" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="button1" runat="server" Text="Create Another Book" Rule="CreateNewBookRule" />
	<wx:Button id="button2" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" runat="server" Text="Asset Valuation Book Saved">
	<wx:Label id="Message1" runat="server" Text="The asset valuation book has been saved." />
	<wx:Label id="Label1" runat="server" Text="Code" />
	<wx:Label id="lbGroupProjectKey" runat="server" Bind="AssetValuationBook.Code" />
	<wx:Label id="Label" runat="server" Text="Description" />
	<wx:TextTemplate id="TextTemplate1" runat="server" Bind="AssetValuationBook.Description" />
	<wx:TextTemplate id="TextTemplate2" runat="server" Text="View this book" Rule="OpenInfoViewer" />
</wx:GroupBox>
