<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationInfoViewer" %>
<wx:NavigationBar id="NBAssetValuation" runat="server">
	<wx:Button id="btnPrevious" runat="server" Text="Previous" Rule="InfoPrevious" />
	<wx:Button id="btnNext" runat="server" Text="Next" Rule="InfoNext" />
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="DefaultUpdateRule" />
</wx:NavigationBar>
<wx:GroupBox id="gbTitle" runat="server" />
<wx:GroupArea id="GROUPAREA1" runat="server" Text="Valuation">
	<wx:EditBox id="ebAsset" runat="server" Caption="Asset" Bind="AssetValuation.Asset.AssetID" Enabled="false" />
	<wx:EditBox id="EBBookID" runat="server" Caption="Book" Bind="AssetValuation.BookID.Code" Required="true" PopupRule="BookIDPopupRule" />
	<wx:DropDownBox id="DBdepreciationMethod" runat="server" Caption="Depreciation method" Bind="AssetValuation.DepreciationType" Rule="OnSelectDepreciationMethod">
		<wx:DropDownItem id="dropDownItem1" runat="server" Text="Straight line" Value="1" />
		<wx:DropDownItem id="dropDownItem2" runat="server" Text="Diminishing value" Value="3" />
		<wx:DropDownItem id="dropDownItem3" runat="server" Text="No depreciation" Value="5" />
	</wx:DropDownBox>
</wx:GroupArea>
<wx:GroupArea id="GROUPAREA2" runat="server" Text="Current values">
	<wx:EditBox id="EBWrittenDownValue" runat="server" Caption="Written down value" Bind="AssetValuation.WrittenDownValue" DataType="Decimal" Enabled="false" />
	<wx:EditBox id="EBAccumDeprec" runat="server" Caption="Accumulated depreciation" Bind="AssetValuation.AccumulatedDepreciation" DataType="Decimal" Enabled="false" />
	<wx:EditBox id="EBDeprecResidualLife" runat="server" Caption="Residual life (years)" Bind="AssetValuation.ResidualLife" DataType="Double" Enabled="false" />
</wx:GroupArea>
<wx:TabPane id="Tpviewer" runat="server">
	<wx:TabPage id="tpDetails" runat="server" Text="Details" Rule="Rule_swpDetails" />
	<wx:TabPage id="tpDepreciation" runat="server" Text="Depreciation" Rule="Rule_swpDepreciation" />
	<wx:TabPage id="tpRevaluations" runat="server" Text="Revaluations" Rule="Rule_swpRevaluations" />
	<wx:TabPage id="tpRevenue" runat="server" Text="Revenue" Rule="Rule_swpRevenue" />
	<wx:TabPage id="tpHistory" runat="server" Text="History" Rule="Rule_swpHistory" />
	<wx:TabPage id="tpExpenditure" runat="server" Text="Expenditure" Rule="Rule_swpExpenditure" />
	<wx:TabPage id="tpDisposal" runat="server" Text="Disposal" Rule="Rule_swpDisposal" />
	<wx:TabPage id="tbHeldForSale" runat="server" Text="Held for sale" Rule="Rule_swpHeldForSale" />
	<wx:TabPage id="tpComments" runat="server" Text="Comments" Rule="Rule_swpComments" />
	<wx:TabPage id="tpFinancials" runat="server" Text="Financials" Rule="Rule_swpFinancials" />
	<wx:TabPage id="tpRelatedRecords" runat="server" Text="Related records" Rule="Rule_swpRelatedRecords" />
	<wx:TabPage id="tpFinancialSummary" runat="server" Text="Financial summary" Rule="Rule_swpFinancialSummary" />
</wx:TabPane>
