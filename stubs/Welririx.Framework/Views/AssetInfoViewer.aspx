<%-- Stand-in view of the asset register's asset info viewer (not the real one). --%>
<%@ Page language="c#" Inherits="Welririx.AssetManagement.AssetInfoViewerPage" %>
<wx:GroupBox id="gbAsset" runat="server" Text="Asset">
	<wx:EditBox id="ebAssetKey" runat="server" Caption="Asset" Bind="Asset.AssetKey" Enabled="false" />
	<wx:EditBox id="ebAssetID" runat="server" Caption="ID" Bind="Asset.AssetID" Enabled="false" />
	<wx:EditBox id="ebDescription" runat="server" Caption="Description" Bind="Asset.Description" Enabled="false" />
	<wx:EditBox id="ebAssetType" runat="server" Caption="Type" Bind="Asset.AssetType.Description" Enabled="false" />
	<wx:EditBox id="ebExpireDate" runat="server" Caption="Expires" Bind="Asset.ExpireDate" DataType="Date" Enabled="false" />
</wx:GroupBox>
