<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:EditBox id="EBToBeSoldDate" runat="server" Caption="Held for sale from" Bind="AssetValuation.ToBeSoldDate" DataType="Date" />
<wx:EditBox id="EBHeldForSaleDescription" runat="server" Caption="Held for sale description" Bind="AssetValuation.HeldForSaleDescription" />
