<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuationRunNumberLookup" %>
<wx:NavigationBar id="navBar" runat="server">
	<wx:Button id="btnSearch" runat="server" Text="Search" Rule="Search" />
	<wx:Button id="btnClear" runat="server" Text="Clear" Rule="ClearForm" />
	<wx:Button id="btnRollback" runat="server" Text="Rollback" Rule="Rollback" />
	<wx:Button id="bAction" runat="server" Text="Actions">
		<wx:MenuCommand id="menuCommandGenerateJournalEntry" runat="server" Text="Generate journal entries" Rule="GenerateJournalEntry" IsInitiallyVisible="true" />
		<wx:MenuCommand id="menuCommandPostJournalEntries" runat="server" Text="Post journal entries" Rule="PostJournalEntries" />
	</wx:Button>
</wx:NavigationBar>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server">
	<wx:EditBox id="ebAssetValuationRunNumberKey" runat="server" Caption="Run" DataType="Int" Bind="AssetValuationRun.AssetValuationRunNumberKey" />
	<wx:EditBox id="ebAssValGrpKey" runat="server" Caption="Group key" DataType="Int" Bind="AssetValuationRun.AssValGrpKey.AssetValuationGroupKey" />
	<wx:DropDownBox id="ddRunType" runat="server" Caption="Run type" Bind="AssetValuationRun.RunType">
		<wx:DropDownItem runat="server" Text="" Value="" />
		<wx:DropDownItem runat="server" Text="Disposal" Value="1" />
		<wx:DropDownItem runat="server" Text="Depreciation and revaluation" Value="2" />
		<wx:DropDownItem runat="server" Text="Depreciation disposal" Value="3" />
		<wx:DropDownItem runat="server" Text="Complete rundown depreciation" Value="4" />
		<wx:DropDownItem runat="server" Text="Complete rundown depreciation, part A" Value="5" />
		<wx:DropDownItem runat="server" Text="Complete rundown depreciation, part B" Value="6" />
	</wx:DropDownBox>
	<wx:SearchRange id="SearchRangeAcqDates" runat="server" Caption="Run date" DataType="Date" Bind="AssetValuationRun.RevalDepreDate" />
	<wx:SearchRange id="SearchRange1" runat="server" Caption="Scheduled" DataType="Date" Bind="AssetValuationRun.ScheduledDate" />
	<wx:SearchRange id="SearchRange2" runat="server" Caption="Started" DataType="Date" Bind="AssetValuationRun.InitialRunddttm" />
	<wx:SearchRange id="SearchRange3" runat="server" Caption="Journals generated" DataType="Date" Bind="AssetValuationRun.JournalDTTM" />
	<wx:Grid id="GDAssetValuationRunNumber" runat="server" KeyField="AssetValuationRun.AssetValuationRunNumberKey">
		<wx:GridColumn id="gridColumn1" runat="server" Caption="Run" Bind="AssetValuationRun.AssetValuationRunNumberKey" />
		<wx:GridColumn id="gcAssetValuationGroupKey" runat="server" Caption="Group key" Bind="AssetValuationRun.AssValGrpKey.AssetValuationGroupKey" />
		<wx:GridColumn id="gcRunType" runat="server" Caption="Run type" Bind="AssetValuationRun.RunType" />
		<wx:GridColumn id="gcRunDate" runat="server" Caption="Run date" Bind="AssetValuationRun.RevalDepreDate" />
		<wx:GridColumn id="gcStatus" runat="server" Caption="Status" Bind="AssetValuationRun.StatusComplete" />
	</wx:Grid>
</wx:SearchGridLayout>
