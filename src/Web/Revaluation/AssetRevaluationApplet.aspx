<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetRevaluationApplet1" %>
<wx:NavigationBar id="NBAssetRevaluationApplet" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="SaveViaFormula" />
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
<wx:GroupBox id="GroupBox1" runat="server" Text="Revaluation">
	<wx:EditBox id="EBValuatedDateTime" runat="server" Caption="Valued at" DataType="Date" Required="true" />
	<wx:EditBox id="EBFormula" runat="server" Caption="Formula" LookupRule="OnFormulaSelect" />
	<wx:RadioButtonArray id="RBARevaluationMethod" runat="server" Caption="Method" SelectedValue="1">
		<wx:DropDownItem runat="server" Text="Market" Value="1" />
		<wx:DropDownItem runat="server" Text="Gross" Value="2" />
	</wx:RadioButtonArray>
</wx:GroupBox>
<wx:GroupBox id="GroupBox6" runat="server" Text="Processing">
	<wx:RadioButtonArray id="RBAProcessingMethod" runat="server" Caption="Run" SelectedValue="0" ChangeRule="OnProcessingMethodChange">
		<wx:DropDownItem runat="server" Text="Now" Value="0" />
		<wx:DropDownItem runat="server" Text="Scheduled" Value="1" />
	</wx:RadioButtonArray>
	<wx:EditBox id="EBScheduledDate" runat="server" Caption="Scheduled for" DataType="Date" />
</wx:GroupBox>
