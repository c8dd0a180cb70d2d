<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationBookViewerPage" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Asset Valuation Book">
	<wx:EditBox id="ebAssetValuationBookCode" runat="server" Caption="Code" Bind="AssetValuationBook.Code" Enabled="false" />
	<wx:EditBox id="ebDescription" runat="server" Caption="Description" Bind="AssetValuationBook.Description" Enabled="false" />
	<wx:Label id="Label1" runat="server" Text="Revaluation dates" />
	<wx:DropDownBox id="DropDownBox1" runat="server" Caption="Revaluation dates" Bind="AssetValuationBook.RevalDateOptions" Enabled="false">
		<wx:DropDownItem id="dropDownItem1" runat="server" Text="No revaluations" Value="1" />
		<wx:DropDownItem id="dropDownItem2" runat="server" Text="Past dates only" Value="2" />
		<wx:DropDownItem id="dropDownItem3" runat="server" Text="Any date" Value="3" />
		<wx:DropDownItem id="dropDownItem4" runat="server" Text="Fixed date" Value="4" />
	</wx:DropDownBox>
	<wx:Label id="Label2" runat="server" Text="Depreciation dates" />
	<wx:DropDownBox id="DropDownBox2" runat="server" Caption="Depreciation dates" Bind="AssetValuationBook.DeprecDateOptions" Enabled="false">
		<wx:DropDownItem runat="server" Text="Past dates only" Value="2" />
		<wx:DropDownItem runat="server" Text="Any date" Value="3" />
		<wx:DropDownItem runat="server" Text="Fixed date" Value="4" />
	</wx:DropDownBox>
</wx:GroupBox>
