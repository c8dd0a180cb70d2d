<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationPage" %>
<wx:NavigationBar id="NBAssetValuation" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="OnSave" />
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
<wx:GroupArea id="GROUPAREA1" runat="server" Text="Asset">
	<wx:AssetControl id="AssetControl1" runat="server">
		<wx:DropDownBox id="AssetControl1_ddl" runat="server" Caption="Asset type" Bind="AssetValuation.AssetType.AssetType" Required="true" Rule="AssetTypeSelected" />
		<wx:EditBox id="AssetControl1_eb" runat="server" Caption="Asset" Bind="AssetValuation.Asset.AssetKey" DataType="Int" Required="true" />
	</wx:AssetControl>
	<wx:EditBox id="EBBookID" runat="server" Caption="Book" Bind="AssetValuation.BookID.Code" Required="true" PopupRule="BookIDPopupRule" />
	<wx:EditBox id="ebValuationGroup" runat="server" Caption="Valuation group" PopupRule="OnValuationGroupPopup" />
</wx:GroupArea>
<wx:GroupArea id="GROUPAREA2" runat="server" Text="Acquisition and depreciation">
	<wx:EditBox id="EBAcquisitionDate" runat="server" Caption="Acquisition date" Bind="AssetValuation.AcquisitionDate" DataType="Date" Required="true" />
	<wx:EditBox id="EBAcquisitionType" runat="server" Caption="Acquisition type" Bind="AssetValuation.AcquisitionType" />
	<wx:EditBox id="EBInitialCost" runat="server" Caption="Initial cost" Bind="AssetValuation.InitialCost" DataType="Decimal" Required="true" />
	<wx:EditBox id="EBResidualValue" runat="server" Caption="Residual value" Bind="AssetValuation.ResidualValue" DataType="Decimal" />
	<wx:DropDownBox id="DBdepreciationMethod" runat="server" Caption="Depreciation method" Bind="AssetValuation.DepreciationType" Rule="OnSelectDepreciationMethod">
		<wx:DropDownItem runat="server" Text="Straight line" Value="1" />
		<wx:DropDownItem runat="server" Text="Diminishing value" Value="3" />
		<wx:DropDownItem runat="server" Text="No depreciation" Value="5" />
	</wx:DropDownBox>
	<wx:EditBox id="EBExpectedLife" runat="server" Caption="Expected life (years)" Bind="AssetValuation.ExpectedLife" DataType="Double" />
	<wx:EditBox id="EBDeprecRate" runat="server" Caption="Depreciation rate (%)" Bind="AssetValuation.DepreciationRate" DataType="Double" />
	<wx:EditBox id="EBResidualLife" runat="server" Caption="Residual life (years)" Bind="AssetValuation.ResidualLife" DataType="Double" />
	<wx:EditBox id="EBTaxValuation" runat="server" Caption="Tax valuation" Bind="AssetValuation.TaxValuation" DataType="Decimal" />
	<wx:EditBox id="EBInsuranceValuation" runat="server" Caption="Insurance valuation" Bind="AssetValuation.InsuranceValuation" DataType="Decimal" />
	<wx:HTMLComments id="HTMLCComments" runat="server" Caption="Comments" Bind="AssetValuation.Comments" />
</wx:GroupArea>
<wx:GroupArea id="GroupArea3" runat="server" Text="Current values">
	<wx:EditBox id="EBValuationDate" runat="server" Caption="Valuation date" Bind="AssetValuation.ValuationDate" DataType="Date" Enabled="False" />
	<wx:EditBox id="EBRevaluedAmount" runat="server" Caption="Revalued amount" Bind="AssetValuation.RevaluedAmount" DataType="Decimal" />
	<wx:EditBox id="EBAccumulatedDepreciation" runat="server" Caption="Accumulated depreciation" Bind="AssetValuation.AccumulatedDepreciation" DataType="Decimal" />
	<wx:EditBox id="EBCapitalExpense" runat="server" Caption="Capital expense" Bind="AssetValuation.CapitalExpense" DataType="Decimal" />
	<wx:EditBox id="EBCapitalExpenditureDate" runat="server" Caption="Capital expenditure date" Bind="AssetValuation.CapitalExpenditureDate" DataType="Date" />
	<wx:EditBox id="EBMaintenanceExpense" runat="server" Caption="Maintenance expense" Bind="AssetValuation.MaintenanceExpense" DataType="Decimal" />
</wx:GroupArea>
<wx:GroupArea id="GroupArea4" runat="server" Text="Disposal">
	<wx:EditBox id="EBDisposalDate" runat="server" Caption="Disposal date" Bind="AssetValuation.DisposalDate" DataType="Date" />
	<wx:EditBox id="EBDisposalValue" runat="server" Caption="Disposal value" Bind="AssetValuation.DisposalValue" DataType="Decimal" />
	<wx:EditBox id="EBProfitLoss" runat="server" Caption="Profit/loss" Bind="AssetValuation.ProfitLoss" DataType="Decimal" Enabled="false" />
	<wx:HTMLComments id="HTMLCDisposalDescription" runat="server" Caption="Disposal description" Bind="AssetValuation.DisposalDescription" />
</wx:GroupArea>
<wx:GroupArea id="GroupArea5" runat="server" Text="Held for sale">
	<wx:EditBox id="EbHeldForSaleDate" runat="server" Caption="Held for sale from" Bind="AssetValuation.ToBeSoldDate" DataType="Date" />
	<wx:EditBox id="EBHeldForSaleDescription" runat="server" Caption="Held for sale description" Bind="AssetValuation.HeldForSaleDescription" />
</wx:GroupArea>
<wx:Grid id="gLinkedAssetValuations" runat="server" Caption="Linked valuations" Bind="LinkedValuations" KeyField="ValuationLinkKey"
	AddRule="AddValuationLink" UpdateRule="UpdateValuationLink" DeleteRule="DeleteValuationLink">
	<wx:GridColumn id="gcValuationLinkKey" runat="server" Caption="Link" Bind="ValuationLinkKey" DataType="Int" />
	<wx:GridColumn id="gcValuationLink" runat="server" Caption="Valuation" Bind="LinkedValuation.ValuationKey" DataType="Int" PopupRule="OpenValuationLookup" />
	<wx:GridColumn id="gcCapacity" runat="server" Caption="Capacity" Bind="Capacity.Code" />
	<wx:GridColumn id="gcFromDate" runat="server" Caption="From" Bind="FromDate" DataType="Date" />
	<wx:GridColumn id="gcToDate" runat="server" Caption="To" Bind="ToDate" DataType="Date" />
</wx:Grid>
