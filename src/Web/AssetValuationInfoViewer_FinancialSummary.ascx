<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Grid id="gOtherValuations" runat="server" Caption="Other valuations of the asset" Bind="AssetOtherValuations" KeyField="ValuationKey">
	<wx:GridColumn id="gcOtherValuationKey" runat="server" Caption="Valuation" Bind="ValuationKey" DataType="Int" />
	<wx:GridColumn id="gcOtherBook" runat="server" Caption="Book" Bind="BookID.Code" />
	<wx:GridColumn id="gcOtherWrittenDownValue" runat="server" Caption="Written down value" Bind="WrittenDownValue" DataType="Decimal" />
</wx:Grid>
<wx:Grid id="gAssociatedValuationGroups" runat="server" Caption="Associated valuation groups">
	<wx:GridColumn id="gcAssociatedGroupKey" runat="server" Caption="Group" />
	<wx:GridColumn id="gcAssociatedGroupID" runat="server" Caption="Group ID" />
	<wx:GridColumn id="gcAssociatedGroupDescription" runat="server" Caption="Description" />
	<wx:GridColumn id="gcAssociatedValuation" runat="server" Caption="Valuation" />
</wx:Grid>
<wx:Grid id="gLinkedValuations" runat="server" Caption="Linked valuations" Bind="LinkedValuationsCollection" KeyField="ValuationKey">
	<wx:GridColumn id="gcLinkedValuationKey" runat="server" Caption="Valuation" Bind="ValuationKey" DataType="Int" />
	<wx:GridColumn id="gcLinkedBook" runat="server" Caption="Book" Bind="BookID.Code" />
	<wx:GridColumn id="gcLinkedWrittenDownValue" runat="server" Caption="Written down value" Bind="WrittenDownValue" DataType="Decimal" />
</wx:Grid>
