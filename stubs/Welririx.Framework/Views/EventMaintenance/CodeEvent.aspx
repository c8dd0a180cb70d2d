<%-- Stand-in view of event maintenance's code editor (not the real one). --%>
<%@ Page language="c#" Inherits="Welririx.EventMaintenance.CodeEventPage" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnSave" runat="server" Text="Save" Rule="Save" />
	<wx:Button id="btnCancel" runat="server" Text="Cancel" Rule="CloseView" />
</wx:NavigationBar>
<wx:EditBox id="ebName" runat="server" Caption="Name" Bind="EventHandler.HandlerDisplayName" Required="true" />
<wx:EditBox id="ebCode" runat="server" Caption="Code" Bind="EventHandler.Code" Required="true" />
