<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.BulkDisposeValuationsPopup" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="The selection">
	<wx:Label id="lblValuations" runat="server" Caption="Valuations" />
	<wx:Label id="lblBooks" runat="server" Caption="Books" />
	<wx:Label id="lblWorkOrders" runat="server" Caption="Open work orders" />
	<wx:Label id="lblInspections" runat="server" Caption="Open inspections" />
	<wx:Label id="lblServiceRequests" runat="server" Caption="Open service requests" />
</wx:GroupBox>
<wx:GroupBox id="GroupBox3" runat="server" Text="Disposal">
	<wx:EditBox id="ebDisposalDate" runat="server" Caption="Disposal date" Bind="AssetValuation.DisposalDate" DataType="Date" Required="true" Enabled="false" />
	<wx:EditBox id="ebDisposalDescription" runat="server" Caption="Description" Bind="AssetValuation.DisposalDescription" Enabled="false" />
	<wx:EditBox id="ebDisposalValue" runat="server" Caption="Disposal value" Bind="AssetValuation.DisposalValue" DataType="Decimal" Enabled="false" />
	<wx:EditBox id="ebDisposalBudgetKey" runat="server" Caption="Disposal budget number" Bind="AssetValuation.DisposalBudgetKey.BudgetNumberKey" DataType="Int" />
	<wx:CheckBox id="cbExpireAsset" runat="server" Caption="Expire the assets" />
	<wx:CheckBox id="cbRemoveValuation" runat="server" Caption="Remove the valuations from their groups" />
</wx:GroupBox>
<wx:NavigationBar id="NBAssetDepreciationApplet" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Dispose" Rule="DefaultSaveRule" />
	<wx:Button id="btnClose" runat="server" Text="Cancel" Rule="DefaultCloseRule" />
</wx:NavigationBar>
