<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetDepreciationPage" %>
<wx:NavigationBar id="NBAssetDepreciationApplet" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="Save" />
	<wx:Button id="btnGroup" runat="server" Text="View the group" Rule="OpenInfoviewer" />
	<wx:Button id="btnClose" runat="server" Text="Close" Rule="Close" />
</wx:NavigationBar>
<wx:Grid id="grdSelectedGroupIDs" runat="server" Caption="Valuation groups" KeyField="AssetValuationGroupKey">
	<wx:GridColumn id="gcGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroupID" />
	<wx:GridColumn id="gcGroupDescription" runat="server" Caption="Description" Bind="Description" />
</wx:Grid>
<wx:Grid id="grdBooks" runat="server" Caption="Books" KeyField="Code" MultiSelect="true">
	<wx:GridColumn id="gcCode" runat="server" Caption="Book" Bind="Code" />
	<wx:GridColumn id="gcDescription" runat="server" Caption="Description" Bind="Description" />
</wx:Grid>
<wx:GroupBox id="GroupBox1" runat="server" Text="Depreciation">
	<wx:EditBox id="EBCalculatedThroughDate" runat="server" Caption="Calculated through" DataType="Date" Required="true" ChangeRule="OnChangeCalculatedThroughDate" />
	<wx:EditBox id="EBEffectiveDate" runat="server" Caption="Effective date" DataType="Date" />
	<wx:EditBox id="EBDepreciationRate" runat="server" Caption="Depreciation rate (%)" DataType="Double" />
</wx:GroupBox>
<wx:GroupBox id="GroupBox6" runat="server" Text="Processing">
	<wx:RadioButtonArray id="rbProcessingMethod" runat="server" Caption="Run" SelectedValue="0" ChangeRule="OnProcessingMethodChange">
		<wx:DropDownItem runat="server" Text="Now" Value="0" />
		<wx:DropDownItem runat="server" Text="Scheduled" Value="1" />
	</wx:RadioButtonArray>
	<wx:EditBox id="ebScheduledDate" runat="server" Caption="Scheduled for" DataType="Date" />
</wx:GroupBox>
