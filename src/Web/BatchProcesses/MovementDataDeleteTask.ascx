<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.MovementDataDeleteTask" %>
<wx:GroupArea id="gaMain" runat="server">
	<wx:EditBox id="ebValuation" runat="server" Caption="Valuation" Bind="MovementDataRun.AssetValuation.ValuationKey" DataType="Int" PopupRule="OnValuationPopup" />
	<wx:EditBox id="ebValuationGroup" runat="server" Caption="Valuation group" Bind="MovementDataRun.AssetValuationGroup.AssetValuationGroupKey" DataType="Int" />
	<wx:EditBox id="ebBookID" runat="server" Caption="Book" Bind="MovementDataRun.BookID.Code" Required="true" PopupRule="OnValuationBookPopup" />
	<wx:EditBox id="ebDeleteFromDate" runat="server" Caption="Delete from" Bind="MovementDataRun.DeleteFromDate" DataType="Date" Required="true" />
</wx:GroupArea>
