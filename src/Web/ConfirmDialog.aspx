<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.ConfirmPage" %>
<wx:GroupBox id="GroupBox1" runat="server">
	<wx:Label id="tbDeleteConfirm" runat="server" />
</wx:GroupBox>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnOK" runat="server" Text="OK" Rule="ConfirmOKRule" />
	<wx:Button id="btnCancel" runat="server" Text="Cancel" Rule="ConfirmCancelRule" />
</wx:NavigationBar>
