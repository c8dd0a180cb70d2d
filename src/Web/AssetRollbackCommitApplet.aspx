<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetRollbackCommitPage" %>
<wx:GroupBox id="GroupBox4" runat="server" Text="Asset Valuation Rollback">
	<wx:TextTemplate id="TextTemplate1" runat="server" Caption="The rollback of run" Bind="AssetValuationRun.AssetValuationRunNumberKey" />
</wx:GroupBox>
