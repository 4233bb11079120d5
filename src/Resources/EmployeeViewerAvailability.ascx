<%@ Control Language="C#" Inherits="Welririx.Resources.EmployeeAvailability" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="EmployeeAvailability_Grid1" runat="server" Bind="Availabilities">
	<wx:GridColumn id="gcKey" runat="server" Bind="ResourceAvailabilityKey" />
	<wx:GridColumn id="gcDayOfWeek" runat="server" Bind="DayOfWeek" />
	<wx:GridColumn id="gcStartingTime" runat="server" Bind="StartingTime" />
	<wx:GridColumn id="gcEndingTime" runat="server" Bind="EndingTime" />
	<wx:GridColumn id="gcAlternateWorkWeek" runat="server" Bind="AlternateWorkWeek" />
	<wx:GridColumn id="gcEffectiveDate" runat="server" Bind="EffectiveDate" />
	<wx:GridColumn id="gcExpireDate" runat="server" Bind="ExpireDate" />
</wx:Grid>
