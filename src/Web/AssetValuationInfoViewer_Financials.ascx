<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Grid id="grFinancials" runat="server" Caption="Ledger transactions" />
