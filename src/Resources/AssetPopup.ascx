<%@ Control Language="C#" Inherits="Welririx.Resources.AssetPopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox id="ebID" runat="server" Bind="Asset.ID" />
<wx:EditBox id="ebDescription" runat="server" Bind="Asset.Description" />
<wx:GroupBox id="GroupBox1" runat="server" />
<wx:UserControlContainer id="AddressUCC1" runat="server" />
<wx:SearchGridLayout id="sglAssetPopup" runat="server" />
<wx:Grid id="gAssetPopup" runat="server" Bind="Asset">
	<wx:GridColumn id="gcAssetKey" runat="server" Bind="AssetKey" />
	<wx:GridColumn id="gcID" runat="server" Bind="ID" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="Description" />
	<wx:GridColumn id="gcAssetType" runat="server" Bind="AssetType.AssetType" />
</wx:Grid>
