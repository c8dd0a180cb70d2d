<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationRunNumberViewerPage" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Asset Valuation Run">
	<wx:EditBox id="ebAssetValuationRunNumberViewerKey" runat="server" Caption="Run" Bind="AssetValuationRun.AssetValuationRunNumberKey" Enabled="false" />
	<wx:EditBox id="ebRunType" runat="server" Caption="Run type" Bind="AssetValuationRun.RunType" Enabled="false" />
	<wx:EditBox id="ebStatus" runat="server" Caption="Status" Enabled="false" />
	<wx:EditBox id="ebAssValGrpKey" runat="server" Caption="Valuation group" Bind="AssetValuationRun.AssValGrpKey.AssetValuationGroupKey" Enabled="false" />
	<wx:EditBox id="ebAssetValuationGroupID" runat="server" Caption="Valuation group ID" Bind="AssetValuationRun.AssValGrpKey.AssetValuationGroupID" Enabled="false" />
	<wx:EditBox id="ebRevalDepreDate" runat="server" Caption="Revaluation/depreciation date" Bind="AssetValuationRun.RevalDepreDate" DataType="Date" Enabled="false" />
	<wx:EditBox id="ebScheduledDate" runat="server" Caption="Scheduled for" Bind="AssetValuationRun.ScheduledDate" DataType="Date" Enabled="false" />
	<wx:EditBox id="ebStartedDate" runat="server" Caption="Started" Bind="AssetValuationRun.InitialRunddttm" Enabled="false" />
	<wx:EditBox id="ebDepreceiations" runat="server" Caption="Depreciations" Bind="AssetValuationRun.Depreciations" DataType="Int" Enabled="false" />
	<wx:EditBox id="ebValuations" runat="server" Caption="Valuations" Bind="AssetValuationRun.Valuations" DataType="Int" Enabled="false" />
	<wx:EditBox id="ebRevaluations" runat="server" Caption="Revaluations" Bind="AssetValuationRun.Revaluations" DataType="Int" Enabled="false" />
	<wx:EditBox id="ebJournalGenDate" runat="server" Caption="Journals generated" Bind="AssetValuationRun.JournalDTTM" Enabled="false" />
</wx:GroupBox>
