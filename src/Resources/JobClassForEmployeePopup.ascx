<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="gridJobClass" runat="server" Bind="JobClass">
	<wx:GridColumn id="gcCode" runat="server" Bind="Code" />
	<wx:GridColumn id="gcDescription" runat="server" Bind="Description" />
	<wx:GridColumn id="gcEffective" runat="server" Bind="EffectiveDate" />
	<wx:GridColumn id="gcExpire" runat="server" Bind="ExpireDate" />
</wx:Grid>
