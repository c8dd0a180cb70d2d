<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.MovementDataTask" %>
<wx:GroupArea id="gaMain" runat="server">
	<wx:EditBox id="ebValuation" runat="server" Caption="Valuation" Bind="MovementDataRun.AssetValuation.ValuationKey" DataType="Int" PopupRule="OnValuationPopup" />
	<wx:EditBox id="ebValuationGroup" runat="server" Caption="Valuation group" Bind="MovementDataRun.AssetValuationGroup.AssetValuationGroupKey" DataType="Int" />
	<wx:EditBox id="ebBookID" runat="server" Caption="Book" Bind="MovementDataRun.BookID.Code" Required="true" PopupRule="OnValuationBookPopup" />
</wx:GroupArea>
