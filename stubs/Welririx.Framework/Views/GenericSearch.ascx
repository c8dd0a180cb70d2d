<%-- Stand-in view of the framework's generic search window (not the real one). --%>
<%@ Control language="c#" Inherits="Welririx.Search.GenericSearchControl" %>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnSearch" runat="server" Text="Search" Rule="Search" />
	<wx:Button id="btnSelect" runat="server" Text="Select" Rule="OnSelect" />
</wx:NavigationBar>
<wx:EditBox id="ebSearch" runat="server" />
<wx:Grid id="gdResults" runat="server" DoubleClickRule="OnSelect" />
