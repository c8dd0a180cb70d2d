<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationLookup" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="button1" runat="server" Text="Search" Rule="Search" />
	<wx:Button id="btnClear" runat="server" Text="Clear" Rule="ClearForm" />
	<wx:Button id="btnSelect" runat="server" Text="Select" Rule="OnSelect" />
	<wx:Button id="btnAddToGroup" runat="server" Text="Add to Valuation Group" Rule="OnAddToValuationGroup" />
	<wx:Button id="btnRemoveFromGroups" runat="server" Text="Remove from Valuation Groups" Rule="OnRemoveFromValuationGroups" />
	<wx:Button id="btnDispose" runat="server" Text="Dispose" Rule="OnDisposeValuations" />
</wx:NavigationBar>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server">
	<wx:EditBox id="EBValuationKey" runat="server" Caption="Valuation" Bind="AssetValuation.ValuationKey" DataType="Int" />
	<wx:AssetControl id="AssetControl1" runat="server">
		<wx:DropDownBox id="AssetControl1_ddl" runat="server" Caption="Asset type" Bind="AssetValuation.AssetType.AssetType" Rule="OnAssetTypeSelect" />
		<wx:EditBox id="AssetControl1_eb" runat="server" Caption="Asset" Bind="AssetValuation.Asset.AssetKey" DataType="Int" PopupRule="OpenAssetZoom" />
	</wx:AssetControl>
	<wx:DropDownBox id="ddbStatus" runat="server" Caption="Asset status" SelectedValue="Active">
		<wx:DropDownItem runat="server" Text="Active" Value="Active" />
		<wx:DropDownItem runat="server" Text="Expired" Value="Expired" />
		<wx:DropDownItem runat="server" Text="All" Value="All" />
	</wx:DropDownBox>
	<wx:EditBox id="ebBookID" runat="server" Caption="Book" Bind="AssetValuation.BookID.Code" PopupRule="BookLookupPopup" />
	<wx:DropDownBox id="ddDepreciationMethod" runat="server" Caption="Depreciation method" Bind="AssetValuation.DepreciationType">
		<wx:DropDownItem runat="server" Text="Straight line" Value="1" />
		<wx:DropDownItem runat="server" Text="Diminishing value" Value="3" />
		<wx:DropDownItem runat="server" Text="No depreciation" Value="5" />
	</wx:DropDownBox>
	<wx:EditBox id="ebAssetGroup" runat="server" Caption="Asset group" PopupRule="OnAssetGroupPopup" />
	<wx:EditBox id="ebAssetValGrp" runat="server" Caption="Valuation group" PopupRule="OnValuationGroupPopup" />
	<wx:EditBox id="ebServiceStatus" runat="server" Caption="Service status" />
	<wx:EditBox id="ebArea" runat="server" Caption="Area" />
	<wx:EditBox id="ebSubArea" runat="server" Caption="Sub-area" />
	<wx:EditBox id="ebDistrict" runat="server" Caption="District" />
	<wx:EditBox id="ebLocation" runat="server" Caption="Location" />
	<wx:SearchRange id="SearchRangeAcqDates" runat="server" Caption="Acquired (from..to)" Bind="AssetValuation.AcquisitionDate" DataType="Date" />
	<wx:SearchRange id="SearchRangeDispDates" runat="server" Caption="Disposed (from..to)" Bind="AssetValuation.DisposalDate" DataType="Date" />
	<wx:SearchRange id="SearchRangeValuedDateTime" runat="server" Caption="Valued (from..to)" Bind="AssetValuation.ValuationDate" DataType="Date" />
	<wx:SearchRange id="SearchRangeHeldForSale" runat="server" Caption="Held for sale (from..to)" Bind="AssetValuation.ToBeSoldDate" DataType="Date" />
	<wx:Grid id="GDAssetValuations" runat="server" KeyField="AssetValuation.ValuationKey" DoubleClickRule="OnDoubleClickGridItem">
		<wx:GridColumn id="gcValuationKey" runat="server" Caption="Valuation" Bind="AssetValuation.ValuationKey" LinkRule="OpenInfoViewer" />
		<wx:GridColumn id="gcAssetType" runat="server" Caption="Asset type" Bind="AssetValuation.AssetType.Description" />
		<wx:GridColumn id="gcAsset" runat="server" Caption="Asset" Bind="AssetValuation.Asset.AssetID" />
		<wx:GridColumn id="gcBookID" runat="server" Caption="Book" Bind="AssetValuation.BookID.Code" />
		<wx:GridColumn id="gcAcquisitionDate" runat="server" Caption="Acquired" Bind="AssetValuation.AcquisitionDate" />
		<wx:GridColumn id="gcInitialCost" runat="server" Caption="Initial cost" Bind="AssetValuation.InitialCost" />
		<wx:GridColumn id="gcExpectedLife" runat="server" Caption="Expected life" Bind="AssetValuation.ExpectedLife" />
		<wx:GridColumn id="gcResiduallife" runat="server" Caption="Residual life" Bind="AssetValuation.ResidualLife" />
		<wx:GridColumn id="gcWDV" runat="server" Caption="Written down value" Bind="AssetValuation.WrittenDownValue" />
		<wx:GridColumn id="gcCapitialExp" runat="server" Caption="Capital expense" Bind="AssetValuation.CapitalExpense" />
		<wx:GridColumn id="gcMaintExp" runat="server" Caption="Maintenance expense" Bind="AssetValuation.MaintenanceExpense" />
		<wx:GridColumn id="gcAccumDeprec" runat="server" Caption="Accumulated depreciation" Bind="AssetValuation.AccumulatedDepreciation" />
	</wx:Grid>
</wx:SearchGridLayout>
