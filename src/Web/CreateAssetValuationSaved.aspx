<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.CreateAssetValuationSavedPage" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="button1" runat="server" Text="Create Another Valuation" Rule="CreateNewAssetValuationRule" />
	<wx:Button id="button2" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" runat="server" Text="Asset Valuation Saved">
	<wx:Label id="Message1" runat="server" Text="The asset valuation has been saved." />
	<wx:Label id="Label1" runat="server" Text="Valuation" />
	<wx:Label id="lbGroupProjectKey" runat="server" Bind="AssetValuation.ValuationKey" />
	<wx:Label id="Label" runat="server" Text="Asset" />
	<wx:AssetControl id="AssetControl1" runat="server">
		<wx:DropDownBox id="AssetControl1_ddl" runat="server" Caption="Asset type" Bind="AssetValuation.AssetType.AssetType" Enabled="false" />
		<wx:EditBox id="AssetControl1_eb" runat="server" Caption="Asset" Bind="AssetValuation.Asset.AssetKey" DataType="Int" Enabled="false" />
	</wx:AssetControl>
	<wx:TextTemplate id="TextTemplate1" runat="server" Text="View this valuation" Rule="OpenInfoviewer" />
	<wx:TextTemplate id="TextTemplate2" runat="server" Text="Create another valuation with these values" Rule="CreateNewAssetValuationUsingPreviousValuesRule" />
</wx:GroupBox>
