<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
<wx:Grid id="gLinkedAssetValuations" runat="server" Caption="Linked valuations" KeyField="gcValuationLinkKey"
	AddRule="AddLinkedAssetValuation" UpdateRule="UpdateLinkedAssetValuation" DeleteRule="DeleteLinkedAssetValuation">
	<wx:GridColumn id="gcValuationLinkKey" runat="server" Caption="Link" Bind="gcValuationLinkKey" DataType="Int" />
	<wx:GridColumn id="gcValuationNum" runat="server" Caption="Valuation" Bind="gcValuationNum" DataType="Int" PopupRule="OpenValuationLookup" />
	<wx:GridColumn id="gcCapacity" runat="server" Caption="Capacity" Bind="gcCapacity" />
	<wx:GridColumn id="gcFromDate" runat="server" Caption="From" Bind="gcFromDate" DataType="Date" />
	<wx:GridColumn id="gcToDate" runat="server" Caption="To" Bind="gcToDate" DataType="Date" />
</wx:Grid>
<wx:Button id="btnAddToValuationGroup" runat="server" Text="Add to group" Rule="AddToValuationGroup" />
<wx:Grid id="gAssetValuationGroups" runat="server" Caption="Valuation groups" Bind="RelatedValuationGroups" KeyField="AssetValuationGroupKey" MultiSelect="true" DeleteRule="RemoveFromValuationGroup">
	<wx:GridColumn id="gcGroupKey" runat="server" Caption="Group" Bind="AssetValuationGroupKey" DataType="Int" />
	<wx:GridColumn id="gcGroupID" runat="server" Caption="Group ID" Bind="AssetValuationGroupID" />
	<wx:GridColumn id="gcGroupDescription" runat="server" Caption="Description" Bind="Description" />
</wx:Grid>
