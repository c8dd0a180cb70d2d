<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:EditBox id="EBComments" runat="server" Caption="Comments" Bind="AssetValuation.Comments" />
