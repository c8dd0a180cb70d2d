<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AddAssetValuationBook" %>
<wx:NavigationBar id="NBAssetValuationBook" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="OnSave" />
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" runat="server" Text="Asset Valuation Book">
	<wx:EditBox id="EBCode" runat="server" Caption="Code" Bind="AssetValuationBook.Code" Required="true" />
	<wx:EditBox id="EBDescription" runat="server" Caption="Description" Bind="AssetValuationBook.Description" />
	<wx:Label id="Label1" runat="server" Text="Revaluation dates" />
	<wx:DropDownBox id="DropDownBox1" runat="server" Caption="Revaluation dates" Bind="AssetValuationBook.RevalDateOptions">
		<wx:DropDownItem runat="server" Text="No revaluations" Value="1" />
		<wx:DropDownItem runat="server" Text="Past dates only" Value="2" />
		<wx:DropDownItem runat="server" Text="Any date" Value="3" />
		<wx:DropDownItem runat="server" Text="Fixed date" Value="4" />
	</wx:DropDownBox>
	<wx:Label id="Label2" runat="server" Text="Depreciation dates" />
	<wx:DropDownBox id="DropDownBox2" runat="server" Caption="Depreciation dates" Bind="AssetValuationBook.DeprecDateOptions">
		<wx:DropDownItem runat="server" Text="Past dates only" Value="2" />
		<wx:DropDownItem runat="server" Text="Any date" Value="3" />
		<wx:DropDownItem runat="server" Text="Fixed date" Value="4" />
	</wx:DropDownBox>
</wx:GroupBox>
