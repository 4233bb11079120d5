<%@ Control Language="C#" Inherits="Welririx.Resources.RateHistory" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:Grid id="gridRateHistory" runat="server" Bind="EmployeeRateHistories">
	<wx:GridColumn id="gcRateHistKey" runat="server" Bind="EmployeeRateHistoryKey" />
	<wx:GridColumn id="gcEffectiveDate" runat="server" Bind="EffectiveDate" />
	<wx:GridColumn id="gcRate" runat="server" Bind="Rate" />
	<wx:GridColumn id="gcBenefitRate" runat="server" Bind="BenefitRate" />
	<wx:GridColumn id="gcComments" runat="server" Bind="Comments" />
	<wx:GridColumn id="gcUpdateable" runat="server" Bind="IsUpdateable" />
</wx:Grid>
