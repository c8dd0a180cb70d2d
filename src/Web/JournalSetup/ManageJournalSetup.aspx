<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.ManageJournalSetup" %>
<wx:NavigationBar id="NavTop" runat="server" />
<wx:Splitter id="spMain" runat="server">
	<wx:GroupBox id="gbLeft" runat="server" Caption="Transactions">
		<wx:Tree id="trTransGroupsTree" runat="server" ExpandRule="OnExpandNode" SelectRule="OnSelectNode" />
	</wx:GroupBox>
	<wx:GroupBox id="gbRight" runat="server" Caption="Budget numbers">
		<wx:UserControlContainer id="uccDetailInfo" runat="server" />
	</wx:GroupBox>
</wx:Splitter>
