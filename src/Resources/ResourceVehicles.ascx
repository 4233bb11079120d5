<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="gResourceVehicles" runat="server" Bind="VehicleManagers">
	<wx:GridColumn id="gcAssetKey" runat="server" Bind="Asset.AssetKey" />
	<wx:GridColumn id="gcID" runat="server" Bind="Asset.ID" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="Asset.Description" />
</wx:Grid>
